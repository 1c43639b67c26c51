/*
 * Two message codes for authentication: 0 to get it and 1 to free it.
 */
namespace Melvizo.Core
{
    public enum GoogleTokenMessages
    {
        MSG_GET_AUTH = 0,
        MSG_FREE_AUTH = 1
    }
}
