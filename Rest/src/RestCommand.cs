namespace Rest {
	using System;
	using System.IO;
	using System.Net;
	using System.Text;
	using System.Xml;
	using Rest.Transport;

	/// <summary>
	/// A request to a REST service: address, transport, parameters, headers, cookies and body data.
	/// </summary>
	public class RestCommand {
		/// <summary>
		/// Creates a new command.
		/// </summary>
		public RestCommand() {
			this.Parameters = new RestParameterCollection();
			this.Headers = new WebHeaderCollection();
			this.Cookies = new CookieCollection();
			this.Data = new RestDataItemCollection();
		}

		/// <summary>
		/// Creates a new command for the uri.
		/// </summary>
		public RestCommand(string uri) : this(new Uri(uri), null) {
		}

		/// <summary>
		/// Creates a new command for the uri, sent through the transport.
		/// </summary>
		public RestCommand(Uri serviceUri, RestTransport transport) : this() {
			this.ServiceUri = serviceUri;
			this.Transport = transport;
		}

		/// <summary>
		/// Raised with a redirect response before the redirect is followed.
		/// </summary>
		public event EventHandler<RestCommandEventArgs> Redirecting;

		/// <summary>
		/// Gets or sets the uri of the service.
		/// </summary>
		public Uri ServiceUri { get; set; }

		/// <summary>
		/// Gets or sets the transport the request is sent through.
		/// </summary>
		public RestTransport Transport { get; set; }

		/// <summary>
		/// Gets the parameters of the request.
		/// </summary>
		public RestParameterCollection Parameters { get; private set; }

		/// <summary>
		/// Gets the headers added to the request.
		/// </summary>
		public WebHeaderCollection Headers { get; private set; }

		/// <summary>
		/// Gets the cookies sent with the request.
		/// </summary>
		public CookieCollection Cookies { get; private set; }

		/// <summary>
		/// Gets the data items of the request body.
		/// </summary>
		public RestDataItemCollection Data { get; private set; }

		/// <summary>
		/// Gets or sets whether redirects are followed; by default the redirect response is returned.
		/// </summary>
		public bool AllowAutoRedirect { get; set; }

		/// <summary>
		/// Gets or sets how redirects are followed.
		/// </summary>
		public RestRedirectionPolicy RedirectionPolicy { get; set; }

		/// <summary>
		/// Sends the request and returns the response (an HttpWebResponse).  Redirects are followed
		/// here rather than by HttpWebRequest, which would turn a POST into a GET and drop its body and
		/// Authorization header.
		/// </summary>
		public WebResponse Execute() {
			Uri uri = this.ServiceUri;
			RestTransport transport = this.Transport;
			RestParameterCollection parameters = this.Parameters;

			while (true) {
				HttpWebRequest request = transport.CreateRequest(uri, parameters);
				request.AllowAutoRedirect = false;
				foreach (string name in this.Headers.AllKeys) {
					request.Headers[name] = this.Headers[name];
				}

				// Without a container the response's cookies stay empty.
				request.CookieContainer = new CookieContainer();
				foreach (Cookie cookie in this.Cookies) {
					request.CookieContainer.Add(cookie);
				}

				if (transport.SupportsBody) {
					using (MemoryStream body = new MemoryStream()) {
						transport.HttpContentType.WriteRequestBody(body, this.Parameters, this.Data, Encoding.UTF8);
						request.ContentLength = body.Length;
						using (Stream stream = request.GetRequestStream()) {
							body.WriteTo(stream);
						}
					}
				}

				HttpWebResponse response = (HttpWebResponse)request.GetResponse();
				int status = (int)response.StatusCode;
				string location = response.Headers["Location"];
				if (!this.AllowAutoRedirect || status < 300 || status > 399 || location == null) {
					return response;
				}

				if (this.Redirecting != null) {
					this.Redirecting(this, new RestCommandEventArgs(response));
				}
				response.Close();

				// The next hop gets a fresh parameter collection: a GET transport merges the query of the
				// Location into it.  The body is written from this command's parameters and data.
				uri = new Uri(uri, location);
				parameters = new RestParameterCollection();
				if (!this.RedirectionPolicy.PreserveHttpTransportOnRedirect) {
					transport = RestTransport.Get;
				}
			}
		}

		/// <summary>
		/// Sends the request and returns a reader over the response; disposing the reader closes the response.
		/// </summary>
		public StreamReader ExecuteStreamReader() {
			return new StreamReader(this.Execute().GetResponseStream());
		}

		/// <summary>
		/// Sends the request and loads the response as an xml document.
		/// </summary>
		public XmlDocument ExecuteXml() {
			XmlDocument document = new XmlDocument();
			using (WebResponse response = this.Execute())
			using (Stream stream = response.GetResponseStream()) {
				document.Load(stream);
			}
			return document;
		}
	}
}
