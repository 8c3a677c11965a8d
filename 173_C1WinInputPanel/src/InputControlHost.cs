using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using C1.Win.InputPanel.Localization;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// InputControlHost is a type of InputComponent that allows you to place any Windows forms controls derived from <see cref="System.Windows.Forms.Control"/>
    /// into the input panel.
    /// </summary>
    /// <remarks>
    /// <para>You may define the control to be hosted either at design time or at run time.</para>
    /// <para>At design time you may instruct the GaldaZoPanel designer to create an instance of InputControlHost and optionally to set its underlying
    /// <see cref="InputControlHost.Control"/> property to an instance of some control, selected from the available list of user controls
    /// (the list includes all user controls available in the current solution).</para>
    /// <para>If you choose to create a new instance of InputControlHost at design time and assign an existing control instance to it,
    /// the designer will serialize it into InitializeComponents() method as follows:
    /// </para>
    /// <code>
    /// var controlHost1 = new C1.Win.InputPanel.InputControlHost(myCustomControl1);
    /// </code>
    /// <para>
    /// and further add it to the <see cref="GaldaZoPanel.Items"/> collection of the GaldaZoPanel control.
    /// </para>
    /// <para>
    /// In this case, if you later delete the InputControlHost component from input panel, this underlying control will remain
    /// referenced by the variable <c>controlHost1</c> and will not be disposed, unless you is not removed from the input panel and disposed explicitly.
    /// </para>
    /// </remarks>
    public class InputControlHost : InputComponent, IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputControlHost"/> class.
        /// </summary>
        public InputControlHost() : this(new Control()) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InputControlHost"/> class.
        /// </summary>
        /// <param name="control">An instance of Windows Forms control to be hosted inside input panel.</param>
        /// <exception cref="ArgumentNullException"><paramref name="control"/> is null.</exception>
        /// <remarks>
        /// <para>Please, note that you may assign the hosted control dynamically later, by setting <see cref="InputControlHost.Control"/> property
        /// to the instance of the new control.</para>
        /// </remarks>
        public InputControlHost(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control");
            // The control must be stored on the element before the event hookup, because the
            // handlers read it through XInputControlHost.
            XInputControlHost.Control = control;
            
            // Subscription goes through a virtual method, so a subclass override runs before that
            // subclass's own constructor body.
            RaiseOnSubscribeControlEvents(control);
            // TabStop is switched off on the hosted control. This appears to leave keyboard tab
            // order to the panel rather than to the hosted control.
            control.TabStop = false;
        }

        // Creates a new element instance.
        internal override void CreateElement()
        {
            XInputElement = new XInputControlHost(this);
        }

        #region Serialization methods.
        /// <summary>
        /// This public virtual property can be used by descendants to return specific XML node name used to properly deserialize an object.
        /// </summary>
        /// <remarks>
        /// For example, the C1.Win.InputPanel.InputControlHost return an empty string from this property, while three its descendants override
        /// this property to specify their own node names ("C1.Win.GaldaZoPanel.C1Calculator", "C1.Win.GaldaZoPanel.C1ListSelector", "C1.Win.GaldaZoPanel.C1NumericEdit").
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public virtual string ControlHostNodeName
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// This protected virtual method may be overridden by descendants in order to load custom properties from passed XML node.
        /// </summary>
        /// <param name="node">The XML node in which properties should be loaded from.</param>
        protected virtual void LoadControlHostProperties(XmlNode node)
        {
            // Data and Reset settings are skipped on load because data binding is not supported on
            // this item.
            LoadCommonProperties(node, ExcludedProperties.Data | ExcludedProperties.Reset);
        }

        /// <summary>
        /// This protected virtual method may be overridden by descendants in order to save custom properties into passed XML writer.
        /// </summary>
        /// <param name="writer">The XML writer in which properties will be written into.</param>
        protected virtual void SaveControlHostProperties(XmlWriter writer)
        {
            // Name is left out here because Save writes it itself, and Data is left out because
            // binding is not supported.
            SaveCommonProperties(writer, ExcludedProperties.Name | ExcludedProperties.Data);
        }
        #endregion

        #region Load/Save
        internal override void Load(XmlNode node)
        {
            LoadControlHostProperties(node);
        }

        internal override void Save(XmlWriter writer)
        {
            // An empty node name means nothing at all is written. Only subclasses that override
            // ControlHostNodeName are saved.
            var nodeName = ControlHostNodeName;
            if (!string.IsNullOrEmpty(nodeName))
            {
                writer.WriteStartElement(nodeName);
                // The name is written here rather than by SaveControlHostProperties, which leaves
                // Name out, so it appears once at the start of the element.
                C1.Framework.XmlUtil.Write(writer, "name", Name, string.Empty);
                SaveControlHostProperties(writer);
                writer.WriteEndElement();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// This property return an instance of hosted control.
        /// </summary>
        /// <remarks>
        /// If a control hasn't been assigned to this property, it returns null (Nothing in VB) value.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Control Control
        {
            get { return XInputControlHost.Control; }
        }

        /// <summary>
        /// This property specifies the background color of the hosted control.
        /// </summary>
        /// <remarks>
        /// By default this property is set to the 'Control' system color.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("InputControlHost.BackColor", "The background color of the hosted control.")]
        public virtual Color BackColor
        {
            get { return Control.BackColor; }
            set
            {
                Control.BackColor = value;
            }
        }

        /// <summary>Determines whether we need to serialize the BackColor property value.</summary>
        /// <returns>True if we should serialize the value into our designer.</returns>
        protected virtual bool ShouldSerializeBackColor()
        {
            GaldaZoPanel inputPanel = InputPanel;
            // The value is serialized only when it differs from what it would inherit: the panel's
            // color, or the system default when no panel is attached.
            return !BackColor.Equals(inputPanel == null ? Control.DefaultBackColor : inputPanel.BackColor);
        }

        /// <summary>Resets the BackColor property value to its default value.</summary>
        protected virtual void ResetBackColor()
        {
            Control.ResetBackColor();
        }

        /// <summary>
        /// This property specifies the background image of the hosted control.
        /// </summary>
        /// <remarks>
        /// By default this property is set to null (Nothing in VB).
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("InputControlHost.BackgroundImage", "The background image used for the hosted control.")]
        [DefaultValue(null)]
        [Localizable(true)]
        public virtual Image BackgroundImage
        {
            get { return Control.BackgroundImage; }
            set
            {
                Control.BackgroundImage = value;
            }
        }

        /// <summary>
        /// This property specifies the background image layout of the hosted control.
        /// </summary>
        /// <remarks>
        /// By default this property is set to ImageLayout.Tile.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("InputControlHost.BackgroundImageLayout", "The background image layout used for the hosted control.")]
        [DefaultValue(ImageLayout.Tile)]
        [Localizable(true)]
        public virtual ImageLayout BackgroundImageLayout
        {
            get { return Control.BackgroundImageLayout; }
            set
            {
                Control.BackgroundImageLayout = value;
            }
        }

        /// <summary>
        /// This property specifies the foreground color (used to draw the text) of the hosted control.
        /// </summary>
        /// <remarks>
        /// By default this property is set to the 'ControlText' system color.
        /// </remarks>
        [C1Category("Appearance")]
        [C1Description("InputControlHost.ForeColor", "The foreground color of the hosted control, which is used to display text.")]
        public virtual Color ForeColor
        {
            get { return Control.ForeColor; }
            set
            {
                Control.ForeColor = value;
            }
        }

        /// <summary>Determines whether we need to serialize the ForeColor property value.</summary>
        /// <returns>True if we should serialize the value into our designer.</returns>
        protected virtual bool ShouldSerializeForeColor()
        {
            GaldaZoPanel inputPanel = InputPanel;
            // As with BackColor, the inherited value is the panel's ForeColor, or the system
            // default when no panel is attached.
            return !ForeColor.Equals(inputPanel == null ? Control.DefaultForeColor : inputPanel.ForeColor);
        }

        /// <summary>Resets the ForeColor property value to its default value.</summary>
        protected virtual void ResetForeColor()
        {
            Control.ResetForeColor();
        }


        /// <summary>
        /// This property indicates whether the hosted control can accept data that the user drags onto it.
        /// </summary>
        /// <remarks>
        /// By default this property is set to false.
        /// </remarks>
        [C1Category("Behavior")]
        [C1Description("InputControlHost.AllowDrop", "Indicates whether the hosted control can accept data that the user drags onto it.")]
        [DefaultValue(false)]
        public virtual bool AllowDrop
        {
            get { return Control.AllowDrop; }
            set
            {
                Control.AllowDrop = value;
            }
        }

        /// <summary>
        /// This property indicates whether the hosted control raises validation events.
        /// </summary>
        /// <remarks>
        /// If you set the CausesValidation property to true, then hosted controls raise validation
        /// events.  If you set the property to false, all hosted controls are
        /// exempted from validation, but the controls still receive the events as
        /// part of the shared event-driven model.
        /// The default value is true.
        /// </remarks>
        [C1Category("Focus")]
        [C1Description("InputControlHost.CausesValidation", "Indicates whether the hosted control raises validation events.")]
        [DefaultValue(true)]
        public bool CausesValidation
        {
            get { return Control.CausesValidation; }
            set
            {
                Control.CausesValidation = value;
            }
        }

        /// <summary>
        /// This property indicates whether the hosted control is able to receive the focus.
        /// </summary>
        /// <remarks>
        /// A control must be visible and enabled to receive the focus.  You cannot give the hosted control
        /// the focus using the Focus method if the CanFocus property returns false.  The CanFocus property
        /// is read-only.  Use the Visible, TabStop, and Enabled properties to specify the
        /// state of these properties.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanFocus
        {
            get { return Control.CanFocus; }
        }


        /// <summary>
        /// This property indicates whether the hosted control can be selected.
        /// </summary>
        /// <remarks>
        /// A control must be visible and enabled to be selected.
        /// This property is intended for use by default IComponentEditor or ComponentDesigner implementations.
        /// It also may be useful when making controls ownerdrawn (such as a ListBox).
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanSelect
        {
            get { return Control.CanSelect; }
        }

        /// <summary>
        /// This property determines whether the input control has the input focus.
        /// </summary>
        /// <remarks>
        /// This property indicates whether the input focus currently resides on the hosted control or
        /// on one of its children.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public override bool Focused
        {
            get { return Control.Focused; }
        }

        /// <summary>
        /// This property specifies the font assigned to the hosted control.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputControlHost.Font", "The font used to display text in the hosted control.")]
        [Localizable(true)]
        public virtual Font Font
        {
            get { return Control.Font; }
            set
            {
                Control.Font = value;
            }
        }

        /// <summary>Determines whether we need to serialize the Font property value.</summary>
        /// <returns>True if we should serialize the value into our designer.</returns>
        protected virtual bool ShouldSerializeFont()
        {
            GaldaZoPanel inputPanel = InputPanel;
            // The font is serialized only when it differs from the panel font, or from
            // Control.DefaultFont when no panel is attached.
            return !Font.Equals(inputPanel == null ? Control.DefaultFont : inputPanel.Font);
        }

        /// <summary>Resets the Font property value to its default value.</summary>
        protected virtual void ResetFont()
        {
            Control.ResetFont();
        }

        /// <summary>
        /// This property indicates whether the hosted control should draw right-to-left for RTL languages.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputControlHost.RightToLeft", "Indicates whether the hosted control should draw right-to-left for RTL languages.")]
        [Localizable(true)]
        public virtual RightToLeft RightToLeft
        {
            get { return Control.RightToLeft; }
            set
            {
                Control.RightToLeft = value;
            }
        }

        /// <summary>Determines whether we need to serialize the RightToLeft property value.</summary>
        /// <returns>True if we should serialize the value into our designer.</returns>
        protected virtual bool ShouldSerializeRightToLeft()
        {
            GaldaZoPanel inputPanel = InputPanel;
            // RightToLeft.No is the inherited value when no panel is attached.
            return !RightToLeft.Equals(inputPanel == null ? RightToLeft.No : inputPanel.RightToLeft);
        }

        /// <summary>Resets the RightToLeft property value to its default value.</summary>
        protected virtual void ResetRightToLeft()
        {
            Control.ResetRightToLeft();
        }

        /// <summary>The text associated with this control.</summary>
        public override string Text
        {
            get { return Control.Text; }
            set { Control.Text = value; }
        }

        /// <summary>
        /// This property indicates whether the C1IputPanel should scroll the hosted control when it gets the focus.
        /// </summary>
        /// <remarks>
        /// <seealso cref="InputComponent.BringIntoView"/>
        /// </remarks>
        [C1Category("Focus")]
        [C1Description("InputControlHost.SupportScrollAfterFocus", "Indicates whether the C1IputPanel should scroll the hosted control when it gets the focus.")]
        [DefaultValue(true)]
        public bool SupportScrollAfterFocus
        {
            get { return XInputControlHost.SupportScrollAfterFocus; }
            set
            {
                XInputControlHost.SupportScrollAfterFocus = value;
            }
        }

#pragma warning disable 1591
        /// <summary>This property is not supported inside the InputControlHost component.</summary>
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override object BoundValue
        {
            get { return base.BoundValue; }
            // The setter is empty on purpose, so binding values never reach the hosted control.
            set { }
        }

        /// <summary>This property is not supported inside the InputControlHost component.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set { }
        }

        /// <summary>This property is not supported inside the InputControlHost component.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override string DataField
        {
            get
            {
                return base.DataField;
            }
            set { }
        }

        /// <summary>This property is not supported inside the InputControlHost component.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool DisableOnNoData
        {
            get { return base.DisableOnNoData; }
            set { }
        }

        /// <summary>This property is reserved for the internal use.</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public override bool FontPadding
        {
            get { return base.FontPadding; }
            set { }
        }
