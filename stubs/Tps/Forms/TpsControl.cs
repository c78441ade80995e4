// Stand-in for the base types of the pendant's controls library (DRAVEVIO.Robotics.Tps.Windows.Forms): the base of
// its controls, its font and its tab control, which Windows Forms' own does the work of. Called members only.
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public class TpsControl : UserControl
    {
    }

    public static class TpsFont
    {
        public static readonly Font Font11b = new Font(FontFamily.GenericSansSerif, 11F, FontStyle.Bold);
    }

    public class TabControl : System.Windows.Forms.TabControl
    {
    }

    public class TabPage : System.Windows.Forms.TabPage
    {
    }
}
