namespace Rest.Http {
	using System;
	using System.IO;
	using System.Text;

	/// <summary>
	/// Describes the http content type for multipart bodies (multipart/form-data, or another
	/// multipart type set through ContentType)
	/// </summary>
	public class MultipartFormData : HttpContentType {
		private string contentType = "multipart/form-data";
		private string boundary = "----------" + Guid.NewGuid().ToString("N");

		/// <summary>
		/// Gets or sets the http content type used in the request.  The boundary is appended on get.
		/// </summary>
		public override string ContentType {
			get {
				return this.contentType + "; boundary=" + this.boundary;
			}
			set {
				this.contentType = value;
			}
		}

		/// <summary>
		/// Writes one part per parameter, then one part per data item with its own content type.
		/// </summary>
		public override void WriteRequestBody(Stream stream, RestParameterCollection parameters, RestDataItemCollection dataItems, Encoding characterEncoding) {
			StringBuilder head = new StringBuilder();

			foreach (IRestParameter parameter in parameters) {
				head.Length = 0;
				head.Append("--").Append(this.boundary).Append("\r\n");
				head.Append("Content-Disposition: form-data; name=\"").Append(parameter.Name).Append("\"\r\n\r\n");
				head.Append(parameter.Value).Append("\r\n");
				this.Write(stream, characterEncoding.GetBytes(head.ToString()));
			}

			foreach (IRestDataItem item in dataItems) {
				head.Length = 0;
				head.Append("--").Append(this.boundary).Append("\r\n");
				head.Append("Content-Disposition: form-data; name=\"").Append(item.Name).Append("\"");
				if (item.Attributes != null && item.Attributes["filename"] != null)
					head.Append("; filename=\"").Append(item.Attributes["filename"]).Append("\"");
				head.Append("\r\n");
				if (item.ContentType != null)
					head.Append("Content-Type: ").Append(item.ContentType).Append("\r\n");
				head.Append("\r\n");
				this.Write(stream, characterEncoding.GetBytes(head.ToString()));
				this.Write(stream, item.GetBytes());
				this.Write(stream, characterEncoding.GetBytes("\r\n"));
			}

			this.Write(stream, characterEncoding.GetBytes("--" + this.boundary + "--\r\n"));
		}

		private void Write(Stream stream, byte[] bytes) {
			stream.Write(bytes, 0, bytes.Length);
		}
	}
}
