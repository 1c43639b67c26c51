using System;
using System.Net;
using System.Text;
using Rest;
using Rest.Transport;

// Implementation of http://code.google.com/apis/accounts/AuthForInstalledApps.html#SamplesInstalledClient
// should work for almost all of the Google Data APIs
//
// All values are URL-encoded in Name/Value pairs
// For standard accounts use
// accountType = "GOOGLE" (An E-mail address ending in @google.com or @youtube.com)
// For hosted accounts use
// accountType = "HOSTED" (An E-mail address for Google Apps for Your Domain)
// For both types use
// accountType = "HOSTED_OR_GOOGLE"
//
// Email = <userID>@<gmail.com> or <userID>@<domain.com> for hosted accounts
// Password = YourPassword
//	service = is specific for each different Google Data API
// (See: http://code.google.com/apis/gdata/faq.html#clientlogin)
//	source = A PascalCased string reverse order using top level domain {Company_Name}-{Name_of_Application}-{Version_ID}
// For example: TheirCompany-SalutationGenerator-0.1

// Captcha Request is 
// accountType [in the form of ]
//	email
//	password
//	service
//	source
//	logintoken
//	logincaptcha
//

namespace Coriander.Google.Services.Authentication
{
    public class ClientLogin
    {
		/// <param name="accountType">
		/// <para>
		/// About the account tyoe:
		/// The value to use for this parameter depends on the type of 
		/// account being authenticated. For most clients, this value 
		/// will be <see cref="ClientLoginAccountType.Google"/> or <see cref="ClientLoginAccountType.Hosted"/>.
		/// </para>
		/// <para>
		///	To authenticate Google Account holders, use HOSTED_OR_GOOGLE.
		/// To authenticate Google Apps users, use HOSTED.
		/// For more info, see the Authentication For Web Applications 
		/// developer's guide.
		/// </para>
		/// </param>
		/// <param name="email">
		///	The user ID for the account that will have access to the
		/// feed. This can be given as a full email address (name@google.com) 
		/// or just the name portion (name).
		/// </param>
		public GoogleAuthTicket Authenticate
			( string accountType, string email, 
			string password, string serviceName, 
			string source)
		{
			return Authenticate( accountType, email, password, 
				serviceName, source, null, null );
		}

		public GoogleAuthTicket Authenticate
			( string accountType, string email, 
			string password, string serviceName, 
			string source, string loginToken, string loginCaptcha)
		{	
			StringBuilder retval = new StringBuilder();
			
			RestCommand command = new RestCommand();
			command.ServiceUri = new Uri( "https://www.google.com/accounts/ClientLogin" );
			command.Transport = new PostRestTransport();
			command.Transport.HttpContentType = Rest.Http.HttpContentType.FormUrlEncoded;
			
			command.Parameters.Add( "Email", email );
			command.Parameters.Add( "Passwd", password );
			command.Parameters.Add( "source", source );
			command.Parameters.Add( "service", serviceName );
			command.Parameters.Add( "accountType", accountType );
			
			using ( WebResponse r = command.Execute() )
			{
				if ( r != null )
				{
					using ( System.IO.StreamReader reader = 
						new System.IO.StreamReader( r.GetResponseStream() ) )
					{
						while ( !reader.EndOfStream )
						{
							retval.AppendLine( reader.ReadLine() );
						}
					}
				}
			}
			
			string ticket = retval.ToString();
			
			if ( GoogleAuthTicket.Validate( ticket ) )
			{
				return new GoogleAuthTicket( ticket );
			}
			else
			{
				throw new GoogleAuthenticationException( "Unable to parse authentication ticket: " + ticket );
			}
		}
		
		// Add the auth header info to a different RestCommand so we can change
		// the service URL address and maintain authentication
		public static void AuthorizeCommand( RestCommand command, GoogleAuthTicket authTicket )
		{
			command.Headers.Add( "Authorization", "GoogleLogin auth=" + authTicket.Auth );
		}
    }
}
