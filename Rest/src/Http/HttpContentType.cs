namespace Rest.Http {
	using System.IO;
	using System.Text;

	/// <summary>
	/// Describes the http content type of a request and writes its body.
	/// </summary>
	public abstract class HttpContentType {
		/// <summary>
		/// Gets a new form url encoded content type.
		/// </summary>
		public static HttpContentType FormUrlEncoded {
			get {
				return new FormUrlEncoded();
			}
		}

		/// <summary>
		/// Gets a new multipart content type.  Each get returns a new object, since callers change it.
		/// </summary>
		public static HttpContentType MultipartFormData {
			get {
				return new MultipartFormData();
			}
		}

		/// <summary>
		/// Gets a new atom content type.
		/// </summary>
		public static HttpContentType Atom {
			get {
				return new Atom();
			}
		}

		/// <summary>
		/// Gets or sets the http content type used in the request
		/// </summary>
		public abstract string ContentType { get; set; }

		/// <summary>
		/// Writes out the request body
		/// </summary>
		/// <param name="stream">The stream to write to.</param>
		/// <param name="parameters">Parameters of the request.</param>
		/// <param name="dataItems">RestDataItems that are part of the body.</param>
		/// <param name="characterEncoding">Character encoding to use.</param>
		public abstract void WriteRequestBody(Stream stream, RestParameterCollection parameters, RestDataItemCollection dataItems, Encoding characterEncoding);
	}
}
