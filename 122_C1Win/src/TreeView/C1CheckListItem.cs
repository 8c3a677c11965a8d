using C1.Win.TreeView.Localization;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Represents an item in a C1CheckList.
    /// </summary>
    public class C1CheckListItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckListItem"/> class.
        /// </summary>
        public C1CheckListItem()
        {
            // Every item wraps exactly one C1TreeNode. Enabled, selection and value all live on
            // that node, and the item keeps no copy of them.
            this.Node = new C1TreeNode();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1CheckListItem"/> class.
        /// </summary>
        /// <param name="value">The value of this item.</param>
        public C1CheckListItem(object value)
        {
            this.Node = new C1TreeNode(value);
        }

        /// <summary>
        /// Wraps an existing node without creating a new one. Two wrappers built over the same node
        /// compare equal because of Equals below.
        /// </summary>
        internal C1CheckListItem(C1TreeNode node)
        {
            this.Node = node;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item is enabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1CheckListItem.Enabled", "Gets or sets a value indicating whether this item is enabled.")]
        [DefaultValue(true)]
        public bool Enabled
        {
            get => this.Node.Enabled;
            set
            {
                // PropertyChanged fires only on a real change, and CallerMemberName supplies the
                // property name.
                if (this.Node.Enabled != value)
                {
                    this.Node.Enabled = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is in the selected state.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1CheckListItem.Selected", "Gets or sets a value indicating whether the item is in the selected state.")]
        public bool Selected
        {
            // Selection is the node's Checked state under another name.
            get => this.Node.Checked;
            set
            {
                if (this.Node.Checked != value)
                {
                    this.Node.Checked = value;
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the item.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1CheckListItem.Value", "Gets or sets the value of the item.")]
        [DefaultValue(null)]
        [TypeConverter(typeof(StringConverter))]
        public object Value
        {
            // A node inside a collection keeps the value at index 1 and the display text at index
            // 0. A detached node has only its default value.
            get => this.Node.ParentCollection != null ? this.Node.GetValue(1) : this.Node.GetValue();
            set
            {
                if (this.Node.ParentCollection != null)
                {
                    // When index 1 is read-only, the value goes to index 0 instead, which is also
                    // what DisplayText reads.
                    if (!this.Node.IsReadOnly(1))
                    {
                        this.Node.SetValue(value, 1);
                    }
                    else
                    {
                        this.Node.SetValue(value, 0);
                    }
                }
                else
                {
                    this.Node.SetValue(value);
                }
            }
        }

        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string DisplayText => this.Node.ParentCollection != null ? this.Node.GetValue(0)?.ToString() ?? string.Empty : this.Node.GetValue()?.ToString() ?? string.Empty;

        internal C1TreeNode Node { get; }

        public void ResetStyles()
        {
            this.Node.ResetStyles();
        }

        /// <summary>
        /// Equality and hashing follow the wrapped node. The collection creates fresh wrappers for
        /// nodes, and those must match the items callers passed in.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is C1CheckListItem item &&
                this.Node.Equals(item.Node);
        }

        public override int GetHashCode()
        {
            return this.Node.GetHashCode();
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
