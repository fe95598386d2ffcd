/*
 * Reads and checks a text file, builds machine fingerprints, computes hex-style digests and wraps
 * AES encryption, keeping results in process-wide static properties. PlainTextReader loads the
 * file named by Globals.Filename into Globals.Plaintext and accepts it only if its first section
 * matches a pooled header. SetHardwareCode collects WMI values into Globals.Hcode and replaces
 * them with their SHA-256 text, while SetHardwareInfo stores machine and OS details in
 * Globals.Hinfo. The public encrypt and decrypt helpers turn key and IV strings into bytes,
 * configure an Aes instance through GetAES and pass it to the private stream-based workers.
 * User-visible text, queries and format codes come from StringPool.
 */
using System;
using System.Security.Cryptography;
using System.Management;
using System.Text;
using System.IO;
using System.Windows.Forms;

using AssemblyAttributes;

namespace SumatraPDFControlTest.Utils
{
    public static class PlainTextReader
    {
        /// <summary>
        /// Globals.Filename must be set first; both a failed open or read and a header mismatch
        /// show the same pooled message and return false.
        /// </summary>
        public static bool Read_ValidatePlainText()
        {
            try
            {
                UnicodeEncoding uniEncoding = new UnicodeEncoding();
                int maxBytes = 137006;

                FileStream fsInput = new FileStream(Globals.Filename, FileMode.Open);

                byte[] buffer = new byte[maxBytes];

                // A single Read may return fewer bytes than requested, and any file content past
                // 137006 bytes is not read.
                int bytesRead = fsInput.Read(buffer, 0, maxBytes);

                // UTF-16 little-endian decoding of the whole buffer. Bytes past bytesRead stay zero and
                // decode as trailing NUL characters, and at most 68503 characters are produced.
                Globals.Plaintext = new string(uniEncoding.GetChars(buffer));

                fsInput.Close();
            }
            catch
            {
                MessageBox.Show(StringPool.GetPooledString(10170));
                return false;
            }

            // Check Valid Header
            if (!Globals.Plaintext.Split(new string[] { StringPool.GetPooledString(10293) }, StringSplitOptions.None)[0].Replace(StringPool.GetPooledString(10300), "").Trim().Equals(StringPool.GetPooledString(10315)))
            {
                // The header is the text before the first pooled separator, with a second pooled
                // string removed and whitespace trimmed, compared to a third; if the separator is
                // absent, the whole decoded text is compared.
                MessageBox.Show(StringPool.GetPooledString(10170));
                return false;
            }
            return true;
        }

    }
    /// <summary>
    /// Process-wide static storage shared by the methods here and their callers, with no locking;
    /// values persist until overwritten.
    /// </summary>
    public static class Globals
    {
        private static string _Filename;
        private static string _plaintext;
        private static string _Hcode;
        private static bool _IsLoggedIn;
        private static string _Username;
        private static int _UserID;
        private static string _Hinfo;

        public static string Filename
        {
            get => _Filename;
            set => _Filename = value;
        }
        public static string Plaintext
        {
            get => _plaintext;
            set => _plaintext = value;
        }

        public static string Hcode
        {
            get => _Hcode;
            set => _Hcode = value;
        }

        public static bool IsLoggedIn
        {
            get => _IsLoggedIn;
            set => _IsLoggedIn = value;
        }

        public static string Username
        {
            get => _Username;
            set => _Username = value;
        }

        public static int UserID
        {
            get => _UserID;
            set => _UserID = value;
        }

        public static string Hinfo
        {
            get => _Hinfo;
            set => _Hinfo = value;
        }
    }

    public static class Tools
    {

        /// <summary>
        /// Hashes the ASCII bytes of input and appends each of the 32 digest bytes formatted with a
        /// pooled format string; non-ASCII characters become '?' before hashing, so strings
        /// differing only in such characters hash alike.
        /// </summary>
        public static string sha256(string input)
        {
            SHA256Managed sha256 = new SHA256Managed();
            String hash = String.Empty;
            Byte[] hashValue = sha256.ComputeHash(Encoding.ASCII.GetBytes(input));

            foreach (Byte hashByte in hashValue)
            {
                hash += hashByte.ToString(StringPool.GetPooledString(10322));
            }

            return hash;
        }

        /// <summary>
        /// Concatenates up to six parts plus a pooled suffix and formats the 16 MD5 bytes the same
        /// way as sha256. Null parts add nothing, so createCheck("ab", "c") and createCheck("a",
        /// "bc") give the same result.
        /// </summary>
        public static string createCheck(string param1, string param2 = null, string param3 = null, string param4 = null, string param5 = null, string param6 = null)
        {
            string str = param1 + param2 + param3 + param4 + param5 + param6 + StringPool.GetPooledString(10327);

            var data = Encoding.ASCII.GetBytes(str);
            
            var hash = new MD5CryptoServiceProvider().ComputeHash(data);
            StringBuilder sb = new StringBuilder(hash.Length);
            for (int ix = 0; ix < hash.Length; ++ix)
                sb.Append(hash[ix].ToString(StringPool.GetPooledString(10322)));
            
            return sb.ToString();
        }

