/*
 * Wraps a single FacebookAPI instance so callers can make Graph requests by relative path. The
 * access token lives on that inner object, while the other credential and session properties are
 * only stored in this class. Get, Post and Delete forward directly to the inner object, and
 * GetMyName reads the current user's name.
 */
using System;
using System.Collections.Generic;
using Facebook;

namespace Melvizo.Core
{
    internal class FacebookApiWrapper
    {
        /// <summary>
        /// Created in the constructor, so the access token and all requests share this one
        /// instance.
        /// </summary>
        private FacebookAPI facebookAPI;

        string appId;

        public string ApplicationID
        {
            get { return appId; }
            set { appId = value; }
        }

        string apiKey;

        public string APIKey
        {
            get { return apiKey; }
            set { apiKey = value; }
        }

        string appSecret;

        public string ApplicationSecret
        {
            get { return appSecret; }
            set { appSecret = value; }
        }

        /// <summary>
        /// Has no backing field: it reads and writes the token on the inner API object, so a new
        /// value applies to the requests that follow.
        /// </summary>
        public string AccessToken
        {
            get { return facebookAPI.AccessToken; }
            set { facebookAPI.AccessToken = value; }
        }

        string expiryTime;

        public string ExpiryTime
        {
            get { return expiryTime; }
            set { expiryTime = value; }
        }

        string sessionKey;

        public string SessionKey
        {
            get { return sessionKey; }
            set { sessionKey = value; }
        }

        string sessionSecret;

        public string SessionSecret
        {
            get { return sessionSecret; }
            set { sessionSecret = value; }
        }

        public FacebookApiWrapper()
        {
            facebookAPI = new FacebookAPI();
        }

        /// <summary>
        /// Returns the name field of the /me object, but returns the exception message on a
        /// FacebookAPIException, so the string alone doesn't show whether the call failed.
        /// </summary>
        public string GetMyName()
        {
            try
            {
                JSONObject json = facebookAPI.Get("/me");
                return json.Dictionary["name"].String;
            }
            catch (FacebookAPIException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Unlike GetMyName, this catches nothing, so API exceptions reach the caller.
        /// </summary>
        public JSONObject Get(string relativePath)
        {
           return facebookAPI.Get(relativePath);
        }

        public JSONObject Post(string relativePath, Dictionary<string, string> args)
        {
             return facebookAPI.Post(relativePath, args);
        }

        public JSONObject Delete(string relativePath)
        {
            return facebookAPI.Delete(relativePath);
        }
    }
}
