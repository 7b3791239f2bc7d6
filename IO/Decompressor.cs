/*
 * Decompresses GZip data, either from one file to another or from one stream into another. Both
 * methods read the decompressed bytes in 4096-byte chunks until Read returns zero and turn an
 * ApplicationException into CompressException. ProjectIOOper uses the stream form to unpack
 * project files after any decryption.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace BeldeMex.IO
{
    /// <summary>
    /// 解压Gzip压缩的文件流
    /// </summary>
    public class Decompressor
    {
        public void DecompressFile(string sourceFile, string destinationFile)
        {
            if (!File.Exists(sourceFile))
            {
                throw new FileNotFoundException();
            }

            FileStream sourceStream = null;
            FileStream destinationStream = null;
            GZipStream decompressedStream = null;
            try
            {
                sourceStream = new FileStream(sourceFile, FileMode.Open);
                // leaveOpen is true, so closing the GZipStream in finally leaves sourceStream
                // open, and it is closed separately.
                decompressedStream = new GZipStream(sourceStream, CompressionMode.Decompress, true);
                sourceStream.Position = 0;
                // All output is gathered in memory first, so the destination file is created only
                // after the whole source has decompressed without an exception.
                MemoryStream decompressed = new MemoryStream();
                byte[] buffer = new byte[4096];
                while (true)
                {
                    int bytesRead = decompressedStream.Read(buffer, 0, buffer.Length);
                    if (bytesRead == 0)
                    {
                        break;
                    }
                    decompressed.Write(buffer, 0, bytesRead);
                }
                destinationStream = new FileStream(destinationFile, FileMode.Create);
                decompressed.Position = 0;
                decompressed.CopyTo(destinationStream);
                destinationStream.Flush();
            }
            catch (System.ApplicationException)
            {
                throw new CompressException();
            }
            finally
            {
                if (sourceStream != null)
                {
                    sourceStream.Close();
                }
                if (decompressedStream != null)
                {
                    decompressedStream.Close();
                }
                if (destinationStream != null)
                {
                    destinationStream.Close();
                }
            }
        }

        public void DecompressFile(Stream source, Stream destination)
        {
            GZipStream decompressedStream = null;
            try
            {
                // With leaveOpen set, the caller keeps ownership of both source and destination;
                // neither is closed here, and destination is only flushed.
                decompressedStream = new GZipStream(source, CompressionMode.Decompress, true);
                // Rewinds the source because a stream handed in may sit at its end, as the streams
                // returned by SystemEncoding.Decoding do.
                source.Position = 0;
                byte[] buffer = new byte[4096];
                while (true)
                {
                    int bytesRead = decompressedStream.Read(buffer, 0, buffer.Length);
                    if (bytesRead == 0)
                    {
                        break;
                    }
                    destination.Write(buffer, 0, bytesRead);
                }
                destination.Flush();
            }
            catch (System.ApplicationException)
            {
                throw new CompressException();
            }
            finally
            {
                if (decompressedStream != null)
                {
                    decompressedStream.Close();
                }
            }
        }
    }
}