#pragma warning restore 1591
        #endregion

        #region Events
        /// <summary>
        /// Fires when the hosted control is resized.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("InputControlHost.Resize", "Fires when the hosted control is resized.")]
        public event EventHandler Resize;

        /// <summary>
        /// This protected virtual method fires <see cref="InputControlHost.Resize"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnResize(EventArgs e)
        {
            if (Resize != null)
                Resize(this, e);
        }


        /// <summary>
        /// Fires when the value of the <see cref="InputControlHost.BackColor"/> property changes.
        /// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputControlHost.BackColorChanged", "Fires when the value of the BackColor property changes.")]
        // ReSharper disable once EventNeverSubscribedTo.Global
        public event EventHandler BackColorChanged;

        /// <summary>
        /// Raises <see cref="InputControlHost.BackColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnBackColorChanged(EventArgs e)
        {
            if (BackColorChanged != null)
                BackColorChanged(this, e);
        }


        /// <summary>
        /// Fires when the value of the <see cref="InputControlHost.ForeColor"/> property changes.
        /// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputControlHost.ForeColorChanged", "Fires when the value of the ForeColor property changes.")]
        // ReSharper disable once EventNeverSubscribedTo.Global
        public event EventHandler ForeColorChanged;

        /// <summary>
        /// Raises <see cref="InputControlHost.ForeColorChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnForeColorChanged(EventArgs e)
        {
            if (ForeColorChanged != null)
                ForeColorChanged(this, e);
        }


        /// <summary>
        /// Fires when the value of the <see cref="InputControlHost.RightToLeft"/> property changes.
        /// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputControlHost.RightToLeftChanged", "Fires when the value of the RightToLeft property changes.")]
        public event EventHandler RightToLeftChanged;

        /// <summary>
        /// Raises <see cref="InputControlHost.RightToLeftChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnRightToLeftChanged(EventArgs e)
        {
            if (RightToLeftChanged != null)
                RightToLeftChanged(this, e);
        }

        /// <summary>
        /// Fires when the hosted control is entered.
        /// </summary>
        /// <remarks>
        /// This event occur when the hosted control receives the input focus.
        /// </remarks>
        [C1Category("Focus")]
        [C1Description("InputControlHost.Enter", "Fires when the hosted control is entered.")]
        public event EventHandler Enter;

        /// <summary>
        /// Raises <see cref="InputControlHost.Enter"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnEnter(EventArgs e)
        {
            if (Enter != null)
                Enter(this, e);
        }

        /// <summary>
        /// Fires when the input focus leaves the hosted control.
        /// </summary>
        /// <remarks>
        /// This event occur when the hosted control loses the input focus.
        /// </remarks>
        [C1Category("Focus")]
        [C1Description("InputControlHost.Leave", "Fires when the input focus leaves the hosted control.")]
        public event EventHandler Leave;

        /// <summary>
        /// Raises <see cref="InputControlHost.Leave"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnLeave(EventArgs e)
        {
            if (Leave != null)
                Leave(this, e);
        }


        /// <summary>
        /// Fires when the mouse pointer hovers over the hosted control.
        /// </summary>
        [C1Category("Mouse")]
        [C1Description("InputControlHost.MouseHover", "Fires when the mouse pointer hovers over the hosted control.")]
        public event EventHandler MouseHover;

        /// <summary>
        /// Raises <see cref="InputControlHost.MouseHover"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnMouseHover(EventArgs e)
        {
            if (MouseHover != null)
                MouseHover(this, e);
        }


        /// <summary>
        /// Fires when the hosted control is redrawn/repainted.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("InputControlHost.Paint", "Fires when the hosted control is redrawn.")]
        public event PaintEventHandler Paint;

        /// <summary>
        /// Raises the <see cref="InputControlHost.Paint"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PaintEventArgs" /> that contains the event data.</param>
        protected virtual void OnPaint(PaintEventArgs e)
        {
            if (Paint != null)
                Paint(this, e);
        }

        /// <summary>
        /// Fires when the value of the hosted control's Visible property changes.
        /// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputControlHost.VisibleChanged", "Fires when the value of the Visible property changes.")]
        // ReSharper disable once EventNeverSubscribedTo.Global
        public event EventHandler VisibleChanged;

        /// <summary>
        /// Raises <see cref="InputControlHost.VisibleChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnVisibleChanged(EventArgs e)
        {
            if (VisibleChanged != null)
                VisibleChanged(this, e);
        }

        /// <summary>
        /// Fires when the value of the hosted control's Enabled property changes.
        /// </summary>
        [C1Category("PropertyChanged", "Property Changed")]
        [C1Description("InputControlHost.EnabledChanged", "Fires when the value of the Enabled property changes.")]
        public event EventHandler EnabledChanged;

        /// <summary>
        /// Raises <see cref="InputControlHost.EnabledChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected virtual void OnEnabledChanged(EventArgs e)
        {
            if (EnabledChanged != null)
                EnabledChanged(this, e);
        }

        /// <summary>
        /// Fires when the user drags an item and the user releases the mouse button, indicating that the item should be dropped into the hosted control.
        /// </summary>
        [C1Category("DragDrop", "Drag Drop")]
        [C1Description("InputControlHost.DragDrop", "Fires when the user drags an item and the user releases the mouse button, indicating that the item should be dropped into the hosted control.")]
        public event DragEventHandler DragDrop;

        /// <summary>
        /// Raises the <see cref="InputControlHost.DragDrop"/> event.
        /// </summary>
        /// <param name="e">A <see cref="DragEventArgs"/> that contains the event data.</param>
        protected virtual void OnDragDrop(DragEventArgs e)
        {
            if (DragDrop != null)
                DragDrop(this, e);
        }

        /// <summary>
        /// Fires when the user drags an item into the client area of the hosted control.
        /// </summary>
        [C1Category("DragDrop", "Drag Drop")]
        [C1Description("InputControlHost.DragEnter", "Fires when the user drags an item into the client area of the hosted control.")]
        public event DragEventHandler DragEnter;

        /// <summary>
        /// Raises the <see cref="InputControlHost.DragEnter"/> event.
        /// </summary>
        /// <param name="e">A <see cref="DragEventArgs"/> that contains the event data.</param>
        protected virtual void OnDragEnter(DragEventArgs e)
        {
            if (DragEnter != null)
                DragEnter(this, e);
        }

        /// <summary>
        /// Fires when the user drags an item and the mouse pointer is no longer over the client area of the hosted control.
        /// </summary>
        [C1Category("DragDrop", "Drag Drop")]
        [C1Description("InputControlHost.DragLeave", "Fires when the user drags an item and the mouse pointer is no longer over the client area of the hosted control.")]
        public event EventHandler DragLeave;

        /// <summary>
        /// Raises the <see cref="InputControlHost.DragLeave"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnDragLeave(EventArgs e)
        {
            if (DragLeave != null)
                DragLeave(this, e);
        }

        /// <summary>
        /// Fires when the user drags an item over the client area of the hosted control.
        /// </summary>
        [C1Category("DragDrop", "Drag Drop")]
        [C1Description("InputControlHost.DragOver", "Fires when the user drags an item over the client area of the hosted control.")]
        public event DragEventHandler DragOver;

        /// <summary>
        /// Raises the <see cref="InputControlHost.DragOver"/> event.
        /// </summary>
        /// <param name="e">A <see cref="DragEventArgs"/> that contains the event data.</param>
        protected virtual void OnDragOver(DragEventArgs e)
        {
            if (DragOver != null)
                DragOver(this, e);
        }

        /// <summary>
        /// Fires during a drag-and-drop operation and allows the drag source to determine whether the drag-and-drop operation should be canceled.
        /// </summary>
        [C1Category("DragDrop", "Drag Drop")]
        [C1Description("InputControlHost.QueryContinueDrag", "Fires during a drag-and-drop operation and allows the drag source to determine whether the drag-and-drop operation should be canceled.")]
        public event QueryContinueDragEventHandler QueryContinueDrag;

        /// <summary>
        /// Raises the <see cref="InputControlHost.QueryContinueDrag"/> event.
        /// </summary>
        /// <param name="e">A <see cref="QueryContinueDragEventArgs"/> that contains the event data.</param>
        protected virtual void OnQueryContinueDrag(QueryContinueDragEventArgs e)
        {
            if (QueryContinueDrag != null)
                QueryContinueDrag(this, e);
        }

        /// <summary>
        /// Fires during a drag operation.
        /// </summary>
        [C1Category("DragDrop", "Drag Drop")]
        [C1Description("InputControlHost.GiveFeedback", "Fires during a drag operation.")]
        public event GiveFeedbackEventHandler GiveFeedback;

        /// <summary>
        /// Raises the <see cref="InputControlHost.GiveFeedback"/> event.
        /// </summary>
        /// <param name="e">A <see cref="GiveFeedbackEventArgs"/> that contains the event data.</param>
        protected virtual void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            if (GiveFeedback != null)
                GiveFeedback(this, e);
        }

