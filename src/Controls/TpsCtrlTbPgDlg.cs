using DRAVEVIO.Robotics.Tps.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Controls
{
    /// <summary>
    /// The control of a tab page: the panel activates it when its page is shown and deactivates it when the page is
    /// left or the panel is deactivated.
    /// </summary>
    public abstract class TpsCtrlTbPgDlg : TpsControl
    {
        /// <summary>
        /// Called when the Tab page gets activated.
        /// </summary>
        public abstract void TabPageActivate();

        /// <summary>
        /// Called when the Tab page gets deactivated.
        /// </summary>
        public virtual void TabPageDeActivate()
        {
        }
    }
}
