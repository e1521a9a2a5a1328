using System;
using System.Security.Cryptography;

namespace Lines4PPC
{
    class LinesProtect
    {
        public static char[] encrypt(char[] count)
        {
            Byte[] xl = { (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0 };
            SymmetricAlgorithm csp = Rijndael.Create();

            int keySize = 128;
            csp.KeySize = keySize;
            csp.Key = xl;
            csp.Mode = CipherMode.CBC;
            csp.IV = new Byte[csp.BlockSize >> 3];
            ICryptoTransform ct = csp.CreateEncryptor();

            int nSize = count.Length;

            Byte[] sourceArray = new Byte[nSize];
            Byte[] outstr = new Byte[nSize];
            for (int i = 0; i < count.Length; i++)
            {
                sourceArray[i] = (Byte)count[i];
            }

            outstr = ct.TransformFinalBlock(sourceArray, 0, count.Length);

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
            Byte[] xl = { (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0, (Byte)0 };
            SymmetricAlgorithm csp = Rijndael.Create();

            int keySize = 128;
            csp.KeySize = keySize;
            csp.Key = xl;
            csp.Mode = CipherMode.CBC;
            csp.IV = new Byte[csp.BlockSize >> 3];
            ICryptoTransform ct = csp.CreateDecryptor();

            int nSize = count.Length;

            Byte[] sourceArray = new Byte[nSize];
            Byte[] outstr = new Byte[nSize];

            for (int i = 0; i < count.Length; i++)
            {
                sourceArray[i] = (Byte)count[i];
            }
            outstr = ct.TransformFinalBlock(sourceArray, 0, count.Length);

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
            string gbnm = "";
            for (int i = 0; i < a.Length; i++) { gbnm = gbnm + a[i]; }
            return Convert.ToInt32(gbnm);
        }
        public static string ConvToStr(char[] a)
        {
            string gbnm = "";
            for (int i = 0; i < a.Length; i++) { gbnm = gbnm + a[i]; }
            return gbnm;
        }
        public static char[] ConvToArrChar(int a)
        {
            return a.ToString().ToCharArray();
        }
    }
}
