// Stand-in for the TreeViewAdv control library: the tree model. Node holds text, image, check
// state and child nodes; every change is reported to the TreeModel the node belongs to, so any
// TreeViewAdv showing that model repaints. Node lists are locked, because nodes may be added from
// a worker thread while the control paints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Aga.Controls.Tree
{
    public class Node
    {
        internal static readonly object SyncRoot = new object();

        private readonly NodeCollection nodes;
        private string text;
        private Image image;
        private CheckState checkState;
        internal Node Owner;
        internal TreeModel Model;

        public Node()

        {

            nodes = new NodeCollection(this);

        }

        public Node(string text)
            : this()
        {
            this.text = text;
        }

        public string Text
        {
            get { return text; }
            set { text = value; NotifyChanged(false); }
        }

        public Image Image
        {
            get { return image; }
            set { image = value; NotifyChanged(false); }
        }

        public object Tag { get; set; }

        public virtual CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; NotifyChanged(false); }
        }

        public NodeCollection Nodes => nodes;

        // Top-level nodes have no parent: their owner is the model's hidden root.
        public Node Parent => Owner == null || Owner.Model != null ? null : Owner;

        public override string ToString() => text ?? base.ToString();

        internal void NotifyChanged(bool structure)
        {
            Node top = this;
            while (top.Owner != null)
                top = top.Owner;
            if (top.Model != null)
                top.Model.OnChanged(structure);
        }
    }

    public class NodeCollection : IEnumerable<Node>
    {
        private readonly Node owner;
        private readonly List<Node> items = new List<Node>();

        internal NodeCollection(Node owner)

        {

            this.owner = owner;

        }

        public int Count
        {
            get { lock (Node.SyncRoot) return items.Count; }
        }

        public Node this[int index]
        {
            get { lock (Node.SyncRoot) return items[index]; }
        }

        public void Add(Node node)
        {
            if (node == null)
                throw new ArgumentNullException("node");
            if (node.Owner != null)
                node.Owner.Nodes.Remove(node);
            lock (Node.SyncRoot)
            {
                items.Add(node);
                node.Owner = owner;
            }
            owner.NotifyChanged(true);
        }

        public bool Remove(Node node)
        {
            lock (Node.SyncRoot)
            {
                if (!items.Remove(node))
                    return false;
                node.Owner = null;
            }
            owner.NotifyChanged(true);
            return true;
        }

        public void Clear()
        {
            lock (Node.SyncRoot)
            {
                foreach (Node node in items)
                    node.Owner = null;
                items.Clear();
            }
            owner.NotifyChanged(true);
        }

        public bool Contains(Node node)
        {
            lock (Node.SyncRoot) return items.Contains(node);
        }

        // A copy: enumerating it is safe while another thread changes the list.
        public Node[] ToArray()
        {
            lock (Node.SyncRoot) return items.ToArray();
        }

        public IEnumerator<Node> GetEnumerator() => ((IEnumerable<Node>)ToArray()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class TreeModel
    {
        private readonly Node root = new Node();

        public TreeModel()

        {

            root.Model = this;

        }

        public NodeCollection Nodes => root.Nodes;

        // Raised on the changing thread when nodes are added, removed or cleared.
        public event EventHandler StructureChanged;

        // Raised on the changing thread when a node's text, image or check state changes.
        public event EventHandler NodesChanged;

        internal void OnChanged(bool structure)
        {
            EventHandler handler = structure ? StructureChanged : NodesChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    public class TreePath
    {
        private readonly object[] path;

        // The path from the top-level node down to the given model node.
        public TreePath(object lastNode)
        {
            List<object> list = new List<object>();
            for (Node n = lastNode as Node; n != null; n = n.Parent)
                list.Insert(0, n);
            if (list.Count == 0 && lastNode != null)
                list.Add(lastNode);
            path = list.ToArray();
        }

        public object[] FullPath => (object[])path.Clone();

        public object LastNode => path.Length > 0 ? path[path.Length - 1] : null;
    }

    public class TreePathEventArgs : EventArgs
    {
        public TreePathEventArgs(TreePath path)
        {
            Path = path;
        }

        public TreePath Path { get; private set; }
    }
}
