namespace Rest.Service {
	using System.Net;
	using System.Xml;
	using Rest.Xml;

	/// <summary>
	/// Base class of service proxies that send RestCommands and read xml back.
	/// </summary>
	public class RestServiceProxyBase {
		/// <summary>
		/// Executes the command and returns the xml document.  If the proxy implements
		/// IRestServiceXmlSchema and the document is an error response, a WebException is thrown with its message.
		/// </summary>
		protected XmlDocument Invoke(RestCommand command) {
			XmlDocument document = command.ExecuteXml();
			IRestServiceXmlSchema schema = this as IRestServiceXmlSchema;
			if (schema != null && schema.IsErrorResponse(document)) {
				throw new WebException(schema.GetExceptionMessage(document), WebExceptionStatus.ProtocolError);
			}
			return document;
		}
	}
}
