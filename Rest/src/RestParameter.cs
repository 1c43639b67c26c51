namespace Rest {
	using System;
	using System.Text;
	using System.Web;

	/// <summary>
	/// A name/value pair sent with a request.
	/// </summary>
	public class RestParameter : IRestParameter {
		/// <summary>
		/// Creates a new parameter.
		/// </summary>
		public RestParameter(String name, String value) {
			this.Name = name;
			this.Value = value;
		}

		/// <summary>
		/// Gets or sets the name of the parameter.
		/// </summary>
		public String Name { get; set; }

		/// <summary>
		/// Gets or sets the value of the parameter.
		/// </summary>
		public String Value { get; set; }

		/// <summary>
		/// Gets the "name=value" pair, both URL-encoded, as UTF-8 bytes.
		/// </summary>
		public byte[] GetBytes() {
			return Encoding.UTF8.GetBytes(HttpUtility.UrlEncode(this.Name) + "=" + HttpUtility.UrlEncode(this.Value));
		}
	}
}
