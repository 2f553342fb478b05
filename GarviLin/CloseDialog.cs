/*
 * Asks whether closing should minimize to the tray or exit the program, and exposes the choice
 * through Ct. The radio buttons keep ct in step with the selection. The OK button clears the
 * Cancel flag and then closes the form. The FormClosed handler then either resets Ct to AskClose,
 * or, when the remember box is checked, stores the choice in the shared configuration and saves
 * it. Ct is therefore only final after the form has closed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace  GarviLin
{
    public class CloseDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox Cb_Reme;
        private System.Windows.Forms.RadioButton Rb_Hiden;
        private System.Windows.Forms.RadioButton Rb_Close;
        private System.Windows.Forms.Button Bu_OK;

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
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
            this.Cb_Reme = new System.Windows.Forms.CheckBox();
            this.Rb_Hiden = new System.Windows.Forms.RadioButton();
            this.Rb_Close = new System.Windows.Forms.RadioButton();
            this.Bu_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Cb_Reme
            // 
            this.Cb_Reme.AutoSize = true;
            this.Cb_Reme.Checked = true;
            this.Cb_Reme.CheckState = System.Windows.Forms.CheckState.Checked;
            this.Cb_Reme.Location = new System.Drawing.Point(32, 88);
            this.Cb_Reme.Name = "Cb_Reme";
            this.Cb_Reme.Size = new System.Drawing.Size(96, 16);
            this.Cb_Reme.TabIndex = 0;
            this.Cb_Reme.Text = "记住我的选择";
            this.Cb_Reme.UseVisualStyleBackColor = true;
            // 
            // Rb_Hiden
            // 
            this.Rb_Hiden.AutoSize = true;
            this.Rb_Hiden.Checked = true;
            this.Rb_Hiden.Location = new System.Drawing.Point(42, 24);
            this.Rb_Hiden.Name = "Rb_Hiden";
            this.Rb_Hiden.Size = new System.Drawing.Size(95, 16);
            this.Rb_Hiden.TabIndex = 1;
            this.Rb_Hiden.TabStop = true;
            this.Rb_Hiden.Text = "最小化到托盘";
            this.Rb_Hiden.UseVisualStyleBackColor = true;
            this.Rb_Hiden.CheckedChanged += new System.EventHandler(this.Rb_Hiden_CheckedChanged);
            // 
            // Rb_Close
            // 
            this.Rb_Close.AutoSize = true;
            this.Rb_Close.Location = new System.Drawing.Point(42, 46);
            this.Rb_Close.Name = "Rb_Close";
            this.Rb_Close.Size = new System.Drawing.Size(71, 16);
            this.Rb_Close.TabIndex = 2;
            this.Rb_Close.Text = "关闭程序";
            this.Rb_Close.UseVisualStyleBackColor = true;
            this.Rb_Close.CheckedChanged += new System.EventHandler(this.Rb_Close_CheckedChanged);
            // 
            // Bu_OK
            // 
            this.Bu_OK.Location = new System.Drawing.Point(196, 100);
            this.Bu_OK.Name = "Bu_OK";
            this.Bu_OK.Size = new System.Drawing.Size(75, 23);
            this.Bu_OK.TabIndex = 3;
            this.Bu_OK.Text = "确定";
            this.Bu_OK.UseVisualStyleBackColor = true;
            this.Bu_OK.Click += new System.EventHandler(this.Bu_OK_Click);
            // 
            // CloseDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(283, 126);
            this.Controls.Add(this.Bu_OK);
            this.Controls.Add(this.Rb_Close);
            this.Controls.Add(this.Rb_Hiden);
            this.Controls.Add(this.Cb_Reme);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CloseDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "关闭";
            this.Load += new System.EventHandler(this.CloseDialog_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CloseDialog_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// This default matches Rb_Hiden starting checked, so pressing OK without touching the
        /// radios yields ClostToHiden.
        /// </summary>
        private AdbTools.CloseType ct = AdbTools.CloseType.ClostToHiden;

        /// <summary>
        /// Stays true unless Bu_OK_Click runs, so closing the form any other way is treated as a
        /// cancel.
        /// </summary>
        private bool Cancel = true;

        /// <summary>
        /// 获得或者设置关闭类型
        /// </summary>
        public AdbTools.CloseType  Ct
        {
            get 
            {
                return ct; 
            }
            set
            {
                ct = value;
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public CloseDialog()
        {
            InitializeComponent();
           
        }

        private void CloseDialog_Load(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// 设置为最小化到托盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rb_Hiden_CheckedChanged(object sender, EventArgs e)
        {
            this.Bu_OK.Enabled = true;
            if (this.Rb_Hiden.Checked == true)
            {
                ct = AdbTools.CloseType.ClostToHiden;
            }
            else
            {
                ct = AdbTools.CloseType.ClostToClose;
            }
            
        }
        /// <summary>
        /// 设置为直接关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rb_Close_CheckedChanged(object sender, EventArgs e)
        {
            this.Bu_OK.Enabled = true;
            
            // Both handlers test Rb_Hiden rather than the sender. Whichever radio raises the
            // event, ct follows the current pair state, and the two handlers always agree.
            if (this.Rb_Hiden.Checked == true)
            {
                ct = AdbTools.CloseType.ClostToHiden;
            }
            else
            {
                ct = AdbTools.CloseType.ClostToClose;
            }
        }

        /// <summary>
        /// 关闭并设置参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Cancel == true)
            {
                // Overwrites the radio choice so the caller sees AskClose after a cancel, and no
                // setting is saved.
                ct = AdbTools.CloseType.AskClose;
            }
            else
            {
                if (this.Cb_Reme.Checked == true)
                {
                    // The setting named CloseToClose receives the whole CloseType value, either
                    // ClostToHiden or ClostToClose.
                    AdbTools.SettingTools.Configration.CloseToClose = ct;
                    AdbTools.SettingTools.Configration.SaveSetting();
                }
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bu_OK_Click(object sender, EventArgs e)
        {
            // Must be set before Close(), because the FormClosed handler reads it to choose
            // between cancel and save.
            Cancel = false;
            this.Close();
        }
    }
}
