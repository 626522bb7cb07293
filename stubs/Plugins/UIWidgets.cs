// Stand-in of the UIWidgets package (namespace UIWidgets): TreeView with its nodes and selection, ObservableList, Spinner, SpinnerFloat, ListViewItem; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UIWidgets
{
    /// <summary>A List that reports its changes; when it is a TreeNode's Nodes, adding or removing a node sets or clears the node's Parent.</summary>
    public class ObservableList<T> : List<T>
    {
        private int updating;

        /// <summary>Raised after a change, or once at the end of a BeginUpdate/EndUpdate block.</summary>
        public event Action OnChange;

        internal Action<T> Added;
        internal Action<T> Removed;

        public ObservableList() { }

        public ObservableList(IEnumerable<T> items) : base(items) { }

        public void BeginUpdate()
        {
            updating++;
        }

        public void EndUpdate()
        {
            updating = Math.Max(0, updating - 1);
            if (updating == 0)
            {
                OnChange?.Invoke();
            }
        }

        private void Changed()
        {
            if (updating == 0)
            {
                OnChange?.Invoke();
            }
        }

        public new void Add(T item)
        {
            base.Add(item);
            Added?.Invoke(item);
            Changed();
        }

        public new bool Remove(T item)
        {
            if (!base.Remove(item))
            {
                return false;
            }
            Removed?.Invoke(item);
            Changed();
            return true;
        }

        public new void RemoveAt(int index)
        {
            T item = this[index];
            base.RemoveAt(index);
            Removed?.Invoke(item);
            Changed();
        }

        public new void Clear()
        {
            var old = ToArray();
            base.Clear();
            foreach (var item in old)
            {
                Removed?.Invoke(item);
            }
            Changed();
        }
    }

    public static class ObservableListExtensions
    {
        public static ObservableList<T> ToObservableList<T>(this IEnumerable<T> source)
        {
            return new ObservableList<T>(source);
        }
    }

    /// <summary>A tree node: its item, its children (null for a leaf) and its parent.</summary>
    public class TreeNode<TItem>
    {
        private ObservableList<TreeNode<TItem>> nodes;
        private TreeNode<TItem> parent;

        public TItem Item;
        public bool IsExpanded;
        public bool IsVisible;

        public TreeNode(TItem item, ObservableList<TreeNode<TItem>> nodes = null, bool isExpanded = false, bool isVisible = true)
        {
            Item = item;
            IsExpanded = isExpanded;
            IsVisible = isVisible;
            Nodes = nodes;
        }

        /// <summary>The children; assigning a list makes this node its owner (its nodes get this Parent).</summary>
        public ObservableList<TreeNode<TItem>> Nodes
        {
            get { return nodes; }
            set
            {
                if (nodes != null)
                {
                    nodes.Added = null;
                    nodes.Removed = null;
                    foreach (var child in nodes)
                    {
                        if (child.parent == this)
                        {
                            child.parent = null;
                        }
                    }
                }
                nodes = value;
                if (nodes != null)
                {
                    nodes.Added = child => child.Attach(this);
                    nodes.Removed = child =>
                    {
                        if (child.parent == this)
                        {
                            child.parent = null;
                        }
                    };
                    foreach (var child in nodes)
                    {
                        child.Attach(this);
                    }
                }
            }
        }

        /// <summary>Setting it moves the node: out of the old parent's Nodes, appended to the new parent's Nodes (created when null).</summary>
        public TreeNode<TItem> Parent
        {
            get { return parent; }
            set
            {
                if (value == parent)
                {
                    return;
                }
                if (parent != null && parent.nodes != null)
                {
                    parent.nodes.Remove(this);
                }
                parent = null;
                if (value != null)
                {
                    if (value.nodes == null)
                    {
                        value.Nodes = new ObservableList<TreeNode<TItem>>();
                    }
                    value.nodes.Add(this);
                }
            }
        }

        /// <summary>This node was added to newParent's Nodes: leave the old parent's list.</summary>
        private void Attach(TreeNode<TItem> newParent)
        {
            if (parent != null && parent != newParent && parent.nodes != null && parent.nodes != newParent.nodes)
            {
                var old = parent;
                parent = null;
                old.nodes.Remove(this);
            }
            parent = newParent;
        }
    }

    /// <summary>A row of the tree: name, icon and the scene object it stands for.</summary>
    public class TreeViewItem
    {
        public string Name;
        public Sprite Icon;
        public GameObject Target;

        public TreeViewItem(string name, Sprite icon)
        {
            Name = name;
            Icon = icon;
        }

        public TreeViewItem(string name, GameObject target, Sprite icon)
        {
            Name = name;
            Target = target;
            Icon = icon;
        }
    }

    /// <summary>A shown row of a list (the tree shows none here).</summary>
    public class ListViewItem : MonoBehaviour { }

    /// <summary>The look of the tree's rows: the default colours.</summary>
    [Serializable]
    public class TreeViewComponent
    {
        public Color DefaultColor = Color.black;
        public Color DefaultBackgroundColor = Color.white;
        public float FadeDuration;

        public void DefaultColoring(Color color, Color backgroundColor, float fadeDuration)
        {
            DefaultColor = color;
            DefaultBackgroundColor = backgroundColor;
            FadeDuration = fadeDuration;
        }
    }

    /// <summary>A tree of TreeViewItem nodes under a hidden root, with single or multiple selection.</summary>
    public class TreeView : MonoBehaviour
    {
        private readonly TreeNode<TreeViewItem> root = new TreeNode<TreeViewItem>(null, new ObservableList<TreeNode<TreeViewItem>>(), true, true);

        public TreeViewComponent DefaultItem = new TreeViewComponent();
        public bool Multiple;

        /// <summary>The selected nodes, oldest first.</summary>
        public List<TreeNode<TreeViewItem>> SelectedNodes = new List<TreeNode<TreeViewItem>>();

        /// <summary>(index among the shown rows, row) of a node that gets selected / deselected.</summary>
        public UnityEvent<int, ListViewItem> OnSelect = new UnityEvent<int, ListViewItem>();
        public UnityEvent<int, ListViewItem> OnDeselect = new UnityEvent<int, ListViewItem>();

        /// <summary>The top-level nodes: the Nodes of a hidden root whose Item is null.</summary>
        public ObservableList<TreeNode<TreeViewItem>> Nodes
        {
            get { return root.Nodes; }
            set
            {
                SelectedNodes.Clear();
                root.Nodes = value ?? new ObservableList<TreeNode<TreeViewItem>>();
            }
        }

        /// <summary>The last node selected, or null.</summary>
        public TreeNode<TreeViewItem> SelectedNode
        {
            get { return SelectedNodes.Count > 0 ? SelectedNodes[SelectedNodes.Count - 1] : null; }
        }

        public void Start()
        {
            if (root.Nodes == null)
            {
                root.Nodes = new ObservableList<TreeNode<TreeViewItem>>();
            }
        }

        /// <summary>Removes every node and the selection.</summary>
        public void Clear()
        {
            SelectedNodes.Clear();
            root.Nodes.Clear();
        }

        /// <summary>Selects the node (in single mode the others are deselected first, and a click on a selected node selects it again), then fires OnSelect.</summary>
        public void Select(TreeNode<TreeViewItem> node)
        {
            if (!Multiple)
            {
                foreach (var other in SelectedNodes.ToArray())
                {
                    if (other != node)
                    {
                        Deselect(other);
                    }
                }
            }
            if (Multiple && SelectedNodes.Contains(node))
            {
                return;
            }
            SelectedNodes.Remove(node);
            SelectedNodes.Add(node);
            OnSelect.Invoke(IndexOf(node), null);
        }

        public void Deselect(TreeNode<TreeViewItem> node)
        {
            int index = IndexOf(node);
            if (!SelectedNodes.Remove(node))
            {
                return;
            }
            OnDeselect.Invoke(index, null);
        }

        /// <summary>The node's index among the shown rows (visible nodes whose ancestors are expanded, depth first), or −1.</summary>
        public int IndexOf(TreeNode<TreeViewItem> node)
        {
            int index = 0;
            return Find(root.Nodes, node, ref index) ? index : -1;
        }

        private static bool Find(List<TreeNode<TreeViewItem>> nodes, TreeNode<TreeViewItem> target, ref int index)
        {
            if (nodes == null)
            {
                return false;
            }
            foreach (var n in nodes)
            {
                if (!n.IsVisible)
                {
                    continue;
                }
                if (n == target)
                {
                    return true;
                }
                index++;
                if (n.IsExpanded && Find(n.Nodes, target, ref index))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>An integer entry field with arrows.</summary>
    public class Spinner : MonoBehaviour
    {
        public int Value;
    }

    /// <summary>A decimal entry field with arrows.</summary>
    public class SpinnerFloat : MonoBehaviour
    {
        public float Value;
    }
}
