/*
 * Main window that shows the option values and a grid of CSV log lines. On Load it registers
 * registry readers for both option keys on the manager from OptionEntityManager.CreateInstance and
 * writes their values into the label. The tests rely on later CreateInstance calls still seeing
 * those readers. The file button opens a modal file list, and SetGrid merges the chosen CSV paths
 * into the grid, rebuilding columns and rows each time.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using SelectMain;
using Viewer.Forms;
using Viewer.Option;

namespace Viewer
{
    /// <summary>
    /// ログの一覧を表示するメイン画面のクラスです。
    /// </summary>
    public class SelectSecureListForm : Form
    {
        private byte[] Viewer_cryptKey;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblOption;
        private System.Windows.Forms.Button btnFileSelect;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.DataGridView grdLog;

        /// <summary>
        /// 本クラスのインスタンスを初期化する
        /// </summary>
        /// <param name="cryptKey">暗号キー</param>
        public SelectSecureListForm(byte[] cryptKey)
        {
            InitializeComponent();
            Viewer_cryptKey = cryptKey;
        }

        /// <summary>
        /// 本フォームの初期処理を行う(オプションを読み込み表示する)
        /// </summary>
        private void SelectSecureListForm_Load(object sender, EventArgs e)
        {
            OptionEntityManager oManager = OptionEntityManager.CreateInstance();
            OptionEntityIOForRegistory oRegistory = new OptionEntityIOForRegistory(SelectReg.REG_PATH);
            oManager.RegistReader(eOPTION_KEY.LOG_SPAN, oRegistory.Read);
            oManager.RegistReader(eOPTION_KEY.LOG_TARGET, oRegistory.Read);

            string strSpan;
            string strTarget;
            // The return values are ignored, so a missing value shows as an empty part of the
            // label. For example, the label reads "ログ対象：" when LOG_TARGET is absent.
            oManager.GetValue(eOPTION_KEY.LOG_SPAN, out strSpan);
            oManager.GetValue(eOPTION_KEY.LOG_TARGET, out strTarget);
            lblOption.Text = string.Format("ログ期間：{0}　ログ対象：{1}", strSpan, strTarget);
        }

        /// <summary>
        /// ファイル選択ボタンのクリックイベント
        /// </summary>
        private void btnFileSelect_Click(object sender, EventArgs e)
        {
            using (frmFilelist frm = new frmFilelist())
            {
                frm.ShowDialog(this);
                // The grid is replaced only when at least one file was chosen, so closing the list
                // with nothing selected keeps the previous contents.
                if (frm.arrCSVfiles.Count > 0)
                {
                    SetGrid(frm.arrCSVfiles);
                }
            }
        }

        /// <summary>
        /// 閉じるボタンのクリックイベント
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// CSVファイルの内容をグリッドに表示する
        /// (最初のファイルの1行目を見出しとし、以降のファイルの同じ見出し行は除く)
        /// </summary>
        /// <param name="arrFiles">CSVファイル名</param>
        private void SetGrid(ArrayList arrFiles)
        {
            // Columns are cleared as well because the header comes from whichever files are chosen
            // this time.
            grdLog.Rows.Clear();
            grdLog.Columns.Clear();
            string strHeader = null;
            foreach (string strFile in arrFiles)
            {
                foreach (string strLine in File.ReadAllLines(strFile))
                {
                    // The header is the first line seen, so an empty first file hands that role to
                    // the next file's first line.
                    if (strHeader == null)
                    {
                        strHeader = strLine;
                        foreach (string strColumn in strLine.Split(','))
                        {
                            grdLog.Columns.Add(strColumn, strColumn);
                        }
                    }
                    else if (!strLine.Equals(strHeader))
                    {
                        // Lines equal to the header are skipped, which drops each later file's
                        // repeated header. For example, two files starting "日時,PC名" give two
                        // columns plus only their data rows. Fields are split on every comma, with
                        // no quoting.
                        grdLog.Rows.Add(strLine.Split(','));
                    }
                }
            }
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
        /// Designer layout. It also hooks Load, so the option label is filled only when the form is
        /// shown.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectSecureListForm));
            this.lblOption = new System.Windows.Forms.Label();
            this.btnFileSelect = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.grdLog = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.grdLog)).BeginInit();
            this.SuspendLayout();
            // 
            // lblOption
            // 
            this.lblOption.AutoSize = true;
            this.lblOption.Location = new System.Drawing.Point(10, 9);
            this.lblOption.Name = "lblOption";
            this.lblOption.Size = new System.Drawing.Size(0, 12);
            this.lblOption.TabIndex = 0;
            // 
            // btnFileSelect
            // 
            this.btnFileSelect.Location = new System.Drawing.Point(12, 28);
            this.btnFileSelect.Name = "btnFileSelect";
            this.btnFileSelect.Size = new System.Drawing.Size(105, 24);
            this.btnFileSelect.TabIndex = 1;
            this.btnFileSelect.Text = "ファイル選択";
            this.btnFileSelect.UseVisualStyleBackColor = true;
            this.btnFileSelect.Click += new System.EventHandler(this.btnFileSelect_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(555, 28);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(105, 24);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "閉じる";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // grdLog
            // 
            this.grdLog.AllowUserToAddRows = false;
            this.grdLog.AllowUserToDeleteRows = false;
            this.grdLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdLog.Location = new System.Drawing.Point(12, 58);
            this.grdLog.Name = "grdLog";
            this.grdLog.ReadOnly = true;
            this.grdLog.Size = new System.Drawing.Size(648, 380);
            this.grdLog.TabIndex = 3;
            // 
            // SelectSecureListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(672, 450);
            this.Controls.Add(this.grdLog);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnFileSelect);
            this.Controls.Add(this.lblOption);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SelectSecureListForm";
            this.Text = "発見伝Select";
            this.Load += new System.EventHandler(this.SelectSecureListForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdLog)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
