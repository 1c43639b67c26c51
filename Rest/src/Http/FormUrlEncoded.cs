namespace Rest.Http {
	using System.IO;
	using System.Text;

	/// <summary>
	/// Describes the http content type for html form posts
	/// </summary>
	public class FormUrlEncoded : HttpContentType {
		private string contentType = "application/x-www-form-urlencoded";

		/// <summary>
		/// Gets or sets the http content type used in the request
		/// </summary>
		public override string ContentType {
			get {
				return this.contentType;
			}
			set {
				this.contentType = value;
			}
		}

		/// <summary>
		/// Writes the parameters as "n1=v1&amp;n2=v2", URL-encoded; data items are not written.
		/// </summary>
		public override void WriteRequestBody(Stream stream, RestParameterCollection parameters, RestDataItemCollection dataItems, Encoding characterEncoding) {
			for (int i = 0; i < parameters.Count; i++) {
				if (i > 0)
					stream.WriteByte((byte)'&');
				byte[] bytes = parameters[i].GetBytes();
				stream.Write(bytes, 0, bytes.Length);
			}
		}
	}
}
