/*
 * Holds the user name and token as Base64 of UTF-8 "\0name\0token". Empty passes two nulls, which
 * string.Format writes as empty text, so its Value encodes just two null characters.
 */
using System;
using System.Text;

namespace Coriander.Google.Services.Authentication
{
	/// <summary>
	/// http://code.google.com/apis/youtube/developers_guide_protocol.html
	/// </summary>
	public class XGoogleToken
	{
		private readonly string value;
		
		public string Value
		{
			get
			{
				return this.value;
			}
		}
		
		public XGoogleToken( string username, string token )
		{
			this.value = Convert.ToBase64String( 
				Encoding.UTF8.GetBytes( 
					string.Format( "\0{0}\0{1}", username, token ) ) );
		}
		
		public static readonly XGoogleToken Empty = new XGoogleToken( null, null );
	}
}
