/*
 * Runs a modal password dialog that the caller opens with a key and judges by its DialogResult. On
 * load it turns away non-administrators by setting Cancel. On OK it fetches an encrypted stored
 * password through SelectReg, decrypts it with the key given to the constructor and compares it
 * with the typed text. Each failure gets its own message and a cleared input box. Only a match
 * followed by a passing license check sets DialogResult to OK, which closes the dialog.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SelectMain
{
    /// <summary>
    /// インストールパスワードの入力処理を行うクラスです。
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>
        /// A decrypted password shorter than this many characters never matches, even when typed
        /// exactly.
        /// </summary>
        private const int INT_PASSWORD_MIN = 8;
        /// <summary>
        /// 管理者権限がない場合のメッセージ
        /// </summary>
        const string MSG_EXE_PERMISION_BODY = "実行権限がありません。";

        /// <summary>
        /// IsUserAnAdminメソッドを使用するときは、shell32.dllをインポートする必要があります。
        /// </summary>
        [DllImport("shell32.dll")]
        private static extern bool IsUserAnAdmin();

        /// <summary>
        /// Key handed in by the caller and used only by getDecPassWord; the array reference is
        /// stored, so later changes to the caller's array are seen here.
        /// </summary>
        private byte[] Viewer_cryptKey;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtPassWord;
 
        /// <summary>
        /// チェック結果定義(enum)
        /// </summary>
        enum ChkPassWord
        {
            PW_OK,
            PW_ACQUISITION_ERROR,
            PW_DECRYPTION_ERROR,
            PW_MATCH_ERROR,
            PW_OTHER_ERROR
        }

        /// <summary>
        /// 本クラスのインスタンスを初期化する
        /// </summary>
        /// <param name="cryptKey">暗号キー</param>
        public FormMain(byte[] cryptKey)
        {
            InitializeComponent();
            Viewer_cryptKey = cryptKey;
        }

        /// <summary>
        /// 本フォームの初期処理を行う
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            //管理者権限チェック
            if (IsUserAnAdmin().Equals(false))
            {
                MessageBox.Show(MSG_EXE_PERMISION_BODY, "発見伝Select", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // Setting DialogResult on a form shown with ShowDialog closes it, so a
                // non-administrator sees the warning and the caller receives Cancel without the
                // password box being used.
                DialogResult = DialogResult.Cancel;
                return;
            }
            InitialProcessing();
        }

        /// <summary>
        /// OKボタンのクリックイベント
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Every failure shows its warning and clears the box but leaves the dialog open for
            // another try; only PW_OK reaches the default branch.
            switch (chkPassWord())
            {
                case ChkPassWord.PW_ACQUISITION_ERROR:
                    MessageBox.Show("インストールパスワードの取得に失敗しました。", "発見伝Select", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    InitialProcessing();
                    break;
                case ChkPassWord.PW_DECRYPTION_ERROR:
                    MessageBox.Show("インストールパスワードの復号化に失敗しました。", "発見伝Select", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    InitialProcessing();
                    break;
                case ChkPassWord.PW_MATCH_ERROR:
                    MessageBox.Show("インストールパスワードが一致しませんでした。", "発見伝Select", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    InitialProcessing();
                    break;
                case ChkPassWord.PW_OTHER_ERROR:
                    MessageBox.Show("インストールパスワード判定処理が異常終了しました。", "発見伝Select", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    InitialProcessing();
                    break;
                default:
                    //ライセンス認証
                    using (CCAAuthentication.CCAAuthentication oAuth = new CCAAuthentication.CCAAuthentication())
                    {
                        // The license check runs only after the password matched; if it fails the
                        // handler returns before DialogResult is set, so the dialog stays open and
                        // OK can be pressed again.
                        if (oAuth.CCAAuthentication_Licence(Application.ExecutablePath, AppVariable.AppVariable.AppFilePath, true).Equals(false))
                        {
                            MessageBox.Show("試用期限の15日を経過しました。" + Environment.NewLine + "アンインストールしてください。",
                                "発見伝Select", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                    DialogResult = DialogResult.OK;
                    break;
            }
        }

        /// <summary>
        /// キャンセルボタンのクリックイベント
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // btnCancel also has DialogResult Cancel set in InitializeComponent, so the caller
            // sees Cancel when the dialog closes this way.
            Close();
        }

        /// <summary>
        /// 入力欄を初期化する
        /// </summary>
        private void InitialProcessing()
        {
            txtPassWord.Text = string.Empty;
        }

        /// <summary>
        /// インストールパスワードのチェックを行う
        /// </summary>
        /// <returns>チェック結果</returns>
        private ChkPassWord chkPassWord()
        {
            // Steps run in order fetch, decrypt, compare, and the first failing step decides the
            // result; e.g. a null from SelectReg.getEncPassWord gives PW_ACQUISITION_ERROR and
            // decryption is never tried. Any exception escaping the steps becomes PW_OTHER_ERROR.
            ChkPassWord result = ChkPassWord.PW_OK;
            byte[] bytPass = new byte[0];
            string strPass = string.Empty;
            try
            {
                bytPass = SelectReg.getEncPassWord();
                if (bytPass == null)
                {
                    result = ChkPassWord.PW_ACQUISITION_ERROR;
                    return result;
                }
                strPass = getDecPassWord(bytPass);
                // An empty string is getDecPassWord's failure signal, so a stored password that
                // decrypts to empty text is also reported as a decryption error.
                if (strPass.Equals(string.Empty))
                {
                    result = ChkPassWord.PW_DECRYPTION_ERROR;
                    return result;
                }
                if (!chkMatchPassWord(strPass))
                {
                    result = ChkPassWord.PW_MATCH_ERROR;
                }
            }
            catch
            {
                result = ChkPassWord.PW_OTHER_ERROR;
            }
            return result;
        }

        /// <summary>
        /// インストールパスワードを復号化する
        /// </summary>
        /// <param name="bytPass">暗号化されたパスワード</param>
        /// <returns>復号化したパスワード（失敗時は空文字）</returns>
        private string getDecPassWord(byte[] bytPass)
        {
            string strPass = string.Empty;
            byte[] bytDec = new byte[0];
            char[] chrDec = new char[0];
            try
            {
                // The decrypted bytes become characters through SelectCommon's UTF-8 conversion
                // option and then a string; any exception here is swallowed and turns into the
                // empty-string failure value.
                SelectCommon.g_getDecryption(Viewer_cryptKey, bytPass, ref bytDec);
                chrDec = SelectCommon.g_getBytToChr(bytDec, SelectCommon.CONV_CHR.CONV_UTF8);
                strPass = new string(chrDec);
            }
            catch
            {
                strPass = string.Empty;
            }
            return strPass;
        }

        /// <summary>
        /// 入力されたパスワードと一致するかチェックする
        /// </summary>
        /// <param name="strPass">インストールパスワード</param>
        /// <returns>一致すればtrue</returns>
        private bool chkMatchPassWord(string strPass)
        {
            bool bnlChk = true;
            // Both checks run and either clears the flag; the length rule applies to the stored
            // password, not the typed one. Example: stored "abc123" has 6 characters, so even
            // typing "abc123" yields false.
            if (strPass.Length < INT_PASSWORD_MIN)
            {
                bnlChk = false;
            }
            // CompareTo is culture-sensitive; any nonzero result counts as a mismatch.
            if (strPass.CompareTo(txtPassWord.Text) != 0)
            {
                bnlChk = false;
            }
            return bnlChk;
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box masks input and accepts at most 30 characters, and the Load hookup made
        /// here is what triggers the administrator check.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtPassWord = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(199, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "インストールパスワードを入力してください。";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(242, 49);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(161, 50);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtPassWord
            // 
            this.txtPassWord.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.txtPassWord.Location = new System.Drawing.Point(12, 25);
            this.txtPassWord.MaxLength = 30;
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.PasswordChar = '*';
            this.txtPassWord.Size = new System.Drawing.Size(305, 19);
            this.txtPassWord.TabIndex = 1;
            this.txtPassWord.UseSystemPasswordChar = true;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(329, 82);
            this.Controls.Add(this.txtPassWord);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Text = "発見伝Select";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
