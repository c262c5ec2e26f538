/*
 * Starts the viewer: allows one running copy through a named mutex, shows the password dialog with
 * the shared key and, only on an OK result, runs the main list form with the same key.
 * Program.cryptKey is public and static and is also read by the registry option reader. Exceptions
 * during startup or while the main form runs are reported, with details only when launched with
 * the VISUALSTUDIO argument.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using SelectMain;

namespace Viewer
{
    /// <summary>
    /// Windows アプリケーション用のメインのクラスです。
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 暗号キー
        /// </summary>
        public static byte[] cryptKey = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        /// <summary>
        /// インストールパスワード認証判定フラグ
        /// </summary>
        private static bool blnPass = false;
        /// <summary>
        /// Visual Studio検証フラグ
        /// </summary>
        public static bool IsVisualStudio = false;
        /// <summary>
        /// デバッグモードフラグ
        /// </summary>
        public static bool IsDebugMode = false;

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //Visual Studio起動か否かを判定
            IsVisualStudio = false;
            // The first argument is compared after ToUpper, so "visualstudio" also sets the flag;
            // other arguments are ignored.
            if (args != null && args.Length > 0)
                if (args[0].ToUpper().Equals("VISUALSTUDIO"))
                    IsVisualStudio = true;

            IsDebugMode = false;

            // Created unowned; WaitOne with zero timeout below claims it without blocking, and
            // failure means another process holds the name "Viewer".
            Mutex mutex = new Mutex(false, "Viewer");

            try
            {
                //二重起動防止
                if (!mutex.WaitOne(0, false))
                {
                    System.Windows.Forms.MessageBox.Show("アプリケーションは既に起動しています。",
                        "発見伝Select", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //インストールパスワード認証
                Application.EnableVisualStyles();
                // Both calls must come before the first form is created;
                // SetCompatibleTextRenderingDefault throws if a window already exists.
                Application.SetCompatibleTextRenderingDefault(false);
                using (FormMain frm = new FormMain(cryptKey))
                {
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        blnPass = true;
                    }
                }
                if (blnPass.Equals(true))
                    Application.Run(new SelectSecureListForm(cryptKey));
                // Released only on the normal path after the main form closes or the password
                // fails; on an exception the finally block just closes the handle.
                mutex.ReleaseMutex();
            }

            catch (Exception e)
            {
                // With the flag set the full exception text is shown; otherwise only the message
                // goes to console output, and the generic notice follows in both cases.
                if (IsVisualStudio)
                {
                    System.Windows.Forms.MessageBox.Show(e.ToString(),
                        "発見伝Select", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    Console.WriteLine(e.Message);
                }
                System.Windows.Forms.MessageBox.Show("問題が発生しました。開発元へ連絡を下さい。",
                                     "発見伝Select", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                mutex.Close();
            }
        }
    }
}
