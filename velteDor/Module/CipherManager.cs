/*
 * Encrypts and decrypts byte arrays with Rijndael at a 256-bit key size, using a key and IV built
 * from the two fixed text constants. Each public method turns the constants into UTF-8 bytes and
 * passes them to a private overload. That overload fits them to the algorithm's key and IV lengths
 * with ResizeBytesArray, then pushes the data through a CryptoStream into a MemoryStream. Nothing
 * is kept between calls, so Decrypt reverses Encrypt only while both constants and the key size
 * stay unchanged.
 */
namespace velteDor.Module
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// 暗号化を管理するクラス
    /// </summary>
    public static class CipherManager
    {
        /// <summary>
        /// 認証キー
        /// </summary>
        private const string CONST_KEY = "LocalDataKey";

        /// <summary>
        /// 初期化ベクトル
        /// </summary>
        private const string CONST_IV = "LocalDataIV";

        /// <summary>
        /// CSPで許可している暗号化アルゴリズムのキーサイズ
        /// </summary>
        private const Int32 CONST_AES_KEYSIZE = 256;

        /// <summary>
        /// データを暗号化
        /// </summary>
        /// <param name="byteArray">パスワード</param>
        /// <returns>暗号化された配列</returns>
        public static byte[] Encrypt(byte[] byteArray)
        {
            try
            {
                // The key bytes are rebuilt from the constants on every call, so editing either
                // constant makes data encrypted earlier undecryptable.
                byte[] byteKey = System.Text.Encoding.UTF8.GetBytes(CONST_KEY);
                byte[] byteIV = System.Text.Encoding.UTF8.GetBytes(CONST_IV);

                return Encrypt(byteArray, byteKey, byteIV);
            }
            catch (Exception ex)
            {
                // The private overload has already wrapped its failure once, so this adds a second
                // layer: a null byteArray reaches the caller as Exception, then Exception, then
                // NullReferenceException.
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// データを復号化
        /// </summary>
        /// <param name="byteArray">暗号化されたデータ</param>
        /// <returns>復号化されたパスワード</returns>
        public static byte[] Decrypt(byte[] byteArray)
        {
            try
            {
                byte[] byteKey = System.Text.Encoding.UTF8.GetBytes(CONST_KEY);
                byte[] byteIV = System.Text.Encoding.UTF8.GetBytes(CONST_IV);

                return Decrypt(byteArray, byteKey, byteIV);
            }
            catch (Exception ex)
            {
                // Passes on the single wrapper the private overload created, so Decrypt failures
                // carry one layer where Encrypt failures carry two.
                throw ex;
            }
        }

        /// <summary>
        /// データを暗号化
        /// </summary>
        /// <param name="byteArray">パスワード</param>
        /// <param name="key">認証キー</param>
        /// <param name="iv">初期化ベクトル</param>
        /// <returns>暗号化された配列</returns>
        private static byte[] Encrypt(byte[] byteArray, byte[] key, byte[] iv)
        {
            try
            {
                RijndaelManaged myRijndael = new RijndaelManaged();
                // With KeySize at 256, Key.Length reads 32 and IV.Length reads 16 (the default
                // 128-bit block), so the constants are fitted to exactly those sizes.
                myRijndael.KeySize = CONST_AES_KEYSIZE;
                myRijndael.Key = ResizeBytesArray(key, myRijndael.Key.Length);
                myRijndael.IV = ResizeBytesArray(iv, myRijndael.IV.Length);

                MemoryStream msEncrypt = new MemoryStream();
                ICryptoTransform encryptor = myRijndael.CreateEncryptor();
                // The default CBC mode with PKCS7 padding rounds the output up to the next
                // multiple of 16: 20 input bytes become 32, and 16 bytes also become 32.
                CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
                csEncrypt.Write(byteArray, 0, byteArray.Length);
                // FlushFinalBlock writes the last padded block; calling ToArray before it would
                // lose that block, and an empty input still yields one 16-byte block.
                csEncrypt.FlushFinalBlock();

                byte[] byteData = msEncrypt.ToArray();
                csEncrypt.Close();
                msEncrypt.Close();

                return byteData;
            }
            catch (Exception ex)
            {
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// データを復号化
        /// </summary>
        /// <param name="byteArray">暗号化されたデータ</param>
        /// <param name="key">認証キー</param>
        /// <param name="iv">初期化ベクトル</param>
        /// <returns>復号化されたパスワード</returns>
        private static byte[] Decrypt(byte[] byteArray, byte[] key, byte[] iv)
        {
            try
            {
                RijndaelManaged myRijndael = new RijndaelManaged();
                myRijndael.KeySize = CONST_AES_KEYSIZE;
                myRijndael.Key = ResizeBytesArray(key, myRijndael.Key.Length);
                myRijndael.IV = ResizeBytesArray(iv, myRijndael.IV.Length);

                MemoryStream msDecrypt = new MemoryStream();
                ICryptoTransform decryptor = myRijndael.CreateDecryptor();
                CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write);
                csDecrypt.Write(byteArray, 0, byteArray.Length);
                // Here the padding is checked and removed, so input whose length is not a multiple
                // of 16, or that was encrypted with other key bytes, normally fails with a
                // CryptographicException that the catch wraps.
                csDecrypt.FlushFinalBlock();

                byte[] byteData = msDecrypt.ToArray();
                csDecrypt.Close();
                msDecrypt.Close();

                return byteData;
            }
            catch (Exception ex)
            {
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// バイト配列のサイズを変更
        /// </summary>
        /// <param name="bytes">対象バイト配列</param>
        /// <param name="nNewSize">新しいサイズ</param>
        /// <returns>サイズ変更したバイト配列</returns>
        private static byte[] ResizeBytesArray(byte[] bytes, int nNewSize)
        {
            // Output is always exactly nNewSize bytes; shorter input is copied to the front and
            // the rest stays zero, e.g. 3 bytes into 16 leave indexes 3 to 15 at zero.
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
                // Longer input is folded in by XOR, with j wrapping back to 0: 20 bytes into 16
                // fill indexes 0 to 15, then bytes 16 to 19 are XORed into indexes 0 to 3, so
                // every input byte affects the result.
                int j = 0;

                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[j++] ^= bytes[i];

                    if (j >= newBytes.Length)
                    {
                        j = 0;
                    }
                }
            }

            return newBytes;
        }
    }
}
