using System;
using System.Linq;

namespace Melvizo.Core
{
    /// <summary>
    /// Delegate used for closing the simple call window
    /// </summary>
    /// <param name="sender"></param>
    public delegate void FormClosing(params object[] sender);
    /// <summary>
    /// Switching the thread
    /// </summary>
    /// <param name="parameters"></param>
    public delegate void threadswitching(params object[] parameters);

    /// <summary>
    /// logged out from the application
    /// </summary>
    public delegate void LoogedOut();
}
