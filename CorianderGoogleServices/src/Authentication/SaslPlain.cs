using System;
using System.Text;
using System.Net;

namespace Coriander.Google.Services.Authentication
{
	/// <summary>
	/// Simplier authentication method from
	/// http://code.google.com/apis/gdata/docs/auth/sasl.html
	/// </summary>
	public class SaslPlain
	{
		/// <summary>
		/// Returns base64 of UTF-8 "\0username\0password", the PLAIN message with an empty
		/// authorization identity. A null credential throws NullReferenceException.
		/// </summary>
		public static string GetSaslPlainAuth( NetworkCredential credential )
		{
			return GetSaslPlainAuth( credential.UserName, credential.Password );
		}
		
		/// <param name="username">This is username used to login</param>
		/// <param name="password">This is password</param>
		public static string GetSaslPlainAuth( string username, string password )
		{
			// The literal '\0' represents a single nullbyte, not the '\0' two character combination
			
			return System.Convert.ToBase64String( 
				System.Text.Encoding.UTF8.GetBytes( '\0' + username + '\0' + password ) );
		}
	}
}
