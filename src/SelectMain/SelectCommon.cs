/*
 * Decrypts AES data taken from the registry and turns the plain bytes into characters. Callers
 * pass the ciphertext to g_getDecryption, then hand its result to g_getBytToChr.
 */
using System.Security.Cryptography;
using System.Text;

namespace SelectMain
{
    /// <summary>
    /// 復号化・文字変換の共通クラス
    /// </summary>
    public static class SelectCommon
    {
        /// <summary>
        /// 文字変換の種類
        /// </summary>
        public enum CONV_CHR
        {
            CONV_UTF8
        }

        /// <summary>
        /// AES-128(ECB, PKCS7)で暗号化されたデータを復号化する
        /// </summary>
        /// <param name="key">暗号キー</param>
        /// <param name="data">暗号化されたデータ</param>
        /// <param name="result">復号化したデータ</param>
        public static void g_getDecryption(byte[] key, byte[] data, ref byte[] result)
        {
            using (Aes oAes = Aes.Create())
            {
                oAes.Mode = CipherMode.ECB;
                oAes.Padding = PaddingMode.PKCS7;
                // The key must be a legal AES size (16, 24 or 32 bytes). A 16-byte key gives the
                // AES-128 named above.
                oAes.Key = key;
                using (ICryptoTransform oDecryptor = oAes.CreateDecryptor())
                {
                    // TransformFinalBlock strips the PKCS7 padding, so 32 cipher bytes can yield
                    // 23 plain bytes. A bad length or bad padding throws CryptographicException
                    // before result is assigned.
                    result = oDecryptor.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }

        /// <summary>
        /// バイト配列を文字配列に変換する
        /// </summary>
        /// <param name="data">バイト配列</param>
        /// <param name="conv">文字変換の種類</param>
        /// <returns>文字配列</returns>
        public static char[] g_getBytToChr(byte[] data, CONV_CHR conv)
        {
            return Encoding.UTF8.GetChars(data);
        }
    }
}
