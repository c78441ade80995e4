// Stand-in for the pendant's dialog base class (DRAVEVIO.Robotics.GTPU.Windows.Forms.GTPUMasterDialog): a 640x390
// control with a title strip that shows the dialog's icon, and the main panel below it. Called members only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.GTPU.Windows.Forms
{
    public class GTPUMasterDialog : UserControl
    {
        private readonly PictureBox _icon = new PictureBox();

        public GTPUMasterDialog()
        {
            Size = new Size(640, 390);
            Panel titleStrip = new Panel();
            titleStrip.Bounds = new Rectangle(0, 0, 640, 25);
            titleStrip.BackColor = SystemColors.ActiveCaption;
            _icon.Bounds = new Rectangle(4, 4, 16, 16);
            titleStrip.Controls.Add(_icon);
            MainPanel = new Panel();
            MainPanel.Bounds = new Rectangle(0, 25, 640, 365);
            Controls.Add(titleStrip);
            Controls.Add(MainPanel);
        }

        public Panel MainPanel { get; private set; }

        /// <summary>
        /// The image shown in the title strip.
        /// </summary>
        public Image Icon
        {
            get { return _icon.Image; }
            set { _icon.Image = value; }
        }

        /// <summary>
        /// Raised when the dialog is closed; the framework then closes its window.
        /// </summary>
        public event EventHandler Closed;

        protected virtual void OnClosed(EventArgs e)
        {
            if (Closed != null)
            {
                Closed(this, e);
            }
        }
    }
}
