/*
 * Orders strings in non-generic sorts via IComparer.
 */
using System;
using System.Collections.Generic;

namespace Melvizo.Core
{
    public class RegistrykeyComparator : System.Collections.IComparer
    {
        public int Compare(object obj1, object obj2)
        {
            string key1 = (string)obj1;
            string key2 = (string)obj2;

            // Culture-sensitive comparison; a null key1 throws, while a null key2 sorts first.
            return key1.CompareTo(key2);
        }
    }
}
