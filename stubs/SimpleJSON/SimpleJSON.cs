// Stand-in for SimpleJSON: the members the scripts use, handed on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Null where the text does not parse.</summary>
        public static JSONNode Parse(string aJSON)
        {
            try { return new JSONNode(JToken.Parse(aJSON)); }
            catch (JsonException) { return null; }
        }
    }

    public class JSONNode
    {
        readonly JToken mToken;

        internal JSONNode(JToken token) { mToken = token; }

        /// <summary>Null for a missing key.</summary>
        public JSONNode this[string aKey]
        {
            get
            {
                JToken value = mToken is JObject ? mToken[aKey] : null;
                return value == null ? null : new JSONNode(value);
            }
        }

        public int AsInt { get { int value; int.TryParse(this, out value); return value; } }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.mToken is JValue ? (string)d.mToken : d.mToken.ToString(Formatting.None);
        }
    }
}
