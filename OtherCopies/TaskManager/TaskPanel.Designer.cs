namespace TaskManager
{
    partial class TaskPanel
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskPanel));
            this.btn_clear = new System.Windows.Forms.Button();
            this.btn_open = new System.Windows.Forms.Button();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.listViewEx = new TaskManager.ListViewEx();
            this.SuspendLayout();
            // 
            // btn_clear
            // 
            this.btn_clear.Location = new System.Drawing.Point(12, 70);
            this.btn_clear.Name = "btn_clear";
            this.btn_clear.Size = new System.Drawing.Size(100, 23);
            this.btn_clear.TabIndex = 1;
            this.btn_clear.Text = "清除已完成任务";
            this.btn_clear.UseVisualStyleBackColor = true;
            this.btn_clear.Click += new System.EventHandler(this.btn_clear_Click);
            // 
            // btn_open
            // 
            this.btn_open.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(130)))), ((int)(((byte)(135)))), ((int)(((byte)(144)))));
            this.btn_open.Location = new System.Drawing.Point(188, 70);
            this.btn_open.Name = "btn_open";
            this.btn_open.Size = new System.Drawing.Size(100, 23);
            this.btn_open.TabIndex = 2;
            this.btn_open.Text = "打开下载文件夹";
            this.btn_open.UseVisualStyleBackColor = true;
            this.btn_open.Click += new System.EventHandler(this.btn_open_Click);
            // 
            // listViewEx
            // 
            this.listViewEx.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listViewEx.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewEx.Location = new System.Drawing.Point(0, 0);
            this.listViewEx.MultiSelect = false;
            this.listViewEx.Name = "listViewEx";
            this.listViewEx.OwnerDraw = true;
            this.listViewEx.Size = new System.Drawing.Size(300, 64);
            this.listViewEx.TabIndex = 0;
            this.listViewEx.UseCompatibleStateImageBehavior = false;
            this.listViewEx.View = System.Windows.Forms.View.Details;
            this.listViewEx.ResetPos += new System.EventHandler(this.ResetPos);
            this.listViewEx.RetryItemEvent += new TaskManager.ListViewEx.RetryItemHandle(this.RetryItem);
            this.listViewEx.RemoveItemEvent += new TaskManager.ListViewEx.RemoveItemHandle(this.RemoveItem);
            // 
            // TaskPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(300, 100);
            this.Controls.Add(this.btn_open);
            this.Controls.Add(this.btn_clear);
            this.Controls.Add(this.listViewEx);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TaskPanel";
            this.Text = "TaskPanel";
            this.Load += new System.EventHandler(this.TaskPanel_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TaskPanel_Paint);
            this.ResumeLayout(false);

        }

        #endregion

        public ListViewEx listViewEx;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.Button btn_clear;
        private System.Windows.Forms.Button btn_open;

    }
}
