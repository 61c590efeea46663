/*
 * Holds encoding helpers: Rijndael string encryption with Base64 or hex output, a constant rolling
 * XOR for strings written as "0x00," lists, hex and MD5 helpers, and byte-level ciphers.
 * cryptDataFromKey and cryptBlockDataFromKey both hash a text key with getIntHashFromText and pick
 * a KeyData row from c_cryptList by that hash. They pass the row's taps, rounds and XOR byte to
 * crypt, and the block variant also wraps the data in a pseudo-random XOR stream. Each transform
 * has a mirrored decrypt path, so the same key and length restore the input.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;

/// <summary>
/// パック暗号化関数をクラス化したもの.
/// </summary>
public	class	PackUtility
{
	/// <summary>
	/// Both get overloads read from this buffer, and get(start, length) throws if start + length
	/// runs past its 1000 bytes.
	/// </summary>
	public	static	byte[] modelData = new byte[1000];

	static	uint	m_w = 95;
	static	uint	m_f = 155;
	static	uint	m_m = 64;
	static	uint	m_s = 225;
	static	uint	m_e = 192;

	public	static	byte[]	get( int start, int length)
	{
		byte[]			copy = new byte[length];
		System.Array.Copy(modelData, start, copy, 0, length);
		return	copy;
	}

	public	static	int	get( int index)
	{
		return modelData[index];
	}


    /// <summary>
    /// INVALID, like any value other than HEX, takes the Base64 path in both RJ256 methods.
    /// </summary>
    public enum encodeMode
    {
        INVALID = -1,
        BASE64 = 0, // Base64エンコードで返却.
        HEX, // 16進数文字列.
    }

    /// <summary>
    /// Rijndael 256 で暗号化.
    /// </summary>
    public static string EncryptRJ256( string prm_text_to_encrypt, string inIV, string inKey, encodeMode encMode)
    {
        string Key = inKey;
        string IV = inIV;
        string sToEncrypt = prm_text_to_encrypt;

        using (RijndaelManaged rj = new RijndaelManaged())
        {
            // With a 256-bit key and 256-bit block, the UTF-8 bytes of inKey and inIV are expected
            // to be 32 bytes each; the library rejects other lengths.
            rj.Padding = PaddingMode.PKCS7;
            rj.Mode = CipherMode.CBC;
            rj.KeySize = 256;
            rj.BlockSize = 256;
            byte[] key = new byte[0];
            byte[] iv = new byte[0];

            key = Encoding.UTF8.GetBytes(Key);
            iv = Encoding.UTF8.GetBytes(IV);
            ICryptoTransform encryptor = rj.CreateEncryptor(key, iv);
            byte[] xBuff = null;
            using (MemoryStream msEncrypt = new MemoryStream())
            {
                using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                    byte[] xXml = Encoding.UTF8.GetBytes(sToEncrypt);
                    csEncrypt.Write(xXml, 0, xXml.Length);
                    // FlushFinalBlock writes the PKCS7-padded last block, so the output is a whole
                    // number of 32-byte blocks: a 10-byte input gives 32 bytes and a 32-byte input
                    // gives 64.
                    csEncrypt.FlushFinalBlock();

                    xBuff = msEncrypt.ToArray();
                }
            }

            // ch writes HEX as lowercase two-digit pairs, and rh in DecryptRJ256 reads them back.
            switch (encMode)
            {
                case encodeMode.BASE64:
                default:
                    return System.Convert.ToBase64String(xBuff);
                case encodeMode.HEX:
                    return ch(xBuff);
            }
        }
    }

    /// <summary>
    /// Rijndael 256 で復号化.
    /// </summary>
    public static string DecryptRJ256( string prm_text_to_decrypt, string inIV, string inKey, encodeMode encMode = encodeMode.BASE64)
    {
        string returnValue = string.Empty;
        string Key = inKey;
        string IV = inIV;
        string sToDecrypt = prm_text_to_decrypt;

        using (RijndaelManaged rj = new RijndaelManaged())
        {
            rj.Padding = PaddingMode.PKCS7;
            rj.Mode = CipherMode.CBC;
            rj.KeySize = 256;
            rj.BlockSize = 256;
            byte[] key = new byte[0];
            byte[] iv = new byte[0];

            key = Encoding.UTF8.GetBytes(Key);
            iv = Encoding.UTF8.GetBytes(IV);
            // Needs the same key and IV strings that EncryptRJ256 was given.
            ICryptoTransform decryptor = rj.CreateDecryptor(key, iv);

            byte[] xEncrypted = null;
            switch (encMode)
            {
                case encodeMode.BASE64:
                default:
                    xEncrypted = System.Convert.FromBase64String(sToDecrypt);
                    break;
                case encodeMode.HEX:
                    xEncrypted = rh(sToDecrypt);
                    break;
            }

            // Under PKCS7 the ciphertext is always longer than the plaintext, so this buffer fits
            // it, and readSize trims off the padding.
            byte[] xBuff = new byte[xEncrypted.Length];
            using (MemoryStream msDecrypt = new MemoryStream(xEncrypted))
            {
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                {
                    int readSize = csDecrypt.Read(xBuff, 0, xBuff.Length);
                    returnValue = Encoding.UTF8.GetString(xBuff, 0, readSize);
                }
            }
        }

        return returnValue;
    }

    /// <summary>
    /// 指定数のランダムなバイト値を "0x00," 形式の文字列で生成する.
    /// </summary>
    public static string bc( int count)
    {
        StringBuilder xBuild = new StringBuilder();
        // count must be at least 1, because the final Remove strips the trailing comma and gets
        // index -1 when nothing was written.
        byte[] xRandom = new byte[count];

        using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
        {
            rng.GetBytes(xRandom);
        }

        foreach (byte randomValue in xRandom)
        {
            xBuild.Append("0x");
            xBuild.Append(randomValue.ToString("x2"));
            xBuild.Append(",");
        }

        xBuild.Remove(xBuild.Length - 1, 1);
        return xBuild.ToString();
    }

    /// <summary>
    /// 文字列を符号化し "0x00," 形式の文字列に変換.
    /// </summary>
    public static string cc( string value)
    {
        byte[] xSource = Encoding.UTF8.GetBytes(value);
        byte[] xBuff = new byte[xSource.Length];
        // Each byte is XORed with a rolling code that cycles every four bytes through m_f,
        // m_f^m_s, m_f^m_s^0xFF and m_f^0xFF, so oc restores the text; an empty string leaves
        // nothing for the final Remove.
        uint code = m_f;

        for (int iPos = 0; iPos < xSource.Length; ++iPos)
        {
            xBuff[iPos] = (byte)(xSource[iPos] ^ code);
            code = (iPos % 2 == 0) ? (code ^ m_s) : (code ^ 0xFF);
        }

        StringBuilder xBuild = new StringBuilder();

        foreach (byte convertValue in xBuff)
        {
            xBuild.Append("0x");
            xBuild.Append(convertValue.ToString("x2"));
            xBuild.Append(",");
        }

        xBuild.Remove(xBuild.Length - 1, 1);
        return xBuild.ToString();
    }

    /// <summary>
    /// cc で符号化したバイナリを文字列に戻す.
    /// </summary>
    public static string oc( byte[] value)
    {
        // Uses the same rolling XOR as cc, so it takes the bytes that cc listed, not the "0x00,"
        // text.
        byte[] xSource = value;
        byte[] xBuff = new byte[xSource.Length];
        uint code = m_f;

        for (int iPos = 0; iPos < xSource.Length; ++iPos)
        {
            xBuff[iPos] = (byte)(xSource[iPos] ^ code);
            code = (iPos % 2 == 0) ? (code ^ m_s) : (code ^ 0xFF);
        }

        return Encoding.UTF8.GetString(xBuff);
    }

    /// <summary>
    /// 指定文字列の16進数を用いた文字列に変換.
    /// </summary>
    public static string ch( string value)
    {
        string returnValue = string.Empty;

        // Hex of the UTF-8 bytes, e.g. "A" gives "41" and "é" gives "c3a9".
        byte[] xBuff = System.Text.Encoding.UTF8.GetBytes(value);
		return	ch(xBuff);
    }

    /// <summary>
    /// 指定バイナリを16進数文字列に変換.
    /// </summary>
    public static string ch(byte[] inArray)
    {
        string returnValue = string.Empty;
        StringBuilder xBuild = new StringBuilder();

        foreach (byte convertValue in inArray)
        {
            xBuild.Append(convertValue.ToString("x2"));
        }

        returnValue = xBuild.ToString();
        return returnValue;
    }


    /// <summary>
    /// 指定16進数字列を数値に変換.
    /// </summary>
    public static byte[] rh(string value)
    {
        // Reads pairs from the start, so an odd final character is ignored and a non-hex pair
        // makes Convert.ToByte throw; "41ff" gives {0x41, 0xff}.
        byte[] returnValues = new byte[value.Length / 2];

        for (int i = 0; i < value.Length / 2; ++i)
        {
            string target = value.Substring(i * 2, 2);
            byte result = System.Convert.ToByte(target, 16);

            returnValues[i] = result;
        }

        return returnValues;
    }

    /// <summary>
    /// 文字列をIDで使えるMD5ハッシュ値に符号化する.
    /// </summary>
    public static string createMD5Hash(string value)
    {
        string returnValue = string.Empty;

        // MD5 yields 16 bytes, so the result is 32 lowercase hex characters.
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
            byte[] xBuff = System.Text.Encoding.UTF8.GetBytes(value);
            byte[] xHash = md5.ComputeHash(xBuff);
            StringBuilder xBuild = new StringBuilder();

            foreach (byte convertValue in xHash)
            {
                xBuild.Append(convertValue.ToString("x2"));
            }

            returnValue = xBuild.ToString();
        }

        return returnValue;
    }

    /// <summary>
    /// 汎用暗号化処理(参考)
    /// </summary>
    public static void crypt( bool encrypt, byte[] bytesData, int startIndex, int dataSize, int[] tapOrg, int roundCount, byte baseXOR, bool enableCryptEx = false, int exKey = 0) {
        // Decryption reverses a clone so that tapOrg is left untouched, and tap order does not
        // change the XOR result.
        int[] taps;
        if( encrypt) {
            taps = tapOrg;
        } else {
            taps = (int[])tapOrg.Clone();
            System.Array.Reverse(taps);
        }

        if( encrypt) {
            if( enableCryptEx) {
                int CreateValue = exKey;
                for( int iPos = 0 ; iPos < dataSize ; ++iPos) {
                    bytesData[startIndex + iPos] ^= (byte)baseXOR;
                    // 16-bit shift register: bits 0, 2, 3 and 5 are XORed and shifted into bit 15,
                    // and the low byte of each new state is XORed into one data byte after
                    // baseXOR.
                    int nXORBit = ((CreateValue >> 0) ^ (CreateValue >> 2) ^ (CreateValue >> 3) ^ (CreateValue >> 5)) & 0x01;
                    CreateValue = ((CreateValue >> 1) | (nXORBit << 15));
                    CreateValue &= 0xFFFF;
                    bytesData[startIndex + iPos] ^= (byte)(CreateValue & 0xFF);
                }
            } else {
                for( int powPos = 0 ; powPos < dataSize ; ++powPos) {
                    bytesData[startIndex + powPos] ^= (byte)baseXOR;
                }
            }
        }

        // Each byte is rewritten roundCount times.
        int size = dataSize * roundCount;

        int cryptStartAT = encrypt ? 0 : 1;

        //! 暗号化開始
        for( int pos = 0 ; pos < size ; ++pos) {
            // cryptAT is the byte just before cryptStartAT, wrapping round. Encryption starts at
            // dataSize-1 and walks down, and decryption starts at 0 and walks up.
            // dataSize·roundCount steps end encryption on index 0, so decryption replays the steps
            // in exact reverse; with dataSize 4 and one round, encryption rewrites 3,2,1,0 and
            // decryption 0,1,2,3.
            int cryptAT = (cryptStartAT + (dataSize - 1)) % (dataSize);

            byte temp = bytesData[startIndex + (cryptAT)];
            int taps_Size = taps.Length;
            for( int tapPos = 0 ; tapPos < taps_Size ; ++tapPos) {
                // Taps wrap modulo dataSize. A tap landing on cryptAT is skipped; every other
                // target is left unchanged in this step, so applying the same XOR again restores
                // the byte.
                int targetAT = (cryptStartAT + taps[tapPos]) % dataSize;

                if( cryptAT != targetAT) {
                    temp = (byte)(temp ^ bytesData[startIndex + targetAT]);
                }
            }
            bytesData[startIndex + cryptAT] = temp;

            if( encrypt) {
                --cryptStartAT;
                if( (cryptStartAT) < 0) {
                    cryptStartAT = dataSize - 1;
                }
            } else {
                ++cryptStartAT;
                if( (cryptStartAT) >= dataSize) {
                    cryptStartAT = 0;
                }
            }
        }

        if( !encrypt) {
            if( enableCryptEx) {
                int CreateValue = exKey;
                for( int iPos = 0 ; iPos < dataSize ; ++iPos) {
                    // The register sequence is the same as on encryption, with the two XORs
                    // applied in reverse order.
                    int nXORBit = ((CreateValue >> 0) ^ (CreateValue >> 2) ^ (CreateValue >> 3) ^ (CreateValue >> 5)) & 0x01;
                    CreateValue = ((CreateValue >> 1) | (nXORBit << 15));
                    CreateValue &= 0xFFFF;
                    bytesData[startIndex + iPos] ^= (byte)(CreateValue & 0xFF);
                    bytesData[startIndex + iPos] ^= (byte)baseXOR;
                }
            } else {
                for( int iPos = 0 ; iPos < dataSize ; ++iPos) {
                    bytesData[startIndex + iPos] ^= (byte)baseXOR;
                }
            }
        }
    }

    /// <summary>
    /// XORのみで暗号化する.
    /// </summary>
    public static void cryptXOR(byte[] bytesData, int startIndex, int dataSize, uint baseValue) {
        // Seeds a four-word shift/XOR generator from baseValue and three fixed words, and XORs the
        // low byte of each new rZ into one data byte. The same baseValue yields the same stream,
        // so a second call restores the data.
        uint rValue = (uint)baseValue;

        uint rX = 362436069; uint rY = 521288629; uint rZ = 88675123;
        for (int iPos = 0; iPos < dataSize; ++iPos) {
            uint	t;
            t = (rValue ^ (rValue << 11)) & 0xFFFFFFFF;
            rValue = rX; rX = rY; rY = rZ;
            rZ = (rZ ^ (rZ >> 19) ^ (t ^ (t >> 8))) & 0xFFFFFFFF;

            bytesData[startIndex + iPos] ^= (byte)(rZ & 0xFF);
        }
    }

    /// <summary>
    /// XORのみで暗号化する.
    /// </summary>
    public static void cryptXOR(MemoryStream memoryStream, int startIndex, int dataSize, uint baseValue) {
        uint rValue = (uint)baseValue;

        uint rX = 362436069; uint rY = 521288629; uint rZ = 88675123;
		// Works on the ToArray copy, then writes the whole buffer back from position 0, which
		// leaves the stream position at its end.
		byte[]	bytesData = memoryStream.ToArray();
        for (int iPos = 0; iPos < dataSize; ++iPos) {
            uint t;
            t = (rValue ^ (rValue << 11)) & 0xFFFFFFFF;
            rValue = rX; rX = rY; rY = rZ;
            rZ = (rZ ^ (rZ >> 19) ^ (t ^ (t >> 8))) & 0xFFFFFFFF;

            bytesData[startIndex + iPos] ^= (byte)(rZ & 0xFF);
        }

		memoryStream.Seek( 0, SeekOrigin.Begin);
		memoryStream.Write( bytesData, 0, bytesData.Length);
    }

    /// <summary>
    /// 符号付き疑似乱数のXORで暗号化する.
    /// </summary>
    public static void cryptXOR_Signed( byte[] bytesData, int startIndex, int dataSize, int baseValue) {
        // The masks keep t and rZ non-negative as ints, and only the low 8 bits of t >> 8 are
        // mixed in.
        int rValue = (int)baseValue;

        int rX = 362436069; int rY = 521288629; int rZ = 88675123;
        for (int iPos = 0; iPos < dataSize; ++iPos) {
            int	t;
            t = (rValue ^ (rValue << 11)) & ((int)0x7fffffff);
            rValue = rX; rX = rY; rY = rZ;
            rZ = (rZ ^ ((rZ >> 19) & 0x07ffff) ^ (t ^ ((t >> 8) & 0xff))) & 0x7fffffff;

            bytesData[startIndex + iPos] ^= (byte)(rZ & 0xFF);
        }
    }

    //! ビット右回転
    public static uint bitRotate_r(uint x, int n) { uint m = (1U << n) - 1; return ((x >> n) & 0xFFFFFFFF) | ((m & x) << (32 - n)); }
    //! ビット左回転
    public static uint bitRotate_l(uint x, int n) { uint m = (0xFFFFFFFF & (~((1U << (32 - n)) - 1))); return ((x << n) & 0xFFFFFFFF) | ((m & x) >> (32 - n)); }

    public static int getIntHashFromText(string text)
    {
        // Adds each character rotated right by (position+1) mod 32 and masks the sum to 31 bits
        // after every addition, so the hash is never negative. "A" (65) rotated by 1 is
        // 0x80000020, which masks to 32; empty text gives 0.
        UInt32 hashData = 0;
        int nTextLength = text.Length;
        for (int iPos = 0; iPos < nTextLength; ++iPos)
        {
            hashData = hashData + bitRotate_r((UInt32)text[iPos], (iPos + 1) % 32) & 0x7fffffff;
        }
        return (int)hashData;
    }

    public static void setBytesFromInt_LE(byte[] bytes, int index, int dataValue)
    {
        // Little-endian: 0x12345678 is stored as 78 56 34 12, and getIntFromBytes_LE reads it
        // back.
        bytes[index + 0] = (byte)((dataValue >> 0) & 0xFF);
        bytes[index + 1] = (byte)((dataValue >> 8) & 0xFF);
        bytes[index + 2] = (byte)((dataValue >> 16) & 0xFF);
        bytes[index + 3] = (byte)((dataValue >> 24) & 0xFF);
    }

    public static int getIntFromBytes_LE(byte[] data, int index)
    {
        return ((int)data[index + 3] << 24) | ((int)data[index + 2] << 16) | ((int)data[index + 1] << 8) | (int)data[index + 0];
    }

    /// <summary>
    /// Parameters for one crypt call: the tap offsets, the number of rounds over the block and the
    /// whitening byte.
    /// </summary>
    public class KeyData {
        public int	[]_taps;
        public int	_round;
        public byte	_xor;

        public KeyData(int []taps, int round, byte xor) {
            _taps = taps;
            _round = round;
            _xor = xor;
        }
    }
    /// <summary>
    /// Rows are picked by hash modulo the row count. Reordering, adding or editing rows changes the
    /// transform for existing keys, and data encrypted earlier no longer decrypts.
    /// </summary>
    public static readonly KeyData[] c_cryptList =
    {
        new KeyData(new int[]{133,134,165,166}, 6, 118 /* 0 */),
        new KeyData(new int[]{16,17,125,126}, 3, 84 /* 1 */),
        new KeyData(new int[]{61,62,122,123}, 7, 253 /* 2 */),
        new KeyData(new int[]{41,43,106,108}, 2, 34 /* 3 */),
        new KeyData(new int[]{24,26,153,155}, 4, 203 /* 4 */),
        new KeyData(new int[]{53,54,70,71}, 3, 121 /* 5 */),
        new KeyData(new int[]{98,100,127,129}, 5, 181 /* 6 */),
        new KeyData(new int[]{44,45,116,117}, 2, 62 /* 7 */),
        new KeyData(new int[]{150,152,167,169}, 8, 69 /* 8 */),
        new KeyData(new int[]{38,39,149,150}, 4, 199 /* 9 */),
    };

    public static KeyData getCryptKeyFromHash(int intHash)
    {
        // getIntHashFromText gives non-negative hashes, so the index stays in range; hash 32 picks
        // row 2.
        return c_cryptList[intHash % c_cryptList.Length];
    }

    public static void cryptDataFromKey( bool encrypt
                                        , byte[] data
                                        , int startIndex
                                        , int endSize
                                        , string key
                                        , bool enableCryptEx = false
                                        )
    {
        //! パック暗号　※ハッシュ値はIDのStringから作ります
        int nCryptHash = getIntHashFromText(key);
        // Encrypt and decrypt need the same key text, since the hash picks both the row and the
        // register seed.
        KeyData cryptKey = getCryptKeyFromHash(nCryptHash);
        // The register seed folds the hash's upper 16 bits into its lower 16; for key "A" (hash
        // 32) it is 32.
        crypt(encrypt, data, startIndex, endSize, cryptKey._taps, cryptKey._round, cryptKey._xor, enableCryptEx, ((nCryptHash >> 16) ^ nCryptHash) & (0xFFFF));
    }

    public static void cryptBlockDataFromKey(bool encrypt
                                                , byte[] data
                                                , int startIndex
                                                , int endSize
                                                , string key
                                                )
    {
        int nSrcSize = endSize;

        // A size of zero or less leaves data untouched.
        if (0 >= nSrcSize)
        {
            return;
        }

        int nCryptHash = getIntHashFromText(key);

        //! 暗号化

        if (encrypt)
        {
            //  規定にXOR動作
            cryptXOR(data, startIndex, endSize, (uint)nCryptHash);
        }

        //! データを分割して暗号化
        int nMinBlockSize = 400 + nCryptHash % 51;
        // Blocks of nMinBlockSize bytes start every nDivBlockSize bytes. The stride is never below
        // the block size, so blocks never overlap, and bytes between blocks get only the XOR
        // stream. For 20000 bytes and key "A": block 432, stride 20000/24 = 833, blocks at 0, 833,
        // … 19992, with the last one clipped to 8 bytes.
        int nDivBlockSize = nSrcSize / (20 + nCryptHash % 7);
        KeyData cryptKey = getCryptKeyFromHash(nCryptHash);

        // For small inputs, e.g. 300 bytes, the stride becomes 432 and a single clipped 300-byte
        // block is encrypted.
        if (nDivBlockSize < nMinBlockSize)
        {
            nDivBlockSize = nMinBlockSize;
        }

        int nRemainSize = 0;
        do
        {
            int nBlockSize = nMinBlockSize;

            if ((nRemainSize + nBlockSize) > nSrcSize)
            {
                nBlockSize = nSrcSize - nRemainSize;
            }

            crypt(encrypt, data, startIndex + nRemainSize, nBlockSize
                , cryptKey._taps, cryptKey._round, cryptKey._xor
                , false, 0
                );

            nRemainSize += nDivBlockSize;
        } while(nRemainSize < nSrcSize);

        // On decrypt the XOR stream comes last, mirroring its use first on encrypt.
        if (!encrypt)
        {
            //  規定にXOR動作
            cryptXOR(data, startIndex, endSize, (uint)nCryptHash);
        }

    }
}
