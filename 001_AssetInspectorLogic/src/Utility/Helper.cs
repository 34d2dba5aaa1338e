using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Resuorces;
using AssetInspector.Resuorces.Lookup;

namespace AssetInspector.Logic.Utility
{
    public static class Helper
    {
        private static  string initVector = "IV_PLACEHOLDER16";
        private static int keysize = 256;

        /// <summary>
        /// Output is the Rijndael CBC ciphertext, Base64-encoded, then taken as UTF-16 bytes and
        /// URL-token encoded. DecryptString undoes these steps in reverse order and needs the same
        /// pass phrase.
        /// </summary>
        public static string EncryptString(string plainText, string passPhrase)
        {
            //convert strings into byte arrays
            byte[] initVectorBytes = Encoding.UTF8.GetBytes(initVector);
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            // The same pass phrase always yields the same 32-byte key, which is what lets
            // DecryptString rebuild it.
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null);
            //derive our 256 bit key from the pass phrase
            byte[] keyBytes = password.GetBytes(keysize / 8);
            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            //set cipher mode as CBC
            rijndaelManaged.Mode = CipherMode.CBC;
            //create the encryptor with our key and initialization vector
            ICryptoTransform encryptor = rijndaelManaged.CreateEncryptor(keyBytes, initVectorBytes);
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            //perform the encryption operation
            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            //write final changes to the buffer used by the crypto object
            cryptoStream.FlushFinalBlock();
            //change into a proper byte array
            byte[] cipherTextBytes = memoryStream.ToArray();
            //close the stream for cleaning
            memoryStream.Close();
            cryptoStream.Close();
            //convert the encrypted text to base 64 string
            string cipherText = Convert.ToBase64String(cipherTextBytes);

            // The Base64 text is re-encoded as UTF-16 before URL-token encoding, so DecryptString
            // must read it back with Encoding.Unicode.
            byte[] bytes = Encoding.Unicode.GetBytes(cipherText);
            return UrlTokenEncode(bytes);
        }
        /// <summary>
        /// Decrypt given words
        /// </summary>
        /// <param name="cipherText"></param>
        /// <param name="passPhrase"></param>
        /// <returns></returns>
        public static string DecryptString(string cipherText, string passPhrase)
        {
            // Reverses the last two steps of EncryptString: URL-token decode, then UTF-16 bytes
            // back to the Base64 ciphertext text.
            byte[] bytes = UrlTokenDecode(cipherText);
            string text = Encoding.Unicode.GetString(bytes);
            //convert strings into byte arrays
            byte[] initVectorBytes = Encoding.ASCII.GetBytes(initVector);
            byte[] cipherTextBytes = Convert.FromBase64String(text);
            PasswordDeriveBytes password = new PasswordDeriveBytes(passPhrase, null);
            //derive our 256 bit key from the pass phrase
            byte[] keyBytes = password.GetBytes(keysize / 8);
            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            //set cipher mode as CBC
            rijndaelManaged.Mode = CipherMode.CBC;
            //create the decryptor with our key and initialization vector
            ICryptoTransform decryptor = rijndaelManaged.CreateDecryptor(keyBytes, initVectorBytes);
            MemoryStream memoryStream = new MemoryStream(cipherTextBytes);
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
            // Padding only adds bytes, so the ciphertext length is always enough room for the
            // plaintext.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            //perform the decryption operation
            int decryptedByteCount = cryptoStream.ReadAtLeast(plainTextBytes, plainTextBytes.Length, false);
            //close the stream for cleaning
            memoryStream.Close();
            cryptoStream.Close();
            // Only the decrypted count is decoded, which drops the unused tail of the buffer.
            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
        }
        /// <summary>
        /// Generate key from UserID, current hour and current date
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public static string GenerateEncriptedKey(int UserID)
        {
            // The key changes every hour and uses local time, so both sides must compute it in the
            // same hour and time zone. Parts are joined without separators. For example, UserID 42
            // at hour 9 gives "429" followed by the date. The hour has no leading zero. The date
            // is formatted with the current culture's calendar.
            var data = UserID.ToString() +
                DateTime.Now.Hour.ToString() +
                DateTime.Now.Date.ToString("yyyyMMdd");
            return data;

        }


