// Stand-in for the pendant's message box (DRAVEVIO.Robotics.Tps.Windows.Forms.GTPUMessageBox): shows over its parent
// with its caption, text and buttons, without blocking the caller; pressing a button closes the box and hands the
// result to the handler. Called members only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public delegate void MessageBoxEventHandler(object sender, MessageBoxEventArgs e);

    public class MessageBoxEventArgs : EventArgs
    {
        public MessageBoxEventArgs(DialogResult dialogResult)
        {
            DialogResult = dialogResult;
        }

        public DialogResult DialogResult { get; private set; }
    }

    public static class GTPUMessageBox
    {
        public static void Show(Control parent, MessageBoxEventHandler handler, string text, string caption,
                                MessageBoxIcon icon, MessageBoxButtons buttons, params object[] args)
        {
            Form box = new Form();
            box.Text = caption;
            box.FormBorderStyle = FormBorderStyle.FixedDialog;
            box.ControlBox = false;
            box.ShowInTaskbar = false;
            box.StartPosition = FormStartPosition.Manual;
            box.ClientSize = new Size(400, 130);
            Rectangle area = parent.RectangleToScreen(parent.ClientRectangle);
            box.Location = new Point(area.X + (area.Width - box.Width) / 2, area.Y + (area.Height - box.Height) / 2);

            PictureBox picture = new PictureBox();
            picture.Bounds = new Rectangle(12, 12, 32, 32);
            picture.Image = (icon == MessageBoxIcon.Question ? SystemIcons.Question : SystemIcons.Information).ToBitmap();
            Label label = new Label();
            label.Bounds = new Rectangle(56, 12, 332, 70);
            label.Text = args.Length > 0 ? String.Format(text, args) : text;
            box.Controls.Add(picture);
            box.Controls.Add(label);

            DialogResult[] results = buttons == MessageBoxButtons.YesNo
                ? new DialogResult[] { DialogResult.Yes, DialogResult.No } : new DialogResult[] { DialogResult.OK };
            for (int i = 0; i < results.Length; i++)
            {
                DialogResult result = results[i];
                Button button = new Button();
                button.Text = result.ToString();
                button.Bounds = new Rectangle(box.ClientSize.Width - (results.Length - i) * 96, 92, 84, 28);
                button.Click += delegate
                {
                    box.Close();
                    if (handler != null)
                    {
                        handler(box, new MessageBoxEventArgs(result));
                    }
                };
                box.Controls.Add(button);
            }
            box.Show(parent.FindForm());
        }
    }
}
