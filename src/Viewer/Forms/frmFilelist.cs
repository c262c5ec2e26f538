/*
 * Lets the user pick one month from the CSV files found under the application file path and hands
 * back that month's file paths. On load, files whose names start with a parseable year and month
 * are kept in arrReadfiles and each distinct month is listed once as a checkbox label. Checking an
 * item unchecks the others and enables the input button; pressing it or F1 collects every kept
 * file whose name starts with that month into arrCSVfiles and closes, and the caller reads the
 * list afterwards.
 */
using System;
using System.Collections;
using Viewer.ScreenControl;
using AppVariable;
using System.IO;

namespace Viewer.Forms
{
    public class frmFilelist : System.Windows.Forms.Form
    {
        /// <summary>
        /// ファイル選択操作結果を格納するコレクションクラスを保持する
        /// </summary>
        public ArrayList arrCSVfiles { get; private set; }

        /// <summary>
        /// 発見伝ファイルの有効なファイル名コレクションクラスを保持する
        /// </summary>
        ArrayList arrReadfiles;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckedListBox checkedListFilelist;
        public System.Windows.Forms.Button btnClose;
        public System.Windows.Forms.Button btnInput;

        /// <summary>
        /// 本クラスのインスタンスを初期化する
        /// </summary>
        public frmFilelist()
        {
            InitializeComponent();
            // arrCSVfiles stays empty unless btnInput_Click runs, so a caller whose form was
            // closed through Close or F12 gets an empty list.
            arrCSVfiles = new ArrayList();
            arrReadfiles = new ArrayList();
        }
        /// <summary>
        /// 本フォームの初期処理を行う
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Filelist_Load(object sender, EventArgs e)
        {
            // Input stays disabled until the ItemCheck handler enables it.
            btnInput.Enabled = false;

            Get_FileName();
        }
        /// <summary>
        /// 閉じるボタンのクリックイベントを行う
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 本フォーム上のKeyDownイベント時の処理詳細の定義
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmFilelist_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyPreview is on in InitializeComponent, so these keys reach the form even when the
            // list has focus; each shortcut honors its button's Enabled state.
            switch (e.KeyData)
            {
                case System.Windows.Forms.Keys.F1:
                    if (btnInput.Enabled)
                    {
                        btnInput_Click(sender, e);
                    }
                    break;
                case System.Windows.Forms.Keys.F12:
                    if (btnClose.Enabled)
                    {
                        btnClose_Click(sender, e);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 本フォームの入力ボタンのクリックイベントをする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInput_Click(object sender, EventArgs e)
        {
            // Only the first checked item is used, and the ItemCheck handler keeps at most one
            // checked. Its label "yyyy年MM月" is split at fixed offsets, e.g. "2024年03月" gives
            // "2024" and "03", so files named "202403..." are collected.
            arrCSVfiles.Clear();
            for (int ii = 0; ii < this.checkedListFilelist.Items.Count; ii++)
            {
                bool chk = this.checkedListFilelist.GetItemChecked(ii);
                if (chk)
                {
                    string strChecked = this.checkedListFilelist.Items[ii]
                        .ToString();
                    foreach (string strCheckedItem in arrReadfiles)
                    {
                        string strYear = strChecked.Substring(0, 4);
                        string strMonth = strChecked.Substring(5, 2);
                        if (Path.GetFileName(strCheckedItem).Substring(0, 6).Equals(strYear + strMonth))
                        {
                            arrCSVfiles.Add(strCheckedItem);
                        }
                    }
                    // Stops after the checked month, skipping the remaining items.
                    break;
                }
            }
            this.Close();
        }

        /// <summary>
        /// ファイル一覧でのチェック操作時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkedListFilelist_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            // ItemCheck fires before the state changes, so e.CurrentValue is the old state. Every
            // other checked item is cleared; those calls raise this handler again for the other
            // items, but the button assignment at the end runs last and so decides the final
            // state.
            int intChckIndex = e.Index;
            for (int ii = 0; ii < this.checkedListFilelist.Items.Count; ii++)
            {
                if (intChckIndex != ii)
                {
                    bool chk = this.checkedListFilelist.GetItemChecked(ii);
                    if (chk)
                    {
                        checkedListFilelist.SetItemCheckState(ii, System.Windows.Forms.CheckState.Indeterminate);
                        checkedListFilelist.SetItemChecked(ii, false);
                    }
                }
            }
            // Old state Checked means this item is being unchecked and nothing stays selected, so
            // input is disabled; otherwise it is being checked and input is enabled.
            if (e.CurrentValue.Equals(System.Windows.Forms.CheckState.Checked))
                this.btnInput.Enabled = false;
            else
                this.btnInput.Enabled = true;
        }

        /// <summary>
        /// 有効なファイル名リストを取得する
        /// </summary>
        private void Get_FileName()
        {
            #region 処理詳細

            ArrayList arrWorkfiles = new ArrayList();
            // Fills arrWorkfiles with .csv paths through CSVOutput; only the file names are
            // inspected below.
            CSVOutput.GetAllFiles(AppVariable.AppVariable.AppFilePath, "*.csv", ref arrWorkfiles);

            arrReadfiles.Clear();
            foreach (string strfile in arrWorkfiles)
            {
                string strName = Path.GetFileName(strfile);
                // Names shorter than six characters cannot hold the yyyyMM prefix and are skipped
                // before Substring would throw.
                if (strName.Length < 6)
                    continue;
                string strNmb = strName.Substring(0, 6);
                // Example: "202403_a.csv" yields prefix "202403", label "2024年03月" and test text
                // "2024年03月01日"; parsing follows the current culture's rules, and a failed parse
                // drops the file.
                string strDate = string.Format("{0}年{1}月", strNmb.Substring(0, 4), strNmb.Substring(4, 2));
                string strDateDay = strDate + "01日";
                DateTime dtmDate = new DateTime();

                bool bnlResult = DateTime.TryParse(strDateDay, out dtmDate);
                if (bnlResult)
                {
                    arrReadfiles.Add(strfile);
                    // Several files of the same month share one label; the list is Sorted, so
                    // labels appear in order whatever the file order.
                    if (checkedListFilelist.Items.IndexOf(strDate) == -1)
                        checkedListFilelist.Items.Add(strDate);
                }
            }
            #endregion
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmFilelist));
            this.checkedListFilelist = new System.Windows.Forms.CheckedListBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnInput = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // checkedListFilelist
            // 
            this.checkedListFilelist.CheckOnClick = true;
            this.checkedListFilelist.Font = new System.Drawing.Font("MS UI Gothic", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.checkedListFilelist.FormattingEnabled = true;
            this.checkedListFilelist.Location = new System.Drawing.Point(12, 12);
            this.checkedListFilelist.Name = "checkedListFilelist";
            this.checkedListFilelist.Size = new System.Drawing.Size(203, 178);
            this.checkedListFilelist.Sorted = true;
            this.checkedListFilelist.TabIndex = 0;
            this.checkedListFilelist.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListFilelist_ItemCheck);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(112, 196);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(105, 24);
            this.btnClose.TabIndex = 100;
            this.btnClose.Text = "閉じる(F12)";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnInput
            // 
            this.btnInput.Location = new System.Drawing.Point(5, 196);
            this.btnInput.Name = "btnInput";
            this.btnInput.Size = new System.Drawing.Size(105, 24);
            this.btnInput.TabIndex = 101;
            this.btnInput.Text = "取り込み(F1)";
            this.btnInput.UseVisualStyleBackColor = true;
            this.btnInput.Click += new System.EventHandler(this.btnInput_Click);
            // 
            // frmFilelist
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(229, 234);
            this.Controls.Add(this.btnInput);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.checkedListFilelist);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmFilelist";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ファイル選択画面";
            this.Load += new System.EventHandler(this.Filelist_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmFilelist_KeyDown);
            this.ResumeLayout(false);
        }
    }
}
