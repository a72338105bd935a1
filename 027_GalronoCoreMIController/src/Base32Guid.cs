using System;
using System.Text;

namespace Galrono.Core
{
    /// <summary>
    /// A new GUID written in base 32 (A-Z, 2-7): 26 characters that may stand in a MapBasic
    /// variable name.
    /// </summary>
    public static class Base32Guid
    {
        private const string Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        public static string GetNewBase32Guid()
        {
            byte[] bytes = Guid.NewGuid().ToByteArray();
            StringBuilder text = new StringBuilder(26);
            int buffer = 0, bits = 0;
            foreach (byte b in bytes)
            {
                buffer = (buffer << 8) | b;
                bits += 8;
                while (bits >= 5)
                {
                    bits -= 5;
                    text.Append(Alphabet[(buffer >> bits) & 31]);
                }
            }
            if (bits > 0)
                text.Append(Alphabet[(buffer << (5 - bits)) & 31]);
            return text.ToString();
        }
    }
}
