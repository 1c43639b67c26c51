/*
 * Exchanges a user's email and password for an X-Google token in two POST requests. The first
 * posts the credentials to ClientAuth and reads back SID and LSID lines. The second posts those
 * with the requested service name to IssueAuthToken and takes the whole reply body as the token.
 * The token is wrapped with the user name in an XGoogleToken. If the first reply doesn't match the
 * two-line form, no second request is made and XGoogleToken.Empty is returned.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.IO;
using Rest;
using Rest.Transport;

namespace Coriander.Google.Services.Authentication
{
	public class ClientAuth
	{
		private const string ClientAuthServiceUrl = 
			"https://www.google.com:443/accounts/ClientAuth";
		private const string IssueAuthTokenServiceUrl =
			"https://www.google.com:443/accounts/IssueAuthToken";
		
		// The reply is rebuilt line by line with the platform's newline, so the "\r" is optional.
		private static readonly Regex clientAuthRegex 
			= new Regex(@"^SID=(?<sid>[A-Za-z0-9_-]+)\r?\nLSID=(?<lsid>[A-Za-z0-9_-]+)\r?\n$",
			RegexOptions.Compiled);
		
		public static XGoogleToken Authenticate( NetworkCredential credential, string service )
		{
			RestCommand command = new RestCommand();
			command.ServiceUri = new Uri( ClientAuthServiceUrl );
			command.Transport = new PostRestTransport();

			command.Parameters.Add( "Email", credential.UserName );
			command.Parameters.Add( "Passwd", credential.Password );
			command.Parameters.Add( "PersistentCookie", "false" );

			string s;
			string sid = String.Empty, lsid = String.Empty;

			using ( StreamReader reader = command.ExecuteStreamReader() )
			{
				// Each line is rewritten with WriteLine, so the text ends in a newline, which the
				// regex's final \n requires.
				using ( StringWriter writer = new StringWriter() )
				{
					while ( !reader.EndOfStream )
					{
						writer.WriteLine( reader.ReadLine() );
					}
					s = writer.GetStringBuilder().ToString();
				}
			}
	
			Match m = clientAuthRegex.Match(s);
			// A successful match has three groups (the whole match, sid and lsid), so this passes
			// whenever Success does.
			if( m.Success && m.Captures.Count > 0 && m.Groups.Count > 2)
			{
				sid = m.Groups["sid"].Value;
				lsid = m.Groups["lsid"].Value;
			}
			
			if ( m.Success )
			{
				command.ServiceUri = new Uri( IssueAuthTokenServiceUrl );
				// Clearing drops Email and Passwd so only the session values reach IssueAuthToken;
				// the POST transport is kept.
				command.Parameters.Clear();
				
				command.Parameters.Add( "SID", sid );
				command.Parameters.Add( "LSID", lsid );
				command.Parameters.Add( "service", service ); 
				command.Parameters.Add( "Session", "true" );
				
				string token;
				using ( StreamReader reader = command.ExecuteStreamReader() )
				{
					// ReadToEnd keeps the body unchanged, trailing newline included.
					token = reader.ReadToEnd();
				}
				
				return new XGoogleToken( credential.UserName, token );
			}
			else
			{
				return XGoogleToken.Empty;
			}
		}
	}
}
