// A stand-in for Facebook's Graph server (and the two old REST addresses Melvizo calls): the
// endpoints Melvizo uses, on 127.0.0.1. It keeps users, friendships and pictures it is given,
// hands out session keys for a login, exchanges them for access tokens that it later checks,
// stores the posts, comments and likes it receives and returns them in the feeds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace Stubs.Facebook
{
    public sealed class FacebookGraphServer : IDisposable
    {
        class User
        {
            public string Id, Name;
            public byte[] Picture;
            public readonly List<string> Friends = new List<string>();
        }

        class Token
        {
            public string UserId;
            public DateTime Expires;
        }

        readonly HttpListener m_listener = new HttpListener();
        readonly Thread m_thread;
        readonly object m_lock = new object();
        readonly Dictionary<string, User> m_users = new Dictionary<string, User>();
        readonly Dictionary<string, string> m_sessions = new Dictionary<string, string>();
        readonly Dictionary<string, Token> m_tokens = new Dictionary<string, Token>();
        readonly Dictionary<string, Dictionary<string, object>> m_objects = new Dictionary<string, Dictionary<string, object>>();
        readonly List<Dictionary<string, object>> m_messages = new List<Dictionary<string, object>>();
        readonly List<Dictionary<string, object>> m_events = new List<Dictionary<string, object>>();
        int m_nextId = 1000;

        /// <summary>
        /// Seconds an access token lives.
        /// </summary>
        const int TokenLifetime = 5183999;

        /// <summary>
        /// Listens on 127.0.0.1 at the given port (0: a free one).
        /// </summary>
        public FacebookGraphServer(int port = 0)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Address = "http://127.0.0.1:" + port;
            m_listener.Prefixes.Add(Address + "/");
            m_listener.Start();
            m_thread = new Thread(Serve) { IsBackground = true };
            m_thread.Start();
        }

        /// <summary>
        /// The value for MELVIZO_FACEBOOK_URL.
        /// </summary>
        public string Address { get; private set; }

        public void AddUser(string id, string name, byte[] picture)
        {
            lock (m_lock)
                m_users[id] = new User { Id = id, Name = name, Picture = picture };
        }

        public void AddFriends(string id1, string id2)
        {
            lock (m_lock)
            {
                m_users[id1].Friends.Add(id2);
                m_users[id2].Friends.Add(id1);
            }
        }

        public void AddMessage(string fromId, string toId, string message)
        {
            lock (m_lock)
                m_messages.Add(new Dictionary<string, object> { { "id", NewId() }, { "from", Ref(fromId) }, { "to", new Dictionary<string, object> { { "data", new[] { Ref(toId) } } } }, { "message", message }, { "created_time", Now() } });
        }

        public void AddEvent(string name, string startTime, params string[] attending)
        {
            lock (m_lock)
                m_events.Add(new Dictionary<string, object> { { "id", NewId() }, { "name", name }, { "start_time", startTime }, { "attending", attending } });
        }

        /// <summary>
        /// What the login page hands out: a session key for the user, for the session exchange.
        /// </summary>
        public string Login(string userId)
        {
            lock (m_lock)
            {
                if (!m_users.ContainsKey(userId))
                    throw new ArgumentException("no such user", "userId");
                string key = Guid.NewGuid().ToString("N");
                m_sessions[key] = userId;
                return key;
            }
        }

        /// <summary>
        /// The posts on a user's wall, newest first.
        /// </summary>
        public string[] WallMessages(string userId)
        {
            lock (m_lock)
                return Feed(userId, false).Select(p => (string)p["message"]).ToArray();
        }

        public void Dispose()
        {
            m_listener.Close();
        }

        void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = m_listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    lock (m_lock)
                        Handle(context);
                }
                catch (Exception ex)
                {
                    Reply(context, 500, new Dictionary<string, object> { { "error", Error("Exception", ex.Message) } });
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            var args = HttpUtility.ParseQueryString(request.Url.Query);
            if (request.HttpMethod == "POST")
                args.Add(HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd()));
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');

            if (request.Url.AbsolutePath == "/oauth/exchange_sessions")
            {
                var result = new List<object>();
                foreach (string key in (args["sessions"] ?? "").Split(','))
                {
                    string userId;
                    if (!m_sessions.TryGetValue(key, out userId))
                    {
                        result.Add(null);
                        continue;
                    }
                    m_sessions.Remove(key);
                    string token = Guid.NewGuid().ToString("N");
                    m_tokens[token] = new Token { UserId = userId, Expires = DateTime.UtcNow.AddSeconds(TokenLifetime) };
                    result.Add(new Dictionary<string, object> { { "access_token", token }, { "expires", TokenLifetime } });
                }
                Reply(context, 200, result);
                return;
            }

            string token_ = args["access_token"];
            Token session;
            if (token_ == null || !m_tokens.TryGetValue(token_, out session) || session.Expires < DateTime.UtcNow)
            {
                Reply(context, 400, new Dictionary<string, object> { { "error", Error("OAuthException", token_ == null ? "An active access token must be used to query information about the current user." : "Error validating access token.") } });
                return;
            }
            string me = session.UserId;

            if (request.Url.AbsolutePath == "/method/auth.expireSession")
            {
                m_tokens.Remove(token_);
                Reply(context, 200, true);
                return;
            }

            string id = path[0] == "me" ? me : path[0];
            string connection = path.Length > 1 ? path[1] : null;
            User user;
            m_users.TryGetValue(id, out user);
            Dictionary<string, object> obj;
            m_objects.TryGetValue(id, out obj);
            if ((user == null && obj == null) || path.Length > 2)
            {
                Reply(context, 404, new Dictionary<string, object> { { "error", Error("GraphMethodException", "Unsupported " + request.HttpMethod.ToLower() + " request.") } });
                return;
            }

            switch (request.HttpMethod + " " + connection)
            {
                case "GET ":
                    Reply(context, 200, user != null ? UserJson(user, id == me) : obj);
                    return;
                case "GET picture":
                    // By default Facebook's Graph answers a picture request with a redirect to the
                    // image file; this stub writes the stored bytes into the reply itself and
                    // always labels them image/png, whatever format they are in.
                    context.Response.ContentType = "image/png";
                    context.Response.OutputStream.Write(user.Picture, 0, user.Picture.Length);
                    context.Response.Close();
                    return;
                case "GET friends":
                    // Facebook's Graph splits long connection lists into pages and adds paging
                    // links; every list this stub sends is one data array holding all matches,
                    // with no paging member.
                    Reply(context, 200, Data(user.Friends.Select(f => (object)Ref(f))));
                    return;
                case "GET feed":
                    Reply(context, 200, Data(Feed(id, false)));
                    return;
                case "GET posts":
                    Reply(context, 200, Data(Feed(id, true)));
                    return;
                case "GET inbox":
                case "GET outbox":
                    string side = connection == "inbox" ? "to" : "from";
                    Reply(context, 200, Data(m_messages.Where(m => side == "from" ? Id(m["from"]) == id : ((Dictionary<string, object>[])((Dictionary<string, object>)m["to"])["data"]).Any(t => Id(t) == id))));
                    return;
                case "GET events":
                    Reply(context, 200, Data(m_events.Where(e => ((string[])e["attending"]).Contains(id)).Select(e => new Dictionary<string, object> { { "id", e["id"] }, { "name", e["name"] }, { "start_time", e["start_time"] } })));
                    return;
                case "POST feed":
                case "POST comments":
                    string message = args["message"];
                    if (string.IsNullOrEmpty(message))
                    {
                        Reply(context, 400, new Dictionary<string, object> { { "error", Error("OAuthException", "(#100) Missing message or attachment") } });
                        return;
                    }
                    if (connection == "feed" && user == null)
                        break;
                    if (connection == "feed" && id != me && !user.Friends.Contains(me))
                    {
                        Reply(context, 403, new Dictionary<string, object> { { "error", Error("OAuthException", "(#200) The user hasn't authorized the application to perform this action") } });
                        return;
                    }
                    string newId = connection == "feed" ? id + "_" + NewId() : NewId();
                    var item = new Dictionary<string, object> { { "id", newId }, { "from", Ref(me) }, { "message", message }, { "created_time", Now() } };
                    m_objects[newId] = item;
                    if (connection == "feed")
                    {
                        item["to"] = new Dictionary<string, object> { { "data", new[] { Ref(id) } } };
                        item["type"] = "status";
                        item["updated_time"] = item["created_time"];
                        item["likes"] = new Dictionary<string, object> { { "data", new List<object>() }, { "count", 0 } };
                        item["comments"] = new Dictionary<string, object> { { "data", new List<object>() }, { "count", 0 } };
                    }
                    else if (obj != null && obj.ContainsKey("comments"))
                    {
                        item["parent"] = id;
                        Add(obj["comments"], item);
                    }
                    else
                        break;
                    Reply(context, 200, new Dictionary<string, object> { { "id", newId } });
                    return;
                case "POST likes":
                    if (obj == null || !obj.ContainsKey("likes"))
                        break;
                    var likes = (Dictionary<string, object>)obj["likes"];
                    if (!((List<object>)likes["data"]).Any(l => Id(l) == me))
                        Add(likes, Ref(me));
                    Reply(context, 200, true);
                    return;
                case "DELETE ":
                    if (obj == null)
                        break;
                    string wallOwner = obj.ContainsKey("to") ? Id(((Dictionary<string, object>[])((Dictionary<string, object>)obj["to"])["data"])[0]) : null;
                    if (Id(obj["from"]) != me && wallOwner != me)
                    {
                        Reply(context, 403, new Dictionary<string, object> { { "error", Error("OAuthException", "(#200) Permissions error") } });
                        return;
                    }
                    m_objects.Remove(id);
                    if (obj.ContainsKey("parent"))
                    {
                        var comments = (Dictionary<string, object>)m_objects[(string)obj["parent"]]["comments"];
                        ((List<object>)comments["data"]).Remove(obj);
                        comments["count"] = (int)comments["count"] - 1;
                    }
                    Reply(context, 200, true);
                    return;
            }
            Reply(context, 400, new Dictionary<string, object> { { "error", Error("GraphMethodException", "Unsupported " + request.HttpMethod.ToLower() + " request.") } });
        }

        /// <summary>
        /// Posts on a wall (to the user), or by the user (posts), newest first.
        /// </summary>
        List<Dictionary<string, object>> Feed(string userId, bool byUser)
        {
            return m_objects.Values.Where(o => o.ContainsKey("to") && (byUser ? Id(o["from"]) == userId
                : Id(((Dictionary<string, object>[])((Dictionary<string, object>)o["to"])["data"])[0]) == userId))
                .OrderByDescending(o => (string)o["created_time"]).ThenByDescending(o => (string)o["id"]).ToList();
        }

        Dictionary<string, object> UserJson(User user, bool self)
        {
            var json = new Dictionary<string, object> { { "id", user.Id }, { "name", user.Name } };
            if (!self)
                return json;
            // Facebook keeps first and last names as separate fields; this stub cuts them out of
            // the full name, so "Ab Cd Ef" gives first_name "Ab" and last_name "Ef", and a
            // one-word name gives that same word for both.
            json["first_name"] = user.Name.Split(' ')[0];
            json["last_name"] = user.Name.Split(' ').Last();
            return json;
        }

        static void Add(object list, object item)
        {
            var holder = (Dictionary<string, object>)list;
            ((List<object>)holder["data"]).Add(item);
            holder["count"] = (int)holder["count"] + 1;
        }

        Dictionary<string, object> Ref(string userId)
        {
            User user;
            m_users.TryGetValue(userId, out user);
            return new Dictionary<string, object> { { "name", user == null ? null : user.Name }, { "id", userId } };
        }

        static string Id(object reference)
        {
            return (string)((Dictionary<string, object>)reference)["id"];
        }

        static Dictionary<string, object> Data(IEnumerable<object> items)
        {
            return new Dictionary<string, object> { { "data", items.ToArray() } };
        }

        static Dictionary<string, object> Error(string type, string message)
        {
            return new Dictionary<string, object> { { "type", type }, { "message", message } };
        }

        string NewId()
        {
            return (m_nextId++).ToString();
        }

        static string Now()
        {
            // Facebook's Graph gives times to the whole second before the +0000 offset; this stub
            // adds seven digits of fractional seconds.
            return DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fffffff'+0000'");
        }

        static void Reply(HttpListenerContext context, int status, object json)
        {
            byte[] body = Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(json));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
