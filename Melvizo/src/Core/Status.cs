namespace Melvizo.Core
{
    /// <summary>
    /// One presence as the engine reports it, for one resource of a contact. A class, since
    /// callers test it against null; the fields are filled by object initialisers. The name also
    /// hides Mono's internal System.Drawing.Status in files that import both namespaces.
    /// </summary>
    public class Status
    {
        public Jid Jid;
        public int Priority;
        public ShowStatus Show;
        // The custom status text.
        public string status;
        public string Nick;
        public string PhotoHash;
        public string Version;
        public string SentTime;
        public bool Available;
        public bool FeedbackProbation;
        public bool KnowCapabilities;
        public bool VoiceCapability;
        public bool VideoCapability;
        public bool FileShareCapability;
        public bool IsGoogleClient;
        public bool pmuc_capability;
        public bool camera_capability;
        public int ErrorCode;
        public string ErrorText;

        public void SetError(int code, string text)
        {
            ErrorCode = code;
            ErrorText = text;
        }
    }
}
