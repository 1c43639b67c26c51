/*
 * File kinds are numbered 0 to 2; inside Melvizo.Core the name Type binds to this enum, not to
 * System.Type.
 */
using System;

namespace Melvizo.Core
{
    public enum Type
    {
        T_FILE,
        T_IMAGE,
        T_FOLDER
    }
}
