/*
 * Compresses data with GZip, from a file path into a new file or from one stream into another.
 * Each overload reads the whole source into one byte array, requires a single Read to fill it, and
 * writes that array through a GZipStream in one call. A short read surfaces as CompressException;
 * other exceptions pass through unchanged.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace BeldeMex.IO
{
    public class Compressor
    {
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="destinationFile"></param>
        public void CompressFile(string sourceFile, string destinationFile)
        {
            // A missing source fails here, before any stream is opened or the destination file is
            // created.
            if (!System.IO.File.Exists(sourceFile))
            {
                throw new FileNotFoundException();
            }
            byte[] sourceBytes = null;
            FileStream sourceStream = null;
            FileStream destinationStream = null;
            GZipStream compressedStream = null;

            try
            {
                sourceStream = new FileStream(sourceFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);

                sourceBytes = new byte[(int)sourceStream.Length];

                int BytesRead = sourceStream.Read(sourceBytes, 0, sourceBytes.Length);

                // A Read that returns fewer bytes than the file length is treated as a failure and
                // reported as CompressException.
                if (BytesRead != sourceBytes.Length)
                {
                    throw new ApplicationException();
                }

                destinationStream = new FileStream(destinationFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);

                // leaveOpen is true, so closing the GZipStream does not close the file; the
                // finally block closes the file separately.
                compressedStream = new GZipStream(destinationStream, CompressionMode .Compress , true);
     
                compressedStream.Write(sourceBytes, 0, sourceBytes.Length);
            }
            catch (ApplicationException)
            {
                throw new CompressException();
            }
            finally
            {
                if (sourceStream != null)
                {
                    sourceStream.Close();
                }
                // Closed before the file stream, since closing the GZipStream flushes the last
                // compressed data and footer into the still-open file.
                if(compressedStream!=null )
                {
                    compressedStream.Close ();
                }
                if (destinationStream != null)
                {
                    destinationStream.Close();
                } 
            }
        }
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        public void CompressFile(Stream source,Stream destination)
        {
            byte[] sourceBytes = null;
            GZipStream compressedStream = null;
            try
            {
                sourceBytes = new byte[(int)source.Length];
                // Rewinding means the whole stream is compressed even if the caller already read
                // from it; the source must support seeking and Length.
                source.Position = 0;

                int BytesRead = source.Read(sourceBytes, 0, sourceBytes.Length);
                if (BytesRead != sourceBytes.Length)
                {
                    throw new ApplicationException();
                }

                compressedStream = new GZipStream (destination ,CompressionMode .Compress ,true );
                
                compressedStream.Write(sourceBytes, 0, sourceBytes.Length);
            }
            catch (ApplicationException)
            {
                throw new CompressException();
            }
            finally
            {
                if (compressedStream != null)
                {
                    compressedStream.Close();
                }     
            }
        }
    }
}
