/*
 * Encrypts and decrypts whole streams with DES for ProjectIOOper, using the key and IV given at
 * construction. Zero padding cannot be removed by the cipher itself, so Encoding appends a tail
 * mark byte before encrypting and Decoding cuts trailing zeros back to that mark.
 */
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace BeldeMex.IO
{
    public class SystemEncoding : ISecretEncoding
    {
        private byte[] _key;
        private byte[] _value;
        private DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        /// <summary>
        /// The tail mark, which Decoding looks for as the last non-zero byte.
        /// </summary>
        private byte _tail = 14;
        /// <summary>
        /// The 8-byte key and IV are handed in by whoever keeps them, so none is written into the
        /// program.
        /// </summary>
        public SystemEncoding(byte[] key, byte[] iv)
        {
            _key = key;
            _value = iv;
            des.Padding = PaddingMode.Zeros;
        }
        #region ISecretEncoding 成员

        public Stream Encoding(Stream stream)
        {
            // Written at the stream's current position, so the caller must leave the stream at its
            // end to append the mark rather than overwrite a byte.
            stream.WriteByte(_tail);

            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(_key, _value), CryptoStreamMode.Write);
            byte[] bytes = new byte[stream.Length];
            stream.Position = 0;
            stream.Read(bytes, 0, bytes.Length);
            cs.Write(bytes, 0, bytes.Length);
            // The input stream is closed here and must not be used afterwards; the result is
            // returned positioned at its end.
            stream.Close();
            cs.FlushFinalBlock();
            return ms;

        }

        public Stream Decoding(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(_key, _value), CryptoStreamMode.Write);
            byte[] bytes = new byte[stream.Length];
            stream.Position = 0;
            stream.Read(bytes, 0, bytes.Length);
            cs.Write(bytes, 0, bytes.Length);
            // The last block, which holds the tail mark, is only written out by the final flush.
            cs.FlushFinalBlock();
            bytes = new byte[ms.Length];
            ms.Position = 0;
            ms.Read(bytes, 0, bytes.Length);
            // Output that ends in neither the mark nor a padding zero carries no mark, and the
            // decrypted bytes are returned as they are, positioned at the end.
            if (bytes[bytes.Length - 1] != _tail && bytes[bytes.Length - 1] != 0)
            {
                return ms;
            }
            int i = -1;
            // Example: 13 data bytes plus the mark make 14, padded with two zeros to 16; the last
            // non-zero byte is at index 13, the mark, so 13 bytes are kept. Data that itself ends
            // in zeros survives because the mark sits after it.
            for (int j = bytes.Length - 1; j >= 0; j--)
            {
                if (bytes[j] != 0)
                {
                    i = j;
                    break;
                }
            }
            // All-zero output, or a last non-zero byte that is not the mark, returns null rather
            // than a stream.
            if (i != -1)
            {
                if (bytes[i] == _tail)
                {
                    byte[] buffer = new byte[i];
                    for (int j = 0; j < i; j++)
                    {
                        buffer[j] = bytes[j];
                    }
                    ms = new MemoryStream();
                    ms.Write(buffer, 0, buffer.Length);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            return ms;
        }
        #endregion
    }
}
