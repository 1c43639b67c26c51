/*
 * Calendar client over REST. It holds either a supplied ClientLogin ticket or an email and
 * password used to get one on demand. Each authenticated request first calls EnsureAuthenticated,
 * then sends the ticket's Auth value in an Authorization header. CreateEvent posts an Atom entry
 * built from escaped strings and UTC timestamps. GetCalendars, GetItems and GetAccessControlList
 * issue GETs. command_Redirecting copies a gsessionid found in a redirect's Location into
 * SessionId, which later GetCalendars and GetItems calls on the same instance send back as a
 * parameter.
 */
using System;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Web;
using System.Collections.Specialized;
using Coriander.Google.Services.Authentication;
using Rest;
using Rest.Http;
using Rest.Transport;

namespace Coriander.Google.Services
{
	public class GoogleCalendar : GoogleServiceProxyBase
	{
		#region Private Fields

		string sessionId;
		
		public string SessionId
		{
			get { return sessionId; }
			private set { sessionId = value; }
		}
		
		/// <summary>
		/// These three values are passed to ClientLogin.Authenticate on each login; "cl" is the
		/// service name.
		/// </summary>
		string serviceName = "cl";
		string accountType = "HOSTED_OR_GOOGLE";
		string source = "sample-sample.com";
		
		#endregion Private Fields
		
		#region Private Members
		
		GoogleAuthTicket authTicket;
		public GoogleAuthTicket AuthTicket
		{
			get
			{
				return authTicket;
			}
			set
			{
				authTicket = value;
			}
		}
		
		/// <summary>
		/// Only the email/password constructor sets these. GetCalendars, CreateEvent and
		/// GetAccessControlList read email, which is null on a ticket-built instance.
		/// </summary>
		string email, password;

		/// <summary>
		/// EnsureAuthenticated skips login when this is true, so a ticket needs a non-null Auth to
		/// be reused.
		/// </summary>
		public bool Authenticated
		{
			get
			{
				return authTicket != null && authTicket.Auth != null;
			}
		}

		#endregion Private Members
		
		#region Constructors

		/// <summary>
		/// No credentials are kept, so if the ticket lacks Auth, a later login runs ClientLogin
		/// with null email and password.
		/// </summary>
		public GoogleCalendar( GoogleAuthTicket authTicket )
		{
			this.authTicket = authTicket;
		}
		
		public GoogleCalendar( string email, string password )
		{
			this.email = email;
			this.password = password;
			// Logs in at once, so a reply ClientLogin can't parse makes the constructor throw
			// GoogleAuthenticationException.
			EnsureAuthenticated();
		}
		
		#endregion Constructors

		#region Private Methods
		
		public void EnsureAuthenticated()
		{
			EnsureAuthenticated( false );
		}
		
		/// <summary>
		/// Passing true clears the ticket to force a fresh login; the shown callers pass false.
		/// </summary>
		private void EnsureAuthenticated( bool force )
		{
			if ( force )
			{
				authTicket = null;
			}

			if ( !this.Authenticated )
			{
				ClientLogin client = new ClientLogin();
				
				authTicket = client.Authenticate( 
					accountType, 
					email, 
					password, 
					serviceName, 
					source );
			}
		}
		
		private string FormatAtomDate( DateTime dateTime )
		{
			// YYYY-MM-DDThh:mm:ss.SSSZ.
			// http://code.google.com/apis/gdata/docs/2.0/basics.html#Timestamps
			string format = "yyyy-MM-ddTHH:mm:ss.fffZ";
			// Converting to UTC first makes the literal Z correct; a local 14:30:00 at UTC+2
			// becomes 12:30:00.000Z.
			return dateTime.ToUniversalTime().ToString( format, CultureInfo.InvariantCulture );
		}
		
		private string FormatUrlDate( DateTime dateTime )
		{
			string format = "yyyy-MM-ddTHH:mm:ss";
			// Also UTC, but with no fraction and no zone suffix, e.g. a local 14:30:00 at UTC+2
			// becomes 12:30:00.
			return dateTime.ToUniversalTime().ToString( format, CultureInfo.InvariantCulture );
		}
		
		#endregion Private Methods

		#region Public Members
		
