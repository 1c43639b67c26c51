/*
 * Marks which tab is chosen; None is 0 and so is the default.
 */
namespace Melvizo.Core
{
    public enum SelectedTab
    {
        None,
        ChatTab,
        DialTab
    }  
}
