namespace Melvizo.Core
{
    /// <summary>
    /// Values start at 1, so a default-initialized field of this type (0) matches no tab.
    /// </summary>
    public enum CallLogSelectedTab
    {
        /// <summary>
        /// The first three values must stay equal to the matching Call_object alert constants, or
        /// the tab mapping breaks.
        /// </summary>
        MissedCalls = 1 ,//same value as Call_object::NOTIFYALERT_MISSED_CALL
        ReceivedCalls = 2, //same value as Call_object::NOTIFYALERT_RECEIVED_CALL
        DialedCalls = 3,   //same value as Call_object::NOTIFYALERT_DIALED_CALL
        SipCalls = 4
    }
}
