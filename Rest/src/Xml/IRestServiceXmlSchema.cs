namespace Rest.Xml {
	using System.Xml;

	/// <summary>
	/// Describes the contract a server side xml document must implement if the RestServiceErrorInfo is to be skipped.
	/// </summary>
	public interface IRestServiceXmlSchema {
		/// <summary>
		/// Determines if an error exists in the xmldocument that is returned from the rest service.  This assumes the server returns xml as a result of a request.  If the server returns a 500 internal error instead, this will not be called.
		/// </summary>
		/// <param name="xmlDocument">Xml document returned by the server indicating a transaction was sent and an XmlDocument formed as a result.</param>
		bool IsErrorResponse(XmlDocument xmlDocument);

		/// <summary>
		/// If IsErrorResponse(XmlDocument) returns true then GetExceptionMessage will be called to determine what message the application should present to the caller.
		/// </summary>
		/// <param name="xmlDocument">Xml document returned by the server indicating a transaction was sent and an XmlDocument formed as a result.</param>
		string GetExceptionMessage(XmlDocument xmlDocument);
	}
}
