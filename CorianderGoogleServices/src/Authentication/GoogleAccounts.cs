/*
 * Performs a browser-style sign-in by posting the credential to ServiceLoginAuth with two cookies
 * built on the client. It returns the cookies the server sets on the response. GenerateCookie
 * builds each cookie for the .google.com domain from its name. Login requests GMAIL_LOGIN and TZ,
 * then casts the response to HttpWebResponse to read its Cookies.
 */
using System;
using System.Net;
using System.IO;
using Rest;
using Rest.Transport;

namespace Coriander.Google.Services.Authentication
{
	// Implements https://www.google.com/accounts/ServiceLoginAuth
	public class GoogleAccounts
	{
		private Cookie GenerateCookie( string cookieName )
		{
			Cookie cookie = new Cookie("none","");
			cookie.Path = "/";
			cookie.Domain = ".google.com";
			double js;
			string tzVal;
			switch ( cookieName )
			{
				case "GMAIL_LOGIN":
				
					// Milliseconds since 1970-01-01 are taken from local DateTime.Now, not UTC, so
					// the count is shifted by the local offset.
					TimeSpan ts = new TimeSpan( DateTime.Now.Subtract( new DateTime(1970,1,1) ).Ticks);
					js = Math.Round( ts.TotalMilliseconds );
					cookie.Name = "GMAIL_LOGIN";
					// For example, js = 1000000 gives "T988299/988575/1000000".
					cookie.Value = "T" + ( js - 11701) + "/" + 
						( js - 11425 ) + "/" + js;
					break;
				case "TZ":
					// The absolute offset in minutes, so UTC-5 and UTC+5 both give "300".
					tzVal = Math.Abs(TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).TotalMinutes).ToString();
					cookie.Name = "TZ";
					cookie.Value = tzVal;
					break;
				// Only GMAIL_LOGIN and TZ are accepted.
				default:
					throw new ArgumentException("Cannot generate cookie. '" + cookieName +  
						"' is not a registered cookie.");
			}
			return cookie;
		}
		
		public CookieCollection Login( NetworkCredential credential )
		{
			RestCommand restCommand = new RestCommand("https://www.google.com/accounts/ServiceLoginAuth" );
			restCommand.Transport = new PostRestTransport();
			restCommand.Cookies.Add( GenerateCookie ( "GMAIL_LOGIN" ) );
			restCommand.Cookies.Add( GenerateCookie ( "TZ" ) );
			restCommand.Parameters.Add( "service", "mail" );
			restCommand.Parameters.Add( "rm", "false" );
			restCommand.Parameters.Add( "Email", credential.UserName );
			restCommand.Parameters.Add( "Passwd", credential.Password );
			restCommand.Parameters.Add( "null", "Sign+in" );

			using ( StringWriter writer = new StringWriter() )
			{
				using ( WebResponse response = restCommand.Execute() )	
				{
					HttpWebResponse httpResponse = (HttpWebResponse) response;
					
					// The collection is taken before the response is disposed on leaving the using
					// block.
					return httpResponse.Cookies;
				}
			}
		}
	}
}