        /// <summary>
        /// Must run before Globals.Hcode is read; it restarts from an empty string, so repeated
        /// calls do not accumulate.
        /// </summary>
        public static void SetHardwareCode()
        {
            Globals.Hcode = "";

            var searcher = new ManagementObjectSearcher(StringPool.GetPooledString(10350));

            try
            {
                foreach (ManagementObject wmi_HD in searcher.Get())
                {
                    // Null property values add nothing; a query that throws is skipped, keeping
                    // whatever earlier rows added.
                    Globals.Hcode += wmi_HD[StringPool.GetPooledString(10429)]?.ToString();
                }
            }
            catch { }

            try
            {
                searcher = new ManagementObjectSearcher(StringPool.GetPooledString(10452));
                foreach (ManagementObject wmi_HD in searcher.Get())
                {
                    Globals.Hcode += wmi_HD[StringPool.GetPooledString(10523)]?.ToString();
                }
            }
            catch { }

            // With five or fewer collected characters, for example when both queries fail and
            // Hcode is empty, a pooled constant is appended before hashing.
            if (Globals.Hcode.Length <= 5 || Globals.Hcode == null)
            { Globals.Hcode += StringPool.GetPooledString(10548); }

            // The raw WMI values are replaced by their digest text, so only the hash is kept.
            Globals.Hcode = Tools.sha256(Globals.Hcode);
        }

        public static void SetHardwareInfo()
        {
            Globals.Hinfo = "";

            try
            {
                string computerName = Environment.MachineName;
                string osVer = Environment.OSVersion.ToString();
                string osPlatform = Environment.OSVersion.Platform.ToString();
                // Joins machine name, full OS version text and platform name with one pooled
                // separator; any exception leaves Hinfo empty.
                Globals.Hinfo = computerName + StringPool.GetPooledString(10581) + osVer + StringPool.GetPooledString(10581) + osPlatform;

            }
            catch { }
        }

        /// <summary>
        /// Decrypt AES cipher bytes to a string (given AES key and IV)
        /// </summary>
        /// <param name="cipherBin">Cipher bytes to decrypt</param>
        /// <param name="decryptionKey">AES key</param>
        /// <param name="decryptionIV">AES IV</param>
        /// <returns></returns>
        internal static string DecryptToString(byte[] cipherBin, string decryptionKey, string decryptionIV)
        {
            string decryptResult = string.Empty;
            using (Aes csp = GetAES())
            {
                // Key and IV are the UTF-8 bytes of the strings, so a 32-character ASCII key
                // selects AES-256 and the IV string must encode to exactly 16 bytes; other lengths
                // make the Key or IV setter throw.
                csp.Key = Encoding.UTF8.GetBytes(decryptionKey);
                csp.IV = Encoding.UTF8.GetBytes(decryptionIV);
                decryptResult = DecryptAES(cipherBin, csp);
            }
            return decryptResult;
        }

        internal static byte[] EncryptToBytes(string clearText, string encryptionKey, string encryptionIV)
        {
            byte[] cipherResult = null;
            using (Aes csp = GetAES())
            {
                // Same key and IV rules as DecryptToString; a round trip needs identical strings
                // on both sides.
                csp.Key = Encoding.UTF8.GetBytes(encryptionKey);
                csp.IV = Encoding.UTF8.GetBytes(encryptionIV);
                cipherResult = EncryptAES(clearText, csp);
            }
            return cipherResult;
        }

        /// <summary>
        /// Settings shared by both directions: with CBC and PKCS7 the ciphertext is the plaintext
        /// byte count rounded up to the next multiple of 16, so 5 bytes give 16 and exactly 16 give
        /// 32.
        /// </summary>
        private static Aes GetAES()
        {
            Aes csp = Aes.Create();
            csp.Padding = PaddingMode.PKCS7;
            csp.Mode = CipherMode.CBC;
            return csp;
        }

        private static byte[] EncryptAES(string plainText, Aes aesAlg)
        {
            // Null or empty text is rejected, so an empty string cannot be encrypted.
            if (plainText == null || plainText.Length <= 0)
            {
                throw new ArgumentNullException(StringPool.GetPooledString(10588));
            }

            if (aesAlg.Key == null || aesAlg.Key.Length == 0)
            {
                throw new ArgumentNullException(StringPool.GetPooledString(10607));
            }

            if (aesAlg.IV == null || aesAlg.IV.Length == 0)
            {
                throw new ArgumentNullException(StringPool.GetPooledString(10614));
            }

            byte[] encrypted;

            var cryptoTransform = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

            using (var msEncrypt = new MemoryStream())
            {
                using (var csEncrypt = new CryptoStream(msEncrypt, cryptoTransform, CryptoStreamMode.Write))
                using (var swEncrypt = new StreamWriter(csEncrypt))
                {
                    // The writer encodes the text as UTF-8; leaving its using block disposes the
                    // CryptoStream, which writes the final padded block, so ToArray must come
                    // after it.
                    swEncrypt.Write(plainText);
                }
                encrypted = msEncrypt.ToArray();
            }
            return encrypted;
        }

        private static string DecryptAES(byte[] cipherBin, Aes aesAlg)
        {
            // Input checks mirror EncryptAES, with a null or empty cipher array rejected up front.
            if (cipherBin == null || cipherBin.Length <= 0)
            {
                throw new ArgumentNullException(StringPool.GetPooledString(10619));
            }

            if (aesAlg.Key == null || aesAlg.Key.Length == 0)
            {
                throw new ArgumentNullException(StringPool.GetPooledString(10607));
            }

            if (aesAlg.IV == null || aesAlg.IV.Length == 0)
            {
                throw new ArgumentNullException(StringPool.GetPooledString(10614));
            }

            string plaintext = null;

            var cryptoTransform = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            using (var msDecrypt = new MemoryStream(cipherBin))
            using (var csDecrypt = new CryptoStream(msDecrypt, cryptoTransform, CryptoStreamMode.Read))
            using (var srDecrypt = new StreamReader(csDecrypt))
            {
                // The reader decodes UTF-8 unless a byte order mark says otherwise; a wrong key or
                // IV usually surfaces here as a CryptographicException from bad padding, which is
                // not caught.
                plaintext = srDecrypt.ReadToEnd();
            }

            return plaintext;
        }
    }
}
