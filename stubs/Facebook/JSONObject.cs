// A stand-in for Facebook's Graph client library (not served by any registry): the JSON value that
// FacebookAPI returns, with only the members Melvizo reads.
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace Facebook
{
    /// <summary>
    /// One value of a Graph reply: an object (Dictionary), an array (Array), a string (String) or
    /// an integer (Integer). Members that do not match the value stay null or 0.
    /// </summary>
    public class JSONObject
    {
        public IDictionary<string, JSONObject> Dictionary { get; private set; }
        public JSONObject[] Array { get; private set; }
        public string String { get; private set; }
        public long Integer { get; private set; }

        public bool IsArray
        {
            get { return Array != null; }
        }

        /// <summary>
        /// Parses a reply body.
        /// </summary>
        internal static JSONObject Parse(string json)
        {
            return From(new JavaScriptSerializer().DeserializeObject(json));
        }

        static JSONObject From(object value)
        {
            JSONObject result = new JSONObject();
            IDictionary<string, object> dictionary = value as IDictionary<string, object>;
            object[] array = value as object[];
            if (dictionary != null)
            {
                result.Dictionary = new Dictionary<string, JSONObject>();
                foreach (KeyValuePair<string, object> pair in dictionary)
                    result.Dictionary[pair.Key] = From(pair.Value);
            }
            else if (array != null)
            {
                result.Array = new JSONObject[array.Length];
                for (int i = 0; i < array.Length; i++)
                    result.Array[i] = From(array[i]);
            }
            else if (value is string)
            {
                result.String = (string)value;
            }
            else if (value is int || value is long)
            {
                result.Integer = System.Convert.ToInt64(value);
            }
            return result;
        }
    }
}
