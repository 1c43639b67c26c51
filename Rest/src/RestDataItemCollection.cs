namespace Rest {
	using System;
	using System.IO;
	using System.Collections.ObjectModel;

	/// <summary>
	/// The data items of a request body.
	/// </summary>
	public class RestDataItemCollection : Collection<IRestDataItem> {
		/// <summary>
		/// Adds the contents of a file; its name is kept in the "filename" attribute.
		/// </summary>
		public void Add(string name, FileInfo file, string contentType) {
			RestDataItem item = new RestDataItem(name, File.ReadAllBytes(file.FullName));
			item.ContentType = contentType;
			item.Attributes["filename"] = file.Name;
			this.Add(item);
		}
	}
}
