/*
 * Marks video as sent (0) or received (1), both numbered explicitly.
 */
namespace Melvizo.Core
{
    public enum VideoType
    {
        VIDEO_SENT = 0,
        VIDEO_RECEIVED = 1
    }
}
