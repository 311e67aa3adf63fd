using System;
using System.Security.Cryptography;
using System.IO;

namespace ompTalralinWrapper.Util
{
    /// <summary>
    /// Handling cryptographic related
    /// </summary>
    public static class CipherManager
    {
        //====================================================================
        /// <summary>
        /// Key of Encryption
        /// </summary>
        private const String CONST_KEY = "LocalDataKey";
        //====================================================================
        /// <summary>
        /// Initialization vector of the encryption
        /// </summary>
        private const String CONST_IV = "LocalDataIV";
        //====================================================================
        /// <summary>
        /// Encryption bit length of the AES
        /// </summary>
        private const Int32 CONST_AES_KEYSIZE = 256;
        //====================================================================

        /// <summary>
        /// Encrypt
        /// </summary>
        /// <param name="byteArray">Data to encrypt</param>
        /// <returns>Encrypted data</returns>
        public static Byte[] Encrypt(Byte[] byteArray)
        {
            try
            {
                Byte[] byteKey = System.Text.Encoding.UTF8.GetBytes(CONST_KEY);
                Byte[] byteIV = System.Text.Encoding.UTF8.GetBytes(CONST_IV);
                return CipherManager.Encrypt(byteArray, byteKey, byteIV);
            }
            catch (Exception ex)
            {
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// Decrypt
        /// </summary>
        /// <param name="byteArray">Encrypted data</param>
        /// <returns>Decrypted data</returns>
        public static Byte[] Decrypt(Byte[] byteArray)
        {
            try
            {
                Byte[] byteKey = System.Text.Encoding.UTF8.GetBytes(CONST_KEY);
                Byte[] byteIV = System.Text.Encoding.UTF8.GetBytes(CONST_IV);

                return Decrypt(byteArray, byteKey, byteIV);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Encrypt with AES
        /// </summary>
        /// <param name="byteArray">Data of encryption target</param>
        /// <param name="key">Key</param>
        /// <param name="iv">Initialization vector</param>
        /// <returns>Encrypted data</returns>
        private static Byte[] Encrypt(Byte[] byteArray, Byte[] key, Byte[] iv)
        {
            try
            {
                RijndaelManaged rijndaelCipher = new RijndaelManaged();
                rijndaelCipher.KeySize = CONST_AES_KEYSIZE; //Set the encryption bit length to 256bit
                rijndaelCipher.Key = ResizeBytesArray(key, rijndaelCipher.Key.Length); //Set the key
                rijndaelCipher.IV = ResizeBytesArray(iv, rijndaelCipher.IV.Length); //vector initialization

                MemoryStream memoryStream = new MemoryStream();
                ICryptoTransform encryptor = rijndaelCipher.CreateEncryptor();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
                cryptoStream.Write(byteArray, 0, byteArray.Length);
                cryptoStream.FlushFinalBlock();
                Byte[] encryptedData = memoryStream.ToArray();
                cryptoStream.Close();
                memoryStream.Close();
                return encryptedData;
            }
            catch (Exception ex)
            {
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// Decrypt with AES
        /// </summary>
        /// <param name="byteArray">Encrypted data</param>
        /// <param name="key">Key</param>
        /// <param name="iv">The initialization vector</param>
        /// <returns>Decrypted data</returns>
        private static Byte[] Decrypt(Byte[] byteArray, Byte[] key, Byte[] iv)
        {
            try
            {
                RijndaelManaged rijndaelCipher = new RijndaelManaged();
                rijndaelCipher.KeySize = CONST_AES_KEYSIZE; //Set the encryption bit length to 256bit
                rijndaelCipher.Key = ResizeBytesArray(key, rijndaelCipher.Key.Length); //Set the key
                rijndaelCipher.IV = ResizeBytesArray(iv, rijndaelCipher.IV.Length); //vector initialization

                MemoryStream memoryStream = new MemoryStream();
                ICryptoTransform decryptor = rijndaelCipher.CreateDecryptor();
                CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write);
                cryptoStream.Write(byteArray, 0, byteArray.Length);
                cryptoStream.FlushFinalBlock();
                Byte[] decryptedData = memoryStream.ToArray();
                cryptoStream.Close();
                memoryStream.Close();
                return decryptedData;
            }
            catch (Exception ex)
            {
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// Corrects the length of the specified byte array.
        /// </summary>
        /// <param name="bytes">Assign a byte array of size you want to correct.</param>
        /// <param name="nNewSize">The new length of the byte array</param>
        /// <returns>Byte[].</returns>
        /// <remarks>
        /// <para>A shorter array is padded with zeros; a longer array is folded into the new length with exclusive-OR.</para>
        /// </remarks>
        private static Byte[] ResizeBytesArray(Byte[] bytes, Int32 nNewSize)
        {
            Byte[] newBytes = new Byte[nNewSize];
            if (bytes.Length <= nNewSize)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[i] = bytes[i];
                }
            }
            else
            {
                Int32 nIndex = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[nIndex++] ^= bytes[i];
                    if (nIndex >= newBytes.Length)
                    {
                        nIndex = 0;
                    }
                }
            }
            return newBytes;
        }

    }
}