        /// <summary>
        /// Encodes a set of bytes to a URL-safe string by converting them to Base64 and escaping any unsafe characters.
        /// </summary>
        /// <param name="input">Set of bytes.</param>
        /// <returns>URL-encoded string.</returns>
        private static string UrlTokenEncode(byte[] input)
        {


            // Format is Base64 with '+' and '/' swapped for '-' and '_', trailing '=' removed, and
            // their count appended as one digit.
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            if (input.Length < 1)
            {
                // Empty input gives an empty string, which UrlTokenDecode maps back to an empty
                // array.
                return String.Empty;
            }

            // We are going to do this by hand for maximum speed using buffer on the input  

            char[] charArrayBuffer = null;
            string base64 = Convert.ToBase64String(input);
            if (base64 == null)
            {
                return null;
            }

            // After the loop, equalCount is the Base64 length without its trailing '=' padding.
            int equalCount = 0;
            for (int iter = base64.Length; iter > 0; iter--)
            {
                if (base64[iter - 1] != '=')
                {
                    equalCount = iter;
                    break;
                }
            }

            // One extra slot holds the pad count. For example, "QUJD" becomes "QUJD0", "QUI="
            // becomes "QUI1" and "QQ==" becomes "QQ2".
            charArrayBuffer = new char[equalCount + 1];

            charArrayBuffer[equalCount] = (char)('0' + (base64.Length - equalCount));

            for (int iter = 0; iter < equalCount; iter++)
            {
                char ch = base64[iter];
                switch (ch)
                {
                    case '+':
                        charArrayBuffer[iter] = '-';
                        break;
                    case '/':
                        charArrayBuffer[iter] = '_';
                        break;
                    case '=':
                        charArrayBuffer[iter] = ch;
                        break;
                    default:
                        charArrayBuffer[iter] = ch;
                        break;

                }
            }

            return new string(charArrayBuffer);
        }
        /// <summary>
        /// Takes a Base64String with any URL unsafe characters escaped and unescapes and decodes it into its original byte.
        /// </summary>
        /// <param name="input">URL-encoded string.</param>
        /// <returns>Set of decoded bytes.</returns>
        private static byte[] UrlTokenDecode(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            int inputLength = input.Length;

            if (inputLength < 1)
            {
                // Mirrors UrlTokenEncode's empty-string result.
                return new byte[0];
            }


            // Need to figure number of '=' characters we are padding with, this is encoded as a digit
            // in the last character.  
            int numPadChars = input[inputLength - 1] - '0';
            // When the last character is not an accepted pad digit, the method returns null rather
            // than throwing, so callers receive a null array.
            if (numPadChars < 0 || numPadChars > 10)
            {
                return null;
            }

            // Drops the digit and adds back that many '='. For example, "QUI1" gives 3 + 1 = 4
            // chars, "QUI=".
            char[] base64Chars = new char[inputLength - 1 + numPadChars];

            // Copy  Everything else  
            for (int iter = 0; iter < inputLength - 1; iter++)
            {
                char c = input[iter];
                switch (c)
                {
                    case '-':
                        base64Chars[iter] = '+';
                        break;
                    case '_':
                        base64Chars[iter] = '/';
                        break;
                    default:
                        base64Chars[iter] = c;
                        break;
                }
            }

            // Add the padding characters back.  
            for (int iter = inputLength - 1; iter < base64Chars.Length; iter++)
            {
                base64Chars[iter] = '=';
            }

            // Turn into a string and do the regular decoding
            return Convert.FromBase64CharArray(base64Chars, 0, base64Chars.Length);
        }
    }
}
