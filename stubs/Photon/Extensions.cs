// Stand-in for Photon PUN classic: Extensions, PUN's extension methods on dictionaries (Hashtable.Merge).
using System.Collections;

public static partial class Extensions
{
    // Copies every entry of addHash into target (existing keys are overwritten).
    public static void Merge(this IDictionary target, IDictionary addHash)
    {
        if (addHash == null || target.Equals(addHash))
        {
            return;
        }
        foreach (object key in addHash.Keys)
        {
            target[key] = addHash[key];
        }
    }
}
