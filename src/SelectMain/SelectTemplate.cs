/*
 * Defines a small, otherwise empty form with the same title as the other dialogs, whose window
 * class gets an extra style bit through CreateParams and whose component container is released in
 * Dispose.
 */
using System;
using System.Windows.Forms;

namespace SelectMain
{
    /// <summary>
    /// フォームフォーカス用の表示として使用されるクラスです。
    /// フォームフォーカス後に呼び出し元へ制御を戻します。
    /// </summary>
    public class SelectTemplate : Form
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// ボディ
        /// </summary>
        public SelectTemplate()
        {
            InitializeComponent();
            // Set again after InitializeComponent, so this value wins over whatever the designer
            // code assigned.
            this.Text = "発見伝Select";
        }
        /// <summary>
        /// 閉じるボタンを無効にします。
        /// </summary>
        protected override CreateParams CreateParams
        {
            [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand,
                Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                // Starting from base.CreateParams and OR-ing in the bit keeps every style the base
                // form already requested; the property is read when the window handle is created,
                // so the change applies from the first display.
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= 0x200;      // 閉じるボタンを無効にする
                return cp;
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTemplate));
            this.SuspendLayout();
            // 
            // SelectTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 23);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SelectTemplate";
            this.Text = "発見伝Select";
            this.ResumeLayout(false);
        }
    }
}
