using System;

namespace Coriander.Google.Services.Authentication
{
	// Thrown when the ClientLogin reply can't be read as an authentication ticket.
	public class GoogleAuthenticationException : Exception
	{
		public GoogleAuthenticationException( string message ) : base( message )
		{
		}
	}
}
