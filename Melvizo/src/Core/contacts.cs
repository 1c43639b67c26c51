using System;
using System.Linq;

namespace Melvizo.Core
{
    /// <summary>
    /// All fields are strings, so a number keeps any leading zeros or symbols.
    /// </summary>
    public struct contacts
    {
        /// <summary>
        /// number of contact in the dialplan used
        /// </summary>
        public string number;
        /// <summary>
        /// first name of contact in the dial plan
        /// </summary>
        public string firstName;
        /// <summary>
        /// last name of conatct in the dial plan
        /// </summary>
        public string lastname;
    }

    /// <summary>
    /// These small structs mirror the parts of a feed item that FeedInfo holds.
    /// </summary>
    public struct privacy
    {
        public string description;
        public string value;
    }

    public struct application
    {
        public string name;
        public string id;
    }

    public struct from
    {
        public string name;
        public string id;
    }

    public struct to
    {
        public string name;
        public string id;
    }

    /// <summary>
    /// Nested from holds the author of the comment, not the author of the feed.
    /// </summary>
    public struct comments
    {
        public string id;
        public string createdTime;
        public string message;
        public from from;
    }

    public struct likes
    {
        public string name;
        public string id;
    }

    /// <summary>
    /// Uses String; it is the same type as string.
    /// </summary>
    public struct action
    {
        public String name;
        public String link;
    }
}
