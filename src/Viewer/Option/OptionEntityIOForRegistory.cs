/*
 * Reads option values stored as encrypted binary data under one HKLM subkey and returns them as
 * text. The key is opened read-only once in the constructor and kept until Dispose. Read fetches a
 * named value, decrypts it with Program.cryptKey through SelectCommon and converts the bytes to
 * characters. Read has the same signature as the reader delegate OptionEntity uses, so it can be
 * registered as an entity's reader.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using SelectMain;

namespace Viewer.Option
{
    //--------------------------------------------------
    /**
     * @class OptionEntityIOForRegistory
     * @brief オプションのエントリー管理クラス:レジストリー版
     */
    //--------------------------------------------------
    internal class OptionEntityIOForRegistory : IOptionEntityIO, IDisposable
    {
        //--------------------------------------------------
        //変数
        private Microsoft.Win32.RegistryKey mRegstryKey;

        //オプション保存先キー
        public string mRegstrySubKey { get; private set; }
        //解体
        public bool IsDisposed { get; private set; }

        //--------------------------------------------------
        #region デストラクタ、コンストラクタ
        public OptionEntityIOForRegistory(string registrySubKey)
        {
            //解体状態を初期化
            IsDisposed = false;

            //レジストリのキー保持
            mRegstrySubKey = registrySubKey;
            //レジストリの参照ハンドラ取得
            try
            {
                // A subkey that does not exist leaves mRegstryKey null without an exception, and
                // Read then returns false. Only the two argument exceptions are caught and shown;
                // others leave the constructor.
                mRegstryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(mRegstrySubKey);
            }
            catch (ArgumentNullException e)
            {
                MessageBox.Show(e.Message, "class OptionEntityIOForRegistory[ArgumentNullException]", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                mRegstryKey = null;
            }
            catch (ArgumentException e)
            {
                MessageBox.Show(e.Message, "class OptionEntityIOForRegistory[ArgumentException]",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                mRegstryKey = null;
            }
            
        }
        /// <summary>
        /// The finalizer goes through Dispose, which returns at once on a second call because of
        /// IsDisposed.
        /// </summary>
        ~OptionEntityIOForRegistory()
        {
            Dispose();
        }

        /// <summary>
        /// 解体する
        /// </summary>
        public virtual void Dispose()
        {   //解体済み環境
            if (IsDisposed) return;
            //開放
            if (mRegstryKey != null)
            {
                mRegstryKey.Close();
                mRegstryKey = null;
            }
            //解体状態を設定
            IsDisposed = true;
        }
        #endregion

        //--------------------------------------------------
        #region インスタンスメソッド
        /// <summary>
        /// 値の参照
        /// </summary>
        public virtual bool Read(string name, out string value)
        {
            // value is null on every failure path, unlike OptionEntity.Get, which starts from an
            // empty string.
            value = null;
            if (mRegstryKey == null)
            {
                return false;
            }
            //値を参照
            byte[] encValue = null;
            byte[] decValue = null;
            try
            {
                // A missing value yields null and Decription returns false; a value that is not
                // binary fails the cast, and that exception, like any from decryption or UTF-8
                // conversion, is caught and turned into false.
                encValue = (byte[])mRegstryKey.GetValue(name);
                if (!Decription(Program.cryptKey, encValue, out decValue)) return false;
                value = new string(SelectCommon.g_getBytToChr(decValue, SelectCommon.CONV_CHR.CONV_UTF8));
            }
            catch
            {
                return false;
            }
            finally
            {
                encValue = null;
            }
            return true;
        }


        /// <summary>
        /// 文字列表現
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion

        //--------------------------------------------------
        #region センセーの独自関数
        //--------------------------------------------------
        /// <summary>
        /// CC暗号を解読する
        /// </summary>
        protected virtual bool Decription(byte[] cryptKey, byte[] encValue, out byte[] decValue)
        {
            decValue = null;

            // Returns false only for a null key or null input; once both are present it returns
            // true, and exceptions from SelectCommon.g_getDecryption go up to Read.
            if(cryptKey == null) return false;
            if(encValue == null) return false;

            SelectCommon.g_getDecryption(cryptKey, encValue, ref decValue);

            return true;
        }
        #endregion
    }
}
