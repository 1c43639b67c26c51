/*
 * SMS categories are numbered 0 to 2; NUM_SMS_TYPES is 3, which equals the number of members
 * before it.
 */
namespace Melvizo.Core
{
    public enum SMS_TYPE
    {
        RECEIVED_SMS = 0,
        SENT_SMS,
        ALL_SMS,
        NUM_SMS_TYPES
    }
}
