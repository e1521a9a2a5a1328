/*
 * Encrypts and decrypts char arrays with 128-bit Rijndael in CBC mode, one byte per char, and
 * converts between integers, strings and digit chars. Encrypt and decrypt build identical cipher
 * settings, so the output of encrypt goes back through decrypt.
 */
using System;
using System.Security.Cryptography;

namespace Lines4PPC
{
    class LinesProtect
    {
        public static char[] encrypt(char[] count)
        {
            SymmetricAlgorithm csp = Rijndael.Create();

            csp.KeySize = 128;
            csp.Key = new Byte[16];
            csp.Mode = CipherMode.CBC;
            // The IV length is the block size in bytes: 128 bits >> 3 gives 16.
            csp.IV = new Byte[csp.BlockSize >> 3];
            ICryptoTransform ct = csp.CreateEncryptor();

            Byte[] sourceArray = new Byte[count.Length];
            for (int i = 0; i < count.Length; i++)
            {
                // Only the low eight bits of each char are kept, so a round trip holds only for
                // chars up to 255.
                sourceArray[i] = (Byte)count[i];
            }

            // Padding rounds the output up to whole 16-byte blocks, so 5 chars become 16.
            Byte[] outstr = ct.TransformFinalBlock(sourceArray, 0, count.Length);

            char[] arch = new char[outstr.Length];

            for (int i = 0; i < outstr.Length; i++)
            {
                arch[i] = ((char)outstr[i]);
            }
            csp.Clear();
            return arch;
        }
        public static char[] decrypt(char[] count)
        {
            SymmetricAlgorithm csp = Rijndael.Create();

            csp.KeySize = 128;
            csp.Key = new Byte[16];
            csp.Mode = CipherMode.CBC;
            csp.IV = new Byte[csp.BlockSize >> 3];
            ICryptoTransform ct = csp.CreateDecryptor();

            Byte[] sourceArray = new Byte[count.Length];

            for (int i = 0; i < count.Length; i++)
            {
                sourceArray[i] = (Byte)count[i];
            }
            // Throws if the input is not whole blocks or its padding does not check out.
            Byte[] outstr = ct.TransformFinalBlock(sourceArray, 0, count.Length);

            char[] arch = new char[outstr.Length];

            for (int i = 0; i < outstr.Length; i++)
            {
                arch[i] = ((char)outstr[i]);
            }
            csp.Clear();
            return arch;
        }
        public static int ConvToInt(char[] a)
        {
            string str = "";
            for (int i = 0; i < a.Length; i++) { str = str + a[i]; }
            // Throws on empty, non-numeric or out-of-range text; "-42" gives -42.
            return Convert.ToInt32(str);
        }
        public static string ConvToStr(char[] a)
        {
            string str = "";
            for (int i = 0; i < a.Length; i++) { str = str + a[i]; }
            return str;
        }
        public static char[] ConvToArrChar(int a)
        {
            return a.ToString().ToCharArray();
        }
    }
}
