/*
 * Helpers that read a stream to its end as one string, an array of lines or a byte array.
 * Disposing the StreamReader in the two text readers also closes the stream passed in, while
 * ReadAllBytes leaves the caller's stream open.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Drarodex.Selrilia.External.If.Talbezo.Utility
{
    public static class StreamUtils
    {
        #region ReadAllText

        public static string ReadAllText(Stream stream, Encoding encoding)
        {
            using (var reader = new StreamReader(stream, encoding))
                return reader.ReadToEnd();
        }

        #endregion

        #region ReadAllLines
        public static string[] ReadAllLines(Stream stream, Encoding encoding)
        {
            using (var reader = new StreamReader(stream, encoding))
            {
                var lines = new List<string>();

                // An empty stream never enters the loop, so the result is an empty array.
                while (!reader.EndOfStream)
                    lines.Add(reader.ReadLine());

                return lines.ToArray();
            }
        }
        #endregion

        #region ReadAllBytes
        public static byte[] ReadAllBytes(Stream stream)
        {
            using (var memoryStream = new MemoryStream())
            {
                var buffer = new byte[4096];

                // Read may return fewer bytes than requested, so only a return of zero ends the
                // loop, and each pass writes just the count that was read.
                var read = stream.Read(buffer, 0, buffer.Length);
                while (read > 0)
                {
                    memoryStream.Write(buffer, 0, read);
                    read = stream.Read(buffer, 0, buffer.Length);
                }

                return memoryStream.ToArray();
            }
        }
        #endregion

    }
}
