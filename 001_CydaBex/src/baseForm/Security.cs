using System.Security.Cryptography;
using System.Text;

namespace CydaBex.baseForm
{
    public static class Security
    {
        /// <summary>Lower-case hex MD5 of the UTF-8 text: the form in which passwords go to the server.</summary>
        public static string EncryptMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
