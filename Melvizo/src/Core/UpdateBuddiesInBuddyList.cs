/*
 * None is -1, so default(UpdateBuddiesInBuddyList) is Reseted (0), not None.
 */
namespace Melvizo.Core
{
    public enum UpdateBuddiesInBuddyList
    {
        None	= -1,
        Reseted = 0,
        Update  = 1
    }
}
