/*
 * Paints a two-line tab-page heading. The title label and title text are joined into one bold
 * first line. The instruction is drawn left-aligned on the second line, and the corner text is
 * drawn right-aligned on that same line. Each of the four setters invalidates the control, so any
 * change shows at the next paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Controls
{
    /// <summary>
    /// The heading of a tab page: the title label and title text on the first line, the instruction below, and a
    /// text in the bottom right corner. The page lays its content out under the heading's Height.
    /// </summary>
    public class TpsCtrlTbPgDlgHeading : TpsControl
    {
        private string _titleLabel = String.Empty;
        private string _titleText = String.Empty;
        private string _instruction = String.Empty;
        private string _bottomRightCornerText = String.Empty;

        public TpsCtrlTbPgDlgHeading()
        {
            // Two 22-pixel lines starting at y 2 and y 24 end at 46, which fits within this
            // 48-pixel height.
            this.Size = new Size(640, 48);
        }

        public string TitleLabel
        {
            get { return _titleLabel; }
            // Each text setter calls Invalidate, so changing several properties in a row leads to
            // one repaint rather than one per property.
            set { _titleLabel = value; this.Invalidate(); }
        }

        public string TitleText
        {
            get { return _titleText; }
            set { _titleText = value; this.Invalidate(); }
        }

        public string Instruction
        {
            get { return _instruction; }
            set { _instruction = value; this.Invalidate(); }
        }

        public string BottomRightCornerText
        {
            get { return _bottomRightCornerText; }
            set { _bottomRightCornerText = value; this.Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Both lines span Width − 8, leaving a 4-pixel margin at each side.
            Rectangle firstLine = new Rectangle(4, 2, this.Width - 8, 22);
            Rectangle secondLine = new Rectangle(4, 24, this.Width - 8, 22);
            // The Trim removes the joining space when either part is empty. For example, label "A"
            // with an empty title text gives "A " and then "A".
            TextRenderer.DrawText(e.Graphics, (_titleLabel + " " + _titleText).Trim(), TpsFont.Font11b, firstLine,
                                  this.ForeColor, TextFormatFlags.VerticalCenter);
            TextRenderer.DrawText(e.Graphics, _instruction, this.Font, secondLine, this.ForeColor,
                                  TextFormatFlags.VerticalCenter);
            // The instruction and the corner text share the second line's rectangle. One is drawn
            // from the left edge and the other from the right, with nothing reserving space
            // between them.
            TextRenderer.DrawText(e.Graphics, _bottomRightCornerText, this.Font, secondLine, this.ForeColor,
                                  TextFormatFlags.VerticalCenter | TextFormatFlags.Right);
        }
    }
}
