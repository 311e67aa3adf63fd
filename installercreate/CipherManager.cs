/*
 * Encrypts and decrypts byte arrays with Rijndael at a 256-bit key size, using a key and IV taken
 * from two fixed strings. The public overloads turn those strings into UTF-8 bytes and hand them
 * to the private overloads. The private overloads fit the bytes to the algorithm's key and IV
 * lengths with ResizeBytesArray, then push the data through a CryptoStream that writes into a
 * MemoryStream. Both directions use the same constants and the same fitting, so the output of
 * Encrypt goes back through Decrypt to the original bytes.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace installercreate
{
    /// <summary>
    /// 暗号化管理クラス
    /// </summary>
    public static class CipherManager
    {
        #region 定数

        /// <summary> 共通鍵 </summary>
        private const string CONST_KEY = "LOCAL_DATA_KEY_PLACEHOLDER";
        /// <summary> 初期化ベクタ </summary>
        private const string CONST_IV = "LOCAL_DATA_IV_PLACEHOLDER";
        /// <summary> AES 256bit(32byte)</summary>
        private const int CONST_AES_KEYSIZE = 256;

        #endregion

        #region メソッド

        /// <summary>
        /// 暗号化
        /// </summary>
        /// <param name="byteArray">暗号化対象Byte配列</param>
        /// <returns>暗号化後のByte配列</returns>
        public static byte[] Encrypt(byte[] byteArray)
        {
            try
            {
                // The byte count follows the string's length, not the 32-byte key size;
                // ResizeBytesArray makes them match later.
                byte[] byteKey = Encoding.UTF8.GetBytes(CONST_KEY);
                byte[] byteIV = Encoding.UTF8.GetBytes(CONST_IV);

                return Encrypt(byteArray, byteKey, byteIV);
            }
            catch (Exception ex)
            {
                // Errors from the private overload arrive already wrapped, so the caller sees two
                // layers, each keeping the cause as its inner exception.
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// 複合化
        /// </summary>
        /// <param name="byteArray">暗号化されているByte配列</param>
        /// <returns>複合化された値</returns>
        public static byte[] Decrypt(byte[] byteArray)
        {
            try
            {
                byte[] byteKey = Encoding.UTF8.GetBytes(CONST_KEY);
                byte[] byteIV = Encoding.UTF8.GetBytes(CONST_IV);

                // Any exception from here is already wrapped by the private Decrypt and is passed
                // on to the caller.
                return Decrypt(byteArray, byteKey, byteIV);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 暗号化処理
        /// </summary>
        /// <param name="byteArray">暗号化対象Byte配列</param>
        /// <param name="key">共通鍵</param>
        /// <param name="iv">初期化ベクタ</param>
        /// <returns>暗号化後のByte配列</returns>
        private static byte[] Encrypt(byte[] byteArray, byte[] key, byte[] iv)
        {
            try
            {
                //暗号化オブジェクト生成
                RijndaelManaged RijndaelCSP = new RijndaelManaged();

                // KeySize must be set before the next line reads Key.Length: setting it makes Key
                // 32 bytes, while IV.Length follows the default 128-bit block size, 16 bytes.
                RijndaelCSP.KeySize = CONST_AES_KEYSIZE;

                RijndaelCSP.Key = ResizeBytesArray(key, RijndaelCSP.Key.Length);
                RijndaelCSP.IV = ResizeBytesArray(iv, RijndaelCSP.IV.Length);
                
                //暗号化する文字列をバイト配列に
                MemoryStream memoryStream = new MemoryStream();
                ICryptoTransform encryptor = RijndaelCSP.CreateEncryptor();
                CryptoStream cryptStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);

                //書き込み 
                cryptStream.Write(byteArray, 0, byteArray.Length);
                // This writes the last partial block plus its padding; without it, up to the final
                // 16 bytes of output would be missing.
                cryptStream.FlushFinalBlock();

                //同じバイト配列を取得したのち、ストリーム閉じる
                byte[] result = memoryStream.ToArray();
                cryptStream.Close();
                memoryStream.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// 複合化処理
        /// </summary>
        /// <param name="byteArray">暗号化されているByte配列</param>
        /// <param name="key">共通鍵</param>
        /// <param name="iv">初期化ベクタ</param>
        /// <returns>複合化された値</returns>
        private static byte[] Decrypt(byte[] byteArray, byte[] key, byte[] iv)
        {
            try
            {
                //暗号化オブジェクト生成
                RijndaelManaged RijndaelCSP = new RijndaelManaged();

                RijndaelCSP.KeySize = CONST_AES_KEYSIZE;

                RijndaelCSP.Key = ResizeBytesArray(key, RijndaelCSP.Key.Length);
                RijndaelCSP.IV = ResizeBytesArray(iv, RijndaelCSP.IV.Length);

                //復号するときはCryptoStreamを使う
                MemoryStream memoryStream = new MemoryStream();
                ICryptoTransform decryptor = RijndaelCSP.CreateDecryptor();
                CryptoStream cryptStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write);

                //書き込み 
                cryptStream.Write(byteArray, 0, byteArray.Length);
                // When decrypting, this strips the padding and throws if the padding is invalid,
                // for example with a different key or truncated input; the catch below wraps that
                // error.
                cryptStream.FlushFinalBlock();

                //同じバイト配列を取得したのち、ストリーム閉じる
                byte[] result = memoryStream.ToArray();
                cryptStream.Close();
                memoryStream.Close();

                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("エラーが発生しました。", ex);
            }
        }

        /// <summary>
        /// 指定したByte配列のサイズを任意のサイズにリサイズする
        /// </summary>
        /// <param name="bytes">バイト配列</param>
        /// <param name="nNewSize">サイズ</param>
        /// <returns>リサイズ後の配列</returns>
        private static byte[] ResizeBytesArray(byte[] bytes, int nNewSize)
        {
            // A new byte array starts zero-filled, and both branches below rely on that.
            byte[] newBytes = new byte[nNewSize];

            // Input no longer than the target is copied to the front and the rest stays zero; for
            // example, 10 bytes into 32 leaves bytes 10 to 31 at zero.
            if (bytes.Length <= nNewSize)
            {
                for (int nCnt = 0; nCnt < bytes.Length; nCnt++)
                {
                    newBytes[nCnt] = bytes[nCnt];
                }
            }
            else
            {
                // Longer input is folded in by XOR, wrapping around the target. For example, with
                // 40 bytes into 32, bytes 0 to 31 land as they are (XOR with zero), then bytes 32
                // to 39 are XORed into positions 0 to 7.
                int j = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[j++] ^= bytes[i];
                    if (j >= newBytes.Length) j = 0;
                }
            }
            return newBytes;
        }
        #endregion
    }
}
