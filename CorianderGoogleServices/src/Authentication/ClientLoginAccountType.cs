/*
 * A string-backed set of ClientLogin account types. The constructor is private, so the three
 * static instances are the only non-default values, and Value is the accountType string sent.
 */
namespace Coriander.Google.Services.Authentication
{
	public struct ClientLoginAccountType
	{
		private readonly string value;
		
		public string Value 
		{
			get
			{
				return this.value;
			}
		}
		
		private ClientLoginAccountType( string value )
		{
			this.value = value;
		}
		
		public static readonly ClientLoginAccountType Google 
			= new ClientLoginAccountType( "GOOGLE" );
		
		public static readonly ClientLoginAccountType Hosted 
			= new ClientLoginAccountType( "HOSTED" );
		
		public static readonly ClientLoginAccountType HostedOrGoogle 
			= new ClientLoginAccountType( "HOSTED_OR_GOOGLE" );
	}
}
