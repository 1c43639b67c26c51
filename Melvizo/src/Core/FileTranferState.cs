/*
 * File transfer states, numbered explicitly 0 to 7, run from send or receive start through
 * progress to failure, a cancel on either side, or completion.
 */
namespace Melvizo.Core
{
    public enum FileTranferState
    {
        FT_SENDINIT=0,
        FT_RECINIT=1,
        FT_STARTED=2,
        FT_FALIURE=3,
        FT_INPROGRESS=4,
        FT_LOCALCANCEL=5,
        FT_REMOTECANCEL=6,
        FT_COMPLETE=7
    }  
}
