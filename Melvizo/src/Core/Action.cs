using System;

namespace Melvizo.Core
{
    /// <summary> Common actions for Domain Page like CRUD. </summary>
    public enum Action
    {
        /// <summary>Save the new note.</summary>
        add,

        /// <summary>Edit the note</summary>
        edit
    }
}
