/*
 * Shows one of four images according to the mouse and enabled state, draws Text centred over it,
 * and acts as a dialog button. The mouse and EnabledChanged overrides update the hover and down
 * flags and then call ShowState, which alone chooses the image and assigns it to the PictureBox's
 * Image. The image setters call ShowState too, so the images can be assigned in any order and the
 * right picture shows at once. Clicks from the mouse or from PerformClick pass through OnClick,
 * which hands DialogResult to the containing form before raising Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarviLin
{
    /// <summary>
    /// A button drawn from images: NormalImage, HoverImage while the mouse is over it, DownImage
    /// while pressed, DisabledImage when disabled. Its Text is drawn centred over the image.
    /// </summary>
    public class ImageButton : PictureBox, IButtonControl
    {
        private Image normalImage;
        private Image hoverImage;
        private Image downImage;
        private Image disabledImage;
        private bool hover;
        /// <summary>
        /// Set by a press and cleared by a release or by leaving the control.
        /// </summary>
        private bool down;
        /// <summary>
        /// None by default, so a click leaves the form's DialogResult untouched.
        /// </summary>
        private DialogResult dialogResult = DialogResult.None;

        public ImageButton()
        {
            // Stretching makes each state image fill the control, so images of different sizes
            // never change how much space the button takes.
            SizeMode = PictureBoxSizeMode.StretchImage;
        }

        public Image NormalImage
        {
            get { return normalImage; }
            set { normalImage = value; ShowState(); }
        }

        public Image HoverImage
        {
            get { return hoverImage; }
            set { hoverImage = value; ShowState(); }
        }

        public Image DownImage
        {
            get { return downImage; }
            set { downImage = value; ShowState(); }
        }

        public Image DisabledImage
        {
            get { return disabledImage; }
            set { disabledImage = value; ShowState(); }
        }

        public DialogResult DialogResult
        {
            get { return dialogResult; }
            set { dialogResult = value; }
        }

        /// <summary>
        /// Picks the image of the current state; a state without its own image shows NormalImage.
        /// </summary>
        private void ShowState()
        {
            Image img = normalImage;
            // Disabled is tested first, so a disabled button shows DisabledImage even while down
            // is still set.
            if (!Enabled)
            {
                img = disabledImage ?? normalImage;
            }
            else if (down)
            {
                // A pressed button without a DownImage falls back to HoverImage. For example, with
                // only NormalImage and HoverImage set, a press keeps the hover picture.
                img = downImage ?? hoverImage ?? normalImage;
            }
            else if (hover)
            {
                img = hoverImage ?? normalImage;
            }
            Image = img;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hover = true;
            ShowState();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            // Clearing down here means a press dragged off the button stops showing as pressed,
            // and coming back shows only hover until the next press.
            down = false;
            ShowState();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            down = true;
            ShowState();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            down = false;
            ShowState();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            ShowState();
            base.OnEnabledChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // The text is painted in OnPaint and not by PictureBox, so a new Text needs an
            // explicit repaint.
            Invalidate();
            base.OnTextChanged(e);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // The image is drawn first, so the text lands on top of it.
            base.OnPaint(pe);
            if (!string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(pe.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        /// <summary>
        /// Left empty, so being a form's default button changes nothing in the look.
        /// </summary>
        public void NotifyDefault(bool value)
        {
        }

        public void PerformClick()
        {
            // Keeps a disabled button from acting when the form calls PerformClick for its
            // AcceptButton or CancelButton.
            if (Enabled)
            {
                OnClick(EventArgs.Empty);
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // As a Button does: a DialogResult other than None closes the form with it.
            Form form = FindForm();
            if (form != null && dialogResult != DialogResult.None)
            {
                form.DialogResult = dialogResult;
            }
            // Click is raised after the form's DialogResult is set, so Click handlers already see
            // the new result.
            base.OnClick(e);
        }
    }
}
