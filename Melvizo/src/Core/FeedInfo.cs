using System;
using System.Linq;

namespace Melvizo.Core
{
    /// <summary>
    /// Counts are long while times are strings, so the times need parsing before any comparison.
    /// Array fields default to null, not empty, when not set.
    /// </summary>
    public struct FeedInfo
    {
        /// <summary>
        /// Feed id =post_id
        /// </summary>
        public string id;
        /// <summary>
        /// caption of short message
        /// </summary>
        public string message;
        /// <summary>
        /// whether it is a comment, status
        /// </summary>
        public string type;
        /// <summary>
        /// Updated Time
        /// </summary>
        public string createdTime;

             /// <summary>
        /// Count of number of times the feed has been updated.
        /// </summary>
        public string updatedTime;
        /// <summary>
        /// Count of number of times like has been tagged on this feed
        /// </summary>
        public long likesCount;

        /// <summary>
        ///  Count of number of times comment has been posted on this feed
        /// </summary>
        public long commentsCount;

        /// <summary>
        /// Array of comments and its id who posted it
        /// </summary>
        public comments[] comments;

        /// <summary>
        /// Array of who tagged like on this feed
        /// </summary>
        public likes[] likes;

        /// <summary>
        /// Structure containing who posted this feed its name and id
        /// </summary>
        public from from;


        /// <summary>
        /// An array of action contains an array
        /// to whome this action was applied.
        /// </summary>
        public action[] action;

        /// <summary>
        /// Action such as comment, like...
        /// </summary>
        public privacy privacy;

        /// <summary>
        /// An application name from which it was posted.
        /// </summary>
        public application application;

        /// <summary>
        /// Struct array containing a towhome it was posted.
        /// </summary>
        public to[] to;

    };
}
