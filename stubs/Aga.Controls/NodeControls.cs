// Stand-in for the TreeViewAdv control library: the node controls. Each one shows, inside its
// column of a TreeViewAdv row, the model node's property named by DataPropertyName (read and
// written by reflection): NodeCheckBox a check box that toggles on click, NodeIcon an image,
// NodeTextBox text, NodeComboBox text with a drop-down menu of DropDownItems.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    public class NodeControlValueEventArgs : EventArgs
    {
        public NodeControlValueEventArgs(TreeNodeAdv node)
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; private set; }

        public object Value { get; set; }
    }

    public abstract class NodeControl : Component
    {
        private int leftMargin;
        private TreeColumn parentColumn;

        protected NodeControl()

        {

            EditEnabled = true;

        }

        public TreeViewAdv Parent { get; internal set; }

        public string DataPropertyName { get; set; }

        // When false, clicks do not change the bound property.
        public bool EditEnabled { get; set; }

        public int LeftMargin
        {
            get { return leftMargin; }
            set { leftMargin = value; Repaint(true); }
        }

        public TreeColumn ParentColumn
        {
            get { return parentColumn; }
            set { parentColumn = value; Repaint(true); }
        }

        // A handler sets Value to false to hide this control for e.Node.
        public event EventHandler<NodeControlValueEventArgs> IsVisibleValueNeeded;

        public bool IsVisible(TreeNodeAdv node)
        {
            if (FindProperty(node.Tag) == null)
                return false;
            NodeControlValueEventArgs args = new NodeControlValueEventArgs(node);
            args.Value = true;
            EventHandler<NodeControlValueEventArgs> handler = IsVisibleValueNeeded;
            if (handler != null)
                handler(this, args);
            return !(args.Value is bool) || (bool)args.Value;
        }

        public object GetValue(TreeNodeAdv node)
        {
            PropertyInfo property = FindProperty(node.Tag);
            return property != null && property.CanRead ? property.GetValue(node.Tag, null) : null;
        }

        // Writes through the property's setter, converting the value to the property's type.
        public void SetValue(TreeNodeAdv node, object value)
        {
            PropertyInfo property = FindProperty(node.Tag);
            if (property == null || property.GetSetMethod() == null)
                throw new InvalidOperationException("Property " + DataPropertyName + " cannot be set.");
            Type type = property.PropertyType;
            if (type == typeof(string))
                value = value != null ? value.ToString() : null;
            else if (value != null && !type.IsInstanceOfType(value))
                value = Convert.ChangeType(value, type);
            property.SetValue(node.Tag, value, null);
            Repaint(false);
        }

        protected bool CanWrite(TreeNodeAdv node)
        {
            PropertyInfo property = FindProperty(node.Tag);
            return EditEnabled && property != null && property.GetSetMethod() != null;
        }

        private PropertyInfo FindProperty(object target)
        {
            if (target == null || string.IsNullOrEmpty(DataPropertyName))
                return null;
            return target.GetType().GetProperty(DataPropertyName, BindingFlags.Public | BindingFlags.Instance);
        }

        protected void Repaint(bool layout)
        {
            if (Parent != null)
                Parent.RequestRefresh(layout);
        }

        internal abstract int MeasureWidth(TreeNodeAdv node, Font font);

        internal abstract void Draw(Graphics g, Rectangle bounds, TreeNodeAdv node, Font font, Color foreColor);

        // A mouse click inside the control's cell; true when the click was used.
        internal virtual bool Click(TreeNodeAdv node, Rectangle bounds) => false;
    }

    public class NodeCheckBox : NodeControl
    {
        private const int BoxSize = 13;

        public event EventHandler<TreePathEventArgs> CheckStateChanged;

        public CheckState GetCheckState(TreeNodeAdv node)
        {
            object value = GetValue(node);
            if (value is CheckState)
                return (CheckState)value;
            return value is bool && (bool)value ? CheckState.Checked : CheckState.Unchecked;
        }

        internal override int MeasureWidth(TreeNodeAdv node, Font font) => BoxSize + 3;

        internal override void Draw(Graphics g, Rectangle bounds, TreeNodeAdv node, Font font, Color foreColor)
        {
            Rectangle box = new Rectangle(bounds.X + 1, bounds.Y + (bounds.Height - BoxSize) / 2, BoxSize, BoxSize);
            CheckState state = GetCheckState(node);
            g.FillRectangle(SystemBrushes.Window, box);
            ButtonState look = state == CheckState.Checked ? ButtonState.Checked | ButtonState.Flat : ButtonState.Flat;
            ControlPaint.DrawCheckBox(g, box, look);
            if (state == CheckState.Indeterminate)
                g.FillRectangle(SystemBrushes.ControlDarkDark, box.X + 3, box.Y + 3, BoxSize - 6, BoxSize - 6);
        }

        // Unchecked and Indeterminate become Checked, Checked becomes Unchecked.
        internal override bool Click(TreeNodeAdv node, Rectangle bounds)
        {
            if (!CanWrite(node))
                return false;
            bool check = GetCheckState(node) != CheckState.Checked;
            if (GetValue(node) is bool)
                SetValue(node, check);
            else
                SetValue(node, check ? CheckState.Checked : CheckState.Unchecked);
            EventHandler<TreePathEventArgs> handler = CheckStateChanged;
            if (handler != null)
                handler(this, new TreePathEventArgs(new TreePath(node.Tag)));
            Repaint(true);
            return true;
        }
    }

    public class NodeIcon : NodeControl
    {
        private const int IconSize = 16;

        /// <summary>
        /// The width here is fixed at 16 pixels, and Draw scales each image into at most 16 by 16.
        /// The library's NodeIcon instead sizes the cell to the image itself.
        /// </summary>
        internal override int MeasureWidth(TreeNodeAdv node, Font font) => IconSize;

        internal override void Draw(Graphics g, Rectangle bounds, TreeNodeAdv node, Font font, Color foreColor)
        {
            Image image = GetValue(node) as Image;
            if (image == null)
                return;
            int w = Math.Min(image.Width, IconSize);
            int h = Math.Min(image.Height, IconSize);
            g.DrawImage(image, new Rectangle(bounds.X, bounds.Y + (bounds.Height - h) / 2, w, h));
        }
    }

    public abstract class BaseTextControl : NodeControl
    {
        private static readonly Graphics measure = Graphics.FromImage(new Bitmap(1, 1));

        protected BaseTextControl()

        {

            Trimming = StringTrimming.EllipsisCharacter;

        }

        // How text wider than its cell is cut.
        public StringTrimming Trimming { get; set; }

        // Kept for the designer; this stand-in has no incremental search.
        public bool IncrementalSearchEnabled { get; set; }

        public string GetLabel(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value != null ? value.ToString() : string.Empty;
        }

        internal override int MeasureWidth(TreeNodeAdv node, Font font)
        {
            lock (measure)
                return (int)Math.Ceiling(measure.MeasureString(GetLabel(node), font).Width) + 2;
        }

        protected void DrawLabel(Graphics g, Rectangle bounds, string text, Font font, Color color)
        {
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            using (Brush brush = new SolidBrush(color))
            {
                format.Trimming = Trimming;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(text, font, brush, bounds, format);
            }
        }
    }

    public class NodeTextBox : BaseTextControl
    {
        internal override void Draw(Graphics g, Rectangle bounds, TreeNodeAdv node, Font font, Color foreColor)
            => DrawLabel(g, bounds, GetLabel(node), font, foreColor);
    }

    /// <summary>
    /// This stub offers the items in a context menu and has no editor, unlike the library's
    /// NodeComboBox, which edits through an in-place ComboBox.
    /// </summary>
    public class NodeComboBox : BaseTextControl
    {
        private const int ButtonWidth = 14;
        private readonly List<object> dropDownItems = new List<object>();
        private ContextMenuStrip menu;

        public IList<object> DropDownItems => dropDownItems;

        internal override int MeasureWidth(TreeNodeAdv node, Font font)
            => base.MeasureWidth(node, font) + ButtonWidth + 2;

        internal override void Draw(Graphics g, Rectangle bounds, TreeNodeAdv node, Font font, Color foreColor)
        {
            Rectangle frame = new Rectangle(bounds.X, bounds.Y + 1, bounds.Width - 1, bounds.Height - 3);
            Rectangle button = new Rectangle(frame.Right - ButtonWidth, frame.Y + 1, ButtonWidth, frame.Height - 1);
            g.FillRectangle(SystemBrushes.Window, frame);
            g.DrawRectangle(SystemPens.ControlDark, frame);
            DrawLabel(g, new Rectangle(frame.X + 1, frame.Y, frame.Width - ButtonWidth - 1, frame.Height),
                GetLabel(node), font, SystemColors.WindowText);
            if (button.Width > 0 && button.Height > 0)
                ControlPaint.DrawComboButton(g, button, ButtonState.Flat);
        }

        // Opens a menu of the drop-down items below the cell; the picked one is written to the property.
        internal override bool Click(TreeNodeAdv node, Rectangle bounds)
        {
            if (!CanWrite(node) || dropDownItems.Count == 0)
                return false;
            if (menu == null)
            {
                menu = new ContextMenuStrip();
                menu.ItemClicked += delegate(object sender, ToolStripItemClickedEventArgs e)
                {
                    SetValue((TreeNodeAdv)menu.Tag, e.ClickedItem.Tag);
                };
            }
            menu.Items.Clear();
            string current = GetLabel(node);
            foreach (object item in dropDownItems)
            {
                ToolStripMenuItem entry = new ToolStripMenuItem(item != null ? item.ToString() : string.Empty);
                entry.Tag = item;
                entry.Checked = entry.Text == current;
                menu.Items.Add(entry);
            }
            menu.Tag = node;
            menu.Show(Parent, new Point(bounds.X, bounds.Bottom));
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && menu != null)
            {
                menu.Dispose();
                menu = null;
            }
            base.Dispose(disposing);
        }
    }
}
