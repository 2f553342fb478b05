/*
 * Builds a fixed 540×200 white box with a bold title, an image and a message, plus an OK button at
 * its lower right when flag is true. Callers set mo and TitleMessage after construction and show
 * the box and the layer themselves. OK hides both again. The box is only hidden here, never
 * disposed, so it can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarviLin
{
    /// <summary>
    /// A message box drawn inside a page, over its darkened layer mo: a title, an image and a
    /// message, and an OK button when asked for.
    /// </summary>
    public class ShowDialogMessage : UserControl
    {
        /// <summary>
        /// Must be assigned before OK is clicked, since the click handler hides it.
        /// </summary>
        public MyOpaqueLayer mo;
        private Label Lab_Title;
        private PictureBox Pb_Image;
        private Label Lab_Message;
        private TitileButton Tb_Ok;

        public ShowDialogMessage(string message, Image image, bool flag)
        {
            Size = new Size(540, 200);
            Lab_Title = new Label();
            Lab_Title.Location = new Point(10, 8);
            Lab_Title.AutoSize = true;
            Lab_Title.Font = new Font("Microsoft YaHei", 9F, FontStyle.Bold);
            Pb_Image = new PictureBox();
            Pb_Image.SizeMode = PictureBoxSizeMode.AutoSize;
            Pb_Image.Location = new Point(40, 60);
            Pb_Image.Image = image;
            Lab_Message = new Label();
            Lab_Message.AutoSize = true;
            // Fixed at x=100 whatever the image's width, so an image wider than 60 px runs under
            // the text.
            Lab_Message.Location = new Point(100, 70);
            Lab_Message.Font = new Font("Microsoft YaHei", 9F);
            Lab_Message.Text = message;
            Tb_Ok = new TitileButton();
            Tb_Ok.UpdateImage(StaticImageTools.AutoButtonImage, 25);
            Tb_Ok.DrawText = "确定";
            Tb_Ok.ForeColor = Color.White;
            Tb_Ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // In the 540×200 box this puts the button 10 px in from the right and bottom edges,
            // and the anchor holds that corner if the box is resized.
            Tb_Ok.Location = new Point(Width - Tb_Ok.Width - 10, Height - Tb_Ok.Height - 10);
            // When flag is false, nothing inside the box hides it.
            Tb_Ok.Visible = flag;
            Tb_Ok.Click += new EventHandler(Tb_Ok_Click);
            Controls.Add(Lab_Title);
            Controls.Add(Pb_Image);
            Controls.Add(Lab_Message);
            Controls.Add(Tb_Ok);
        }

        public string TitleMessage
        {
            get { return Lab_Title.Text; }
            set { Lab_Title.Text = value; }
        }

        private void Tb_Ok_Click(object sender, EventArgs e)
        {
            Hide();
            mo.Hide();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            e.Graphics.FillRectangle(Brushes.White, ClientRectangle);
            // Width-1 and Height-1 are used because a 1-pixel outline covers one pixel past the
            // size it is given.
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
        }
    }
}
