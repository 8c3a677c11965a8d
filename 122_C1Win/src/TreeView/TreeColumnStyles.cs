/*
 * Adds a column-header style, a HeaderStyle held in ColumnHeader, to the inherited node-cell style
 * set, and carries it through each inherited operation: default propagation, reset, event binding,
 * serialization checks and merging. Each override calls the base version and adds one step for the
 * header. Where the update counter is involved, an outer BeginUpdate/EndUpdate pair keeps the
 * base's own pair from raising the "All" notification before the header step is done.
 */
using System.Security.Permissions;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.TreeView.Localization;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Timers;
using System.Drawing.Drawing2D;
using SmartAssembly.Attributes;
namespace C1.Win.TreeView
{
    /// <summary>
    /// Determines styles for a column.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TreeColumnStyles : TreeNodeCellStyles
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeColumnStyles"/> class.
        /// </summary>
        public TreeColumnStyles()
            : base()
        {
            // The header is created once here and, with a private setter, is never replaced, so
            // BindStyles and UnbindStyles always attach to and detach from the same object.
            ColumnHeader = new HeaderStyle();
        }

        #region object model

        /// <summary>
        /// Gets the styles of column header.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("TreeColumnStyles.ColumnHeader", "Gets the styles of column header.")]
        public HeaderStyle ColumnHeader
        {
            get;
            private set;
        }

        /// <summary>
        /// Follows the ShouldSerialize/Reset naming pattern that component-model property
        /// descriptors look up by name. The header's content is written only when at least one of
        /// its values differs from its stored default.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeColumnHeader()
        {
            return ColumnHeader.ShouldSerialize();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1811:Avoid uncalled private code", Justification = "<Pending>")]
        [System.Reflection.Obfuscation(Exclude = true)]
        [DoNotObfuscate]        
        internal void ResetColumnHeader()
        {
            ColumnHeader.Reset();
        }
        #endregion object model

        #region internal

        /// <summary>
        /// When reset is true, this outer BeginUpdate raises the counter first, so the base
        /// method's own pair only moves it from 1 to 2 and back to 1. The single "All" notification
        /// then comes from the EndUpdate below, after the header has been handled too.
        /// </summary>
        internal override void SetDefaultStyles(TreeNodeCellStyles defaultStyles, bool reset = false)
        {
            if (reset)
                BeginUpdate();
            base.SetDefaultStyles(defaultStyles, reset);
            // defaultStyles must be a TreeColumnStyles here; any other TreeNodeCellStyles makes
            // this cast throw InvalidCastException.
            TreeColumnStyles mainStyles = (TreeColumnStyles)defaultStyles;
            ColumnHeader.SetDefaultStyle(mainStyles.ColumnHeader, reset);
            if (reset)
                EndUpdate();
        }

        /// <summary>
        /// Resets all styles rows.
        /// </summary>
        protected internal override void ResetStyles()
        {
            // Same nesting as in SetDefaultStyles: the base ResetStyles leaves the counter at 1,
            // so "All" fires only after the header reset.
            BeginUpdate();
            base.ResetStyles();
            ColumnHeader.Reset();
            EndUpdate();
        }

        /// <summary>
        /// Binds styles to control.
        /// </summary>
        internal override void BindStyles()
        {
            base.BindStyles();
            // Header changes are re-raised by this container like those of the node styles.
            // Repeated BindStyles calls add repeated handlers, and each UnbindStyles call removes
            // one.
            ColumnHeader.PropertyChanged += Style_PropertyChanged;
        }

        /// <summary>
        /// Unbinds styles from control.
        /// </summary>
        internal override void UnbindStyles()
        {
            base.UnbindStyles();
            ColumnHeader.PropertyChanged -= Style_PropertyChanged;
        }

        /// <summary>
        /// Determines whether there are any unresettable properties.
        /// </summary>
        /// <returns></returns>
        protected internal override bool ShouldSerialize()
        {
            return (ColumnHeader.ShouldSerialize() ||
                base.ShouldSerialize());
        }

        /// <summary>
        /// Merges node styles.
        /// </summary>
        /// <param name="styles"></param>
        internal override void Merge(TreeNodeCellStyles styles)
        {
            // Only a TreeViewStyles source has a header to copy; for any other source the header
            // keeps its values and only the base styles are merged.
            if (styles is TreeViewStyles)
            {
                TreeViewStyles vstyles = (TreeViewStyles)styles;
                ColumnHeader.Merge(vstyles.ColumnHeader);
            }
            base.Merge(styles);
        }

        /// <summary>
        /// Gets a string value to represent the TreeColumnStyles class object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Styles of column.";
        }
        #endregion internal
    }
}
