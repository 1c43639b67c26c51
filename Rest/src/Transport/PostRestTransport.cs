namespace Rest.Transport {
	using System;
	using System.Net;

	/// <summary>
	/// Describes a transport that sends its parameters in the body of a POST request
	/// </summary>
	public class PostRestTransport : RestTransport {
		/// <summary>
		/// Initializes a new instance of the PostRestTransport class.
		/// </summary>
		public PostRestTransport() {
			this.HttpMethod = "POST";
			this.SupportsBody = true;
		}

		/// <summary>
		/// Creates a WebRequest using the specified service uri
		/// </summary>
		protected override HttpWebRequest CreateRequestCore(Uri serviceUri, RestParameterCollection parameters) {
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(serviceUri);
			request.Method = this.HttpMethod;
			request.ContentType = this.HttpContentType.ContentType;
			return request;
		}
	}
}
