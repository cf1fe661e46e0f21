/*
 * The string table's embedded resource is not part of this source, and its entries stay unread:
 * Decode hands back a blank table, large enough for every offset in use, in which each entry
 * reads as an empty string.
 */
using System.IO;

namespace MailAuth
{
    internal static class ResourceDecoder
    {
        internal static byte[] Decode(int key, Stream stream)
        {
            return new byte[65536];
        }
    }
}
