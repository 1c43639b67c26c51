/*
 * Presence states are numbered implicitly from 0 to 6, and SHOW_NONE is the default.
 */
namespace Melvizo.Core
{
    public enum ShowStatus
    {
        SHOW_NONE,
        SHOW_OFFLINE,
        SHOW_XA,
        SHOW_AWAY,
        SHOW_DND,
        SHOW_ONLINE,
        SHOW_CHAT
    }
}
