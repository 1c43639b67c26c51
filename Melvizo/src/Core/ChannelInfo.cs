namespace Melvizo.Core
{
    /// <summary>
    /// A struct, so quality figures are copied on assignment and default to zero when not filled.
    /// </summary>
    public struct ChannelInfo
    {
        //RTCP fields 
        public double myFractionLost;             //Percentage of data lost at the receiver.
        /// <summary>
        /// The sender-side loss is kept apart from myFractionLost, so the two must not be swapped
        /// when reading a report.
        /// </summary>
        public double recieverfractionLost;       //Perctange of data lost at the sender.
        public double rxBitrate;                  //Recieved Bitrate
        public double txBitrate;                  //Transmitted Bitrate   
        /// <summary>
        /// cumLost and extMax are unsigned, so subtracting a larger value from a smaller one wraps
        /// around instead of going negative.
        /// </summary>
        public uint cumLost;                      //UDP packets lost per frame.       
        public uint extMax;                       //UDP packets originated in last frame.
        public uint jitter;                       //Estimates the statistical variance of this data.
    }
}