		public XmlDocument CreateEvent
			( string title, string message, 
			  string author, string location, 
			  DateTime start, DateTime end )
		{
			EnsureAuthenticated();
			
			RestCommand command = new RestCommand();
			command.ServiceUri = new Uri( "https://www.google.com/calendar/feeds/default/private/full");
			command.Transport = RestTransport.Post;
			command.Transport.HttpContentType = HttpContentType.Atom;
			// Redirects are followed, with a policy whose PreserveHttpTransportOnRedirect flag is
			// set for this POST.
			command.AllowAutoRedirect = true;
			RestRedirectionPolicy policy = default( RestRedirectionPolicy );
			policy.PreserveHttpTransportOnRedirect = true;
			command.RedirectionPolicy = policy;
			command.Headers.Add( "Authorization: GoogleLogin auth=" + this.AuthTicket.Auth );

			// Each user string is HTML-encoded so characters such as < and & don't break the
			// markup; the author email comes from the stored field.
			string xml = 
@"<entry xmlns=""http://www.w3.org/2005/Atom"" xmlns:gd=""http://schemas.google.com/g/2005"">" +
@"  <title type=""text"">" + HttpUtility.HtmlEncode( title ) + "</title>" +
@"  <content type='text'>" + HttpUtility.HtmlEncode( message ) + "</content>" +
@"  <author>" +
@"    <name>" + HttpUtility.HtmlEncode( author ) + "</name>" +
@"    <email>" + HttpUtility.HtmlEncode( email ) + "</email>" +
@"  </author>" +
@"  <gd:where valueString='" + HttpUtility.HtmlEncode( location ) + "' />" +
@"  <gd:when startTime='" + FormatAtomDate(start) + @"'" +
@"        endTime='" + FormatAtomDate(end) + "'>" +
@"</gd:when></entry>";

			// The entry goes out as one UTF-8 data item typed application/atom+xml.
			RestDataItem item = new RestDataItem( "atom", System.Text.Encoding.UTF8.GetBytes( xml ) );
			item.ContentType = "application/atom+xml";
			
			command.Data.Add( item );
			
			return command.ExecuteXml();
		}
		
		public XmlDocument GetCalendars()
		{
			EnsureAuthenticated();
			
			RestCommand command = new RestCommand();
			// The feed address is built from the stored email.
			command.ServiceUri = new Uri( "https://www.google.com/calendar/feeds/" + this.email );
			command.Transport = new GetRestTransport();
			command.AllowAutoRedirect = true;
			command.Headers.Add( "Authorization", "GoogleLogin auth=" + this.AuthTicket.Auth );
			
			// A session id captured by an earlier redirect is sent back to keep the same session.
			if ( SessionId != null )
			{
				command.Parameters.Add( "gsessionid", SessionId );
			}
			// The handler is attached before executing, so a redirect during this request updates
			// SessionId.
			command.Redirecting += command_Redirecting;
			
			return command.ExecuteXml();
		}
		
		
		// Maintain session throught response cycle
		void command_Redirecting( object sender, RestCommandEventArgs e )
		{
			// Only redirects with a Location header are read. A gsessionid in its query replaces
			// SessionId; otherwise the old value stays.
			if ( e.Response.Headers[ "Location" ] != null )
			{
				Uri uri = new Uri( e.Response.Headers[ "Location" ] );
				
				if ( uri.Query != null )
				{
					NameValueCollection values = HttpUtility.ParseQueryString( uri.Query );
					if ( values[ "gsessionid" ] != null )
					{
						SessionId = values[ "gsessionid" ];
					}
				}
			}
		}
		
		public XmlDocument GetItems( DateTime startMin, DateTime startMax )
		{
			EnsureAuthenticated();
		
			RestCommand command = new RestCommand();
			command.Redirecting += command_Redirecting;
			command.ServiceUri = new Uri( "https://www.google.com/calendar/feeds/default/private/full" );
			command.Transport = RestTransport.Get;
			command.AllowAutoRedirect = true;
			
			command.Headers.Add( "Authorization", "GoogleLogin auth=" + this.AuthTicket.Auth );
			
			// Both bounds use the UTC URL form; GetItems sends no time-zone suffix.
			command.Parameters.Add( "start-min", FormatUrlDate( startMin ) );
			command.Parameters.Add( "start-max", FormatUrlDate( startMax ) );
			
			if ( SessionId != null )
			{
				command.Parameters.Add( "gsessionid", SessionId );
			}
			
			return Invoke( command );
		}
		
		public XmlDocument GetAccessControlList()
		{		
			// Checked before logging in, because the ACL address is built from the email.
			if ( email == null )
			{
				throw new InvalidOperationException( "Missing e-mail address" );
			}
			
			EnsureAuthenticated();
			
			string s = string.Format(
				"https://www.google.com/calendar/feeds/{0}/acl/full", email );
				
			RestCommand command = new RestCommand( new Uri( s ), RestTransport.Get );
			command.AllowAutoRedirect = true;
			command.Headers.Add( "Authorization", "GoogleLogin auth=" + this.AuthTicket.Auth );
			
			return Invoke( command );
		}
		
		#endregion Public Members
	}
}
