using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Framework;
using C1.Util.Win;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Provides a custom content presenter conform to the basic styles of TreeNodeCellStyles
    /// </summary>
    public abstract class CustomContentPresenter : BasePanel, ICellContentPresenter, IToolTipElement
    {
        /// <summary>
        /// When overridden in a derived class, gets the ToolTip text to display
        /// for this element. This value is null for the base element.
        /// </summary>
        public abstract string ToolTipText { get; }
        /// <summary>
        /// Receives the node's cell value; each derived presenter decides how to show it.
        /// </summary>
        public abstract void SetValue(object value);
        /// <summary>
        /// Receives the column's format string, which derived presenters may ignore.
        /// </summary>
        public abstract void SetFormat(string format);
        /// <summary>
        /// Create a new instance of CustomContentPresenter
        /// </summary>
        public CustomContentPresenter()
        {
            // Focusable so the node cell can take keyboard focus like the built-in text presenter.
            this.Focusable = true;
            // A private Style is created here so ApplyStyle can copy state colours into it without
            // touching a shared style.
            this.Style = new Style();
            this.Style.ForeColor = Color.Black;
        }
        /// <summary>
        /// Gets or sets the only child element.
        /// </summary>
        /// <returns>If no child has been added, returns null.</returns>
        public Element Child
        {
            get
            {
                return this.HasChildren ? this.Children[0] : null;
            }
            set
            {
                if (this.HasChildren)
                    this.Children[0] = value;
                else
                    Children.Add(value);
            }
        }

        /// <summary>
        /// Gets the owner of this element.
        /// </summary>
        public C1TreeView Owner
        {
            get { return (C1TreeView)HostControl; }
        }
        /// <summary>
        /// Set styles for current node, including default style, hot style, disabled style,
        /// for normal node, hot node and disable nodes
        /// </summary>
        public virtual void SetStyle(TreeNodeCellStyles styles)
        {
            // Disabled wins over every other state, so a disabled node never shows hot or selected
            // colours.
            if (!IsEnabled)
            {
                Style.ForeColor = styles.Disabled.ForeColor;
                ApplyStyle(styles.Disabled);
            }
            else
            {
                // Order matters: HotSelected must be tested before Selected and Hot, because it is
                // true only when both of those are.
                if (IsHotSelected)
                {
                    Style.ForeColor = styles.HotSelected.ForeColor;
                    ApplyStyle(styles.HotSelected);
                }
                else if (IsSelected)
                {
                    Style.ForeColor = styles.Selected.ForeColor;
                    ApplyStyle(styles.Selected);
                }
                else if (IsHot)
                {
                    Style.ForeColor = styles.Hot.ForeColor;
                    ApplyStyle(styles.Hot);
                }
                else if (IsUnfocusedSelected)
                {
                    Style.ForeColor = styles.UnfocusedSelected.ForeColor;
                    ApplyStyle(styles.UnfocusedSelected);
                }
                else
                {
                    Style.ForeColor = styles.Default.ForeColor;
                    ApplyStyle(styles.Default);
                }
            }
        }
        /// <summary>
        /// apply style to current node according the current state
        /// </summary>
        /// <param name="style"></param>
        void ApplyStyle(NodeCellStyle style)
        {
            // The state brush's settings are copied one by one into this element's own brush
            // provider rather than replacing it, so the provider instance kept by Style stays the
            // same.
            BackgroundBrushProvider bbp = style.BBProvider;
            Style.ForeColor = style.ForeColor;
            // Assumes Style.BackBrushProvider is a BackgroundBrushProvider. If it is not, the cast
            // yields null and the next line throws.
            BackgroundBrushProvider bbpResult = Style.BackBrushProvider as BackgroundBrushProvider;
            bbpResult.BackColor = bbp.BackColor;
            bbpResult.Blend = bbp.Blend;
            bbpResult.Center = bbp.Center;
            bbpResult.GammaCorrection = bbp.GammaCorrection;
            bbpResult.GradientColor = bbp.GradientColor;
            bbpResult.GradientMode = bbp.GradientMode;
            bbpResult.InterpolationColors = bbp.InterpolationColors;
        }

        /// <summary>
        /// The node that contains current element
        /// </summary>
        public C1TreeNode Node { get; internal set; }

        /// <summary>
        /// Gets the state of is selected node
        /// </summary>
        public bool IsSelected
        {
            get
            {
                // Node must be set before any state property is read, or this throws.
                return Node.Selected;
            }
        }
        /// <summary>
        /// Gets the state of is hot selected node
        /// </summary>
        public bool IsHotSelected
        {
            get
            {
                return this.IsSelected && this.IsHot;
            }
        }
        /// <summary>
        /// Gets the state of is unfocused selected node
        /// </summary>
        public bool IsUnfocusedSelected
        {
            get
            {
                // Selected and unfocused means the host control has lost focus while the node is
                // still selected.
                return Node.Selected && !this.HostControl.Focused;
            }
        }
        /// <summary>
        /// Gets true if Enabled for both this element and it's parent element.
        /// </summary>
        public override bool IsEnabled
        {
            get
            {
                return Node.Enabled && base.IsEnabled;
            }
        }
        /// <summary>
        /// override: Layout(Graphics) of BasePanel
        /// </summary>
        /// <param name="g"></param>
        public override void Layout(Graphics g)
        {
            // Layout runs only when the element is marked dirty, and clears the flag afterwards so
            // repeated calls are cheap.
            if (IsDirty)
            {
                SizeToParent();
                LayoutChildren(g);
                SetDirty(false);
            }
        }
        /// <summary>
        /// override: LayoutChildren of BasePanel
        /// </summary>
        /// <param name="g"></param>
        protected override void LayoutChildren(Graphics g)
        {
            Size desired = Size.Empty;
            Element e = Child;
            {
                if (e != null && e.Visible)
                {
                    // Auto-sized children are always re-laid out, so their size follows content
                    // changes.
                    if (e.AutoSize)
                    {
                        e.SetDirty(true);
                    }

                    if (e.IsDirty)
                    {
                        e.Layout(g);
                    }

                    // With a single child, desired ends up as the child's size, or as Size.Empty
                    // when there is no visible child.
                    desired.Width = Math.Max(desired.Width, e.Width);
                    desired.Height = Math.Max(desired.Height, e.Height);
                }
            }
            SizeToContent(g, false, desired);
            Rectangle content = ContentBounds;
            if (e != null && e.Visible)
            {
                // The child is placed into the content bounds only after the panel has sized
                // itself, so padding is already taken off.
                e.SetBounds(g, content);
            }
        }
    }
}
