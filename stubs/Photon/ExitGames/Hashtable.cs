// Stand-in for ExitGames.Client.Photon (Photon client library): Hashtable.
using System.Collections.Generic;
using System.Text;

namespace ExitGames.Client.Photon
{
    public partial class Hashtable : Dictionary<object, object>
    {
        public Hashtable()
        {
        }

        // Like Photon's table: reading a missing key gives null instead of throwing.
        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set
            {
                base[key] = value;
            }
        }

        public override string ToString()
        {
            StringBuilder text = new StringBuilder("{");
            bool first = true;
            foreach (KeyValuePair<object, object> entry in this)
            {
                if (!first)
                {
                    text.Append(", ");
                }
                first = false;
                text.Append("(").Append(entry.Key).Append(")=(").Append(entry.Value == null ? "null" : entry.Value.ToString()).Append(")");
            }
            return text.Append("}").ToString();
        }
    }
}
