/*
 * Parses a raw client-login reply into its SID, LSID and Auth tokens with one anchored regex. The
 * constructor keeps the raw text and parses it at once, and Validate tests a string against the
 * same pattern.
 */
using System;
using System.Text.RegularExpressions;

namespace Coriander.Google.Services.Authentication
{
	// Note:  This is the format of the AuthTicket returned from
	// Google from the client login service.  The ticket is a raw
	// string.  
	// SID=DQAAAGgA...7Zg8CTN
	// LSID=DQAAAGsA...lk8BBbG
	// Auth=DQAAAGgA...dk3fA5N
	public class GoogleAuthTicket
	{
		// The reply is rebuilt line by line with the platform's newline, so the "\r" is optional.
		private const string Pattern = 
			@"^SID=(?<sid>[A-Za-z0-9_-]+)\r?\nLSID=(?<lsid>[A-Za-z0-9_-]+)\r?\nAuth=(?<auth>[A-Za-z0-9_-]+)\r?\n$";

		#region Private Fields
		private string auth;
		private string lsid;
		private string sid;
		/// <summary>
		/// Stays at its default value (DateTime.MinValue) when the reply does not match, which
		/// marks a failed parse.
		/// </summary>
		private readonly DateTime created;
		private readonly string rawTicketValue;
		#endregion Private Fields
	
		#region Public Properties
		public string Auth
		{
			get { 
				return auth; 
			} set { 
				auth = value;
			}
		}

		public DateTime Created
		{
			get
			{
				return created;
			}
		}
		#endregion Public Properties
	
		#region Constructors

		public GoogleAuthTicket(string rawTicketValue)
		{
			// The raw value is stored before parsing, so it is kept even when the parse fails. A
			// null value makes Regex.Match throw.
			if ( Initialize( this.rawTicketValue = rawTicketValue) )
			{
				created = DateTime.Now;	
			}	
		}

		#endregion Constructors
	
		#region Private Methods
		private bool Initialize( string rawTicketValue )
		{
			Match m = null;
			
			if ( ( m = Regex.Match( rawTicketValue, Pattern ) ).Success )
			{ 
				// Always true after a successful match, since the pattern has three named groups
				// plus the whole match.
				if ( m.Captures.Count > 0 && m.Groups.Count > 2 )
				{
					sid = m.Groups["sid"].Value;
					lsid = m.Groups["lsid"].Value;
					auth = m.Groups["auth"].Value;
				}
				return true;
			}
			return false;
		}

		public static bool Validate( string value )
		{
			return Regex.IsMatch(value, Pattern);
		}
		#endregion Private Methods
	
	}
}
