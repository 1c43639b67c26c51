// A stand-in for Facebook's Graph client library (not served by any registry): only the members
// Melvizo calls. Each call is an HTTP request to the Graph address for the path, carrying the
// access token; the JSON reply is parsed into a JSONObject and an error reply raises
// FacebookAPIException. The environment variable MELVIZO_FACEBOOK_URL (e.g. http://127.0.0.1:8080)
// points the Graph address and the other Facebook addresses at a local server; unset, Facebook's
// own addresses stand.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Facebook
{
    public class FacebookAPI
    {
        public string AccessToken { get; set; }

        /// <summary>
        /// Base of the Graph calls, the picture address and the session exchange.
        /// </summary>
        public static string GraphAddress
        {
            get { return Environment.GetEnvironmentVariable("MELVIZO_FACEBOOK_URL") ?? "https://graph.facebook.com"; }
        }

        /// <summary>
        /// Base of the old REST calls (auth.expireSession).
        /// </summary>
        public static string ApiAddress
        {
            get { return Environment.GetEnvironmentVariable("MELVIZO_FACEBOOK_URL") ?? "https://api.facebook.com"; }
        }

        public JSONObject Get(string relativePath)
        {
            return Call("GET", relativePath, null);
        }

        public JSONObject Post(string relativePath, Dictionary<string, string> args)
        {
            return Call("POST", relativePath, args ?? new Dictionary<string, string>());
        }

        public JSONObject Delete(string relativePath)
        {
            return Call("DELETE", relativePath, null);
        }

        /// <summary>
        /// GET and DELETE carry the token in the query string, POST in the form-encoded body with
        /// the arguments.
        /// </summary>
        JSONObject Call(string method, string relativePath, Dictionary<string, string> args)
        {
            string token = AccessToken == null ? string.Empty : "access_token=" + Uri.EscapeDataString(AccessToken);
            string url = GraphAddress + relativePath;
            if (args == null && token.Length > 0)
                url += (url.Contains("?") ? "&" : "?") + token;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = method;
            if (args != null)
            {
                StringBuilder form = new StringBuilder(token);
                foreach (KeyValuePair<string, string> arg in args)
                    form.Append(form.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(arg.Key)).Append('=').Append(Uri.EscapeDataString(arg.Value ?? ""));
                byte[] body = Encoding.UTF8.GetBytes(form.ToString());
                request.ContentType = "application/x-www-form-urlencoded";
                request.ContentLength = body.Length;
                using (Stream stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
            }

            try
            {
                using (WebResponse response = request.GetResponse())
                    return Parse(new StreamReader(response.GetResponseStream()).ReadToEnd());
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                    throw;
                try
                {
                    Parse(new StreamReader(ex.Response.GetResponseStream()).ReadToEnd());
                }
                catch (ArgumentException)
                {
                }
                throw;
            }
        }

        /// <summary>
        /// An error reply is {"error":{"type":…,"message":…}}; its message becomes the exception's.
        /// </summary>
        static JSONObject Parse(string reply)
        {
            JSONObject json = JSONObject.Parse(reply);
            if (json.Dictionary != null && json.Dictionary.ContainsKey("error"))
            {
                IDictionary<string, JSONObject> error = json.Dictionary["error"].Dictionary;
                throw new FacebookAPIException(error["message"].String);
            }
            return json;
        }
    }
}
