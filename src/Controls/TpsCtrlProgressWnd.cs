/*
 * Paints a fixed-size progress box with three texts. The caption is drawn in bold on a coloured
 * strip across the top, and the action text and the wait text are word-wrapped below it. Setting
 * the action text, the wait text or Text invalidates the control, so the next paint draws the new
 * value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Controls
{
    /// <summary>
    /// The window shown while a page loads: its caption (Text), what is being done (ActionText) and the request to
    /// wait (WaitText).
    /// </summary>
    public class TpsCtrlProgressWnd : TpsControl
    {
        private string _actionText = String.Empty;
        private string _waitText = String.Empty;

        /// <summary>
        /// The layout in OnPaint assumes this 110-pixel height: the caption strip takes 0–28, the
        /// action box 36–66 and the wait box 70–100. Every box spans Width − 16 with an 8-pixel
        /// margin on each side.
        /// </summary>
        public TpsCtrlProgressWnd()
        {
            this.Size = new Size(300, 110);
            this.BorderStyle = BorderStyle.FixedSingle;
            this.BackColor = Color.White;
        }

        public string ActionText
        {
            get { return _actionText; }
            // The setter repaints even when the value is unchanged, since nothing compares the old
            // and new text.
            set { _actionText = value; this.Invalidate(); }
        }

        public string WaitText
        {
            get { return _waitText; }
            set { _waitText = value; this.Invalidate(); }
        }

        /// <summary>
        /// Text belongs to the base control and has no setter here, so the caption repaints through
        /// this change hook.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The caption is drawn on this strip, vertically centred.
            e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, 0, 0, this.Width, 28);
            TextRenderer.DrawText(e.Graphics, this.Text, TpsFont.Font11b, new Rectangle(8, 0, this.Width - 16, 28),
                                  SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter);
            // Each box is 30 pixels high. Wrapped text that runs past a box is cut off at its
            // edge, because no NoClipping flag is passed.
            TextRenderer.DrawText(e.Graphics, _actionText, this.Font, new Rectangle(8, 36, this.Width - 16, 30),
                                  this.ForeColor, TextFormatFlags.WordBreak);
            TextRenderer.DrawText(e.Graphics, _waitText, this.Font, new Rectangle(8, 70, this.Width - 16, 30),
                                  this.ForeColor, TextFormatFlags.WordBreak);
        }
    }
}
