using System;

namespace Melvizo.Core
{
    /// <summary>
    /// Value type, so assigning or passing a CallLogStruct copies every field, and edits to the
    /// copy do not reach the stored entry.
    /// </summary>
    public struct CallLogStruct
    {
        //Telephone Number or Canonical Jabber Id
        public string iNumber;

        //Time for which call has been active
        public string iDuration;

        //Time at which the call was initiated
        public string iTime;

        //Identifies Sip call
        public bool isSip;

        //DialTab Call Direction (Incoming or Outgoint)
        public int icallDir;

        //DialTab Chat Session Type (Audio , Audio Video)
        public int icallSessionType;

        //index
        public int index;   

        //Primary Key
        public int primaryKey;
 
    }
}
