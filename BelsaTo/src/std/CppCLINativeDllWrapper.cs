/*
 * Declares value types standing in for native standard-library objects, plain data holders for
 * call logs and media entries, an ordered key/value list, and marshalling helpers that own
 * unmanaged memory until disposal. MelvizoMap keeps one entry per key in a List, and a repeated
 * key moves to the end. SIPInfo holds one such map with its status fields. The marshalling classes
 * copy managed strings into unmanaged memory, or release memory they own, when Dispose is called.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [UnsafeValueType]
    internal partial struct basic_string
    {
        /// <summary>
        /// Copies one 28-byte string value into another by delegating to CppRuntime; both pointers
        /// must address valid values of this struct.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyFrom(basic_string* dst, basic_string* src)
        {
            CppRuntime.CopyString(dst, src);
        }

        [SpecialName]
        public unsafe static void Release(basic_string* s)
        {
            CppRuntime.DestroyString(s);
        }
    }
}

namespace BelsaTo
{
    public class SipLog
    {
        public SipLog()
        {
        }

        /// <summary>
        /// Parameter order differs from field order: dur goes to m_durationStr and num to
        /// m_numberStr. m_index is left at its default of 0.
        /// </summary>
        public SipLog(string stTime, string dur, string num, bool @in)
        {
            this.m_stTimeStr = stTime;
            this.m_numberStr = num;
            this.m_durationStr = dur;
            this.m_in = @in;
        }

        public string m_stTimeStr;

        public string m_numberStr;

        public string m_durationStr;

        public bool m_in;

        public int m_index;
    }

    public class MelvizoPair
    {
        public MelvizoPair()
        {
        }

        public string m_Key;

        public string m_Val;
    }

    public class MelvizoMap
    {
        public MelvizoMap()
        {
            this.m_settings = new List<MelvizoPair>();
        }

        public int size()
        {
            return this.m_settings.Count;
        }

        public string GetKey(int i)
        {
            return this.m_settings[i].m_Key;
        }

        public string GetVal(int i)
        {
            return this.m_settings[i].m_Val;
        }

        /// <summary>
        /// Fills both refs from the same entry; an index outside 0..size()-1 throws
        /// ArgumentOutOfRangeException before either ref is written.
        /// </summary>
        public void GetAt(int i, ref string key, ref string val)
        {
            key = this.m_settings[i].m_Key;
            val = this.m_settings[i].m_Val;
        }

        /// <summary>
        /// Keeps keys unique by removing any earlier entry before appending, so updating a key also
        /// moves it to the end; for keys [a,b,c], push_back("a","x") gives [b,c,a] with a mapped to
        /// x.
        /// </summary>
        public void push_back(string key, string val)
        {
            int index = this.find(key);
            if (0 <= index)
            {
                this.m_settings.RemoveAt(index);
            }
            MelvizoPair melvizoPair = new MelvizoPair();
            melvizoPair.m_Key = key;
            melvizoPair.m_Val = val;
            this.m_settings.Add(melvizoPair);
        }

        /// <summary>
        /// Linear scan using string.Equals(string), an ordinal, case-sensitive match; returns the
        /// first matching index, or -1 when nothing matches or the list is empty.
        /// </summary>
        public int find(string key)
        {
            int count = this.m_settings.Count;
            for (int i = 0; i < count; i++)
            {
                if (this.m_settings[i].m_Key.Equals(key))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Empties the list but keeps the same List instance, so size() returns 0 afterwards.
        /// </summary>
        public void Clear()
        {
            List<MelvizoPair> settings = this.m_settings;
            if (settings != null)
            {
                settings.Clear();
            }
        }

        private List<MelvizoPair> m_settings;
    }

    public class SIPInfo
    {
        public SIPInfo()
        {
        }

        public MelvizoMap m_settingsMap;

        public bool m_disable;

        public bool m_registered;

        public string m_server;

        public string m_sipGateway;
    }

    public class AvailableMediaEntryClass
    {
        public AvailableMediaEntryClass()
        {
        }

        /// <summary>
        /// Uses the enum's integer value as an index into types, so values 0 to 2 map to strings
        /// and any other value throws IndexOutOfRangeException.
        /// </summary>
        public string TypeAsString(type_t type)
        {
            return this.types[(int)type];
        }

        /// <summary>
        /// Same lookup over statuses, which has five entries, so only values 0 to 4 are accepted.
        /// </summary>
        public string StatusAsString(status_t status)
        {
            return this.statuses[(int)status];
        }

        public uint label;

        public type_t type;

        public status_t status;

        /// <summary>
        /// Each instance gets its own copy of these public arrays, so changing one instance's
        /// strings does not affect other instances.
        /// </summary>
        public string[] types = new string[]
        {
            "unknown",
            "audio",
            "video"
        };

        public string[] statuses = new string[]
        {
            "unknown",
            "sendrecv",
            "sendonly",
            "recvonly",
            "inactive"
        };
    }
}

namespace msclr.interop
{
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        /// <summary>
        /// Static flag, so one value is shared by every class derived from context_node_base.
        /// </summary>
        public static bool _Needs_Context = true;
    }

    internal class marshal_context : IDisposable
    {
        /// <summary>
        /// Disposes, in insertion order, each entry that implements IDisposable; other objects are
        /// skipped and the list itself is not emptied.
        /// </summary>
        private void CleanUpList()
        {
            foreach (object current in this._clean_up_list)
            {
                IDisposable disposable = current as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// The false branch does no work, so entries are released only through the public Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.CleanUpList();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();
    }

    internal class UnmanagedPointerHolder : context_node_base, IDisposable
    {
        private unsafe void FreePointer()
        {
            sbyte* ptr = this._ptr;
            if (ptr != null)
            {
                CppRuntime.DeleteArray(ptr);
            }
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            if (disposing)
            {
                sbyte* ptr = this._ptr;
                if (ptr != null)
                {
                    CppRuntime.DeleteArray(ptr);
                }
            }
            else
            {
                this.FreePointer();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private unsafe sbyte* _ptr;
    }

    internal class UnicodeStringMarshaler : context_node_base, IDisposable
    {
        /// <summary>
        /// StringToHGlobalUni allocates a null-terminated UTF-16 copy, and the caller's pointer
        /// stays valid only until this object is disposed; for a null string it returns
        /// IntPtr.Zero, so *_to_object becomes null.
        /// </summary>
        public unsafe UnicodeStringMarshaler(char** _to_object, string _from_object)
        {
            this._ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)this._ip.ToPointer();
        }

        /// <summary>
        /// The zero check skips the free when no buffer was allocated, such as for a null input
        /// string.
        /// </summary>
        private void FreeString()
        {
            if (this._ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(this._ip);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this._ip != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(this._ip);
                }
            }
            else
            {
                this.FreeString();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private IntPtr _ip;
    }
}

namespace std
{
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct SizedBlock24
    {
        /// <summary>
        /// Copies a 24-byte block through CppRuntime; dst and src must each point to a valid block.
        /// </summary>
        [SpecialName]
        public unsafe static void CopyFrom(SizedBlock24* dst, SizedBlock24* src)
        {
            CppRuntime.CopySizedBlock24(dst, src);
        }
    }

    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    internal struct EmptyBlock
    {
        /// <summary>
        /// The struct declares no fields, so the assignment has nothing to copy and its body is
        /// empty.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(EmptyBlock* dst, EmptyBlock* src)
        {
        }
    }
}
