namespace Rest.Transport {
    using System;
    using System.Text;
    using System.Net;
    using System.Web;
	using System.IO;
	using System.Security.Cryptography;

	/// <summary>
	/// Describes a transport that sends its parameters in the query string of a GET request
	/// </summary>
	public class GetRestTransport : RestTransport {
		/// <summary>
		/// Gets the combined URI and command text passed on in the http request.
		/// </summary>
		public string CommandText {
			get {
				return this.commandText;
			}
		}


		private string commandText = string.Empty;

		/// <summary>
		/// Initializes a new instance of the GetRestTransport class.
		/// </summary>
		public GetRestTransport() {
			this.HttpMethod = "GET";
			// GET requests carry no body, so every parameter must travel in the query string.
			this.SupportsBody = false;
		}

		/// <summary>
		/// Creates a WebRequest using the specified service uri
		/// </summary>
		/// <param name="serviceUri">The uri to be called</param>
		/// <param name="parameters">Parameters sent to the service</param>
		/// <returns>A new HttpWebRequest to talk with the service.</returns>
		protected sealed override HttpWebRequest CreateRequestCore(Uri serviceUri, RestParameterCollection parameters) {
			// Create the full URI based on query string
			UriBuilder builder = new UriBuilder(serviceUri);
			parameters = parameters ?? new RestParameterCollection();

			if (builder.Query != null) {
				// Parameters already in the service URI are merged into the collection, because
				// the query is rebuilt from the collection and replaced below.
				parameters.Add(HttpUtility.ParseQueryString(builder.Query));
			}

			// Create the query string by iterating over our parameters.  
			// HttpUtility.ParseQueryString is instance based bizarely so we create our own.
			StringBuilder queryBuilder = new StringBuilder();
			String name = null;

			if (parameters != null) {
				for (int i = 0; i < parameters.Count; i++) {
					name = parameters[i].Name;
					queryBuilder.AppendFormat("{0}={1}", HttpUtility.UrlEncode(name), HttpUtility.UrlEncode(parameters[i].Value));
					// The separator goes only between pairs, so "a=1&b=2" ends without a trailing
					// ampersand.
					if (i < parameters.Count - 1)
						queryBuilder.Append("&");
				}
			}

			// Assign the new query
			builder.Query = queryBuilder.ToString();

			// Create the web request
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(builder.Uri);
			request.Method = this.HttpMethod;
			request.ContentType = this.HttpContentType.ContentType;

		    // Records the final address only once a request is built; until then CommandText stays
		    // empty.
		    this.commandText = builder.Uri.AbsoluteUri;

			return request;
		}
	}
}
