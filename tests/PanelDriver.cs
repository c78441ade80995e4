/*
 * Gives each test its own copy of the controller file and the system settings, then drives a
 * PanelHost as a user would. The constructor builds both files in a new temporary folder, points
 * the two environment variables at them and opens the host, so these variables must be set before
 * any host is created. Tests call WaitLoaded before they read the list or press anything. Press,
 * ClickRow and Answer each pump the message loop once, so the panel's reaction is visible when
 * they return. Buttons are addressed by their index among the CommandBar's controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

using DRAVEVIO.Robotics.Tps.Windows.Forms;
using ExampleHost;

using ListView = DRAVEVIO.Robotics.Tps.Windows.Forms.ListView;

namespace TpsControlPanelIO.Tests
{
    /// <summary>
    /// Starts the example host on its own copy of the virtual controller and the system settings, and presses
    /// and clicks what a user would.
    /// </summary>
    internal sealed class PanelDriver : IDisposable
    {
        public PanelDriver(bool grant = true, string viewLevel = "READANDWRITE")
        {
            // A new GUID folder per driver keeps one test's written controller file away from the
            // next test.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            ControllerFile = Path.Combine(folder, "VirtualController.xml");
            XDocument controller = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VirtualController.xml"));
            if (!grant)
            {
                // Emptying the User element gives the WithoutTheGrant tests a controller that
                // refuses changes.
                controller.Root.Element("User").RemoveNodes();
            }
            controller.Save(ControllerFile);
            string settings = Path.Combine(folder, "SystemSettings.xml");
            // Laid out as TpsFPSystemSettings.GetProperty reads it: a child of the root named
            // after the setting, with the value in an attribute.
            new XDocument(new XElement("SystemSettings", new XElement("UASViewLevel", new XAttribute("level", viewLevel)))).Save(settings);
            // These variables are process-wide, so two drivers cannot run at once.
            Environment.SetEnvironmentVariable("DCL_VIRTUAL_CONTROLLER", ControllerFile);
            Environment.SetEnvironmentVariable("TPS_SYSTEM_SETTINGS", settings);
            Open();
        }

        public string ControllerFile { get; private set; }
        public PanelHost Host { get; private set; }

        /// <summary>
        /// Single throws when there is no ListView yet, so read this only after WaitLoaded.
        /// </summary>
        public ListView List { get { return Find<ListView>(Host).Single(); } }
        public List<string> Names { get { return List.Items.Select(i => i.SubItems[0]).ToList(); } }
        public List<string> Ticked { get { return List.Items.Where(i => i.Checked).Select(i => i.SubItems[0]).ToList(); } }
        /// <summary>
        /// The button at index 3 is Apply in every mode the tests use.
        /// </summary>
        public Button Apply { get { return Button(3); } }

        /// <summary>
        /// The controller's most common list, in its order.
        /// </summary>
        public List<string> MostCommon
        {
            // The file is loaded again on each read, so the value shows what the panel last wrote.
            get { return XDocument.Load(ControllerFile).Root.Element("MostCommon").Elements().Select(s => (string)s.Attribute("name")).ToList(); }
        }

        /// <summary>
        /// The message box that stands open, if any.
        /// </summary>
        public Form Box
        {
            // Null when only the host is open; SingleOrDefault throws if two other forms are
            // visible.
            get { return Application.OpenForms.Cast<Form>().SingleOrDefault(f => !(f is PanelHost) && f.Visible); }
        }

        public void Open()
        {
            Host = new PanelHost();
            Host.Show();
        }

        public void WaitLoaded()
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            // The Any check on ListView comes first, because List calls Single and would throw
            // before the list exists.
            while (Find<DRAVEVIO.Robotics.Tps.Controls.TpsCtrlProgressWnd>(Host).Any() || !Find<ListView>(Host).Any() || List.Items.Count == 0)
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("The panel did not load.");
                }
                // Loading and painting run on this thread, so without DoEvents the loop would
                // never end and would always time out.
                Application.DoEvents();
            }
        }

        public Button Button(int index)
        {
            return (Button)Find<CommandBar>(Host).Single().Controls[index];
        }

        public void Press(int index)
        {
            // A disabled button's PerformClick does nothing, so the check makes such a press fail
            // the test instead of passing quietly.
            Assert(Button(index).Enabled, "button " + index + " is disabled");
            Button(index).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Clicks a row of the list where the user would, under the header row.
        /// </summary>
        public void ClickRow(int row)
        {
            // OnMouseClick is protected; calling it through reflection sends a click without a
            // real mouse.
            MethodInfo onClick = typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
            // The header takes one row height, so with ItemHeigth 20, row 0 gives y = 1 × 20 + 10
            // = 30, the middle of the first signal row.
            int y = (row + 1) * List.ItemHeigth + List.ItemHeigth / 2;
            onClick.Invoke(List, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 40, y, 0) });
            Application.DoEvents();
        }

        public void Answer(string button)
        {
            Box.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
            Application.DoEvents();
        }

        public void Dispose()
        {
            // The list is copied first, because each Close changes Application.OpenForms during
            // the loop.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Close();
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Searches depth-first, and also looks inside the children of a control that matched.
        /// </summary>
        public static IEnumerable<T> Find<T>(Control root) where T : Control
        {
            foreach (Control child in root.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T found in Find<T>(child))
                {
                    yield return found;
                }
            }
        }

        private static void Assert(bool condition, string message)
        {
            if (!condition)
            {
                throw new InvalidOperationException(message);
            }
        }
    }
}
