// Stand-in for the pendant's command bar and its menu (DRAVEVIO.Robotics.Tps.Windows.Forms.CommandBar, MainMenu,
// MenuItem): the bar along the bottom of a page shows one button per menu item, in order, with the item's current
// text or image and its enabled state; pressing an enabled button raises the item's Click. Called members only.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public class MenuItem
    {
        private string _text = String.Empty;
        private bool _enabled = true;
        private Image _image;

        public string Text
        {
            get { return _text; }
            set { _text = value; _onChanged(); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; _onChanged(); }
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; _onChanged(); }
        }

        public event EventHandler Click;

        internal event EventHandler Changed;

        internal void PerformClick()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }

        private void _onChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
    }

    public class MenuItemCollection : Collection<MenuItem>
    {
        /// <summary>
        /// Raised when an item is added or an item's text, image or enabled state changes.
        /// </summary>
        internal event EventHandler Changed;

        protected override void InsertItem(int index, MenuItem item)
        {
            base.InsertItem(index, item);
            item.Changed += _onChanged;
            _onChanged(item, EventArgs.Empty);
        }

        private void _onChanged(object sender, EventArgs e)
        {
            if (Changed != null)
            {
                Changed(this, e);
            }
        }
    }

    public class MainMenu
    {
        public MainMenu()
        {
            MenuItems = new MenuItemCollection();
        }

        public MenuItemCollection MenuItems { get; private set; }
    }

    public class CommandBar : TpsControl
    {
        private MainMenu _menu;

        public CommandBar()
        {
            Size = new Size(640, 42);
        }

        public MainMenu Menu
        {
            get { return _menu; }
            set
            {
                _menu = value;
                _menu.MenuItems.Changed += delegate { _showMenu(); };
                _showMenu();
            }
        }

        /// <summary>
        /// One button per menu item, in order, the bar's width shared among them.
        /// </summary>
        private void _showMenu()
        {
            while (Controls.Count < _menu.MenuItems.Count)
            {
                Button button = new Button();
                button.Click += _onButtonClick;
                Controls.Add(button);
            }
            int width = Width / Math.Max(1, _menu.MenuItems.Count);
            for (int i = 0; i < _menu.MenuItems.Count; i++)
            {
                MenuItem item = _menu.MenuItems[i];
                Button button = (Button)Controls[i];
                button.Bounds = new Rectangle(i * width, 0, width, Height);
                button.Text = item.Text;
                button.Image = item.Image;
                button.Enabled = item.Enabled;
                button.Tag = item;
            }
        }

        private void _onButtonClick(object sender, EventArgs e)
        {
            ((MenuItem)((Button)sender).Tag).PerformClick();
        }
    }
}
