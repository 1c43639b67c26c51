namespace Melvizo.Core
{
    /// <summary>
    ///  media summary selection enum
    /// </summary>
    public enum AudioVideoSessionType
    {
        /// <summary>
        /// Explicit values are kept because other code may store or compare these numbers; EChat
        /// and EAudioVideoTV skip values, so they are not a dense sequence.
        /// </summary>
        EAudio = 0,
        EAudioVideo = 1,
        EAudioSecure = 2,
        /// <summary>
        /// ENone is negative, so a cast from any non-negative session code never yields it.
        /// </summary>
        ENone = -1,
        EAudioVideoTV =4,
        EChat = 8
    }
}
