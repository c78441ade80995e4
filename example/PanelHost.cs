// The example host: plays the part of the pendant's application framework (TAF), which is not here, and no more.
// It creates the plug-in's panel, installs it, shows it in a window of its size titled with the attribute's title
// text, activates it, refuses to close while the framework's close button is off, closes when the panel is closed,
// then deactivates, uninstalls and disposes the panel; it prints every message that reaches the reflector.
using System;
using System.Reflection;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Taf.Base;
using DRAVEVIO.Robotics.Tps.ControlPanel;
using DRAVEVIO.Robotics.Tps.Resources;
using DRAVEVIO.Robotics.WinCore.TPAppFwkRuntime;

namespace ExampleHost
{
    public class PanelHost : Form
    {
        public PanelHost()
        {
            TacControlPanelInfoAttribute info = typeof(TpsControlPanelIO).GetCustomAttribute<TacControlPanelInfoAttribute>();
            Panel = new TpsControlPanelIO();
            Panel.Install(this, null);
            Text = new TpsResourceManager().GetString(info.TitleKey);
            ClientSize = Panel.Size;
            Controls.Add(Panel);
            Panel.Closed += delegate { Close(); };
            TafReflector.MessageReceived += _onMessage;
        }

        public TpsControlPanelIO Panel { get; private set; }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Panel.Activate();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = !TafReflector.CloseButtonActive;
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            TafReflector.MessageReceived -= _onMessage;
            Panel.Deactivate();
            Panel.Uninstall();
            Panel.Dispose();
            base.OnFormClosed(e);
        }

        private static void _onMessage(TafReflectionMessage msg)
        {
            Console.WriteLine("TAF message: " + msg);
        }
    }

    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new PanelHost());
        }
    }
}
