// Stand-in for ExitGames.Client.Photon (Photon client library): Hashtable.
using System.Collections.Generic;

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
    }
}
