/*
 * Connection states are numbered implicitly from 0 to 5; STATE_NONE is 0 and so is the default.
 */
namespace Melvizo.Core
{
    public enum JabberState
    {
        STATE_NONE,
        STATE_START,
        STATE_OPENING,
        STATE_OPEN,
        STATE_CLOSED,
        STATE_GETTING_TOKEN,
    }  
}
