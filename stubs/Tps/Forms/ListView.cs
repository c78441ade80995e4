// Stand-in for the pendant's list view (DRAVEVIO.Robotics.Tps.Windows.Forms.ListView, ListViewItem). Unlike Windows
// Forms' own list view it keeps its items in a plain list, so that one item may stand in several lists at once, and
// changing Items touches no window: the list draws what it holds when it next paints. Called members only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Tps.Windows.Forms
{
    public class ListViewItem
    {
        public ListViewItem(string text)
        {
            SubItems = new List<string> { text };
        }

        /// <summary>
        /// The texts of the columns; the first is the item's own.
        /// </summary>
        public List<string> SubItems { get; private set; }
        public object Tag { get; set; }
        public bool Checked { get; set; }
        public bool Selected { get; set; }
    }

    public class ColumnHeaderCollection : List<ColumnHeader>
    {
        public void Add(string text, int width, HorizontalAlignment textAlign)
        {
            ColumnHeader column = new ColumnHeader();
            column.Text = text;
            column.Width = width;
            column.TextAlign = textAlign;
            Add(column);
        }
    }

    /// <summary>
    /// Draws the column headers, then one row per item, ItemHeigth high, and scrolls when the rows don't fit.
    /// Clicking a row selects it, toggles its tick when CheckBoxes, and raises ItemActivate.
    /// </summary>
    public class ListView : TpsControl
    {
        private readonly VScrollBar _scrollBar = new VScrollBar();
        private ListViewItem _selectedItem;

        public ListView()
        {
            Items = new List<ListViewItem>();
            Columns = new ColumnHeaderCollection();
            ItemHeigth = 24;
            BackColor = Color.White;
            DoubleBuffered = true;
            _scrollBar.Dock = DockStyle.Right;
            _scrollBar.Scroll += delegate { Invalidate(); };
            Controls.Add(_scrollBar);
        }

        public List<ListViewItem> Items { get; private set; }
        public ColumnHeaderCollection Columns { get; private set; }
        public View View { get; set; }
        public bool CheckBoxes { get; set; }
        /// <summary>
        /// Whether a click keeps the other items selected.
        /// </summary>
        public bool MultiSelect { get; set; }
        /// <summary>
        /// Whether selected rows are marked.
        /// </summary>
        public bool ShowSelection { get; set; }
        public bool ShowNumberOfItems { get; set; }
        public int ItemHeigth { get; set; }

        public event EventHandler ItemActivate;

        /// <summary>
        /// The item selected last, while it is still selected and in the list; else null.
        /// </summary>
        public ListViewItem SelectedItem
        {
            get { return _selectedItem != null && _selectedItem.Selected && Items.Contains(_selectedItem) ? _selectedItem : null; }
        }

        public int SelectedIndex
        {
            get { return Items.IndexOf(SelectedItem); }
            set
            {
                foreach (ListViewItem item in Items)
                {
                    item.Selected = false;
                }
                _selectedItem = Items[value];
                _selectedItem.Selected = true;
            }
        }

        /// <summary>
        /// Sorts the items by their text.
        /// </summary>
        public void Sort()
        {
            Items.Sort((a, b) => String.Compare(a.SubItems[0], b.SubItems[0], StringComparison.CurrentCulture));
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int index = e.Y / ItemHeigth - 1 + _firstRow();
            if (e.Y < ItemHeigth || index >= Items.Count)
            {
                return;
            }
            if (!MultiSelect)
            {
                foreach (ListViewItem item in Items)
                {
                    item.Selected = false;
                }
            }
            _selectedItem = Items[index];
            _selectedItem.Selected = true;
            if (CheckBoxes)
            {
                _selectedItem.Checked = !_selectedItem.Checked;
            }
            Invalidate();
            if (ItemActivate != null)
            {
                ItemActivate(this, EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ListViewItem[] items = Items.ToArray();
            int rows = Math.Max(1, ClientSize.Height / ItemHeigth - 1);
            _scrollBar.Visible = items.Length > rows;
            _scrollBar.Maximum = Math.Max(0, items.Length - 1);
            _scrollBar.LargeChange = rows;
            int width = ClientSize.Width - (_scrollBar.Visible ? _scrollBar.Width : 0);
            Color textColor = Enabled ? ForeColor : SystemColors.GrayText;

            e.Graphics.FillRectangle(SystemBrushes.Control, 0, 0, width, ItemHeigth);
            int x = 0;
            foreach (ColumnHeader column in Columns)
            {
                _drawText(e.Graphics, column.Text, new Rectangle(x + 4, 0, column.Width - 8, ItemHeigth), SystemColors.ControlText, column.TextAlign);
                x += column.Width;
            }
            if (ShowNumberOfItems)
            {
                _drawText(e.Graphics, items.Length.ToString(), new Rectangle(0, 0, width - 4, ItemHeigth), SystemColors.ControlText, HorizontalAlignment.Right);
            }

            int first = _firstRow();
            for (int row = 0; row <= rows && first + row < items.Length; row++)
            {
                ListViewItem item = items[first + row];
                int y = (row + 1) * ItemHeigth;
                Color color = textColor;
                if (ShowSelection && item.Selected)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Highlight, 0, y, width, ItemHeigth);
                    color = SystemColors.HighlightText;
                }
                int indent = 0;
                if (CheckBoxes)
                {
                    ControlPaint.DrawCheckBox(e.Graphics, 4, y + (ItemHeigth - 14) / 2, 14, 14, item.Checked ? ButtonState.Checked : ButtonState.Normal);
                    indent = 22;
                }
                x = 0;
                for (int i = 0; i < Columns.Count && i < item.SubItems.Count; i++)
                {
                    int left = x + (i == 0 ? indent : 0) + 4;
                    _drawText(e.Graphics, item.SubItems[i], new Rectangle(left, y, x + Columns[i].Width - left - 4, ItemHeigth), color, Columns[i].TextAlign);
                    x += Columns[i].Width;
                }
            }
        }

        private int _firstRow()
        {
            return _scrollBar.Visible ? _scrollBar.Value : 0;
        }

        private void _drawText(Graphics g, string text, Rectangle bounds, Color color, HorizontalAlignment align)
        {
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                | (align == HorizontalAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left);
            TextRenderer.DrawText(g, text, Font, bounds, color, flags);
        }
    }
}
