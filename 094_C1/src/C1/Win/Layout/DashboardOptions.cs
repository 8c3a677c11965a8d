using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using C1.Win.Layout.Localization;
using System.Windows.Forms;
using System.Reflection;
using SmartAssembly.Attributes;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;

namespace C1.Win.Layout
{
    /// <summary>
    /// Represents the <see cref="C1DashboardLayout"/> control options.
    /// </summary>
    public class DashboardOptions
    {
        #region Private
        /// <summary>
        /// The getters apply these defaults lazily, and the ShouldSerialize methods compare against
        /// the same values. Changing one here changes both.
        /// </summary>
        readonly Size DefMinimumItemContainerSize = new Size(50, 50);
        readonly Size DefMaximumItemContainerSize = new Size(600, 400);
        readonly Size DefSpan = new Size(1, 1);

        private Collection<Control> _headerElements;
        /// <summary>
        /// Size.Empty means "not set", and the getter replaces it with the default. Assigning 0x0
        /// therefore reads back as the default.
        /// </summary>
        private Size _minimumItemContainerSize = Size.Empty;
        private Size _maximumItemContainerSize = Size.Empty;
        private Size _span = Size.Empty;
        private bool _globalDrag;
        #endregion

        #region Constructors
        internal DashboardOptions(C1DashboardLayout dl)
        {
            DashboardLayout = dl;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Allows to use cues while dragging ItemContainers.
        /// </summary>
        [C1Description("DashboardOptions.Cues", "Allows to use cues while dragging ItemContainers.")]
        [DefaultValue(CuesType.LiveCues)]
        public CuesType Cues { get; set; } = CuesType.LiveCues;

        /// <summary>
        /// Allows to drag and drop ItemContainers.
        /// </summary>
        [C1Description("DashboardOptions.AllowDrag", "Allows to drag and drop ItemContainers.")]
        [DefaultValue(true)]
        public bool AllowDrag { get; set; } = true;

        /// <summary>
        /// Allows to resize ItemContainers.
        /// </summary>
        [C1Description("DashboardOptions.AllowResize", "Allows to resize ItemContainers.")]
        [DefaultValue(true)]
        public bool AllowResize { get; set; } = true;

        /// <summary>
        /// Defines the header appearance.
        /// </summary>
        [C1Description("DashboardOptions.HeaderAppearance", "Defines the header appearance.")]
        [DefaultValue((HeaderAppearance.MaximizeButton | HeaderAppearance.ToolIconButton))]
        public HeaderAppearance HeaderAppearance { get; set; } = (HeaderAppearance.MaximizeButton | HeaderAppearance.ToolIconButton);

        /// <summary>
        /// Gets or sets location of tool icon if Caption property is not defined for ItemContainer.
        /// </summary>
        [C1Description("DashboardOptions.ToolIconAppearance", "Gets or sets location of tool icon if Caption property is not defined for ItemContainer.")]
        [DefaultValue(ToolIconAppearance.None)]
        public ToolIconAppearance ToolIconAppearance { get; set; }


        /// <summary>
        /// Minimum ItemContainer instance size. When the size of parent container 
        /// decreases the child ItemContainer instances decrease accordingly proportionally 
        /// till the ItemContainer instance size reaches MinimumSize.
        /// In discrete system MinimumSize is a minimal size of child grid cell.
        /// </summary>
        [C1Description("DashboardOptions.MinimumItemContainerSize", "Minimum ItemContainer instance size. When the size of parent container decreases the child ItemContainer instances decrease accordingly proportionally till the ItemContainer instance size reaches MinimumSize. In discrete system MinimumSize is a minimal size of child grid cell.")]
        public Size MinimumItemContainerSize
        {
            get
            {
                // IsEmpty is true only for 0x0, so a size such as (0, 100) is kept as assigned.
                if (_minimumItemContainerSize.IsEmpty)
                {
                    _minimumItemContainerSize = DefMinimumItemContainerSize;
                }
                return _minimumItemContainerSize;
            }
            set { _minimumItemContainerSize = value; }
        }

        /// <summary>
        /// Maximum ItemContainer instance size. When the size of parent container 
        /// increases the child ItemContainer instances increase accordingly proportionally 
        /// till the ItemContainer instance size reaches MamimumSize.
        /// In discrete system MaximumSize is a maximal size of child grid cell.
        /// </summary>
        [C1Description("DashboardOptions.MaximumItemContainerSize", "Maximum ItemContainer instance size. When the size of parent container increases the child ItemContainer instances increase accordingly proportionally till the ItemContainer instance size reaches MamimumSize.In discrete system MaximumSize is a maximal size of child grid cell.")]
        public Size MaximumItemContainerSize
        {
            get
            {
                if (_maximumItemContainerSize.IsEmpty)
                {
                    _maximumItemContainerSize = DefMaximumItemContainerSize;
                }
                return _maximumItemContainerSize;
            }
            set { _maximumItemContainerSize = value; }
        }

        /// <summary>
        /// ContextMenuStrip to use on ItemContainer instances.
        /// </summary>
        [C1Description("DashboardOptions.ContextMenuStrip", "ContextMenuStrip to use on ItemContainer instances.")]
        [DefaultValue(null)]
        public ContextMenuStrip ContextMenuStrip { get; set; }

        /// <summary>
        /// Discrete size multiplier. This can be used for discrete resizing of ItemContainer.
        /// </summary>
        [C1Description("DashboardOptions.Span", "Discrete size multiplier. This can be used for discrete resizing of ItemContainer.")]
        public Size Span
        {
            get
            {
                if (_span.IsEmpty)
                {
                    // A 0x0 span reads back as 1x1. A span with only one zero dimension is
                    // returned unchanged.
                    _span = DefSpan;
                }
                return _span;
            }
            set { _span = value; }
        }

        /// <summary>
        /// Gets a list of the ItemContainer header additional elements.
        /// </summary>
        [C1Description("DashboardOptions.HeaderElements", "Gets a list of the ItemContainer header additional elements.")]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor("C1.Win.Layout.Design.CustomElementsEditor, C1.Win.DashboardLayout.4.Design, Version=6.0.20223.584, Culture=neutral, PublicKeyToken=79882d576c6336da", typeof(UITypeEditor))]
        public Collection<Control> HeaderElements
        {
            get
            {
                // Created on first access and bound to the owner layout, so every change to the
                // list calls back into the layout.
                return _headerElements ?? (_headerElements = new HeaderElementsCollection(DashboardLayout));
            }
        }

