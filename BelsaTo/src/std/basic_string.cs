using System;
using System.Runtime.InteropServices;
using System.Text;

namespace std
{
    /// <summary>
    /// The std::string that the wrapper hands to the engine: a UTF-8 copy of the text, with zero
    /// meaning empty. A local made with default(basic_string) is an empty string.
    /// </summary>
    internal partial struct basic_string
    {
        private unsafe sbyte* _p;

        private int _len;

        /// <summary>
        /// Frees the text and leaves the string empty.
        /// </summary>
        public unsafe void clear()
        {
            if (this._p != null)
            {
                Marshal.FreeHGlobal((IntPtr)this._p);
            }
            this._p = null;
            this._len = 0;
        }

        /// <summary>
        /// Copies the NUL-terminated bytes, because the caller frees its buffer right after.
        /// </summary>
        public unsafe void assign(sbyte* s)
        {
            int len = 0;
            while (s[len] != 0)
            {
                len++;
            }
            sbyte* copy = (sbyte*)Marshal.AllocHGlobal(len + 1);
            Buffer.MemoryCopy(s, copy, len + 1, len + 1);
            this.clear();
            this._p = copy;
            this._len = len;
        }

        /// <summary>
        /// The text as a managed string, or null when nothing was assigned (a null argument).
        /// </summary>
        public unsafe string ToManaged()
        {
            if (this._p == null)
            {
                return null;
            }
            return Encoding.UTF8.GetString((byte*)this._p, this._len);
        }
    }
}

/// <summary>
/// The C++ runtime helpers that the std and msclr.interop types call.
/// </summary>
internal static unsafe class CppRuntime
{
    /// <summary>
    /// std::string copy construction: dst gets its own copy of src's text.
    /// </summary>
    internal static void CopyString(std.basic_string* dst, std.basic_string* src)
    {
        *dst = default(std.basic_string);
        string text = src->ToManaged();
        if (text != null)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text + "\0");
            fixed (byte* b = bytes)
            {
                dst->assign((sbyte*)b);
            }
        }
    }

    /// <summary>
    /// std::string destruction.
    /// </summary>
    internal static void DestroyString(std.basic_string* s)
    {
        s->clear();
    }

    /// <summary>
    /// delete[] of a buffer that msclr allocated.
    /// </summary>
    internal static void DeleteArray(void* p)
    {
        Marshal.FreeHGlobal((IntPtr)p);
    }

    /// <summary>
    /// Byte copy of a 24-byte block.
    /// </summary>
    internal static void CopySizedBlock24(std.SizedBlock24* dst, std.SizedBlock24* src)
    {
        Buffer.MemoryCopy(src, dst, 24, 24);
    }
}
