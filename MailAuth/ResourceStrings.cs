/*
 * Loads an embedded resource once, when the type is first used, and passes it through
 * ResourceDecoder.Decode to get one byte table. GetString then reads length-prefixed UTF-16
 * strings from that table by byte offset. Callers therefore pass byte positions such as 5413, not
 * sequential indexes.
 */
using System;
using System.Text;
using System.IO;
using System.Reflection;

namespace MailAuth
{
    internal class ResourceStrings
    {
        internal static readonly byte[] resourceBytes;

        static ResourceStrings()
        {
            if (resourceBytes == null)
            {
                // The manifest resource name is kept Base64-encoded and turned back into text
                // before the lookup.
                String s = "TURhZW1vbk1pZ3JhdG9yXzY0JA==";
                byte[] data = Convert.FromBase64String(s);
                s = Encoding.UTF8.GetString(data, 0, data.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream( s );
                resourceBytes = ResourceDecoder.Decode(97, stream);
            }

        }

        /// <summary>
        /// The prefix gives the length in bytes. If the top bit is clear, one byte holds it: 0x0A
        /// means 10 bytes, which is 5 characters. With 10 in the top two bits, two bytes hold 14
        /// bits: 0x81 0x04 gives 260. With 11, four bytes hold 30 bits. An offset past the table
        /// throws IndexOutOfRangeException.
        /// </summary>
        internal static String GetString(int offset)
        {
            int length = 0;

            if ((resourceBytes[offset] & 0x80) == 0) // length is tiny, most common optimization
            {
                length = resourceBytes[offset];
                offset++;
            }
            else if ((resourceBytes[offset] & 0x40) == 0) // length fits within 14 bits, 2nd common optimization
            {
                length = (resourceBytes[offset] & ~0x80) << 8;
                length |= resourceBytes[offset + 1];
                offset += 2;
            }
            else // oh well, handle the rest
            {
                length = (resourceBytes[offset] & ~0xc0) << 24;
                length |= resourceBytes[offset + 1] << 16;
                length |= resourceBytes[offset + 2] << 8;
                length |= resourceBytes[offset + 3];
                offset += 4;
            }

            if (length < 1)
            {
                return String.Empty;
            }

            var value = Encoding.Unicode.GetString(resourceBytes, offset, length);
            // Interning makes repeated lookups of one offset return the same string instance.
            return String.Intern(value);
        }

    }
}
