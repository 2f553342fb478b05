namespace GarviLin
{
    partial class ProcWithWord
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.White;
            this.DoubleBuffered = true;
            this.Name = "ProcWithWord";
            this.Size = new System.Drawing.Size(183, 22);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ProcWithWord_Paint);
            this.Resize += new System.EventHandler(this.ProcWithWord_Resize);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
