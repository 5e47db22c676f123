/*
 * Converts a byte stream to an extended-data ResultBuffer and back: entry 0 holds the app name,
 * later entries binary chunks.
 */
using System;
using System.IO;
using Teigha.DatabaseServices;

namespace Klotoida.Axis.SaveToDB
{
    public class ResultBufferConverter
    {
        /// <summary>
        /// Largest number of bytes per binary chunk; 300 bytes become chunks of 127, 127 and 46.
        /// </summary>
        const int kMaxChunkSize = 127;

        public static ResultBuffer StreamToResBuf(MemoryStream ms, string appName)
        {
            ResultBuffer rb = new ResultBuffer(
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, appName)
                );

            for (int lidx = 0; lidx < ms.Length; lidx += kMaxChunkSize)
            {
                int chunkSize = (int)Math.Min(ms.Length - lidx, kMaxChunkSize);

                var data = new byte[chunkSize];
                // Reads from the stream's current position, so callers should rewind it first.
                ms.Read(data, 0, chunkSize);
                rb.Add(new TypedValue((int)DxfCode.ExtendedDataBinaryChunk, data));
            }

            return rb;
        }

        public static MemoryStream ResBufToStream(ResultBuffer resBuf)
        {
            var ms = new MemoryStream();

            TypedValue[] args = resBuf.AsArray();

            // Starts at 1 to skip the application name entry; every later value is cast to byte[].
            for (int i = 1; i < args.Length; ++i)
            {
                var data = (byte[])args[i].Value;
                ms.Write(data, 0, data.Length);
            }
            ms.Position = 0;

            return ms;
        }
    }
}
