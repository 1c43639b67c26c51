/*
 * Holds a friend's name, id and image; copies of this struct all point to the same Image object.
 */
using System.Drawing;

namespace Melvizo.Core
{
    public struct FriendInfo
    {
        public string name;
        public string id;
        public System.Drawing.Image image;
    }
}
