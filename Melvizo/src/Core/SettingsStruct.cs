using System.Collections.Generic;

namespace Melvizo.Core
{
    /// <summary>
    /// A struct, so changing a copy does not change the saved settings; the copy must be assigned
    /// back.
    /// </summary>
    public struct SettingsStruct
    {
        //Used to save preference on Capture Device
        public string videoDevice;

        //Used to save preference on FileShare Path 
        public string fileSharePath;

        //Used to save preference on Stream to Web Buddy 
        public string streamToWebBuddy;

        //Used to save preference on SIP Server
        public string sipServer;

        //Used to save preference on Conference Server
        public string conferenceServer;

        //Saved Folder Path for File Downloads/
        public string sharedFolderPath;

        //Whether to be alerted for Incoming Chat
        public bool alertIncomingChat;

        //Whether to be Alerted for Active Chat Only
        public bool alertActiveChat;
        
        //Whether to disable FileTranfer
        public bool disableFileTransfer;

        //Whether to disable Incoming Calls
        public bool disableIncomingCall;

        //Whether to stream to Web Buddy
        public bool enableStreamToWeb;

        //Input Audio Device Selection
        public string inputaudiodevice;

        //Output Audio Device Selection
        public string outputaudiodevice;

        //Settings for Speaker Volume
        public int speakerVolume;

        //Settings for Mic Volume
        public int micVolume;
        
        //Dispaly Timestamp in Chat window
        public bool timestamp;

        //Dispaly Timestamp of sender of received messages in Chat winodw
        public bool senderTimeStamp;

        //Show compact Buddy List mode
        public bool compactBuddyList;

        //Select the video Quality
        public quality_t videoquality;
    }

    /// <summary>
    /// Declared in ascending order, so comparing values with &lt; follows the quality order.
    /// </summary>
    public enum quality_t
    {
        LOW,
        MEDIUM,
        HIGH
    }
}
