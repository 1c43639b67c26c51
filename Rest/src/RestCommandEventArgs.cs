namespace Rest {
	using System;
	using System.Net;

	/// <summary>
	/// Carries the response a command is handling, e.g. a redirect before it is followed.
	/// </summary>
	public class RestCommandEventArgs : EventArgs {
		/// <summary>
		/// Creates a new instance for the response.
		/// </summary>
		public RestCommandEventArgs(WebResponse response) {
			this.Response = response;
		}

		/// <summary>
		/// Gets the response.
		/// </summary>
		public WebResponse Response { get; private set; }
	}
}
