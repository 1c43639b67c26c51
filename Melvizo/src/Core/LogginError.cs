/*
 * Login failure reasons are numbered implicitly from 0 to 13; ERROR_NONE is 0 and so is the
 * default, and inserting a member shifts every later value.
 */
namespace Melvizo.Core
{
    public enum LogginError
    {
        ERROR_NONE,
        ERROR_XML,
        ERROR_STREAM,
        ERROR_VERSION,
        ERROR_UNAUTHORIZED,
        ERROR_TLS,
        ERROR_AUTH,
        ERROR_BIND,
        ERROR_CONNECTION_CLOSED,
        ERROR_DOCUMENT_CLOSED,
        ERROR_SOCKET,
        ERROR_NETWORK_TIMEOUT,
        ERROR_MISSING_USERNAME,
        ERROR_REGISTERATION_CONFLICT
    }
}
