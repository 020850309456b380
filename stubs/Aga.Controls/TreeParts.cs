// Stand-in for the TreeViewAdv control library: the pieces around the control. TreeColumn (a
// column with header and width; changes repaint the tree), the column and node-control
// collections, TreeNodeAdv (the view's wrapper of a model node, with its expanded state) and
// the small event-argument and option types.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    public enum TreeSelectionMode
    {
        Single,
        Multi
    }

    public interface IToolTipProvider
    {
        string GetToolTip(TreeNodeAdv node, NodeControl nodeControl);
    }

    public class TreeColumn : Component
    {
        private string header = string.Empty;
        private int width = 100;
        private SortOrder sortOrder;
        internal TreeViewAdv Owner;

        public string Name { get; set; }

        public string TooltipText { get; set; }

        // Header and Width are also set by ComponentResourceManager.ApplyResources.
        public string Header
        {
            get { return header; }
            set { header = value ?? string.Empty; Changed(); }
        }

        public int Width
        {
            get { return width; }
            set { width = Math.Max(0, value); Changed(); }
        }

        public SortOrder SortOrder
        {
            get { return sortOrder; }
            set { sortOrder = value; Changed(); }
        }

        public override string ToString() => header;

        private void Changed()
        {
            if (Owner != null)
                Owner.RequestRefresh(true);
        }
    }

    // A collection whose items know the tree they belong to; any change relays the tree out.
    public abstract class TreeItemCollection<T> : Collection<T>
    {
        private readonly TreeViewAdv owner;

        internal TreeItemCollection(TreeViewAdv owner)

        {

            this.owner = owner;

        }

        internal abstract void SetOwner(T item, TreeViewAdv tree);

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            SetOwner(item, owner);
            owner.RequestRefresh(true);
        }

        protected override void SetItem(int index, T item)
        {
            SetOwner(this[index], null);
            base.SetItem(index, item);
            SetOwner(item, owner);
            owner.RequestRefresh(true);
        }

        protected override void RemoveItem(int index)
        {
            SetOwner(this[index], null);
            base.RemoveItem(index);
            owner.RequestRefresh(true);
        }

        protected override void ClearItems()
        {
            foreach (T item in this)
                SetOwner(item, null);
            base.ClearItems();
            owner.RequestRefresh(true);
        }
    }

    public class TreeColumnCollection : TreeItemCollection<TreeColumn>
    {
        internal TreeColumnCollection(TreeViewAdv owner)
            : base(owner)
        {
        }

        internal override void SetOwner(TreeColumn item, TreeViewAdv tree) => item.Owner = tree;
    }

    public class NodeControlCollection : TreeItemCollection<NodeControl>
    {
        internal NodeControlCollection(TreeViewAdv owner)
            : base(owner)
        {
        }

        internal override void SetOwner(NodeControl item, TreeViewAdv tree) => item.Parent = tree;
    }

    // A row of the view. Tag is the model node (null for Root). Children are built from the model
    // on each read, so they are current on any thread.
    public class TreeNodeAdv
    {
        private bool isExpanded;

        internal TreeNodeAdv(TreeViewAdv tree, Node node)
        {
            Tree = tree;
            Tag = node;
        }

        public TreeViewAdv Tree { get; private set; }

        public object Tag { get; private set; }

        // Depth below the root (0 for top-level rows), set when the view lays out its rows.
        public int Level { get; internal set; }

        public ReadOnlyCollection<TreeNodeAdv> Children
        {
            get
            {
                Node node = Tag as Node;
                TreeModel model = Tree.Model;
                NodeCollection source = node != null ? node.Nodes : (model != null ? model.Nodes : null);
                List<TreeNodeAdv> list = new List<TreeNodeAdv>();
                if (source != null)
                {
                    foreach (Node child in source)
                        list.Add(Tree.GetTreeNode(child));
                }
                return list.AsReadOnly();
            }
        }

        public bool IsLeaf => Tag != null && ((Node)Tag).Nodes.Count == 0;

        public bool IsExpanded
        {
            get { return isExpanded || Tag == null; }
            set
            {
                Tree.ExpandRequests++;
                if (isExpanded == value)
                    return;
                isExpanded = value;
                Tree.RequestRefresh(true);
            }
        }

        public void Expand() => IsExpanded = true;

        public void Collapse() => IsExpanded = false;

        public override string ToString() => Tag != null ? Tag.ToString() : "Root";
    }

    public class TreeNodeAdvMouseEventArgs : MouseEventArgs
    {
        public TreeNodeAdvMouseEventArgs(TreeNodeAdv node, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; private set; }

        // Set by a handler to stop the default action (a double-click toggles the node).
        public bool Handled { get; set; }
    }
}
