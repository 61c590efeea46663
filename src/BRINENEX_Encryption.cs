/*
 * Static wrappers that call PackUtility.cryptDataFromKey with the same fixed arguments, differing
 * only in the first flag, and return the array they were given.
 */
using UnityEngine;

public class BRINENEX_Encryption : MonoBehaviour
{
   public static byte[] Encryption(byte[] src_bytes, string key)
    {
        PackUtility.cryptDataFromKey(true, src_bytes, 0, 100, key, false);
        return src_bytes;
    }

    public static byte[] Decryption(byte[] src_bytes, string key)
    {
        PackUtility.cryptDataFromKey(false, src_bytes, 0, 100, key, false);
        return src_bytes;
    }
}
