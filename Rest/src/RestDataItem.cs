namespace Rest {
	using System;
	using System.Collections.Specialized;

	/// <summary>
	/// A block of data sent in the body of a request.
	/// </summary>
	public class RestDataItem : IRestDataItem {
		private byte[] data;

		/// <summary>
		/// Creates a new data item.
		/// </summary>
		public RestDataItem(string name, byte[] data) {
			this.Name = name;
			this.data = data;
			this.Attributes = new NameValueCollection();
		}

		/// <summary>
		/// Gets or sets the name associated with the data.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets any attributes that are part of the data item.
		/// </summary>
		public NameValueCollection Attributes { get; set; }

		/// <summary>
		/// Gets or sets the content type associated with the data.
		/// </summary>
		public String ContentType { get; set; }

		/// <summary>
		/// Gets the data.
		/// </summary>
		public byte[] GetBytes() {
			return this.data;
		}

		/// <summary>
		/// Gets the length of the data, in bytes.
		/// </summary>
		public int Length {
			get {
				return this.data.Length;
			}
		}
	}
}