#pragma warning disable 693
        /// <summary>This event is not supported inside the InputControlHost component.</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler BoundValueChanged;

        /// <summary>This event is not supported inside the InputControlHost component.</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ChangeCommitted;

        /// <summary>This event is not supported inside the InputControlHost component.</summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler ChangeCanceled;
#pragma warning restore 693
        #endregion

        #region Methods
        /// <summary>
        /// This method forces the hosted control to be active or selected.
        /// </summary>
        /// <returns>true if the input controlobtains input focus; otherwise, returns false.</returns>
        /// <remarks>
        /// Using the input focus methods to set the active control is preferable over setting the input focus to the 
        /// hosted control using <see cref="Control.Focus"/> as this performs additional checks in determining if the 
        /// input control can be focused.  If some of these checks return false, the focus will not be set using this method.
        /// </remarks>
        public override bool Focus()
        {
            return Control.Focus();
        }

        /// <summary>
        /// This protected virtual method can be overridden by descendants in order to subscribe to Control events.
        /// </summary>
        /// <param name="control">Control instance to subscribe.</param>
        protected virtual void OnSubscribeControlEvents(Control control)
        {
            control.Click += HandleClick;
            control.BackColorChanged += HandleBackColorChanged;
            control.DoubleClick += HandleDoubleClick;
            control.DragDrop += HandleDragDrop;
            control.DragEnter += HandleDragEnter;
            control.DragLeave += HandleDragLeave;
            control.DragOver += HandleDragOver;
            control.Enter += HandleEnter;
            control.EnabledChanged += HandleEnabledChanged;
            control.ForeColorChanged += HandleForeColorChanged;
            control.GiveFeedback += HandleGiveFeedback;
            control.GotFocus += HandleGotFocus;
            control.Leave += HandleLeave;
            control.LostFocus += HandleLostFocus;
            control.KeyDown += HandleKeyDown;
            control.KeyPress += HandleKeyPress;
            control.KeyUp += HandleKeyUp;
            control.MouseDown += HandleMouseDown;
            control.MouseEnter += HandleMouseEnter;
            control.MouseHover += HandleMouseHover;
            control.MouseLeave += HandleMouseLeave;
            control.MouseMove += HandleMouseMove;
            control.MouseUp += HandleMouseUp;
            control.Paint += HandlePaint;
            control.QueryContinueDrag += HandleQueryContinueDrag;
            control.Resize += HandleResize;
            control.RightToLeftChanged += HandleRightToLeftChanged;
            control.TextChanged += HandleTextChanged;
            control.VisibleChanged += HandleVisibleChanged;
            control.Validating += HandleValidating;
            control.Validated += HandleValidated;
        }

        /// <summary>
        /// This protected virtual method can be overridden by descendants in order to unsubscribe from Control events.
        /// </summary>
        /// <param name="control">Control instance to unsubscribe.</param>
        protected virtual void OnUnsubscribeControlEvents(Control control)
        {
            // This list has to match the subscribe list exactly, or the control keeps references
            // to this host after it is unsubscribed.
            control.Click -= HandleClick;
            control.BackColorChanged -= HandleBackColorChanged;
            control.DoubleClick -= HandleDoubleClick;
            control.DragDrop -= HandleDragDrop;
            control.DragEnter -= HandleDragEnter;
            control.DragLeave -= HandleDragLeave;
            control.DragOver -= HandleDragOver;
            control.Enter -= HandleEnter;
            control.EnabledChanged -= HandleEnabledChanged;
            control.ForeColorChanged -= HandleForeColorChanged;
            control.GiveFeedback -= HandleGiveFeedback;
            control.GotFocus -= HandleGotFocus;
            control.Leave -= HandleLeave;
            control.LostFocus -= HandleLostFocus;
            control.KeyDown -= HandleKeyDown;
            control.KeyPress -= HandleKeyPress;
            control.KeyUp -= HandleKeyUp;
            control.MouseDown -= HandleMouseDown;
            control.MouseEnter -= HandleMouseEnter;
            control.MouseHover -= HandleMouseHover;
            control.MouseLeave -= HandleMouseLeave;
            control.MouseMove -= HandleMouseMove;
            control.MouseUp -= HandleMouseUp;
            control.Paint -= HandlePaint;
            control.QueryContinueDrag -= HandleQueryContinueDrag;
            control.Resize -= HandleResize;
            control.RightToLeftChanged -= HandleRightToLeftChanged;
            control.TextChanged -= HandleTextChanged;
            control.VisibleChanged -= HandleVisibleChanged;
            control.Validating -= HandleValidating;
            control.Validated -= HandleValidated;
        }

        #region Hosted control event handling

        private void HandleClick(object sender, EventArgs e)
        {
            // false tells RaiseClick the event comes from the hosted control, not from the panel
            // element.
            RaiseClick(false);
        }

        private void HandleBackColorChanged(object sender, EventArgs e)
        {
            // Forwarded events are dropped once this item is disposed, since the control can
            // outlive the host and still raise events.
            if (!IsDisposed)
                OnBackColorChanged(e);
        }

        private void HandleDoubleClick(object sender, EventArgs e)
        {
            RaiseDoubleClick(false);
        }

        private void HandleDragDrop(object sender, DragEventArgs e)
        {
            if (!IsDisposed)
                OnDragDrop(e);
        }

        private void HandleDragEnter(object sender, DragEventArgs e)
        {
            if (!IsDisposed)
                OnDragEnter(e);
        }

        private void HandleDragLeave(object sender, EventArgs e)
        {
            if (!IsDisposed)
                OnDragLeave(e);
        }

        private void HandleDragOver(object sender, DragEventArgs e)
        {
            if (!IsDisposed)
                OnDragOver(e);
        }

        private void HandleEnter(object sender, EventArgs e)
        {
            if (!IsDisposed)
                OnEnter(e);
        }

        private void HandleEnabledChanged(object sender, EventArgs e)
        {
            if (!IsDisposed)
                OnEnabledChanged(e);
        }

        private void HandleForeColorChanged(object sender, EventArgs e)
        {
            if (!IsDisposed)
                OnForeColorChanged(e);
        }

        private void HandleGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (!IsDisposed)
                OnGiveFeedback(e);
        }

        private void HandleGotFocus(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                XInputControlHost xHost = XInputControlHost;
                // Focusing the element below can move focus back to the hosted control and raise
                // GotFocus again. This flag stops that re-entry and also keeps the validation
                // events from being forwarded during the round trip.
                if (xHost.InGotFocus)
                    return;

                GaldaZoPanel inputPanel = InputPanel;
                // If another element failed validation, focus is sent back to it, so the user
                // cannot leave an invalid field by clicking into this control. The same element is
                // left out, so a control can still regain its own focus.
                if (inputPanel != null && inputPanel.NotValidatedElement != null &&
#pragma warning disable 612
                    inputPanel.NotValidatedElement != XInputElement)
#pragma warning restore 612
                {
                    // The panel is focused first with its element focus handling switched off, so
                    // that step does not start focus logic of its own. The old setting is restored
                    // before the invalid element is focused.
                    bool prevHandleElementFocus = inputPanel.HandleElementFocus;
                    inputPanel.HandleElementFocus = false;
                    inputPanel.Focus();
                    inputPanel.HandleElementFocus = prevHandleElementFocus;
                    inputPanel.NotValidatedElement.Focus();

                    return;
                }

                // The panel element is synced only when it does not hold focus yet, which keeps
                // the panel's focus state in step with the real control. The flag is set around
                // the call so the nested GotFocus returns early.
                if (!xHost.ContainsFocus)
                {
                    xHost.InGotFocus = true;
                    xHost.Focus();
                    xHost.InGotFocus = false;
                }
                RaiseGotFocus();
            }
        }

        private void HandleLeave(object sender, EventArgs e)
        {
            if (!IsDisposed)
                OnLeave(e);
        }

        private void HandleLostFocus(object sender, EventArgs e)
        {
            RaiseLostFocus();
        }

        private void HandleKeyDown(object sender, KeyEventArgs e)
        {
            RaiseKeyDown(e);
        }

        private void HandleKeyPress(object sender, KeyPressEventArgs e)
        {
            RaiseKeyPress(e);
        }

        private void HandleKeyUp(object sender, KeyEventArgs e)
        {
            RaiseKeyUp(e);
        }

        private void HandleMouseDown(object sender, MouseEventArgs e)
        {
            RaiseMouseDown(e);
        }

        private void HandleMouseEnter(object sender, EventArgs e)
        {
            RaiseMouseEnter(e);
        }

        private void HandleMouseHover(object sender, EventArgs e)
        {
            if (!IsDisposed)
                OnMouseHover(e);
        }

        private void HandleMouseLeave(object sender, EventArgs e)
        {
            RaiseMouseLeave(e);
        }

        private void HandleMouseMove(object sender, MouseEventArgs e)
        {
            RaiseMouseMove(e);
        }

        private void HandleMouseUp(object sender, MouseEventArgs e)
        {
            RaiseMouseUp(e);
        }

        private void HandlePaint(object sender, PaintEventArgs e)
        {
            if (!IsDisposed)
                OnPaint(e);
        }

        private void HandleQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            if (!IsDisposed)
                OnQueryContinueDrag(e);
        }

        private void HandleResize(object sender, EventArgs e)
        {
            if (!IsDisposed)
                OnResize(e);
        }

        private void HandleRightToLeftChanged(object sender, EventArgs e)
        {
            if (!IsDisposed)
                OnRightToLeftChanged(e);
        }

        private void HandleTextChanged(object sender, EventArgs e)
        {
            RaiseTextChanged();
        }


        private void HandleVisibleChanged(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                // The hosted control's Visible also turns false when a parent hides, so the event
                // is forwarded only once the element's own visibility agrees with the control's.
                // CheckVisibleChanged then drops repeats of a state already reported.
                if (XInputControlHost.IsVisible == Control.Visible)
                {
                    if (XInputControlHost.CheckVisibleChanged())
                        OnVisibleChanged(e);
                }
            }
        }


        private void HandleValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The element is marked valid before the handlers run and reset to false only when a
            // handler cancels. Nothing is raised while InGotFocus is set, so a programmatic focus
            // change leaves the element marked valid.
            XInputControlHost.Validated = true;

            if (!IsDisposed && !XInputControlHost.InGotFocus)
            {
                RaiseValidating(e);
                if (e.Cancel)
                    XInputControlHost.Validated = false;
            }
        }

        private void HandleValidated(object sender, EventArgs e)
        {
            // Validated is held back in the same InGotFocus window as Validating, so the two
            // events stay paired.
            if (!IsDisposed && !XInputControlHost.InGotFocus)
                RaiseValidated(e);
        }
        #endregion

        #endregion

        // Gets the current value of the NewItemType property.
        internal override NewItemType GetItemType()
        {
            return NewItemType.InputControlHost;
        }

        // This property returns the default element height for current state.
        protected override int DefaultElementHeight
        {
            get
            {
                XInputControlHost xCon = XInputControlHost;
                if (xCon == null || xCon.ContentElement == null)
                    return -1;
                
                // The content element is assumed to always be an InputControlHostElement. Its size
                // is in zoomed pixels and is turned back into unzoomed units for layout.
                var height = ((XInputControlHost.InputControlHostElement)xCon.ContentElement).DefaultHeight;
                GaldaZoPanel inputPanel = InputPanel;
                // Zero and negative heights are passed through unchanged, so a -1 "no default"
                // value is never unzoomed. -1 is also returned when no content element exists.
                if (inputPanel != null && height > 0)
                    height = inputPanel.Unzoom(height);
                return height;
            }
        }

        // This property returns the default element width for current state.
        protected override int DefaultElementWidth
        {
            get
            {
                XInputControlHost xCon = XInputControlHost;
                if (xCon == null || xCon.ContentElement == null)
                    return -1;

                var width = ((XInputControlHost.InputControlHostElement)xCon.ContentElement).DefaultWidth;
                GaldaZoPanel inputPanel = InputPanel;
                // The same rules as the height apply: only positive widths are unzoomed, and -1
                // means there is no default.
                if (inputPanel != null && width > 0)
                    width = inputPanel.Unzoom(width);
                return width;
            }
        }

        internal override Control ContainedControl
        {
            get
            {
                return Control;
            }
        }

        // Indicates that the Double Click event has not been raised.
        internal override bool SupportDoubleClick
        {
            // Double-click and mouse events come from the hosted control's handlers instead of the
            // panel, which prevents them from being raised twice.
            get { return false; }
        }

        // Indicates that the Mouse events have not been raised.
        internal override bool SupportMouseEvents
        {
            get { return false; }
        }

        // Binding is not performed.
        internal override bool ShouldAttachBindingEvents
        {
            // No binding events are attached because the hosted control manages its own data.
            get
            {
                return false;
            }
        }

        // Updates the ReadOnly property of control.
        internal override void UpdateReadOnly()
        {
            Control control = Control;
            if (control != null)
            {
                try
                {
                    // ReadOnly is looked up by reflection because Control has no such property.
                    // Only a writable bool ReadOnly is set, and any control without one is left as
                    // it is.
                    PropertyInfo pi = control.GetType().GetProperty("ReadOnly", typeof(bool));
                    if (pi != null && pi.CanWrite)
                        pi.SetValue(control, IsReadOnly, null);
                }
                catch { }
            }
        }

        internal override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            Control control = Control;
            GaldaZoPanel ip = InputPanel;
            if (control != null && ip != null)
            {
                // The panel's BindingContext is passed on only when the control has no bindings of
                // its own. This leaves a control that is already bound with the context it set up.
                if (control.DataBindings.Count == 0)
                    control.BindingContext = ip.BindingContext;
            }
        }
        internal void RaiseOnSubscribeControlEvents(Control control)
        {
            OnSubscribeControlEvents(control);
        }

        internal void RaiseOnUnsubscribeControlEvents(Control control) 
        {
            OnUnsubscribeControlEvents(control);
        }

        private XInputControlHost XInputControlHost
        {
            get { return (XInputControlHost)XInputElement; }
        }
    }
}
