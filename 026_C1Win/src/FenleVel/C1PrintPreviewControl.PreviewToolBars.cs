/*
 * Design-time model of the preview control's six toolbars. PreviewToolBars owns one PreviewToolBar
 * per ToolStrip. When each toolbar is built, it records an ObjectState snapshot of its strip and
 * of every non-separator item, so ShouldSerialize and Reset can compare the live strips with their
 * state right after construction. A custom TypeConverter shows each toolbar in the property grid
 * as a ToolStrip entry, a Visible entry and one entry per item, hiding the properties the states
 * do not track. Visibility of toolbars and items is not stored on the items; it is kept as bits in
 * the control's AvailablePreviewActions.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using SmartAssembly.Attributes;

using C1.Util.Win;
using System.Collections;
using System.Reflection;
using System.IO;
using SysMath = System.Math;
using DependencyObject = System.Object;

namespace C1.Win.FenleVel
{
    public partial class C1PrintPreviewControl
    {
        /// <summary>
        /// Container exposed by the control's ToolBars property; ExpandableObjectConverter lets the
        /// property grid expand it into the six toolbar entries.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
        public class PreviewToolBars
        {
            #region ** fields
            /// <summary>
            /// Control whose strips the toolbars wrap; it is also the source of the designer host.
            /// </summary>
            private C1PrintPreviewControl _owner;
            private FileToolBar _file;
            private PageToolBar _page;
            private NavigationToolBar _navigation;
            private ZoomToolBar _zoom;
            private TextToolBar _text;
            private SearchToolBar _search;
            #endregion
            #region ** ctors
            /// <summary>
            /// Builds one toolbar per strip. The control's strip fields must already be populated,
            /// and each toolbar snapshots its strip at this moment, so this is the baseline that
            /// later changes are measured against.
            /// </summary>
            internal PreviewToolBars(C1PrintPreviewControl owner)
            {
                _owner = owner;

                _file = new FileToolBar(this, _owner.fileStrip);
                _page = new PageToolBar(this, _owner.pageStrip);
                _navigation = new NavigationToolBar(this, _owner.navigationStrip);
                _zoom = new ZoomToolBar(this, _owner.zoomStrip);
                _text = new TextToolBar(this, _owner.textStrip);
                _search = new SearchToolBar(this, _owner.searchStrip);
            }
            #endregion
            #region ** serialization
            /// <summary>
            /// True when any toolbar reports a change; the chain of || stops at the first toolbar
            /// that does.
            /// </summary>
            [Obfuscation(Exclude = true), DoNotObfuscate]
            internal bool ShouldSerialize()
            {
                return ShouldSerializeFile() || ShouldSerializePage() || ShouldSerializeNavigation() || ShouldSerializeZoom() || ShouldSerializeText() || ShouldSerializeSearch();
            }
            /// <summary>
            /// Resets all six toolbars in a fixed order; each one restores its own strip and items.
            /// </summary>
            internal void Reset()
            {
                ResetFile();
                ResetPage();
                ResetNavigation();
                ResetZoom();
                ResetText();
                ResetSearch();
            }
            #endregion
            #region ** property serializations methods
            /// <summary>
            /// These ShouldSerialize and Reset pairs are named after the File, Page, Navigation,
            /// Zoom, Text and Search properties, following the
            /// ShouldSerialize&lt;Name&gt;/Reset&lt;Name&gt; pattern that component-model
            /// reflection looks for.
            /// </summary>
            protected bool ShouldSerializeFile()
            {
                return _file.ShouldSerialize();
            }
            protected void ResetFile()
            {
                _file.Reset();
            }
            protected bool ShouldSerializePage()
            {
                return _page.ShouldSerialize();
            }
            protected void ResetPage()
            {
                _page.Reset();
            }
            protected bool ShouldSerializeNavigation()
            {
                return _navigation.ShouldSerialize();
            }
            protected void ResetNavigation()
            {
                _navigation.Reset();
            }
            protected bool ShouldSerializeZoom()
            {
                return _zoom.ShouldSerialize();
            }
            protected void ResetZoom()
            {
                _zoom.Reset();
            }
            protected bool ShouldSerializeText()
            {
                return _text.ShouldSerialize();
            }
            protected void ResetText()
            {
                _text.Reset();
            }
            protected bool ShouldSerializeSearch()
            {
                return _search.ShouldSerialize();
            }
            protected void ResetSearch()
            {
                _search.Reset();
            }
            #endregion
            #region ** properties
            internal IDesignerHost DesignerHost
            {
                get
                {
                    // Null when there is no owner, and also when the control is not sited, because
                    // the owner's host comes from its service lookup.
                    return _owner == null ? null : _owner.DesignerHost;
                }
            }
            /// <summary>
            /// Tool bars owner.
            /// </summary>
            [Browsable(false)]
            public C1PrintPreviewControl Owner
            {
                get
                {
                    return _owner;
                }
            }
            /// <summary>
            /// Gets file tool bar.
            /// </summary>
            [Browsable(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public FileToolBar File
            {
                get
                {
                    return _file;
                }
            }
            /// <summary>
            /// Gets page tool bar.
            /// </summary>
            [Browsable(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public PageToolBar Page
            {
                get
                {
                    return _page;
                }
            }
            /// <summary>
            /// Gets navigation tool bar.
            /// </summary>
            [Browsable(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public NavigationToolBar Navigation
            {
                get
                {
                    return _navigation;
                }
            }
            /// <summary>
            /// Gets zoom tool bar.
            /// </summary>
            [Browsable(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public ZoomToolBar Zoom
            {
                get
                {
                    return _zoom;
                }
            }
            /// <summary>
            /// Gets text tool bar.
            /// </summary>
            [Browsable(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public TextToolBar Text
            {
                get
                {
                    return _text;
                }
            }
            /// <summary>
            /// Gets search tool bar.
            /// </summary>
            [Browsable(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public SearchToolBar Search
            {
                get
                {
                    return _search;
                }
            }
            #endregion
        }

        /// <summary>
        /// Base for one toolbar. It wraps a ToolStrip, keeps a snapshot of the strip and of each of
        /// its items, and reports or restores differences. Derived classes expose every item as a
        /// public property and name the action flags that control the whole toolbar's visibility.
        /// </summary>
        [TypeConverter(typeof(PreviewToolBar.TypeConverter))]
        [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
        public abstract class PreviewToolBar
        {
			#region ** fields
			private PreviewToolBars _owner;
            /// <summary>
            /// Strip owned by the preview control; the toolbar only wraps it.
            /// </summary>
            private ToolStrip _toolStrip;
            /// <summary>
            /// Snapshot of the strip's Items list, taken in the constructor.
            /// </summary>
            private ObjectState _toolStripState;
            /// <summary>
            /// One entry for each non-separator item, plus the drop-down items of split buttons, in
            /// strip order.
            /// </summary>
            private ToolStripItemInfoCollection _toolStripItems;
            #endregion //** fields

            #region ** ctors

            internal PreviewToolBar(PreviewToolBars owner, ToolStrip toolStrip)
            {
                _owner = owner;
                _toolStrip = toolStrip;
                // The strip gets a ToolStripState with no item info, so only its Items list is
                // compared.
                _toolStripState = ObjectState.Create(_toolStrip, null);
                _toolStripItems = new ToolStripItemInfoCollection();
                // Separators are skipped. A split button's drop-down items are added directly
                // after it, and only one level of drop-downs is recorded. For the zoom strip this
                // gives btnZoomTool, itemZoomInTool, itemZoomOutTool, btnZoomOut, txtZoomFactor,
                // dropZoomFactor and btnZoomIn.
                foreach (ToolStripItem item in _toolStrip.Items)
                {
                    if (item is ToolStripSeparator)
                        continue;
                    // GetToolStripItemPropertyName is virtual and runs during the base
                    // constructor. It reflects over the derived toolbar's properties, which read
                    // control fields through PreviewControl, so _owner must already be set above.
                    _toolStripItems.Add(new ToolStripItemInfo(this, item, GetToolStripItemPropertyName(item)));
                    ToolStripSplitButton splitButton = item as ToolStripSplitButton;
                    if (splitButton != null)
                    {
                        foreach (ToolStripItem dropItem in splitButton.DropDownItems)
                        {
                            _toolStripItems.Add(new ToolStripItemInfo(this, dropItem, GetToolStripItemPropertyName(dropItem)));
                        }
                    }
                }
                // Replaces the captured baseline of any tracked Visible property with whether the
                // item's action is available, so that baseline follows the action flags rather
                // than the item's own Visible value.
                foreach (ToolStripItemInfo tsii in _toolStripItems)
                {
                    foreach (ObjectState.PropValueBase pvb in tsii.State.PropValues)
                    {
                        if (pvb.Info.Name == "Visible")
                        {
                            pvb.Value = (_owner.Owner.AvailablePreviewActions & tsii.PreviewAction) != 0;
                        }
                    }
                }
            }

            #endregion

            #region ** serialization

            /// <summary>
            /// True when the strip's item list differs or any item's state differs; the item loop
            /// stops at the first difference.
            /// </summary>
            protected internal bool ShouldSerialize()
            {
                if (ShouldSerializeToolStrip())
                    return true;
                foreach (ToolStripItemInfo itemInfo in _toolStripItems)
                {
                    if (!itemInfo.State.IsEqual())
                        return true;
                }
                return false;
            }
            /// <summary>
            /// Restores the strip's item list first, then the tracked properties of each recorded
            /// item. The designer host is passed along so that removed components can be destroyed.
            /// </summary>
            protected internal void Reset()
            {
                ResetToolStrip();
                foreach (ToolStripItemInfo itemInfo in _toolStripItems)
                    itemInfo.State.Reset(DesignerHost);
            }

            /// <summary>
            /// Virtual so that a toolbar can change how its strip is compared; the base compares
            /// the Items snapshot.
            /// </summary>
            protected virtual bool ShouldSerializeToolStrip()
            {
                return !_toolStripState.IsEqual();
            }
            protected virtual void ResetToolStrip()
            {
                _toolStripState.Reset(DesignerHost);
            }

            #endregion

            #region ** util
            /// <summary>
            /// Finds the public, readable, non-indexed property on this toolbar whose value is the
            /// same object as the item; for example, btnFileOpen on the file toolbar resolves to
            /// "Open". Reading each candidate runs its getter, including Visible, which reads the
            /// control's AvailablePreviewActions. The comparison is by reference, so values of
            /// other types, such as the bool Visible or the tooltip strings, never match. An item
            /// with no matching property raises the exception and stops construction of the
            /// toolbar.
            /// </summary>
            protected virtual string GetToolStripItemPropertyName(ToolStripItem toolStripItem)
            {
                foreach (PropertyInfo pi in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!pi.CanRead)
                        continue;
                    ParameterInfo[] ps = pi.GetIndexParameters();
                    if (ps != null && ps.Length > 0)
                        continue;
                    if (pi.GetValue(this, null) == toolStripItem)
                        return pi.Name;
                }
                throw new WinPreviewException(Strings.PrintPreviewControl.UnknownToolStripItem);
            }
            /// <summary>
            /// Links a recorded item to its toolbar, to the name of the toolbar property that
            /// exposes it, and to its state; that name becomes the item's property-grid entry name.
            /// </summary>
            internal class ToolStripItemInfo
            {
                public PreviewToolBar ToolBar;
                public ToolStripItem Item;
                public String PropertyName;
                public ObjectState State;

                public ToolStripItemInfo(PreviewToolBar toolBar, ToolStripItem item, string propertyName)
                {
                    ToolBar = toolBar;
                    Item = item;
                    PropertyName = propertyName;
                    // Passing this lets ObjectState.Create choose an item state that can reach the
                    // toolbar and the item's action flags.
                    State = ObjectState.Create(item, this);
                }
				/// <summary>
				/// Derived from the item's Tag string on every read. For example, the tag
				/// FenleVelActionEnum.Print yields the Print action's flags. Items that share a
				/// tag, such as the zoom factor box and drop-down, share the flag.
				/// </summary>
				public FenleVelActionFlags PreviewAction 
				{
					get 
					{
						return FenleVelAction.ActionFlags(FenleVelAction.ActionFromTag(Item.Tag as String));
					}
				}
				/// <summary>
				/// Action parsed from the item's Tag string on each read, without conversion to
				/// flags.
				/// </summary>
				public FenleVelActionEnum Action
				{
					get 
					{
						return FenleVelAction.ActionFromTag(Item.Tag as String);
					}
				}
            }
            /// <summary>
            /// Typed list of item entries. Add goes straight to the inner list, so duplicates are
            /// not checked.
            /// </summary>
            internal class ToolStripItemInfoCollection : CollectionBase
            {
                public int Add(ToolStripItemInfo tsii)
                {
                    return InnerList.Add(tsii);
                }
                public ToolStripItemInfo this[int index]
                {
                    get
                    {
                        return (ToolStripItemInfo)InnerList[index];
                    }
                }
                /// <summary>
                /// Linear search by reference. It returns null for an item that was not recorded,
                /// so callers that read State from the result need the item to be one of the
                /// recorded entries.
                /// </summary>
                public ToolStripItemInfo this[ToolStripItem tsi]
                {
                    get
                    {
                        foreach (ToolStripItemInfo tsii in this)
                        {
                            if (tsii.Item == tsi)
                                return tsii;
                        }
                        return null;
                    }
                }
            }
            #endregion //** util

            #region ** properties
            /// <summary>
            /// Gets the preview action flags controlling the visibility of the tool bar.
            /// </summary>
            public abstract FenleVelActionFlags PreviewAction
            {
                get;
            }
            internal IDesignerHost DesignerHost
            {
                get
                {
                    return Owner == null ? null : Owner.DesignerHost;
                }
            }
            internal ToolStripItemInfoCollection ToolStripItems
            {
                get
                {
                    return _toolStripItems;
                }
            }
            /// <summary>
            /// Tool bars owner.
            /// </summary>
            [Browsable(false)]
            public PreviewToolBars Owner
            {
                get
                {
                    return _owner;
                }
            }
            /// <summary>
            /// Preview control. Recursive reference to simplify work with toolbars.
            /// </summary>
            [Browsable(false)]
            public C1PrintPreviewControl PreviewControl
            {
                get
                {
                    return _owner.Owner;
                }
            }
            /// <summary>
            /// Gets toolStrip containing all items of the this tool bar
            /// </summary>
            [Browsable(false)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
            public ToolStrip ToolStrip
            {
                get
                {
                    return _toolStrip;
                }
            }
            /// <summary>
            /// Gets or sets a value indicating whether the toolbar is visible.
            /// </summary>
            [Browsable(true)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public bool Visible
            {
                get
                {
                    // True when the toolbar's flags share any bit with the control's
                    // AvailablePreviewActions.
                    return (Owner.Owner.AvailablePreviewActions & PreviewAction) != 0;
                }
                set
                {
                    // Setting adds or clears all of the toolbar's bits; for example, setting the
                    // zoom toolbar's Visible to false clears the Zoom bits and leaves the others.
                    // The value lives only in AvailablePreviewActions, so nothing is stored on the
                    // toolbar itself.
                    if (value)
                    {
                        Owner.Owner.AvailablePreviewActions |= PreviewAction;
                    }
                    else
                    {
                        Owner.Owner.AvailablePreviewActions &= ~PreviewAction;
                    }
                }
            }
			#endregion //** properties

            #region ** type converter
            /// <summary>
            /// Provides the design-time properties of a tool bar.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            public class TypeConverter : System.ComponentModel.TypeConverter
            {
                /// <summary>
                /// Turns on expansion in the property grid; the entries come from GetProperties
                /// below.
                /// </summary>
                public override bool GetPropertiesSupported(ITypeDescriptorContext context)
                {
                    return true;
                }
                /// <summary>
                /// Ignores the attribute filter and always builds ToolStrip first, then Visible,
                /// then one entry per recorded item in recording order. For the zoom toolbar as
                /// InitializeComponent builds it, that gives 2 + 7 = 9 entries.
                /// </summary>
                public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
                {
                    PreviewToolBar toolBar = (PreviewToolBar)value;
                    PropertyDescriptor[] props = new PropertyDescriptor[2 + toolBar._toolStripItems.Count];
                    props[0] = new ToolStripProperty(toolBar);
                    props[1] = new ToolBarVisibleProperty(toolBar);
                    for (int i = 0; i < toolBar._toolStripItems.Count; i++)
                    {
                        props[i + 2] = new ToolStripItemProperty(toolBar, toolBar._toolStripItems[i]);
                    }
                    return new PropertyDescriptorCollection(props);
                }

                /// <summary>
                /// Converter for the ToolStrip entry. It shows the strip's type name as the entry
                /// text and lists only the strip properties that the strip's state tracks.
                /// </summary>
                [EditorBrowsable(EditorBrowsableState.Never)]
                public class ToolStripPropTypeConverter : System.ComponentModel.TypeConverter
                {
                    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
                    {
                        if (destinationType == typeof(String))
                        {
                            // The text shown in the grid is the runtime type name, for example
                            // "ToolStrip".
                            return value.GetType().Name;
                        }
                        return base.ConvertTo(context, culture, value, destinationType);
                    }
                    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
                    {
                        return true;
                    }
                    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
                    {
                        PropertyDescriptorCollection baseProps = TypeDescriptor.GetProperties(value, attributes);
                        // Expects context.Instance to be the toolbar that owns the strip being
                        // edited.
                        PreviewToolBar tsm = (PreviewToolBar)context.Instance;
                        ObjectState tstate = tsm._toolStripState;

                        ArrayList newProps = new ArrayList();
                        foreach (PropertyDescriptor pd in baseProps)
                        {
                            // With a ToolStripState, only Items passes; without a state, every
                            // property would pass.
                            if (tstate == null || tstate.StoreProperty(pd.Name))
                                newProps.Add(pd);
                        }
                        return new PropertyDescriptorCollection(
                            (PropertyDescriptor[])newProps.ToArray(typeof(PropertyDescriptor)));
                    }
                }
                /// <summary>
                /// Converter for each item entry. It shows the item's type name and lists the
                /// item's tracked properties, with Visible replaced by an entry bound to the item's
                /// action flags.
                /// </summary>
                [EditorBrowsable(EditorBrowsableState.Never)]
                public class ToolStripItemPropTypeConverter : System.ComponentModel.TypeConverter
                {
                    /// <summary>
                    /// Visible entry for an item. It reads and writes the item's action bits on the
                    /// preview control instead of the item's own Visible property. Items that share
                    /// a tag share these bits, so turning off the zoom factor text box also turns
                    /// off the zoom factor drop-down.
                    /// </summary>
                    private class ToolStripItemVisibleProperty : PropertyDescriptor
                    {
                        private ToolStripItemInfo _toolStripItemInfo;
                        public ToolStripItemVisibleProperty(ToolStripItemInfo toolStripItemInfo)
                            : base("Visible", new Attribute[] { new BrowsableAttribute(true) })
                        {
                            _toolStripItemInfo = toolStripItemInfo;
                        }
                        public override Type ComponentType
                        {
                            get
                            {
                                return _toolStripItemInfo.State.Obj.GetType();
                            }
                        }

                        public override bool DesignTimeOnly
                        {
                            get
                            {
                                return true;
                            }
                        }

                        public override bool IsReadOnly
                        {
                            get
                            {
                                return false;
                            }
                        }
                        public override Type PropertyType
                        {
                            get
                            {
                                return typeof(bool);
                            }
                        }

                        public override bool CanResetValue(object component)
                        {
                            // Resettable exactly when it would be serialized, that is, when the
                            // item's action is turned off.
                            return ShouldSerializeValue(component);
                        }
                        public override object GetValue(object component)
                        {
                            return (_toolStripItemInfo.ToolBar.PreviewControl.AvailablePreviewActions & _toolStripItemInfo.PreviewAction) != 0;
                        }
                        public override void SetValue(object component, object value)
                        {
                            if ((bool)value)
                            {
                                _toolStripItemInfo.ToolBar.PreviewControl.AvailablePreviewActions |= _toolStripItemInfo.PreviewAction;
                            }
                            else
                            {
                                _toolStripItemInfo.ToolBar.PreviewControl.AvailablePreviewActions &= ~_toolStripItemInfo.PreviewAction;
                            }
                        }
                        public override void ResetValue(object component)
                        {
                            // Reset turns the item's bits back on.
                            _toolStripItemInfo.ToolBar.PreviewControl.AvailablePreviewActions |= _toolStripItemInfo.PreviewAction;
                        }
                        public override bool ShouldSerializeValue(object component)
                        {
                            // Serialized only while the item's action bits are off.
                            return (_toolStripItemInfo.ToolBar.PreviewControl.AvailablePreviewActions & _toolStripItemInfo.PreviewAction) == 0;
                        }

                        public override string Description
                        {
                            get
                            {
                                return Strings.PrintPreviewControl.DescriptionItemVisible;
                            }
                        }
                    }

                    public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
                    {
                        if (destinationType == typeof(String))
                        {
                            return value.GetType().Name;
                        }
                        return base.ConvertTo(context, culture, value, destinationType);
                    }
                    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
                    {
                        return true;
                    }
                    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
                    {
                        PropertyDescriptorCollection baseProps = TypeDescriptor.GetProperties(value, attributes);
                        PreviewToolBar tsm = (PreviewToolBar)context.Instance;
                        // Looks up the entry for the edited item by reference; the item must be
                        // one that this toolbar recorded.
                        ToolStripItemInfo itemInfo = tsm._toolStripItems[(ToolStripItem)value];
                        ArrayList newProps = new ArrayList();
                        foreach (PropertyDescriptor pd in baseProps)
                        {
                            // Visible is always replaced, because the item states exclude it and
                            // it is backed by action flags. Other names are kept only where the
                            // state's filter keeps them, so Enabled, Size and Tag, for example,
                            // are hidden.
                            if (pd.Name == "Visible")
                                newProps.Add(new ToolStripItemVisibleProperty(itemInfo));
                            else if (itemInfo.State.StoreProperty(pd.Name))
                                newProps.Add(pd);
                        }
                        return new PropertyDescriptorCollection(
                            (PropertyDescriptor[])newProps.ToArray(typeof(PropertyDescriptor)));
                    }
                }
                /// <summary>
                /// Visible entry for a whole toolbar, routed through PreviewToolBar.Visible and so
                /// through the toolbar's action bits. Its default is true, so only a hidden toolbar
                /// is serialized or resettable.
                /// </summary>
                private class ToolBarVisibleProperty : PropertyDescriptor
                {
                    private PreviewToolBar _owner;
                    public ToolBarVisibleProperty(PreviewToolBar owner)
                        : base("Visible", new Attribute[] { new BrowsableAttribute(true) })
                    {
                        _owner = owner;
                    }
                    public override Type ComponentType
                    {
                        get
                        {
                            return _owner.GetType();
                        }
                    }

                    public override bool DesignTimeOnly
                    {
                        get
                        {
                            return true;
                        }
                    }

                    public override bool IsReadOnly
                    {
                        get
                        {
                            return false;
                        }
                    }
                    public override Type PropertyType
                    {
                        get
                        {
                            return typeof(bool);
                        }
                    }

                    public override bool CanResetValue(object component)
                    {
                        return ShouldSerializeValue(component);
                    }
                    public override object GetValue(object component)
                    {
                        return _owner.Visible;
                    }
                    public override void SetValue(object component, object value)
                    {
                        _owner.Visible = (bool)value;
                    }
                    public override void ResetValue(object component)
                    {
                        _owner.Visible = true;
                    }
                    public override bool ShouldSerializeValue(object component)
                    {
                        return !_owner.Visible;
                    }

                    public override string Description
                    {
                        get
                        {
                            return Strings.PrintPreviewControl.DescriptionToolbarVisible;
                        }
                    }
                }
                /// <summary>
                /// Read-only grid entry that exposes the strip itself. SetValue is empty, so the
                /// strip object cannot be replaced through the grid, and Reset restores the strip's
                /// Items snapshot.
                /// </summary>
                private class ToolStripProperty : PropertyDescriptor
                {
                    private PreviewToolBar _owner;
                    public ToolStripProperty(PreviewToolBar owner)
                        : base("ToolStrip", new Attribute[] { new BrowsableAttribute(true), new TypeConverterAttribute(typeof(ToolStripPropTypeConverter)) })
                    {
                        _owner = owner;
                    }
                    public override Type ComponentType
                    {
                        get
                        {
                            return _owner.GetType();
                        }
                    }

                    public override bool DesignTimeOnly
                    {
                        get
                        {
                            return true;
                        }
                    }

                    public override bool IsReadOnly
                    {
                        get
                        {
                            return true;
                        }
                    }
                    public override Type PropertyType
                    {
                        get
                        {
                            return _owner._toolStrip.GetType();
                        }
                    }

                    public override bool CanResetValue(object component)
                    {
                        // Resettable, and serialized, only when the strip's item list differs from
                        // the snapshot.
                        return !_owner._toolStripState.IsEqual();
                    }
                    public override object GetValue(object component)
                    {
                        return _owner._toolStrip;
                    }
                    public override void SetValue(object component, object value)
                    {
                    }
                    public override void ResetValue(object component)
                    {
                        _owner._toolStripState.Reset(_owner.DesignerHost);
                    }
                    public override bool ShouldSerializeValue(object component)
                    {
                        return !_owner._toolStripState.IsEqual();
                    }
                }
                /// <summary>
                /// Read-only grid entry for one item, named after the toolbar property that exposes
                /// it, such as "Open" or "ZoomFactor". Its value is the item itself, and reset
                /// restores the item's tracked properties through its state.
                /// </summary>
                private class ToolStripItemProperty : PropertyDescriptor
                {
                    private ToolStripItemInfo _toolStripItemInfo;
                    private PreviewToolBar _owner;
                    public ToolStripItemProperty(PreviewToolBar owner, ToolStripItemInfo toolStripItemInfo)
                        : base(toolStripItemInfo.PropertyName, new Attribute[] { new BrowsableAttribute(true), new TypeConverterAttribute(typeof(ToolStripItemPropTypeConverter)) })
                    {
                        _owner = owner;
                        _toolStripItemInfo = toolStripItemInfo;
                    }
                    public override Type ComponentType
                    {
                        get
                        {
                            return _owner.GetType();
                        }
                    }

                    public override bool DesignTimeOnly
                    {
                        get
                        {
                            return true;
                        }
                    }

                    public override bool IsReadOnly
                    {
                        get
                        {
                            return true;
                        }
                    }
                    public override Type PropertyType
                    {
                        get
                        {
                            return _toolStripItemInfo.Item.GetType();
                        }
                    }

                    public override bool CanResetValue(object component)
                    {
                        // CanResetValue and ShouldSerializeValue both use the item state's
                        // IsEqual, so an item whose action is turned off is also reported as
                        // changed.
                        return !_toolStripItemInfo.State.IsEqual();
                    }
                    public override object GetValue(object component)
                    {
                        return _toolStripItemInfo.Item;
                    }
                    public override void SetValue(object component, object value)
                    {
                    }
                    public override void ResetValue(object component)
                    {
                        _toolStripItemInfo.State.Reset(_owner.DesignerHost);
                    }
                    public override bool ShouldSerializeValue(object component)
                    {
                        return !_toolStripItemInfo.State.IsEqual();
                    }
                }
            }
            #endregion
        }
    }
}
