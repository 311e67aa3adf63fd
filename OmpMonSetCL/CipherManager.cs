/*
 * Encrypts and decrypts byte buffers with AES-256 through RijndaelManaged, using a key and IV
 * built from fixed strings held in the class. The public Encrypt and Decrypt turn those strings
 * into UTF-8 bytes and pass them to private overloads. The overloads fit the bytes to the cipher's
 * key and IV lengths with ResizeBytesArray and run the data through a CryptoStream. Both
 * directions derive the same key and IV, so Decrypt returns the original bytes of any buffer
 * Encrypt produced. Failures reach the caller as an Exception wrapping the original one.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace OmpMonSetCL
{

    public static class CipherManager
    {
        /// <summary>
        /// The Key for the AES operation.
        /// </summary>
        private const string CONST_KEY = "LocalDataKey";

        /// <summary>
        /// The IV for the AES operation.
        /// </summary>
        private const string CONST_IV = "LocalDataIV";

        /// <summary>
        /// Key size of AES
        /// </summary>
        private const int CONST_AES_KEYSIZE = 256;

        /// <summary>
        /// Encrypt the data buffer.
        /// </summary>
        /// <param name="byteArray">Source buffer.</param>
        /// <returns>Encrypted buffer.</returns>
        public static byte[] Encrypt(byte[] byteArray)
        {
            try
            {
                byte[] key = UTF8Encoding.UTF8.GetBytes(CONST_KEY);
                byte[] iv = UTF8Encoding.UTF8.GetBytes(CONST_IV);
                // A null buffer fails inside the overload and comes back wrapped twice, once there
                // and once here.
                return Encrypt(byteArray, key, iv);
            }
            catch (Exception ex)
            {
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// Decrypt the encrypted buffer.
        /// </summary>
        /// <param name="byteArray">Encrypted buffer.</param>
        /// <returns>Decrypted buffer.</returns>
        public static byte[] Decrypt(byte[] byteArray)
        {
            try
            {
                byte[] key = UTF8Encoding.UTF8.GetBytes(CONST_KEY);
                byte[] iv = UTF8Encoding.UTF8.GetBytes(CONST_IV);
                return Decrypt(byteArray, key, iv);
            }
            catch (Exception ex)
            {
                // Exceptions from the overload are already wrapped in an Exception with the fixed
                // message, so the caller receives that wrapper.
                throw ex;
            }
        }

        /// <summary>
        /// Encrypt the data buffer.
        /// </summary>
        /// <param name="byteArray">Source buffer.</param>
        /// <param name="key">Key for the AES.</param>
        /// <param name="iv">IV for the AES</param>
        /// <returns>Encrypted buffer.</returns>
        private static byte[] Encrypt(byte[] byteArray, byte[] key, byte[] iv)
        {
            try
            {
                RijndaelManaged rm = new RijndaelManaged();
                // Setting KeySize to 256 makes rm.Key 32 bytes long, and ResizeBytesArray fits the
                // key to that length. The IV keeps the default 128-bit block size, so it is fitted
                // to 16 bytes.
                rm.KeySize = CONST_AES_KEYSIZE;
                rm.Key = ResizeBytesArray(key, rm.Key.Length);
                rm.IV = ResizeBytesArray(iv, rm.IV.Length);

                MemoryStream ms = new MemoryStream();
                ICryptoTransform encryptor = rm.CreateEncryptor();
                CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
                cs.Write(byteArray, 0, byteArray.Length);
                // FlushFinalBlock pads and writes the last block, and reading the stream before it
                // would miss that block. With the default PKCS7 padding, an empty input still
                // yields one 16-byte block.
                cs.FlushFinalBlock();
                byte[] EncryptByte = ms.ToArray();
                cs.Close();
                ms.Close();

                return EncryptByte;
            }
            catch (Exception ex)
            {
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// Decrypt the encrypted buffer
        /// </summary>
        /// <param name="byteArray">Encrypted buffer</param>
        /// <param name="key">Key for the AES</param>
        /// <param name="iv">IV for the AES</param>
        /// <returns>Decrypted buffer</returns>
        private static byte[] Decrypt(byte[] byteArray, byte[] key, byte[] iv)
        {
            try
            {
                RijndaelManaged rm = new RijndaelManaged();
                rm.KeySize = CONST_AES_KEYSIZE;
                rm.Key = ResizeBytesArray(key, rm.Key.Length);
                rm.IV = ResizeBytesArray(iv, rm.IV.Length);
                MemoryStream ms = new MemoryStream();
                ICryptoTransform decryptor = rm.CreateDecryptor();
                CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write);
                cs.Write(byteArray, 0, byteArray.Length);
                // Here FlushFinalBlock removes the padding. Data made with another key or IV, or
                // cut short, makes it throw, and the catch below wraps that exception.
                cs.FlushFinalBlock();
                byte[] DecryptByte = ms.ToArray();
                cs.Close();
                ms.Close();

                return DecryptByte;
            }
            catch (Exception ex)
            {
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// Fits a byte array to nNewSize bytes. Shorter input is copied to the front and the rest
        /// stays zero. Longer input is folded in with XOR, wrapping back to the start every
        /// nNewSize bytes.
        /// </summary>
        private static byte[] ResizeBytesArray(byte[] bytes, int nNewSize)
        {
            byte[] newBytes = new byte[nNewSize];

            if (bytes.Length <= nNewSize)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[i] = bytes[i];
                }
            }
            else
            {
                int pos = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Example: fitting 20 bytes into 16 places bytes 0 to 15 at positions 0 to 15,
                    // then XORs bytes 16 to 19 into positions 0 to 3.
                    newBytes[pos++] ^= bytes[i];

                    if (pos >= newBytes.Length)
                    {
                        pos = 0;
                    }
                }
            }

            return newBytes;
        }
    }
}
