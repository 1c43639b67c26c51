/*
 * Picasa Web Albums client. AddAlbum and AddPhoto take an email and password, log in once through
 * ClientLogin for the "lh2" service and cache the ticket on the instance. They then POST Atom
 * metadata, and for photos the file, to the feed of the constructor's user name, with a
 * GoogleLogin Authorization header. GetPhotos and GetAlbums issue GETs over plain http with no
 * Authorization header, filtered by a kind parameter, for a user name passed as an argument.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Coriander.Google.Services.Authentication;
using Rest;
using Rest.Http;
using Rest.Transport;
using System.Web;

namespace Coriander.Google.Services
{
	// http://code.google.com/apis/picasaweb/picasaweb_samples.html
	// http://code.google.com/apis/picasaweb/overview.html
	public class Picasa : GoogleServiceProxyBase
	{
		private const string ServiceBaseUrl = @"http://picasaweb.google.com/data/feed/api";

		/// <summary>
		/// Cached after the first successful login. Later calls ignore the email and password they
		/// receive until the instance is discarded.
		/// </summary>
		private GoogleAuthTicket authTicket;
		private string userName;
		
		public Picasa( string userName )
		{
			this.userName = userName;
		}
		
		/// <summary>
		/// If ClientLogin throws, authTicket stays null and the next call tries again.
		/// </summary>
		private void EnsureAuthenticated( string email, string password )
		{
			if ( authTicket == null )
			{
				ClientLogin login = new ClientLogin();
				authTicket = login.Authenticate( 
					ClientLoginAccountType.HostedOrGoogle.Value, 
					email,
					password,
					"lh2",
					"sample" );
			}
		}
		
		public XmlDocument AddAlbum( string email, string password,
			string albumName, string title, string summary, 
			string location, string[] keywords )
		{
			EnsureAuthenticated( email, password );
			
			// The album is created under the constructor's userName, whatever account the email
			// names.
			string url = string.Format( @"https://picasaweb.google.com/data/feed/api/user/{0}", userName );
			
			RestCommand command = new RestCommand( 
				new Uri( url ), RestTransport.Post );
				// Atom content type, with redirects followed and the transport-preserving policy
				// set, as in the calendar's CreateEvent.
				command.Transport.HttpContentType = HttpContentType.Atom;
				command.AllowAutoRedirect = true;
				RestRedirectionPolicy policy = default( RestRedirectionPolicy );
				policy.PreserveHttpTransportOnRedirect = true;
				command.RedirectionPolicy = policy;
			
			// Text values are HTML-encoded. Keywords are joined with commas first, so { "a", "b" }
			// becomes "a,b"; a null array makes string.Join throw ArgumentNullException.
			string xml =
@"<entry xmlns='http://www.w3.org/2005/Atom' xmlns:media='http://search.yahoo.com/mrss/' xmlns:gphoto='http://schemas.google.com/photos/2007'>" +
@"<title type='text'>" + HttpUtility.HtmlEncode( title ) + @"</title>" +
@"<summary type='text'>" + HttpUtility.HtmlEncode( summary ) + @"</summary>" +
@"<gphoto:location>" + HttpUtility.HtmlEncode( location ) + @"</gphoto:location>" +
@"<gphoto:access>public</gphoto:access>" +
@"<gphoto:commentingEnabled>true</gphoto:commentingEnabled>" +
@"<gphoto:timestamp>1152255600000</gphoto:timestamp>" +
@"<media:group>" +
@"  <media:keywords>" + HttpUtility.HtmlEncode( string.Join(",",keywords ) ) + @"</media:keywords>" +
@"</media:group>" +
@"<category scheme='http://schemas.google.com/g/2005#kind'" +
@"   term='http://schemas.google.com/photos/2007#album'></category>" +
@"</entry>";

			RestDataItem dataItem = new RestDataItem( 
				"atom-header", Encoding.UTF8.GetBytes( xml ) );
			dataItem.ContentType = "application/atom+xml";
			
			// Adds "GoogleLogin auth=" plus the ticket's Auth as the Authorization header.
			ClientLogin.AuthorizeCommand( command, authTicket );
			
			command.Data.Add( dataItem );
			
			return Invoke( command );
		}
		
		public XmlDocument AddPhoto( string email, string password,
			string albumName, FileInfo fileInfo, string summary )
		{
			EnsureAuthenticated( email, password );
			
			// Checked after login, so a missing file on a first call still costs a login request.
			if ( fileInfo == null || !fileInfo.Exists )
			{
				throw new FileNotFoundException( "No file found:" + ( fileInfo != null ? fileInfo.FullName : null ) );
			}
			
			// An empty or null Auth skips the upload and returns null instead of throwing.
			if ( !string.IsNullOrEmpty( authTicket.Auth ) ) 
			{
				// POST https://picasaweb.google.com/data/feed/api/user/userid/album/albumid
				string url = string.Format( 
					@"https://picasaweb.google.com/data/feed/api/user/{0}/album/{1}", userName, albumName );
				
				RestCommand command = new RestCommand( new Uri( url ), RestTransport.Post );
				// The multipart form type is set first and its ContentType then replaced with
				// multipart/related; this order lets the replacement stand.
				command.Transport.HttpContentType = HttpContentType.MultipartFormData;
				command.AllowAutoRedirect = true;
				command.Transport.HttpContentType.ContentType = "multipart/related";
				RestRedirectionPolicy policy = default( RestRedirectionPolicy );
				policy.PreserveHttpTransportOnRedirect = true;
				command.RedirectionPolicy = policy;
			
				string xml =
"<entry xmlns='http://www.w3.org/2005/Atom'><title>" +
HttpUtility.HtmlEncode( Path.GetFileName( fileInfo.FullName ) ) + 
"</title><summary>"+ HttpUtility.HtmlEncode( summary ) + 
@"</summary><category scheme='http://schemas.google.com/g/2005#kind'     term='http://schemas.google.com/photos/2007#photo' /></entry>";
				
				RestDataItem dataItem = new RestDataItem( 
					"atom-header", Encoding.UTF8.GetBytes( xml ) );
				dataItem.ContentType = "application/atom+xml";
				
				ClientLogin.AuthorizeCommand( command, authTicket );
				
				// The metadata item is added before the file, fixing the part order. The file is
				// always labelled image/jpeg, whatever its extension.
				command.Data.Add( dataItem );
				command.Data.Add( "sample", fileInfo, "image/jpeg" );
				
				return Invoke( command );
			}
			return null;
		}

		/// <summary>
		/// The userName parameter hides the field, so the argument, not the constructor's value,
		/// picks the feed.
		/// </summary>
		public XmlDocument GetPhotos( string userName, string albumName )
		{
			string url = string.Format( 
				@"http://picasaweb.google.com/data/feed/api/user/{0}/album/{1}", userName, albumName );
			RestCommand command = new RestCommand( new Uri( url ), RestTransport.Get );
			// kind=photo asks the album feed for photo entries.
			command.Parameters.Add( "kind", "photo" );
			return Invoke( command );
		}
		
		// http://picasaweb.google.com/data/feed/api/user/userID?kind=album
		public XmlDocument GetAlbums( string userName )
		{
			string url = string.Format( 
				@"http://picasaweb.google.com/data/feed/api/user/{0}", userName );
			RestCommand command = new RestCommand( new Uri( url ), RestTransport.Get );
			// kind=album asks the user feed for album entries, as in the address noted above.
			command.Parameters.Add( "kind", "album" );
			return Invoke( command );
		}
	}
}
