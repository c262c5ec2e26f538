/*
 * Drives the password form by storing the install password in the test registry, typing into
 * txtPassWord and clicking btnOK. Each step then checks the message boxes the form shows.
 */
using System.Windows.Forms;
using SelectMain;
using Xunit;

namespace Viewer.Tests
{
    public class FormMainTests
    {
        /// <summary>
        /// パスワードを入力してOKを押し、表示されたメッセージを返す
        /// </summary>
        private static string ClickOK(FormMain frm, string strInput)
        {
            frm.Controls["txtPassWord"].Text = strInput;
            // Message texts are joined with "|", so an unexpected second box makes the exact
            // comparisons fail.
            return string.Join("|", Dialogs.Messages(() => ((Button)frm.Controls["btnOK"]).PerformClick()));
        }

        [Fact]
        public void パスワードを照合し_一致すれば試用ライセンス認証で拒否される()
        {
            // Deleting the value makes the registry read return null.
            TestRegistry.Store(SelectReg.PASSWORD_NAME, (byte[])null);
            using (FormMain frm = new FormMain(Program.cryptKey))
            {
                frm.Show();
                Assert.Equal("インストールパスワードの取得に失敗しました。", ClickOK(frm, "password123"));

                TestRegistry.Store(SelectReg.PASSWORD_NAME, "password123");
                Assert.Equal("インストールパスワードが一致しませんでした。", ClickOK(frm, "wrongpass1"));
                Assert.Equal("", frm.Controls["txtPassWord"].Text);

                // The right password reaches the license check, which the CCAAuthentication stub
                // always refuses. The form must therefore not end with OK.
                Assert.StartsWith("試用期限の15日を経過しました。", ClickOK(frm, "password123"));
                Assert.NotEqual(DialogResult.OK, frm.DialogResult);
            }
        }

        [Fact]
        public void 復号できないパスワードと8文字未満のパスワードは拒否される()
        {
            using (FormMain frm = new FormMain(Program.cryptKey))
            {
                frm.Show();
                // Five bytes are not a whole AES block, so decryption fails.
                TestRegistry.Store(SelectReg.PASSWORD_NAME, new byte[] { 1, 2, 3, 4, 5 });
                Assert.Equal("インストールパスワードの復号化に失敗しました。", ClickOK(frm, "password123"));

                // A seven-character stored password is refused as a mismatch even when it is typed
                // exactly.
                TestRegistry.Store(SelectReg.PASSWORD_NAME, "pass123");
                Assert.Equal("インストールパスワードが一致しませんでした。", ClickOK(frm, "pass123"));
            }
        }
    }
}
