using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Security.Permissions;
using C1.Framework;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Represents a custom cell content presenter, which allows to provide a user interface for node cells.
    /// </summary>
    public abstract partial class CustomContentPresenter : BasePanel, ICellContentPresenter, IToolTipElement
    {
        /// <summary>
        /// Initializes a new instance of CustomContentPresenter class.
        /// </summary>
        public CustomContentPresenter() : base()
		{
            // Focusable is set so the presenter can receive keyboard focus like the built-in text
            // cell does.
            Focusable = true;
            // Each presenter gets its own Style, so the per-state colours written by SetStyle
            // never leak into another cell.
            Style = new C1.Framework.Style();
            Style.ForeColor = Color.Black;
		}

        /// <summary>
        /// Returns or sets the element hosted by this cell content presenter.
        /// </summary>
        public Element Child
        {
            // Only the first child counts as the hosted element; any further children are ignored
            // by Child and by LayoutChildren.
            get
            {
                if (!HasChildren)
                    return null;
                return Children[0];
            }
            set
            {
                // Replaces slot 0 when a child exists, so assigning Child repeatedly never grows
                // the children list.
                if (HasChildren)
                    Children[0] = value;
                else
                    Children.Add(value);
            }
        }

        /// <summary>
        /// Returns a reference to the Ccontrol that owns the cell content presenter, or null, if there is no owner.
        /// </summary>
        public C1TreeView Owner
        {
            get
            {
                return (C1TreeView) HostControl;
            }
        }

        /// <summary>
        /// Applies a specified style to the cell content presenter.
        /// </summary>
        /// <param name="styles">A reference to the style to apply.</param>
        public virtual void SetStyle(TreeNodeCellStyles styles)
        {
            // The checks run in priority order: disabled wins over everything, and hot-selected
            // must be tested before plain selected or hot, because it is true only when both of
            // those are.
            if (!IsEnabled)
            {
                Style.ForeColor = styles.Disabled.ForeColor;
                ApplyStyle(styles.Disabled);
                return;
            }

            if (IsHotSelected)
            {
                Style.ForeColor = styles.HotSelected.ForeColor;
                ApplyStyle(styles.HotSelected);
                return;
            }

            if (IsSelected)
            {
                Style.ForeColor = styles.Selected.ForeColor;
                ApplyStyle(styles.Selected);
                return;
            }

            if (IsHot)
            {
                Style.ForeColor = styles.Hot.ForeColor;
                ApplyStyle(styles.Hot);
                return;
            }

            // Reached only when the cell is neither selected nor hot, so the unfocused-selected
            // look applies only when no hover state is showing.
            if (IsUnfocusedSelected)
            {
                Style.ForeColor = styles.UnfocusedSelected.ForeColor;
                ApplyStyle(styles.UnfocusedSelected);
                return;
            }

            Style.ForeColor = styles.Default.ForeColor;
            ApplyStyle(styles.Default);
        }

        private void ApplyStyle(NodeCellStyle style)
        {
            BackgroundBrushProvider source = style.BBProvider;
            Style.ForeColor = style.ForeColor;

            // The cast assumes the style's brush provider is a BackgroundBrushProvider; any other
            // provider type yields null here and the next line throws.
            BackgroundBrushProvider brushProvider = Style.BackBrushProvider as BackgroundBrushProvider;
            // Values are copied field by field into the existing provider instead of replacing it,
            // so the presenter keeps its own provider object.
            brushProvider.BackColor = source.BackColor;
            brushProvider.Blend = source.Blend;
            brushProvider.Center = source.Center;
            brushProvider.GammaCorrection = source.GammaCorrection;
            brushProvider.GradientColor = source.GradientColor;
            brushProvider.GradientMode = source.GradientMode;
            brushProvider.InterpolationColors = source.InterpolationColors;
        }

        /// <summary>
        /// Returns a reference to the node associated with the cell content presenter.
        /// </summary>
        public C1TreeNode Node { get; internal set; }

        /// <summary>
        /// Returns true if the cell associated with the specified presenter is selected, else returns false.
        /// </summary>
        public bool IsSelected
        {
            // Node must be assigned before any state property is read; these getters dereference
            // it without a null check.
            get { return Node.Selected; }
        }

        /// <summary>
        /// Returns true if the cell associated with the specified presenter is selected and the mouse is over the node, else returns false.
        /// </summary>
        public bool IsHotSelected
        {
            get { return IsSelected && IsHot; }
        }

        /// <summary>
        /// Returns true if the cell associated with the specified presenter is selected and the C1Tree does not have focus, else returns false.
        /// </summary>
        public bool IsUnfocusedSelected
        {
            get { return Node.Selected && !HostControl.Focused; }
        }

        /// <summary>
        /// Gets a value indicating whether the node cell element is interactively enabled.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return Node.Enabled && base.IsEnabled;
            }
        }

        /// <summary>
        /// Returns the tootip text for the element.
        /// </summary>
        public abstract string ToolTipText { get; }

        /// <summary>
        /// Sets the value of the cell content presenter.
        /// </summary>
        /// <param name="value">
        /// The value to set.
        /// </param>
        public abstract void SetValue(object value);

        /// <summary>
        /// Sets cells format.
        /// </summary>
        /// <param name="format">The format.</param>
        public abstract void SetFormat(string format);

        /// <summary>
        /// Layout element.
        /// </summary>
        /// <param name="g">Graphics context.</param>
        public override void Layout(System.Drawing.Graphics g)
        {
            // Layout is skipped while the element is clean; it resizes to the parent first so the
            // children are measured against the final bounds.
            if (IsDirty)
            {
                SizeToParent();
                LayoutChildren(g);
                SetDirty(false);
            }
        }

        /// <summary>
        /// Layout children element.
        /// </summary>
        /// <param name="g">Graphics context</param>
        protected override void LayoutChildren(Graphics g)
        {
            Size contentSize = Size.Empty;
            Element child = Child;
            if ((child != null) && (child.Visible))
            {
                // An auto-sized child is forced dirty on every layout so its size follows its
                // current content.
                if (child.AutoSize)
                    child.SetDirty();
                if (child.IsDirty)
                    child.Layout(g);

                contentSize.Width = Math.Max(contentSize.Width, child.Width);
                contentSize.Height = Math.Max(contentSize.Height, child.Height);
            }
            
            // With no visible child, contentSize stays empty and the presenter sizes to zero
            // content.
            SizeToContent(g, false, contentSize);

            Rectangle contentRect = ContentBounds;
            // Bounds are set after sizing so the child fills the final content area, not the
            // measured size.
            if ((child != null) && (child.Visible))
                child.SetBounds(g, contentRect);
        }
    } //class CustomContentPresenter
} //namespace C1.Win.TreeView