        /// <summary>
        /// Defines whether the item containers can be dragged from this C1DashboardLayout control to others
        /// where this global dragging also allowed.
        /// </summary>
        [C1Description("DashboardOptions.GlobalDrag", "Defines whether the item containers can be dragged from this C1DashboardLayout control to others where this global dragging also allowed.")]
        [DefaultValue(false)]
        public bool GlobalDrag
        {
            get { return _globalDrag; }
            set
            {
                // Assigning the current value does nothing. Only a real change rebuilds the shared
                // drag state through CreateUtilVars.
                if (_globalDrag != value)
                {
                    _globalDrag = value;
                    DashboardLayout.CreateUtilVars();
                }
            }
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Set only by the constructor. HeaderElements and GlobalDrag rely on it to reach the
        /// layout.
        /// </summary>
        protected C1DashboardLayout DashboardLayout { get; set; }
        #endregion

        #region Ambient Properties
        /// <summary>
        /// The designer serializer finds ShouldSerialize methods by name through reflection, so
        /// these names must stay exactly as they are.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeMinimumItemContainerSize()
        {
            // Reading the property first stores the default, so an unset size compares equal and
            // is not written.
            return !MinimumItemContainerSize.Equals(DefMinimumItemContainerSize);
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeMaximumItemContainerSize()
        {
            return !MaximumItemContainerSize.Equals(DefMaximumItemContainerSize);
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeSpan()
        {
            return !Span.Equals(DefSpan);
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeHeaderElements()
        {
            // An empty list is not written out.
            return HeaderElements.Count > 0;
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeHeaderAppearance()
        {
            // This value must match the property initializer and its DefaultValue; change all
            // three together.
            return HeaderAppearance != (HeaderAppearance.MaximizeButton | HeaderAppearance.ToolIconButton);
        }

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerializeGlobalDrag()
        {
            // Only true is written, matching DefaultValue(false).
            return GlobalDrag;
        }
        #endregion

        [Obfuscation(Exclude = true)]
        [DoNotObfuscate]
        internal bool ShouldSerialize()
        {
            // Returns true if any option differs from its default. Each check must track that
            // property's default, for example Cues against LiveCues and AllowDrag against true. A
            // new option needs its own check here, or a changed value may not be written.
            return 
                ShouldSerializeMaximumItemContainerSize()
                || ShouldSerializeMinimumItemContainerSize()
                || ShouldSerializeSpan()
                || ContextMenuStrip != null
                || ToolIconAppearance != ToolIconAppearance.None
                || !AllowDrag
                || !AllowResize
                || Cues != CuesType.LiveCues
                || ShouldSerializeHeaderElements()
                || ShouldSerializeHeaderAppearance()
                || ShouldSerializeGlobalDrag();
        }
    }

    /// <summary>
    /// Represents the additional header elements of the ItemContainers in a
    /// C1DashboardLayout control.
    /// </summary>
    internal class HeaderElementsCollection : Collection<Control>
    {
        #region Private
        /// <summary>
        /// Owner layout; it is told through UseOptions after every change.
        /// </summary>
        private C1DashboardLayout _owner;
        #endregion

        #region Constructor
        internal HeaderElementsCollection(C1DashboardLayout owner)
        {
            _owner = owner;
        }
        #endregion

        #region CollectionBase overrides
        protected override void ClearItems()
        {
            // At run time, elements are detached from their parent before the base clears the
            // list, while the loop can still see them. In design mode, parenting is left alone.
            if (!_owner.IsDesignMode)
            {
                foreach (Control element in this)
                {
                    element.Parent = null;
                }
            }
            base.ClearItems();
            _owner.UseOptions();
        }

        protected override void InsertItem(int index, Control item)
        {
            // Inserting a control that is already present does nothing, and UseOptions is not
            // called.
            if (Contains(item))
            {
                return;
            }
            base.InsertItem(index, item);
            _owner.UseOptions();
        }

        protected override void RemoveItem(int index)
        {
            // The element is detached before removal, because this[index] refers to a different
            // element afterwards.
            if (!_owner.IsDesignMode && this[index] != null)
            {
                this[index].Parent = null;
            }
            base.RemoveItem(index);
            _owner.UseOptions();
        }

        protected override void SetItem(int index, Control item)
        {
            // The incoming control is detached before it is stored, in design mode as well. The
            // replaced control's Parent is not changed here.
            item.Parent = null;
            base.SetItem(index, item);
            _owner.UseOptions();
        }
        #endregion

    }
}
