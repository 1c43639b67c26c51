/*
 * Base class for the Google proxies; its Cookie string can be set only within this class.
 */
using Rest.Service;

namespace Coriander.Google.Services
{
	public class GoogleServiceProxyBase : RestServiceProxyBase
	{
		private string cookie;
		protected string Cookie
		{
			get { 
				return this.cookie; 
			} 
			private set { 
				this.cookie = value; }
		}
	}
}
