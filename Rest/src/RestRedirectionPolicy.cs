namespace Rest {
	/// <summary>
	/// Describes how a command follows a redirect.
	/// </summary>
	public struct RestRedirectionPolicy {
		/// <summary>
		/// Gets or sets whether the redirect is sent with the same method, body and headers;
		/// otherwise it is followed with a plain GET.
		/// </summary>
		public bool PreserveHttpTransportOnRedirect { get; set; }
	}
}
