using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Sweetheart
{
    public class Utils
    {
        /// <summary>
        /// Writes each byte as two uppercase hex digits, e.g. {0x0A, 0xFF, 0x01} gives "0AFF01".
        /// </summary>
        public static string ByteArrayToString(byte[] arrInput)
        {
            int i;
            StringBuilder sOutput = new StringBuilder(arrInput.Length);
            for (i = 0; i < arrInput.Length; i++)
            {
                sOutput.Append(arrInput[i].ToString("X2"));
            }
            return sOutput.ToString();
        }
    }
}
