/*
 * Reads the encrypted install password as raw bytes from HKEY_LOCAL_MACHINE and leaves decryption
 * to the caller.
 */
using Microsoft.Win32;

namespace SelectMain
{
    /// <summary>
    /// インストールパスワード・オプションのレジストリの共通クラス
    /// </summary>
    public static class SelectReg
    {
        /// <summary>
        /// インストールパスワードとオプションを保持するレジストリキー(HKEY_LOCAL_MACHINE)
        /// </summary>
        public const string REG_PATH = @"SOFTWARE\Viewer";

        /// <summary>
        /// インストールパスワードの値名
        /// </summary>
        public const string PASSWORD_NAME = "InstallPassword";

        /// <summary>
        /// 暗号化されたインストールパスワードを取得する
        /// </summary>
        /// <returns>暗号化されたパスワード（キーまたは値がない場合はnull）</returns>
        public static byte[] getEncPassWord()
        {
            using (RegistryKey oRegValue = Registry.LocalMachine.OpenSubKey(REG_PATH))
            {
                if (oRegValue == null)
                {
                    return null;
                }
                // The as cast also yields null when the value exists but is not binary (for
                // example, stored as a string). So null covers a missing key, a missing value and
                // a wrong type.
                return oRegValue.GetValue(PASSWORD_NAME) as byte[];
            }
        }
    }
}
