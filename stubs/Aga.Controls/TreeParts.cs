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
        private SortOrder sortOrder = SortOrder.None;

        internal TreeViewAdv Owner;

        public TreeColumn()
        {
        }

        public TreeColumn(string header, int width)
        {
            this.header = header;
            this.width = width;
        }

        public string Name { get; set; }

        public string TooltipText { get; set; }

        public string Header
        {
            get { return header; }
            set
            {
                header = value ?? string.Empty;
                Changed();
            }
        }

        public int Width
        {
            get { return width; }
            set
            {
                width = Math.Max(0, value);
                Changed();
            }
        }

        public SortOrder SortOrder
        {
            get { return sortOrder; }
            set
            {
                sortOrder = value;
                Changed();
            }
        }

        public override string ToString()
        {
            return header;
        }

        private void Changed()
        {
            if (Owner != null)
            {
                Owner.RequestRefresh(true);
            }
        }
    }

    public class TreeColumnCollection : Collection<TreeColumn>
    {
        private readonly TreeViewAdv owner;

        internal TreeColumnCollection(TreeViewAdv owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, TreeColumn item)
        {
            base.InsertItem(index, item);
            item.Owner = owner;
            owner.RequestRefresh(true);
        }

        protected override void SetItem(int index, TreeColumn item)
        {
            this[index].Owner = null;
            base.SetItem(index, item);
            item.Owner = owner;
            owner.RequestRefresh(true);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
            owner.RequestRefresh(true);
        }

        protected override void ClearItems()
        {
            foreach (TreeColumn column in this)
            {
                column.Owner = null;
            }
            base.ClearItems();
            owner.RequestRefresh(true);
        }
    }

    public class NodeControlCollection : Collection<NodeControl>
    {
        private readonly TreeViewAdv owner;

        internal NodeControlCollection(TreeViewAdv owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, NodeControl item)
        {
            base.InsertItem(index, item);
            item.Parent = owner;
            owner.RequestRefresh(true);
        }

        protected override void SetItem(int index, NodeControl item)
        {
            this[index].Parent = null;
            base.SetItem(index, item);
            item.Parent = owner;
            owner.RequestRefresh(true);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
            owner.RequestRefresh(true);
        }

        protected override void ClearItems()
        {
            foreach (NodeControl control in this)
            {
                control.Parent = null;
            }
            base.ClearItems();
            owner.RequestRefresh(true);
        }
    }

    // A row of the view. Tag is the model node (null for Root); Children are built from the model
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

        // Depth below the root (0 for top-level rows); set when the view lays out its rows.
        public int Level { get; internal set; }

        public ReadOnlyCollection<TreeNodeAdv> Children
        {
            get
            {
                Node node = Tag as Node;
                NodeCollection source = node != null ? node.Nodes
                    : (Tree.Model != null ? Tree.Model.Nodes : null);
                List<TreeNodeAdv> list = new List<TreeNodeAdv>();
                if (source != null)
                {
                    foreach (Node child in source)
                    {
                        list.Add(Tree.GetTreeNode(child));
                    }
                }
                return list.AsReadOnly();
            }
        }

        public TreeNodeAdv Parent
        {
            get
            {
                Node node = Tag as Node;
                if (node == null)
                {
                    return null;
                }
                return node.Parent != null ? Tree.GetTreeNode(node.Parent) : Tree.Root;
            }
        }

        public bool IsLeaf
        {
            get
            {
                Node node = Tag as Node;
                return node != null && node.Nodes.Count == 0;
            }
        }

        public bool IsExpanded
        {
            get { return isExpanded || Tag == null; }
            set
            {
                Tree.ExpandRequests++;
                if (isExpanded != value)
                {
                    isExpanded = value;
                    Tree.RequestRefresh(true);
                }
            }
        }

        public bool IsSelected
        {
            get { return Tree.SelectedNodes.Contains(this); }
        }

        public void Expand()
        {
            IsExpanded = true;
        }

        public void Collapse()
        {
            IsExpanded = false;
        }

        public override string ToString()
        {
            return Tag != null ? Tag.ToString() : "Root";
        }
    }

    public class TreeNodeAdvMouseEventArgs : MouseEventArgs
    {
        public TreeNodeAdvMouseEventArgs(TreeNodeAdv node, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; private set; }

        // Set by a handler to stop the default action (double-click toggles the node).
        public bool Handled { get; set; }
    }
}
