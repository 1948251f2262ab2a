// Stand-in for Photon PUN classic: Extensions (Hashtable.Merge).
using System.Collections;

public static partial class Extensions
{
    public static void Merge(this IDictionary target, IDictionary addHash)
    {
        foreach (object key in addHash.Keys)
        {
            target[key] = addHash[key];
        }
    }
}
