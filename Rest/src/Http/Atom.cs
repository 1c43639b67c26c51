namespace Rest.Http {
	using System.IO;
	using System.Xml;
	using System.Text;

	/// <summary>
	/// Describes the http content type for atom
	/// </summary>
	public class Atom : HttpContentType {
		private string contentType = "application/atom+xml";

		/// <summary>
		/// Creates a new instance of the object
		/// </summary>
		public Atom() {
		}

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
		/// Writes out the request body parameters
		/// </summary>
		/// <param name="stream">The stream to write to.</param>
		/// <param name="parameters">Written out parameters.</param>
		/// <param name="dataItems">RestDataItems that are part of the body.  The first item in the collection is always treated as the body.</param>
		/// <param name="characterEncoding">Character encoding to use.</param>
		public sealed override void WriteRequestBody(Stream stream, RestParameterCollection parameters, RestDataItemCollection dataItems, Encoding characterEncoding) {

			// Write the body through an xml writer, so that it starts with an xml declaration.
			if (dataItems != null && dataItems.Count > 0) {
				int bufferSize = dataItems[0].Length;

				// A zero-length first item writes nothing at all, not even the XML declaration.
				if (bufferSize > 0) {
					using (MemoryStream memStream = new MemoryStream(bufferSize))
					using (XmlTextWriter xWriter = new XmlTextWriter(memStream, characterEncoding)) {
						xWriter.Formatting = Formatting.Indented;
						xWriter.WriteStartDocument();

						// The bytes are decoded with the writer's encoding, so the body matches
						// the encoding named in the declaration.
						string content = characterEncoding.GetString(dataItems[0].GetBytes(), 0, dataItems[0].Length);

						// WriteRaw does no escaping, so the item must already hold XML text.
						xWriter.WriteRaw(content);

						// The writer buffers, so it must be flushed before WriteTo or the memory
						// stream may be incomplete.
						xWriter.Flush();

						memStream.WriteTo(stream);
					}
				}
			}
		}
	}
}
