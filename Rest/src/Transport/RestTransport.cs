namespace Rest.Transport {
	using System;
	using System.Net;
	using Rest.Http;

	/// <summary>
	/// Describes how a request is sent: its http method, and whether it carries a body.
	/// </summary>
	public abstract class RestTransport {
		/// <summary>
		/// The environment variable that, when set (e.g. "http://127.0.0.1:8080"), sends every request
		/// and every redirect to its scheme, host and port instead; path and query stay.
		/// </summary>
		public const string ServiceUrlVariable = "REST_SERVICE_URL";

		/// <summary>
		/// Initializes a new instance; the body is form url encoded unless set otherwise.
		/// </summary>
		protected RestTransport() {
			this.HttpContentType = HttpContentType.FormUrlEncoded;
		}

		/// <summary>
		/// Gets a new transport for GET requests.
		/// </summary>
		public static RestTransport Get {
			get {
				return new GetRestTransport();
			}
		}

		/// <summary>
		/// Gets a new transport for POST requests.
		/// </summary>
		public static RestTransport Post {
			get {
				return new PostRestTransport();
			}
		}

		/// <summary>
		/// Gets the http method of the request.
		/// </summary>
		public string HttpMethod { get; protected set; }

		/// <summary>
		/// Gets whether the request carries a body.
		/// </summary>
		public bool SupportsBody { get; protected set; }

		/// <summary>
		/// Gets or sets the content type that writes the body.
		/// </summary>
		public HttpContentType HttpContentType { get; set; }

		/// <summary>
		/// Creates the request for the service uri, sent to the address the setting names if it is set.
		/// </summary>
		public HttpWebRequest CreateRequest(Uri serviceUri, RestParameterCollection parameters) {
			string serviceUrl = Environment.GetEnvironmentVariable(ServiceUrlVariable);
			if (!string.IsNullOrEmpty(serviceUrl)) {
				Uri target = new Uri(serviceUrl);
				UriBuilder builder = new UriBuilder(serviceUri);
				builder.Scheme = target.Scheme;
				builder.Host = target.Host;
				builder.Port = target.Port;
				serviceUri = builder.Uri;
			}
			return this.CreateRequestCore(serviceUri, parameters);
		}

		/// <summary>
		/// Creates a WebRequest using the specified service uri
		/// </summary>
		/// <param name="serviceUri">The uri to be called</param>
		/// <param name="parameters">Parameters sent to the service</param>
		protected abstract HttpWebRequest CreateRequestCore(Uri serviceUri, RestParameterCollection parameters);
	}
}
