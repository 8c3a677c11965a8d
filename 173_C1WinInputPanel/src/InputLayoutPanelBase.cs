using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.InputPanel.Localization;
using C1.Win.InputPanel.Descriptors;


namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents a basic element in the <see cref="GaldaZoPanel"/> control that contains a
    /// child <see cref="InputComponentCollection"/>.
    /// </summary>
    public abstract class InputLayoutPanelBase : InputComponent
    {
        /// <summary>
        /// Each derived panel implements this to rebuild its own child elements.
        /// </summary>
        internal abstract void UpdateElements();

        public InputLayoutPanelBase()
        {
        }

        /// <summary>
        /// Collection of child input components on this layout panel.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputLayoutPanelBase.Items", "Collection of input components on this layout panel.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public InputComponentCollection Items { get; private set; }

        /// <summary>
        /// An empty Items collection is not written by the designer serializer.
        /// </summary>
        protected bool ShouldSerializeItems()
        {
            return this.Items.Count > 0;
        }

        internal override InputComponentCollection GetComponents()
        {
            return this.Items;
        }

        /// <summary>
        /// Element types the designer offers as children of a layout panel. Nested layout panels
        /// are not in the list.
        /// </summary>
        internal override NewItemType[] GetEditorNewTypes()
        {
            return new NewItemType[]{
				NewItemType.InputButton,
				NewItemType.InputCheckBox,
				NewItemType.InputComboBox,
				NewItemType.InputDataNavigator,
				NewItemType.InputDatePicker,
				NewItemType.InputImage,
				NewItemType.InputLabel,
                NewItemType.InputHtmlLabel,
				NewItemType.InputMaskedTextBox,
                NewItemType.InputMenu,
				NewItemType.InputNumericBox,
				NewItemType.InputProgressBar,
				NewItemType.InputRadioButton,
                NewItemType.InputSplitButton,
				NewItemType.InputTextBox,
				NewItemType.InputTimePicker,
				NewItemType.InputTrackBar,
				NewItemType.InputControlHost
			};
        }

        /// <summary>
        /// Index 0 selects InputButton, the first entry of GetEditorNewTypes, as the designer's
        /// default new child type.
        /// </summary>
        internal override int GetDefaultNewTypeIndex()
        {
            return 0;
        }

        internal override void CreateCollection()
        {
            this.Items = new InputComponentCollection(this);
        }

        internal override void ClearCollection()
        {
            this.Items.Clear(true);
        }

        /// <summary>
        /// Children are cleared first, depth first, so nested collections raise their own change
        /// notifications. This panel's Items change is bracketed by Changing and Changed so the
        /// designer can record and undo it.
        /// </summary>
        internal override void ClearCollectionOnDesignSurface(IComponentChangeService changeService)
        {
            foreach (InputComponent item in this.Items)
            {
                item.ClearCollectionOnDesignSurface(changeService);
            }
            var prop = TypeDescriptor.GetProperties(this).Find("Items", false);
            changeService.OnComponentChanging(this, prop);
            this.Items.Clear(true);
            changeService.OnComponentChanged(this, prop, null, null);
        }

        protected override int DefaultHeight
        {
            get
            {
                return 200;
            }
        }

        /// <summary>
        /// A layout panel holds no data of its own, so it neither attaches binding events nor
        /// writes back to a data source. The data-bound overrides below ignore assignments for the
        /// same reason.
        /// </summary>
        internal override bool ShouldAttachBindingEvents
        {
            get
            {
                return false;
            }
        }

        internal override bool ShouldUpdateDataSource
        {
            get
            {
                return false;
            }
        }

        internal override bool SupportDoubleClick
        {
            get
            {
                return false;
            }
        }

        internal override bool SupportMouseEvents
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Existing children are removed first so loading into a used panel does not append to old
        /// content.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            this.Items.Clear(true);
            this.LoadCommonProperties(node, ExcludedProperties.Data);
            foreach (XmlNode child in node.ChildNodes)
            {
                // Every element child except "definitions" becomes a child component; text,
                // comment and whitespace nodes are skipped.
                if (child.NodeType == XmlNodeType.Element && child.Name != "definitions")
                {
                    // The item is added to Items before it loads its own properties, so it already
                    // has its parent when Load runs.
                    InputComponent item = InputComponent.Create(child, this.InputPanel);
                    this.Items.Add(item);
                    item.Load(child);
                }
            }
        }

        /// <summary>
        /// No start element is written here; each derived panel is expected to open and close its
        /// own XML element around this call, as InputImage and InputLabel do.
        /// </summary>
        internal override void Save(XmlWriter writer)
        {
            // Data is excluded on both Load and Save because the data-bound properties are
            // disabled for layout panels.
            this.SaveCommonProperties(writer, ExcludedProperties.Data);
            foreach (InputComponent item in this.Items)
            {
                item.Save(writer);
            }
        }

        // Design-time properties.
        #region Design-time properties

        /// <summary>
        /// Indicates the current text for this element.
        /// </summary>
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string Text
        {
            // The design-time and compatibility overrides from here on have empty setters, so a
            // layout panel keeps its base values whatever code or old layouts assign.
            get { return base.Text; }
            set { }
        }

        /// <summary>
        /// Indicates the font used to display the text of this element.
        /// </summary>
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Font Font
        {
            get { return base.Font; }
            set { }
        }

        /// <summary>
        /// Gets or sets a value specifying whether this element should consider its font descender when calculating the space allocated for its text.
        /// </summary>
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool FontPadding
        {
            get { return base.FontPadding; }
            set { }
        }

        /// <summary>
        /// Indicates the foreground color of the element.
        /// </summary>
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { }
        }

        #endregion Design-time properties

        #region Data-bound properties

        /// <summary>
        /// Indicates the control's currently bound value, or, if there are no bindings, it is (DBNull).Value.
        /// </summary>
        [Bindable(BindableSupport.No, BindingDirection.OneWay)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Object BoundValue
        {
            get { return base.BoundValue; }
            set { }
        }

        /// <summary>
        /// Indicates the data source used by the data-bound element.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override Object DataSource
        {
            get { return base.DataSource; }
            set { }
        }

        /// <summary>
        /// Indicates the data member or data field used by the data-bound element.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string DataField
        {
            get { return base.DataField; }
            set { }
        }

        #endregion Data-bound properties

        #region Design-time properties for compatibility

        /// <summary>
        /// Indicates whether this element is disabled when the column bound element does not receive data from the data source element.
        /// </summary>
        /// <remarks>
        /// The <see cref="DisableOnNoData"/> property controls whether this element is enabled when the value of the
        /// <see cref="DataSource"/> property is a <b>CurrencyManager</b> instance that has zero rows. More specifically,
        /// <see cref="DisableOnNoData"/> controls whether the value is <b>true</b> (data-bound element is enabled)
        /// or <b>false</b> (data-bound element is disabled) for the element's CurrencyManager.HasData property.
        /// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool DisableOnNoData
        {
            get { return base.DisableOnNoData; }
            set { }
        }

        /// <summary>
        /// Indicates whether this element is enabled.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool Enabled {
            get { return base.Enabled; }
            set { }
        }

        /// <summary>
        /// Indicates the currently assigned error text for this <see cref="InputComponent"/>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string ErrorText
        {
            get { return base.ErrorText; }
            set { }
        }

        /// <summary>
        /// Indicates whether an element in the GaldaZoPanel control  can loose input focus to another element using arrow keys.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool TabStop {
            get { return base.TabStop; }
            set { }
        }

        /// <summary>
        /// Indicates the text displayed by the ToolTip control that is assigned to the element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string ToolTipText {
            get { return base.ToolTipText; }
            set { }
        }

        /// <summary>
        /// Returns the collection of all the data-bindings for this element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override ControlBindingsCollection DataBindings
        {
            get { return base.DataBindings; }
        }

        /// <summary>
        /// Indicates the horizontal alignment of the element in relation to the parent element. 
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override InputContentAlignment HorizontalAlign
        {
            get { return base.HorizontalAlign; }
            set { }
        }

        /// <summary>
        /// Indicates the vertical alignment of the element in relation to the parent element.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override InputContentAlignment VerticalAlign
        {
            get { return base.VerticalAlign; }
            set { }
        }

        /// <summary>
        /// Indicates the vertical size of the element as a percent of the parent element's size.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override int ElementHeight
        {
            get { return base.ElementHeight; }
            set { }
        }

        /// <summary>
        /// Indicates the horizontal size of the element as a percent of the parent element's size.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override int ElementWidth
        {
            get { return base.ElementWidth; }
            set { }
        }

        #endregion Design-time properties for compatibility

        #region Public Events

        /// <summary>
        /// Occurs when the input component is double-clicked. 
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler DoubleClick;

        /// <summary>
        /// Fires when the current <see cref="BoundValue"/> changes.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler BoundValueChanged;

        /// <summary>
        /// Fires when the changed data is about to save to the data source.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ChangeCommitted;

        /// <summary>
        /// Fires when the changed data has been discarded.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ChangeCanceled;

        #endregion Public Events
    }
}
