using System;

namespace Melvizo.Core
{
    /// <summary>
    /// fileType uses Melvizo.Core.Type, not System.Type, because the enum in this namespace takes
    /// precedence here.
    /// </summary>
    public struct FileIdStruct
    {
        //Identifies the File
        public int fileId;

        //Identifies whether we can download so many files in one shot
        public bool notMoreThanOneFile;
        
        //File Name 
        public string fileName;

        //Type of File
        public Type fileType;

        //Identifies the File Count in Manifest
        public string manifestStringfileCount;

        //Identifies the File Name in Manifest
        public string manifestStringfileName;
    }
}
