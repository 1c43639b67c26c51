// A stand-in for Google's servers, which can't be had here: the accounts service (ClientLogin,
// ClientAuth and IssueAuthToken, ServiceLoginAuth), Google Calendar's feeds and Picasa Web Albums'
// feeds, with only what Coriander.Google.Services calls. It listens on 127.0.0.1 only; the Rest
// library's REST_SERVICE_URL setting points the fixed google.com addresses at it. It checks the
// passwords of the accounts it is given, issues SID/LSID/Auth tickets and tokens and accepts them
// later, sets cookies on sign-in, and keeps the calendar events, albums and photos posted to it in
// memory and returns them in its feeds.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace Stubs.Google
{
    public class GoogleServer : IDisposable
    {
        static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        static readonly XNamespace Gd = "http://schemas.google.com/g/2005";
        static readonly XNamespace GAcl = "http://schemas.google.com/acl/2007";
        static readonly XNamespace GPhoto = "http://schemas.google.com/photos/2007";
        static readonly XNamespace Media = "http://search.yahoo.com/mrss/";
        const string AtomDate = "yyyy-MM-ddTHH:mm:ss.fffZ";

        class SignIn { public string Email; public string Lsid; }
        class AuthToken { public string Email; public string Service; }
        class CalendarEvent
        {
            public string Id, Owner, Title, Content, AuthorName, AuthorEmail, Where;
            public DateTime? Start, End;
            public DateTime Updated;
        }
        class Photo { public string Id, Title, Summary, ContentType; public byte[] Data; public DateTime Updated; }
        class Album
        {
            public string Id, Name, Owner, Title, Summary, Location, Access, Keywords;
            public DateTime Updated;
            public List<Photo> Photos = new List<Photo>();
        }

        readonly object sync = new object();
        readonly Dictionary<string, string> accounts;
        readonly Dictionary<string, SignIn> signIns = new Dictionary<string, SignIn>();
        readonly Dictionary<string, AuthToken> tokens = new Dictionary<string, AuthToken>();
        readonly Dictionary<string, string> calendarSessions = new Dictionary<string, string>();
        readonly List<CalendarEvent> events = new List<CalendarEvent>();
        readonly List<Album> albums = new List<Album>();
        readonly HttpListener listener = new HttpListener();
        readonly Thread thread;
        int lastId;

        /// <summary>Starts the server on a free port of 127.0.0.1 with the accounts (e-mail → password).</summary>
        public GoogleServer(IDictionary<string, string> accounts) : this(accounts, 0) { }

        /// <summary>Starts the server on the port (0: a free one) of 127.0.0.1.</summary>
        public GoogleServer(IDictionary<string, string> accounts, int port)
        {
            this.accounts = new Dictionary<string, string>(accounts, StringComparer.OrdinalIgnoreCase);
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = new Uri("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add(Url.ToString());
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "Google stand-in" };
            thread.Start();
        }

        /// <summary>The server's address, e.g. http://127.0.0.1:8080/.</summary>
        public Uri Url { get; private set; }

        public void Dispose()
        {
            listener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try
                {
                    lock (sync) Handle(context);
                }
                catch (Exception e)
                {
                    try { Reply(context, 500, "text/plain", e.Message); } catch (Exception) { }
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            byte[] body;
            using (MemoryStream buffer = new MemoryStream())
            {
                request.InputStream.CopyTo(buffer);
                body = buffer.ToArray();
            }
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(HttpUtility.UrlDecode).ToArray();
            string route = string.Join("/", path.Take(3));

            if (request.HttpMethod == "POST" && path.Length == 2 && path[0] == "accounts")
                Accounts(context, path[1], HttpUtility.ParseQueryString(Encoding.UTF8.GetString(body)));
            else if (path.Length >= 3 && path[0] == "calendar" && path[1] == "feeds")
                Calendar(context, path.Skip(2).ToArray(), body);
            else if (path.Length >= 5 && route == "data/feed/api" && path[3] == "user")
                Picasa(context, path.Skip(4).ToArray(), body);
            else
                Reply(context, 404, "text/plain", "Not found");
        }

        #region Accounts

        void Accounts(HttpListenerContext context, string endpoint, NameValueCollection form)
        {
            if (endpoint == "IssueAuthToken")
            {
                // Exchanges the SID/LSID of an earlier sign-in for a token of the service.
                SignIn signIn;
                if (form["SID"] == null || !signIns.TryGetValue(form["SID"], out signIn) || signIn.Lsid != form["LSID"])
                {
                    Reply(context, 403, "text/plain", "Error=BadAuthentication\n");
                    return;
                }
                Reply(context, 200, "text/plain", IssueToken(signIn.Email, form["service"]));
                return;
            }
            if (endpoint != "ClientLogin" && endpoint != "ClientAuth" && endpoint != "ServiceLoginAuth")
            {
                Reply(context, 404, "text/plain", "Not found");
                return;
            }

            // Google's ClientLogin can also refuse a sign-in with Error=CaptchaRequired and a
            // CAPTCHA to solve; this stub only checks the password, and for an unknown account or
            // a wrong password it always answers Error=BadAuthentication.
            string email = FindAccount(form["Email"]);
            if (email == null || accounts[email] != form["Passwd"])
            {
                Reply(context, 403, "text/plain", "Error=BadAuthentication\n");
                return;
            }
            string sid = NewToken(), lsid = NewToken();
            signIns[sid] = new SignIn { Email = email, Lsid = lsid };

            if (endpoint == "ClientLogin")
            {
                Reply(context, 200, "text/plain", "SID=" + sid + "\nLSID=" + lsid + "\nAuth=" + IssueToken(email, form["service"]) + "\n");
            }
            else if (endpoint == "ClientAuth")
            {
                Reply(context, 200, "text/plain", "SID=" + sid + "\nLSID=" + lsid + "\n");
            }
            else
            {
                // The web sign-in sets the session cookies (for this host: no Domain) and sends the
                // browser on to the service.
                context.Response.Headers.Add("Set-Cookie", "SID=" + sid + "; Path=/");
                context.Response.Headers.Add("Set-Cookie", "LSID=" + lsid + "; Path=/");
                // The browser is sent on to /<service>/ on this server (/mail/ when the form names
                // no service), and this server answers that path only with 404 Not found, where
                // Google would open the service.
                context.Response.RedirectLocation = new Uri(Url, "/" + (form["service"] ?? "mail") + "/").ToString();
                Reply(context, 302, "text/plain", "");
            }
        }

        /// <summary>
        /// Tokens that Google issues lapse after a while; here a token, like a SID/LSID pair, stays
        /// valid for as long as the server runs, since nothing removes it.
        /// </summary>
        string IssueToken(string email, string service)
        {
            string token = NewToken();
            tokens[token] = new AuthToken { Email = email, Service = service };
            return token;
        }

        // An account is named by its e-mail address or by the name part before the '@'.
        string FindAccount(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (accounts.ContainsKey(name)) return accounts.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            return accounts.Keys.FirstOrDefault(k => string.Equals(k.Split('@')[0], name, StringComparison.OrdinalIgnoreCase));
        }

        // The account of the "Authorization: GoogleLogin auth=…" header, if its token was issued for the service.
        string Authorize(HttpListenerRequest request, string service)
        {
            string header = request.Headers["Authorization"];
            const string prefix = "GoogleLogin auth=";
            AuthToken token;
            if (header == null || !header.StartsWith(prefix) || !tokens.TryGetValue(header.Substring(prefix.Length), out token) || token.Service != service)
                return null;
            return token.Email;
        }

        #endregion

        #region Calendar

        void Calendar(HttpListenerContext context, string[] path, byte[] body)
        {
            HttpListenerRequest request = context.Request;
            string email = Authorize(request, "cl");
            if (email == null)
            {
                Reply(context, 401, "text/plain", "Token invalid");
                return;
            }

            // The calendar service binds a session to the token: a request without it is sent to the
            // same address with its gsessionid.
            string token = request.Headers["Authorization"];
            string session;
            if (!calendarSessions.TryGetValue(token, out session))
                calendarSessions[token] = session = NewToken();
            if (request.QueryString["gsessionid"] != session)
            {
                string query = request.Url.Query;
                string location = request.Url.GetLeftPart(UriPartial.Path) + (query.Length > 0 ? query + "&" : "?") + "gsessionid=" + session;
                context.Response.RedirectLocation = location;
                Reply(context, 302, "text/plain", "");
                return;
            }

            string owner = path[0] == "default" ? email : FindAccount(path[0]);
            if (owner != email)
            {
                Reply(context, 403, "text/plain", "Forbidden");
                return;
            }
            string feed = string.Join("/", path.Skip(1));

            if (feed == "" && request.HttpMethod == "GET")
                Reply(context, 200, Feed("Calendars of " + email, CalendarEntry(email)));
            else if (feed == "private/full" && request.HttpMethod == "POST")
                CreateEvent(context, email, body);
            else if (feed == "private/full" && request.HttpMethod == "GET")
                Reply(context, 200, Feed(email, QueryEvents(email, request.QueryString).Select(EventEntry).ToArray()));
            else if (feed == "acl/full" && request.HttpMethod == "GET")
                Reply(context, 200, Feed("Access control list of " + email, AclEntry(email, "owner")));
            else
                Reply(context, 404, "text/plain", "Not found");
        }

        void CreateEvent(HttpListenerContext context, string email, byte[] body)
        {
            XElement entry = XDocument.Load(new MemoryStream(body)).Root;
            XElement when = entry.Element(Gd + "when");
            XElement author = entry.Element(Atom + "author") ?? new XElement(Atom + "author");
            CalendarEvent item = new CalendarEvent
            {
                Id = NewId(),
                Owner = email,
                Title = (string)entry.Element(Atom + "title"),
                Content = (string)entry.Element(Atom + "content"),
                AuthorName = (string)author.Element(Atom + "name"),
                AuthorEmail = (string)author.Element(Atom + "email"),
                Where = (string)entry.Elements(Gd + "where").Attributes("valueString").FirstOrDefault(),
                Start = when == null ? (DateTime?)null : ParseDate((string)when.Attribute("startTime")),
                End = when == null ? (DateTime?)null : ParseDate((string)when.Attribute("endTime")),
                Updated = DateTime.UtcNow
            };
            if (item.Title == null)
            {
                Reply(context, 400, "text/plain", "Missing title");
                return;
            }
            events.Add(item);
            Reply(context, 201, new XDocument(EventEntry(item)));
        }

        // start-min and start-max select the events that overlap [start-min, start-max).
        IEnumerable<CalendarEvent> QueryEvents(string email, NameValueCollection query)
        {
            DateTime? min = query["start-min"] == null ? (DateTime?)null : ParseDate(query["start-min"]);
            DateTime? max = query["start-max"] == null ? (DateTime?)null : ParseDate(query["start-max"]);
            // Google Calendar hands out event feeds a page at a time, limited by max-results, with
            // totals and next links; this stub reads no query parameter but start-min and
            // start-max and returns every matching event at once, ordered by start.
            return events.Where(e => e.Owner == email
                    && (min == null || (e.End ?? e.Start) > min)
                    && (max == null || e.Start < max))
                .OrderBy(e => e.Start);
        }

        XElement EventEntry(CalendarEvent item)
        {
            // Google's event entries carry self and edit links, through which an event is changed
            // or deleted; entries built here have no links, and this server accepts no update or
            // delete of an event.
            XElement entry = new XElement(Atom + "entry",
                new XAttribute(XNamespace.Xmlns + "gd", Gd),
                new XElement(Atom + "id", new Uri(Url, "/calendar/feeds/default/private/full/" + item.Id)),
                new XElement(Atom + "updated", item.Updated.ToString(AtomDate, CultureInfo.InvariantCulture)),
                new XElement(Atom + "title", new XAttribute("type", "text"), item.Title),
                new XElement(Atom + "content", new XAttribute("type", "text"), item.Content ?? ""),
                new XElement(Atom + "author", new XElement(Atom + "name", item.AuthorName ?? ""), new XElement(Atom + "email", item.AuthorEmail ?? "")),
                new XElement(Gd + "where", new XAttribute("valueString", item.Where ?? "")));
            if (item.Start != null)
                entry.Add(new XElement(Gd + "when",
                    new XAttribute("startTime", item.Start.Value.ToString(AtomDate, CultureInfo.InvariantCulture)),
                    new XAttribute("endTime", (item.End ?? item.Start).Value.ToString(AtomDate, CultureInfo.InvariantCulture))));
            return entry;
        }

        /// <summary>
        /// Google's calendar list holds every calendar an account owns or follows; this stub's list
        /// always has just this one entry, the account's own calendar.
        /// </summary>
        XElement CalendarEntry(string email)
        {
            return new XElement(Atom + "entry",
                new XElement(Atom + "id", new Uri(Url, "/calendar/feeds/" + HttpUtility.UrlEncode(email))),
                new XElement(Atom + "title", new XAttribute("type", "text"), email),
                new XElement(Atom + "link", new XAttribute("rel", "alternate"), new XAttribute("type", "application/atom+xml"),
                    new XAttribute("href", new Uri(Url, "/calendar/feeds/" + HttpUtility.UrlEncode(email) + "/private/full"))),
                new XElement(Atom + "author", new XElement(Atom + "email", email)));
        }

        /// <summary>
        /// The access list likewise holds only one entry, the owner role of the account itself,
        /// where Google lists every grant made on the calendar.
        /// </summary>
        XElement AclEntry(string email, string role)
        {
            return new XElement(Atom + "entry",
                new XAttribute(XNamespace.Xmlns + "gAcl", GAcl),
                new XElement(Atom + "id", new Uri(Url, "/calendar/feeds/" + HttpUtility.UrlEncode(email) + "/acl/full/user:" + HttpUtility.UrlEncode(email))),
                new XElement(Atom + "title", new XAttribute("type", "text"), role),
                new XElement(GAcl + "scope", new XAttribute("type", "user"), new XAttribute("value", email)),
                new XElement(GAcl + "role", new XAttribute("value", "http://schemas.google.com/gCal/2005#" + role)));
        }

        #endregion

        #region Picasa

        void Picasa(HttpListenerContext context, string[] path, byte[] body)
        {
            HttpListenerRequest request = context.Request;
            string user = FindAccount(path[0]);
            Album album = null;
            if (user == null || (path.Length != 1 && !(path.Length == 3 && path[1] == "album")))
            {
                Reply(context, 404, "text/plain", "Unknown user");
                return;
            }
            if (path.Length == 3)
            {
                album = albums.FirstOrDefault(a => a.Owner == user && (a.Name == path[2] || a.Id == path[2]));
                if (album == null || (album.Access != "public" && Authorize(request, "lh2") != user))
                {
                    Reply(context, 404, "text/plain", "No album found");
                    return;
                }
            }

            if (request.HttpMethod == "GET")
            {
                if (album == null)
                    Reply(context, 200, Feed(path[0], albums.Where(a => a.Owner == user && (a.Access == "public" || Authorize(request, "lh2") == user)).Select(AlbumEntry).ToArray()));
                else
                    Reply(context, 200, Feed(album.Title, album.Photos.Select(p => PhotoEntry(album, p)).ToArray()));
                return;
            }
            if (request.HttpMethod != "POST")
            {
                Reply(context, 405, "text/plain", "Method not allowed");
                return;
            }
            if (Authorize(request, "lh2") != user)
            {
                Reply(context, 403, "text/plain", "Token invalid");
                return;
            }

            if (album == null)
            {
                XElement entry = XDocument.Load(new MemoryStream(body)).Root;
                string title = (string)entry.Element(Atom + "title");
                if (string.IsNullOrEmpty(title))
                {
                    Reply(context, 400, "text/plain", "Missing title");
                    return;
                }
                XElement group = entry.Element(Media + "group");
                album = new Album
                {
                    Id = NewId(),
                    Name = Regex.Replace(title, "[^A-Za-z0-9]", ""),
                    Owner = user,
                    Title = title,
                    Summary = (string)entry.Element(Atom + "summary"),
                    Location = (string)entry.Element(GPhoto + "location"),
                    Access = (string)entry.Element(GPhoto + "access") ?? "public",
                    Keywords = group == null ? null : (string)group.Element(Media + "keywords"),
                    Updated = DateTime.UtcNow
                };
                albums.Add(album);
                Reply(context, 201, new XDocument(AlbumEntry(album)));
                return;
            }

            // A photo comes as multipart/related: the atom entry, then the media.
            List<KeyValuePair<string, byte[]>> parts = ReadMultipart(request.ContentType, body);
            KeyValuePair<string, byte[]> media = parts.FirstOrDefault(p => p.Key != null && !p.Key.StartsWith("application/atom+xml"));
            if (parts.Count < 2 || media.Value == null)
            {
                Reply(context, 400, "text/plain", "No media");
                return;
            }
            XElement photoEntry = XDocument.Load(new MemoryStream(parts[0].Value)).Root;
            Photo photo = new Photo
            {
                Id = NewId(),
                Title = (string)photoEntry.Element(Atom + "title"),
                Summary = (string)photoEntry.Element(Atom + "summary"),
                ContentType = media.Key,
                Data = media.Value,
                Updated = DateTime.UtcNow
            };
            album.Photos.Add(photo);
            album.Updated = photo.Updated;
            Reply(context, 201, new XDocument(PhotoEntry(album, photo)));
        }

        // Splits a multipart body into (content type, content) pairs.
        static List<KeyValuePair<string, byte[]>> ReadMultipart(string contentType, byte[] body)
        {
            List<KeyValuePair<string, byte[]>> parts = new List<KeyValuePair<string, byte[]>>();
            Match boundary = Regex.Match(contentType ?? "", "boundary=\"?([^\";]+)\"?");
            if (!contentType.StartsWith("multipart/") || !boundary.Success) return parts;
            // Latin-1 maps each byte to one char, so binary parts come back unchanged.
            Encoding latin1 = Encoding.GetEncoding(28591);
            string[] sections = latin1.GetString(body).Split(new[] { "--" + boundary.Groups[1].Value }, StringSplitOptions.None);
            foreach (string section in sections.Skip(1))
            {
                if (section.StartsWith("--")) break;
                int end = section.IndexOf("\r\n\r\n");
                if (end < 0) continue;
                string type = section.Substring(0, end).Split('\n')
                    .Select(h => h.Trim()).Where(h => h.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase))
                    .Select(h => h.Substring("Content-Type:".Length).Trim()).FirstOrDefault();
                string content = section.Substring(end + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                parts.Add(new KeyValuePair<string, byte[]>(type, latin1.GetBytes(content)));
            }
            return parts;
        }

        XElement AlbumEntry(Album album)
        {
            return new XElement(Atom + "entry",
                new XAttribute(XNamespace.Xmlns + "gphoto", GPhoto),
                new XAttribute(XNamespace.Xmlns + "media", Media),
                new XElement(Atom + "id", new Uri(Url, "/data/entry/api/user/" + album.Owner + "/albumid/" + album.Id)),
                new XElement(Atom + "updated", album.Updated.ToString(AtomDate, CultureInfo.InvariantCulture)),
                new XElement(Atom + "title", new XAttribute("type", "text"), album.Title),
                new XElement(Atom + "summary", new XAttribute("type", "text"), album.Summary ?? ""),
                new XElement(GPhoto + "id", album.Id),
                new XElement(GPhoto + "name", album.Name),
                new XElement(GPhoto + "location", album.Location ?? ""),
                new XElement(GPhoto + "access", album.Access),
                new XElement(GPhoto + "numphotos", album.Photos.Count),
                new XElement(Media + "group", new XElement(Media + "keywords", album.Keywords ?? "")),
                new XElement(Atom + "category", new XAttribute("scheme", "http://schemas.google.com/g/2005#kind"),
                    new XAttribute("term", "http://schemas.google.com/photos/2007#album")));
        }

        /// <summary>
        /// Google's photo entries give the image's address in the content element's src and add
        /// media:group details such as thumbnails; here content carries only the type, and this
        /// server offers no address from which the stored bytes could be read back.
        /// </summary>
        XElement PhotoEntry(Album album, Photo photo)
        {
            return new XElement(Atom + "entry",
                new XAttribute(XNamespace.Xmlns + "gphoto", GPhoto),
                new XElement(Atom + "id", new Uri(Url, "/data/entry/api/user/" + album.Owner + "/albumid/" + album.Id + "/photoid/" + photo.Id)),
                new XElement(Atom + "updated", photo.Updated.ToString(AtomDate, CultureInfo.InvariantCulture)),
                new XElement(Atom + "title", new XAttribute("type", "text"), photo.Title ?? ""),
                new XElement(Atom + "summary", new XAttribute("type", "text"), photo.Summary ?? ""),
                new XElement(Atom + "content", new XAttribute("type", photo.ContentType)),
                new XElement(GPhoto + "id", photo.Id),
                new XElement(GPhoto + "albumid", album.Id),
                new XElement(GPhoto + "size", photo.Data.Length),
                new XElement(Atom + "category", new XAttribute("scheme", "http://schemas.google.com/g/2005#kind"),
                    new XAttribute("term", "http://schemas.google.com/photos/2007#photo")));
        }

        #endregion

        #region Helpers

        XDocument Feed(string title, params XElement[] entries)
        {
            return new XDocument(new XElement(Atom + "feed",
                new XElement(Atom + "title", new XAttribute("type", "text"), title),
                new XElement(Atom + "updated", DateTime.UtcNow.ToString(AtomDate, CultureInfo.InvariantCulture)),
                entries));
        }

        // Dates are read as UTC; those without a zone (the query's start-min/start-max) too.
        static DateTime ParseDate(string value)
        {
            return DateTime.Parse(value.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        string NewId()
        {
            return (++lastId).ToString(CultureInfo.InvariantCulture);
        }

        static string NewToken()
        {
            byte[] bytes = new byte[24];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create()) random.GetBytes(bytes);
            return Convert.ToBase64String(bytes).Replace('+', '-').Replace('/', '_');
        }

        static void Reply(HttpListenerContext context, int status, XDocument document)
        {
            Reply(context, status, "application/atom+xml; charset=utf-8",
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + document.Root.ToString(SaveOptions.DisableFormatting));
        }

        // The body goes in one write with its length, so a reader does not see it in pieces.
        static void Reply(HttpListenerContext context, int status, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        #endregion
    }
}
