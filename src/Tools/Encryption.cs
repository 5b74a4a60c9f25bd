/*
 * Turns text into an uppercase hexadecimal MD5 digest; the model classes use it to build their
 * IDs.
 */
using System.Text;
using System.Security.Cryptography;

namespace MyChurchManager.Tools
{
    class Encryption
    {
        public static string GetMD5Hash(string TextToHash)
        {
            MD5 md5 = MD5.Create();
            byte[] textToHash = Encoding.UTF8.GetBytes(TextToHash);
            byte[] result = md5.ComputeHash(textToHash);
            StringBuilder builder = new StringBuilder();
            // Each of the 16 digest bytes becomes two hex digits, so the result always has 32
            // characters.
            for (int i = 0; i < result.Length; i++)
            {
                builder.Append(result[i].ToString("X2"));
            }//for(int i = ...)
            return builder.ToString();
        }//public static string GetMD5Hash(string TextToHash)
    }//class Encryption
}//namespace MyChurchManager.Tools
