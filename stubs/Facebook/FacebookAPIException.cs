// A stand-in for Facebook's Graph client library (not served by any registry): the error that an
// error reply of the Graph server raises.
using System;

namespace Facebook
{
    public class FacebookAPIException : Exception
    {
        public FacebookAPIException(string message)
            : base(message)
        {
        }
    }
}
