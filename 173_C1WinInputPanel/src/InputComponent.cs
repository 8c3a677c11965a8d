/*
 * Defines the abstract base for components hosted in a GaldaZoPanel. It wraps an XInputElement
 * that holds most display state, keeps layout and style values, reads and writes common XML
 * attributes, connects WinForms data binding through BoundValue, and relays input events. The
 * constructor seeds fields with defaults and then calls CreateElement and CreateCollection.
 * Attaching a panel through Owner or InputPanel runs SetInputPanel, which passes the panel down to
 * nested collections. Initializing stays true until a panel that has finished its own
 * initialization is attached, and several setters relax their checks while it is true.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Util.Win;
using C1.Win.InputPanel.Editor;
using C1.Win.InputPanel.Localization;

#pragma warning disable 627

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Specifies common properties for components that can be added to a <see cref="GaldaZoPanel"/>.
	/// </summary>
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	[Designer("C1.Win.InputPanel.Design.InputComponentDesigner, C1.Win.InputPanel.6.Design, Version=6.0.20223.584")]
	abstract public class InputComponent : Component, IInputComponent, IBindableComponent
	{
		#region Fields

		/// <summary>
		/// Holds the element's enabled, tab stop, break, tooltip, error text and tag. It is
		/// assigned through the XInputElement setter, which CreateElement is expected to call, and
		/// most members use it without a null check.
		/// </summary>
		private XInputElement _xElement;
		/// <summary>
		/// Null until SetInputPanel runs. Initializing reads as true while this is null.
		/// </summary>
		private GaldaZoPanel _inputPanel;

		/// <summary>
		/// The panel or parent component whose collection contains this one. Dispose removes this
		/// component from that collection and clears the field.
		/// </summary>
		private IInputComponent _owner;

		/// <summary>
		/// Returned by Name only when the component has no Site. ID always returns this field.
		/// </summary>
		private string _name = string.Empty;
		/// <summary>
		/// Logical visibility, kept apart from the element's Visible flag, which the Visibility
		/// setter forces to true when there is no panel or the panel is in design mode.
		/// </summary>
		private Visibility _visibility;
		/// <summary>
		/// Holds the font, fore color, font padding and both alignment values.
		/// </summary>
		private CustomStyle _customStyle;
		private Padding _padding;
		/// <summary>
		/// Spans start at 1 and indexes start at 0, matching the DefaultValue attributes on their
		/// properties.
		/// </summary>
		private int _columnSpan = 1, _rowSpan = 1;

		/// <summary>
		/// Created lazily by the public DataBindings getter. Other members test the field for null
		/// so that reading them does not create the collection.
		/// </summary>
		private ControlBindingsCollection _dataBindings;
		/// <summary>
		/// The component's own context. When null, BindingContext falls back to the panel's
		/// context.
		/// </summary>
		private BindingContext _bindingContext;
		/// <summary>
		/// Mirrors the source of the BoundValue binding. It is written directly only when no
		/// binding is created; otherwise DataBindingChanged refreshes it.
		/// </summary>
		internal object _dataSource;
		internal string _dataMember = string.Empty;

		/// <summary>
		/// Size fields use -1 in their defaults to mean automatic sizing.
		/// </summary>
		private int _elementHeight;
		private int _elementWidth;
		private int _componentHeight;
		private int _componentWidth;
		private int _columnIndex;
		private int _rowIndex;
		/// <summary>
		/// Set only at the end of the first disposing call. IsDisposed exposes it, and every Raise
		/// method checks it.
		/// </summary>
		private bool _disposed;

		#endregion

		#region Construction

		internal InputComponent()
		{
			// Fields are assigned directly rather than through properties because the property
			// setters touch _xElement, which stays null until CreateElement runs below. The
			// Default* getters are virtual, so subclass overrides apply, and they run before the
			// subclass constructor body.
			_customStyle = new CustomStyle(this);
			_padding = DefaultPadding;
			_elementHeight = DefaultElementHeight;
			_elementWidth = DefaultElementWidth;
			_componentHeight = DefaultHeight;
			_componentWidth = DefaultWidth;
			// CreateElement must set XInputElement. Later members dereference _xElement with no
			// null check.
			CreateElement();
			// Runs after the element exists. The base implementation does nothing.
			CreateCollection();
		}

		internal abstract void CreateElement();

		/// <summary>
		/// Each concrete component reports its own NewItemType.
		/// </summary>
		internal abstract NewItemType GetItemType();

		/// <summary>
		/// Clears nested collections, detaches from the owner's collection, runs base disposal, and
		/// only then disposes the element and sets _disposed. Both guarded blocks therefore run on
		/// the first disposing call and neither runs on later calls, while base.Dispose runs every
		/// time.
		/// </summary>
		override protected void Dispose(bool disposing)
		{
			if (disposing && !_disposed)
			{
				ClearCollection();

				// Unreference owner
				if (_owner != null)
				{
					InputComponentCollection components = _owner.GetComponents();
					// The Count test skips Remove when the owner's collection is empty.
					if (components != null && components.Count > 0)
						components.Remove(this);
					// Clearing the owner makes Parent return null after disposal.
					_owner = null;
				}
			}
			base.Dispose(disposing);
			if (disposing && !_disposed)
			{
				// The element is disposed after base.Dispose, so it is still alive while base
				// disposal raises the Disposed event.
				_xElement.Dispose();
				_disposed = true;
			}
		}

		#endregion

		#region Collection management for nested containers

		/// <summary>
		/// The base versions of these four collection hooks are empty, so a component without
		/// nested items has nothing to create, clear or seed.
		/// </summary>
		virtual internal void CreateCollection()
		{
		}

		virtual internal void ClearCollection()
		{
		}

		virtual internal void ClearCollectionOnDesignSurface(IComponentChangeService changeService)
		{
		}

		virtual internal void InitializeNewItem(InputComponentCollection collection)
		{
		}

		#endregion

		#region IInputComponent

		/// <summary>
		/// The explicit interface members forward to internal virtual methods. Subclasses override
		/// the internal versions while the interface stays off the public surface.
		/// </summary>
		bool IInputComponent.Initializing
		{
			get { return Initializing; }
		}

		IContainer IInputComponent.Container
		{
			get { return Container; }
		}

		InputComponentCollection IInputComponent.GetComponents()
		{
			return GetComponents();
		}

		C1.Framework.ElementList IInputComponent.GetElements()
		{
			return GetElements();
		}

		NewItemType[] IInputComponent.GetEditorNewItemTypes()
		{
			return GetEditorNewTypes();
		}

		int IInputComponent.GetDefaultNewTypeIndex()
		{
			return GetDefaultNewTypeIndex();
		}

		string IInputComponent.GetEditorCaption()
		{
			return GetEditorCaption();
		}

		virtual internal InputComponentCollection GetComponents()
		{
			// Null means no nested components. SetInputPanel, OnBindingContextChanged,
			// ClearCollection callers and EnforceComponentsToDisableOnNoData all test for it.
			return null;
		}

		virtual internal ElementList GetElements()
		{
			return null;
		}

		virtual internal NewItemType[] GetEditorNewTypes()
		{
			// Returns an empty array rather than null, so callers can enumerate the result without
			// a null test.
			return new NewItemType[0];
		}

		virtual internal int GetDefaultNewTypeIndex()
		{
			return 0;
		}

		virtual internal string GetEditorCaption()
		{
			return null;
		}

		/// <summary>
		/// Returns false when this panel is already set and true after switching. inputPanel must
		/// not be null because its Initializing flag is read unconditionally; both callers in this
		/// class check for null first.
		/// </summary>
		virtual internal bool SetInputPanel(GaldaZoPanel inputPanel)
		{
			if (_inputPanel == inputPanel)
				return false;

			_inputPanel = inputPanel;
			// Culture and read-only refreshes wait while the panel is still initializing. From
			// here on, the component's Initializing mirrors the panel's flag.
			if (!inputPanel.Initializing)
			{
				XInputElement.UpdateCultureInfo();
				UpdateReadOnly();
			}

			// Propagate InputPanel to nested components
			InputComponentCollection components = GetComponents();
			// Nested components receive the same panel recursively, so a whole subtree attaches in
			// one call.
			if (components != null)
				components.SetInputPanel(inputPanel);

			// The tooltip refresh runs even while the panel is initializing. UpdateToolTip itself
			// returns early when tooltips are off.
			UpdateToolTip();
			return true;
		}

		internal IInputComponent Owner
		{
			get { return _owner; }
			// The owner is either the panel itself or a parent component, in which case the
			// parent's panel is used. If the parent has no panel yet, none is set. Assigning null
			// clears the owner but keeps _inputPanel.
			set
			{
				_owner = value;
				if (value != null)
				{
					GaldaZoPanel ip = value as GaldaZoPanel;
					// For example, a component added to an InputFlowPanel that already sits in a
					// GaldaZoPanel takes that panel.
					if (ip == null && value is InputComponent)
						ip = ((InputComponent)value).InputPanel;
					if (ip != null)
						SetInputPanel(ip);
				}
			}
		}

		#endregion

		#region Public and internal methods that are called when loading and saving

		// Creates a component from an XML node.
		internal static InputComponent Create(XmlNode node, GaldaZoPanel ip)
		{
			InputComponent component = null;
			// Maps the XML element name to a concrete component type. The names are
			// case-sensitive.
			switch (node.Name)
			{
				case "button": component = new InputButton(); break;
				case "checkBox": component = new InputCheckBox(); break;
				case "comboBox": component = new InputComboBox(); break;
				case "dataNavigator": component = new InputDataNavigator(); break;
				case "datePicker": component = new InputDatePicker(); break;
				case "groupHeader": component = new InputGroupHeader(); break;
				case "htmlLabel": component = new InputHtmlLabel(); break;
				case "image": component = new InputImage(); break;
				case "label": component = new InputLabel(); break;
				case "maskedTextBox": component = new InputMaskedTextBox(); break;
				case "menu": component = new InputMenu(); break;
				case "numericBox": component = new InputNumericBox(); break;
				case "option": component = new InputOption(); break;
				case "progressBar": component = new InputProgressBar(); break;
				case "radioButton": component = new InputRadioButton(); break;
				case "separator": component = new InputSeparator(); break;
				case "splitButton": component = new InputSplitButton(); break;
				case "textBox": component = new InputTextBox(); break;
				case "timePicker": component = new InputTimePicker(); break;
				case "trackBar": component = new InputTrackBar(); break;
				case "flowPanel": component = new InputFlowPanel(); break;
				case "gridPanel": component = new InputGridPanel(); break;
				// For unknown names, the panel can supply a component through
				// OnControlHostFromXmlNode. If there is no panel, or the handler leaves
				// ControlHost null, an ArgumentException naming the node is thrown.
				default:
					if (ip != null)
					{
						ControlHostFromXmlNodeEventArgs e =
							new ControlHostFromXmlNodeEventArgs(node);
						ip.OnControlHostFromXmlNode(e);
						component = e.ControlHost;
						if (component != null)
							break;
					}
					throw new ArgumentException(string.Format(Strings.UnknownComponentType, node.Name));
			}
			// The name comes from the "name" attribute and defaults to empty. LoadCommonProperties
			// does not read it.
			component.Name = XmlUtil.Read(node, "name", string.Empty);
			return component;
		}

		/// <summary>
		/// The exclusions flags skip attribute groups that a subclass handles itself. Most absent
		/// attributes reset the property to its default, so loading onto a used component gives
		/// predictable state. The exceptions are tag, the four grid values, and element sizes when
		/// the Reset flag is set; these keep their current values.
		/// </summary>
		internal void LoadCommonProperties(XmlNode node, ExcludedProperties exclusions)
		{
			string s;
			TypeConverter converter;

			s = XmlUtil.Read(node, "tag", string.Empty);
			// An empty or absent tag leaves the current Tag unchanged.
			if (s.Length > 0)
				Tag = s;

			if ((exclusions & ExcludedProperties.Text) == 0)
				Text = XmlUtil.Read(node, "text", string.Empty);

			if ((exclusions & ExcludedProperties.Data) == 0)
				DisableOnNoData = XmlUtil.Read(node, "disableOnNoData", true);

			if ((exclusions & ExcludedProperties.Font) == 0)
			{
				s = XmlUtil.Read(node, "font", string.Empty);
				if (s.Length > 0)
				{
					converter = TypeDescriptor.GetConverter(typeof(Font));
					// Uses the invariant culture, matching SaveCommonProperties, so files read the
					// same under any UI culture.
					Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, s);
				}
				else
					Font = null;

				FontPadding = XmlUtil.Read(node, "fontPadding", false);

				// The hex form written by SaveCommonProperties is tried first, then the decimal
				// form. For example, "FF0000FF" parses with AllowHexSpecifier to -16776961, which
				// Color.FromArgb turns into opaque blue. If neither attribute exists, the color
				// resets to Color.Empty.
				s = XmlUtil.Read(node, "foreColor0x", string.Empty);
				if (s.Length > 0)
					ForeColor = Color.FromArgb(int.Parse(s, NumberStyles.AllowHexSpecifier));
				else
				{
					s = XmlUtil.Read(node, "foreColor", string.Empty);
					if (s.Length > 0)
						ForeColor = Color.FromArgb(Int32.Parse(s));
					else
						ResetForeColor();
				}
			}

			// Always applied, with a default of true, so no exclusion flag covers it.
			Enabled = XmlUtil.Read(node, "enabled", true);

			// Enum.Parse is case-sensitive here and throws for a name not in Visibility. An absent
			// attribute gives Visible.
			s = XmlUtil.Read(node, "visibility", string.Empty);
			if (s.Length > 0)
				Visibility = (Visibility)Enum.Parse(typeof(Visibility), s);
			else
				Visibility = Visibility.Visible;

			ToolTipText = XmlUtil.Read(node, "toolTipText", string.Empty);
			ErrorText = XmlUtil.Read(node, "errorText", string.Empty);

			if ((exclusions & ExcludedProperties.TabStop) == 0)
				TabStop = XmlUtil.Read(node, "tabStop", false);

			if ((exclusions & ExcludedProperties.Break) == 0)
			{
				s = XmlUtil.Read(node, "break", string.Empty);
				if (s.Length > 0)
					Break = (BreakType)Enum.Parse(typeof(BreakType), s);
				else
					Break = BreakType.None;
			}

			if ((exclusions & ExcludedProperties.Height) == 0)
			{
				// When the component is not initializing, these setters interact. ElementHeight
				// ignores non-negative values under a fixed height and Spread alignment, and a
				// Height sign change under Spread resets ElementHeight. While the panel
				// initializes, these checks are skipped and values land as read.
				s = XmlUtil.Read(node, "elementHeight", string.Empty);
				if (s.Length > 0)
					ElementHeight = Int32.Parse(s);
				else if ((exclusions & ExcludedProperties.Reset) == 0)
					ResetElementHeight();

				s = XmlUtil.Read(node, "height", string.Empty);
				if (s.Length > 0)
					Height = Int32.Parse(s);
				else
					ResetHeight();

				s = XmlUtil.Read(node, "verticalAlign", string.Empty);
				if (s.Length > 0)
					VerticalAlign = (InputContentAlignment)Enum.Parse(typeof(InputContentAlignment), s);
				else
					VerticalAlign = InputContentAlignment.NotSet;
			}

			if ((exclusions & ExcludedProperties.Width) == 0)
			{
				s = XmlUtil.Read(node, "elementWidth", string.Empty);
				if (s.Length > 0)
					ElementWidth = Int32.Parse(s);
				else if ((exclusions & ExcludedProperties.Reset) == 0)
					ResetElementWidth();

				s = XmlUtil.Read(node, "width", string.Empty);
				if (s.Length > 0)
					Width = Int32.Parse(s);
				else
					ResetWidth();

				s = XmlUtil.Read(node, "horizontalAlign", string.Empty);
				if (s.Length > 0)
					HorizontalAlign = (InputContentAlignment)Enum.Parse(typeof(InputContentAlignment), s);
				else
					HorizontalAlign = InputContentAlignment.NotSet;
			}

			if ((exclusions & ExcludedProperties.Padding) == 0)
			{
				s = XmlUtil.Read(node, "padding", string.Empty);
				if (s.Length > 0)
				{
					converter = TypeDescriptor.GetConverter(typeof(Padding));
					Padding = (Padding)converter.ConvertFromString(null, CultureInfo.InvariantCulture, s);
				}
				else
					ResetPadding();
			}

			if ((exclusions & ExcludedProperties.Grid) == 0)
			{
				// Grid values are assigned only when present. A missing attribute keeps the
				// current index or span and does not reset it to 0 or 1.
				s = XmlUtil.Read(node, "rowIndex", string.Empty);
				if (s.Length > 0)
					RowIndex = Int32.Parse(s);

				s = XmlUtil.Read(node, "rowSpan", string.Empty);
				if (s.Length > 0)
					RowSpan = Int32.Parse(s);

				s = XmlUtil.Read(node, "columnIndex", string.Empty);
				if (s.Length > 0)
					ColumnIndex = Int32.Parse(s);

				s = XmlUtil.Read(node, "columnSpan", string.Empty);
				if (s.Length > 0)
					ColumnSpan = Int32.Parse(s);
			}
		}

		/// <summary>
		/// Writes only values that differ from their defaults, which is why LoadCommonProperties
		/// resets properties whose attributes are absent. Name is written here, but it is read back
		/// by Create, not by LoadCommonProperties.
		/// </summary>
		internal void SaveCommonProperties(XmlWriter writer, ExcludedProperties exclusions)
		{
			if ((exclusions & ExcludedProperties.Name) == 0)
				XmlUtil.Write(writer, "name", Name, string.Empty);

			// Only string tags are saved. Any other Tag object is not written.
			if (Tag is string)
				XmlUtil.Write(writer, "tag", (string)Tag, string.Empty);

			if ((exclusions & ExcludedProperties.Text) == 0)
				XmlUtil.Write(writer, "text", Text, string.Empty);

			if ((exclusions & ExcludedProperties.Data) == 0)
				XmlUtil.Write(writer, "disableOnNoData", DisableOnNoData, true);

			if ((exclusions & ExcludedProperties.Font) == 0)
			{
				// A null Font writes no attribute, and LoadCommonProperties then sets Font back to
				// null.
				if (Font != null)
				{
					string s = TypeDescriptor.GetConverter(typeof(Font)).
						ConvertToString(null, CultureInfo.InvariantCulture, Font);
					writer.WriteAttributeString("font", s);
				}
				XmlUtil.Write(writer, "fontPadding", FontPadding, false);
				if (ShouldSerializeForeColor())
					writer.WriteAttributeString("foreColor0x", ForeColor.ToArgb().ToString("X8"));
			}

			XmlUtil.Write(writer, "enabled", Enabled, true);
			if (Visibility != Visibility.Visible)
				writer.WriteAttributeString("visibility", Visibility.ToString());
			XmlUtil.Write(writer, "toolTipText", ToolTipText, string.Empty);
			XmlUtil.Write(writer, "errorText", ErrorText, string.Empty);

			if ((exclusions & ExcludedProperties.TabStop) == 0)
				XmlUtil.Write(writer, "tabStop", TabStop, false);

			if ((exclusions & ExcludedProperties.Break) == 0)
			{
				if (Break != BreakType.None)
					writer.WriteAttributeString("break", Break.ToString());
			}

			if ((exclusions & ExcludedProperties.Height) == 0)
			{
				// ShouldSerializeElementHeight leaves out element heights that the setter would
				// ignore under Spread with a fixed height.
				if (ShouldSerializeElementHeight())
					writer.WriteAttributeString("elementHeight", ElementHeight.ToString());
				if (ShouldSerializeHeight())
					writer.WriteAttributeString("height", Height.ToString());
				if (VerticalAlign != InputContentAlignment.NotSet)
					writer.WriteAttributeString("verticalAlign", VerticalAlign.ToString());
			}

			if ((exclusions & ExcludedProperties.Width) == 0)
			{
				if (ShouldSerializeElementWidth())
					writer.WriteAttributeString("elementWidth", ElementWidth.ToString());
				if (ShouldSerializeWidth())
					writer.WriteAttributeString("width", Width.ToString());
				if (HorizontalAlign != InputContentAlignment.NotSet)
					writer.WriteAttributeString("horizontalAlign", HorizontalAlign.ToString());
			}

			if ((exclusions & ExcludedProperties.Padding) == 0)
			{
				if (ShouldSerializePadding())
				{
					string s = TypeDescriptor.GetConverter(typeof(Padding)).
						ConvertToString(null, CultureInfo.InvariantCulture, Padding);
					writer.WriteAttributeString("padding", s);
				}
			}

			if ((exclusions & ExcludedProperties.Grid) == 0)
			{
				// Indexes are written only when above 0. Spans are written whenever above 0, so
				// the default span of 1 is written too.
				if (RowIndex > 0)
					writer.WriteAttributeString("rowIndex", RowIndex.ToString());
				
				if (RowSpan > 0)
					writer.WriteAttributeString("rowSpan", RowSpan.ToString());

				if (ColumnIndex > 0)
					writer.WriteAttributeString("columnIndex", ColumnIndex.ToString());

				if (ColumnSpan > 0)
					writer.WriteAttributeString("columnSpan", ColumnSpan.ToString());
			}
		}

		/// <summary>
		/// Base hooks are empty. Subclasses load and save their own attributes.
		/// </summary>
		internal virtual void Load(XmlNode node)
		{
		}

		internal virtual void Save(XmlWriter writer)
		{
		}

		#endregion

		#region IBindableComponent implementation

		BindingContext IBindableComponent.BindingContext
		{
			// Returns the effective context, which is the component's own context or else the
			// panel's.
			get { return BindingContext; }
			set
			{
				// OnBindingContextChanged runs only when a different context is assigned,
				// rebinding this component and any children without their own context.
				if (_bindingContext != value)
				{
					_bindingContext = value;
					OnBindingContextChanged();
				}
			}
		}

		ControlBindingsCollection IBindableComponent.DataBindings
		{
			// Returns the raw field, which may still be null, unlike the public DataBindings
			// getter, which creates the collection.
			get { return _dataBindings; }
		}

		/// <summary>  
		///    Gets a reference to the collection of data bindings for the component.
		/// </summary>
		/// <seealso cref="C1.Win.InputPanel.InputComponent.BoundValue"/>
		[
		C1Category("Data"),
		C1Description("InputComponent.DataBindings", "Gets a reference to the collection of data bindings for the component."),
		ParenthesizePropertyName(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		virtual public ControlBindingsCollection DataBindings
		{
			get
			{
				// The CollectionChanged handler is attached once, when the collection is created,
				// and only if ShouldAttachBindingEvents is true. That handler keeps _dataSource
				// and _dataMember in step with the BoundValue binding.
				if (_dataBindings == null)
				{
					_dataBindings = new ControlBindingsCollection(this);
					if (ShouldAttachBindingEvents)
						_dataBindings.CollectionChanged += new CollectionChangeEventHandler(DataBindingChanged);
				}
				return _dataBindings;
			}
		}

		/// <summary>  
		///    Gets or sets the bound data value associated with this component.
		/// </summary>
		/// <seealso cref="C1.Win.InputPanel.InputComponent.DataBindings"/>
		[
		C1Category("Data"),
		C1Description("InputComponent.BoundValue", "Gets or sets the bound data value associated with this component."),
		Bindable(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		virtual public object BoundValue
		{
			// BoundValue is Text. The base Text returns empty and throws on set, so only
			// subclasses that override Text can receive bound values.
			get { return Text; }
			set
			{
				// Null becomes DBNull. DBNull implements IConvertible and converts to an empty
				// string, so both null and DBNull clear the text.
				if (value == null)
					value = DBNull.Value;
				// Skips equal values. Setting "abc" over text "abc" does nothing, but the integer
				// 5 never equals the string "5", so Text is assigned "5" again.
				if (!object.Equals(BoundValue, value))
				{
					if (value is string)
						Text = (string)value;
					else if (value is IConvertible)
						Text = ((IConvertible)value).ToString(CultureInfo.CurrentCulture);
					else
						Text = string.Empty;
				}
			}
		}

		/// <summary>  
		///    The data source object for this input component.
		/// </summary>
		/// <seealso cref="C1.Win.InputPanel.InputComponent.DataField"/>
		[
		C1Category("Data"),
		C1Description("InputComponent.DataSource", "The data source object for this input component."),
		RefreshProperties(RefreshProperties.Repaint),
		AttributeProvider(typeof(IListSource)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		MergableProperty(false),
		DefaultValue(null)
		]
		virtual public object DataSource
		{
			get { return _dataSource; }
			set
			{
				// Compares by reference. The new source is first bound with the current member. If
				// that throws, the source is stored with an empty member, which leaves no binding.
				if (_dataSource != value)
				{
					try
					{
						SetDataBindingInternal(value, _dataMember);
					}
					catch
					{
						SetDataBindingInternal(value, string.Empty);
					}
				}
			}
		}

		/// <summary>  
		///    The field of the data source to which this component is bound.
		/// </summary>
		/// <seealso cref="C1.Win.InputPanel.InputComponent.DataSource"/>
		[
		C1Category("Data"),
		C1Description("InputComponent.DataField", "The field of the data source to which this component is bound."),
		DefaultValue(""),
		Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design",
		typeof(System.Drawing.Design.UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		MergableProperty(false)
		]
		virtual public string DataField
		{
			get { return _dataMember; }
			set
			{
				// Null is treated as empty so comparisons and Length tests below stay valid.
				if (value == null)
					value = string.Empty;
				if (_dataMember != value)
				{
					// With no source yet, only the member is stored. The DataSource setter later
					// binds with it.
					if (_dataSource == null)
					{
						_dataMember = value;
						return;
					}
					try
					{
						SetDataBindingInternal(_dataSource, value);
					}
					catch
					{
						SetDataBindingInternal(_dataSource, string.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Removes any existing BoundValue binding. If both source and member are given, a new
		/// binding is added, and the fields are then updated by DataBindingChanged rather than
		/// here. Otherwise the fields are stored directly, for example a source with an empty
		/// member.
		/// </summary>
		private void SetDataBindingInternal(object dataSource, string dataMember)
		{
			if (_dataBindings != null)
			{
				// The string indexer returns null when no binding targets BoundValue, which the
				// next line handles.
				Binding b = _dataBindings["BoundValue"];
				if (b != null)
					_dataBindings.Remove(b);
			}
			if (dataSource != null && dataMember.Length > 0)
			{
				DataBindings.Add(new Binding("BoundValue", dataSource, dataMember));
				return;
			}
			_dataSource = dataSource;
			_dataMember = dataMember;
		}

		/// <summary>  
		///    Indicates whether the component should be disabled when it is
		///    bound to an empty data source, i.e. when CurrencyManager.Count = 0.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("InputComponent.DisableOnNoData", "Indicates whether the component should be disabled when it is bound to an empty data source, i.e. when CurrencyManager.Count = 0."),
		DefaultValue(true)
		]
		virtual public bool DisableOnNoData
		{
			get { return _xElement.DisableOnNoData; }
			set
			{
				if (_xElement.DisableOnNoData != value)
				{
					// A change applies the no-data rule right away instead of waiting for the next
					// position change.
					_xElement.DisableOnNoData = value;
					EnforceDisableOnNoData();
				}
			}
		}

		internal ControlBindingsCollection DataBindingsInner
		{
			get { return _dataBindings; }
		}

		/// <summary>
		/// True only when the binding chosen by GetDataBinding exists and is currently active, as
		/// reported by Binding.IsBinding.
		/// </summary>
		internal bool HasActiveBinding
		{
			get
			{
				if (_dataBindings != null)
				{
					Binding b = GetDataBinding(_dataBindings);
					if (b != null)
					{
						return b.IsBinding;
					}
				}
				return false;
			}
		}

		internal BindingContext BindingContextInner
		{
			get { return _bindingContext; }
		}

		/// <summary>
		/// Returns the component's own context or else the panel's. It is null when neither is set.
		/// </summary>
		internal BindingContext BindingContext
		{
			get
			{
				if (_bindingContext != null)
					return _bindingContext;
				if (_inputPanel != null)
					return _inputPanel.BindingContext;
				return null;
			}
		}

		/// <summary>
		/// Rebinds each binding against the effective context. Bindings whose source is a
		/// BindingSource with a null DataSource are skipped. Children are refreshed only if they
		/// have no context of their own, because only those inherit the change.
		/// </summary>
		virtual internal void OnBindingContextChanged()
		{
			if (_dataBindings != null)
				for (int i = 0; i < _dataBindings.Count; i++)
				{
					Binding b = _dataBindings[i];
					BindingSource bs = b.DataSource as BindingSource;
					if (bs == null || bs.DataSource != null)
						BindingContext.UpdateBinding(BindingContext, b);
				}

			InputComponentCollection components = GetComponents();
			if (components != null)
			{
				foreach (InputComponent ic in components)
				{
					if (ic.BindingContextInner == null)
						ic.OnBindingContextChanged();
				}
			}
		}

		/// <summary>
		/// Chooses which binding drives the no-data rule and HasActiveBinding. The base uses the
		/// BoundValue binding, and subclasses may pick another property.
		/// </summary>
		virtual internal Binding GetDataBinding(ControlBindingsCollection dataBindings)
		{
			return dataBindings["BoundValue"];
		}

		/// <summary>
		/// Rebinds every binding from prevDataSource to dataSource, keeping the property name and
		/// member path. The loop runs backward because each replacement is appended at the end,
		/// past the current index. For example, [A(prev), B] is visited at B and then at A, giving
		/// [B, A'], and A' is not visited again.
		/// </summary>
		virtual internal void UpdateDataSource(object dataSource, object prevDataSource)
		{
			if (_dataBindings != null)
				for (int i = _dataBindings.Count - 1; i >= 0; i--)
				{
					Binding b = _dataBindings[i];
					if (b.DataSource == prevDataSource)
					{
						_dataBindings.RemoveAt(i);
						_dataBindings.Add(new Binding(b.PropertyName, dataSource, b.BindingMemberInfo.BindingMember));
					}
				}
		}

		/// <summary>
		/// Recursive form: for this component and every nested one, it applies the no-data rule and
		/// attaches manager handlers. The parameterless EnforceDisableOnNoData does neither
		/// recursion nor attaching. Both do nothing in design mode.
		/// </summary>
		internal void EnforceComponentsToDisableOnNoData()
		{
			if (!IsDisposed && _dataBindings != null)
			{
				Binding b = GetDataBinding(_dataBindings);
				if (b != null)
				{
					BindingManagerBase manager = b.BindingManagerBase;
					if (manager != null && !this.DesignMode)
					{
						EnforceDisableOnNoData(manager);
						if (ShouldAttachBindingEvents)
							AttachDataBindingEventHandlers(manager);
					}
				}
			}
			InputComponentCollection components = GetComponents();
			if (components != null)
			{
				foreach (InputComponent ic in components)
				{
					ic.EnforceComponentsToDisableOnNoData();
				}
			}
		}

		internal void EnforceDisableOnNoData()
		{
			if (!IsDisposed && _dataBindings != null)
			{
				Binding b = GetDataBinding(_dataBindings);
				if (b != null)
				{
					BindingManagerBase manager = b.BindingManagerBase;
					if (manager != null && !this.DesignMode)
						EnforceDisableOnNoData(manager);
				}
			}
		}

		/// <summary>
		/// Disables the element when DisableOnNoData is on and the manager has no rows or no
		/// current position. DisabledAfterBinding makes the save happen once, so repeated calls do
		/// not overwrite WasEnabled with false. For example, an enabled component whose list
		/// empties saves WasEnabled as true and is disabled, and when a row appears it is
		/// re-enabled.
		/// </summary>
		private void EnforceDisableOnNoData(BindingManagerBase manager)
		{
			if (_xElement.DisableOnNoData && manager != null &&
				(manager.Count == 0 || manager.Position == -1))
			{
				if (!_xElement.DisabledAfterBinding)
				{
					_xElement.DisabledAfterBinding = true;
					_xElement.WasEnabled = _xElement.Enabled;
					_xElement.Enabled = false;
				}
			}
			else
			{
				if (_xElement.DisabledAfterBinding)
				{
					_xElement.DisabledAfterBinding = false;
					_xElement.Enabled = _xElement.WasEnabled;
				}
			}
		}

		/// <summary>
		/// On removal, unhooks this component's handlers from the removed binding's manager. It
		/// then looks up the current binding. If the event has no element, or concerns that
		/// binding, it syncs the fields, hooks the manager and applies the rule. If no binding
		/// remains, it clears the fields and undoes any disable.
		/// </summary>
		private void DataBindingChanged(object sender, CollectionChangeEventArgs e)
		{
			BindingManagerBase manager;
			Binding b = e.Element as Binding;
			if (e.Action == CollectionChangeAction.Remove && b != null)
			{
				manager = b.BindingManagerBase;
				if (manager != null && !this.DesignMode)
				{
					CurrencyManager ccm = manager as CurrencyManager;
					if (ccm != null)
						ccm.ItemChanged -= new ItemChangedEventHandler(CurrencyManagerItemChanged);
					else
						manager.PositionChanged -= new EventHandler(BindingManagerPositionChanged);
				}
			}

			// Reading DataBindings here does not create anything new, because the event was raised
			// by that collection.
			Binding current = GetDataBinding(this.DataBindings);
			if (current != null)
			{
				// Adding or removing a binding for some other property, while a BoundValue binding
				// stays, changes nothing here.
				if (b == null || current == b)
				{
					if (ShouldUpdateDataSource)
					{
						_dataSource = current.DataSource;
						_dataMember = current.BindingMemberInfo.BindingMember;
					}

					manager = current.BindingManagerBase;
					if (manager != null && !this.DesignMode)
					{
						AttachDataBindingEventHandlers(manager);
						EnforceDisableOnNoData(manager);
					}
				}
			}
			else
			{
				if (ShouldUpdateDataSource)
				{
					_dataSource = null;
					_dataMember = "";
				}
				EnforceDisableOnNoData(null);
			}
		}

		/// <summary>
		/// Unsubscribing first leaves exactly one subscription even if this runs repeatedly, since
		/// delegate removal matches on method and target. A CurrencyManager is watched through
		/// ItemChanged, and any other manager through PositionChanged.
		/// </summary>
		private void AttachDataBindingEventHandlers(BindingManagerBase manager)
		{
			CurrencyManager ccm = manager as CurrencyManager;
			if (ccm != null)
			{
				ccm.ItemChanged -= new ItemChangedEventHandler(CurrencyManagerItemChanged);
				ccm.ItemChanged += new ItemChangedEventHandler(CurrencyManagerItemChanged);
			}
			else
			{
				manager.PositionChanged -= new EventHandler(BindingManagerPositionChanged);
				manager.PositionChanged += new EventHandler(BindingManagerPositionChanged);
			}
		}

		/// <summary>
		/// Both handlers recompute the rule from the binding's current manager instead of using the
		/// sender.
		/// </summary>
		private void BindingManagerPositionChanged(object sender, EventArgs e)
		{
			EnforceDisableOnNoData();
		}

		private void CurrencyManagerItemChanged(object sender, ItemChangedEventArgs e)
		{
			EnforceDisableOnNoData();
		}

		#endregion

		#region Properties

		/// <summary>  
		///    Gets a value indicating whether the component has been disposed.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDisposed
		{
			get { return _disposed; }
		}

		/// <summary>  
		///    A reference to the <see cref="C1.Win.InputPanel.GaldaZoPanel"/> control
		///    that contains this component.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GaldaZoPanel InputPanel
		{
			get { return _inputPanel; }
			// Null is ignored, so this setter cannot detach a component from its panel.
			internal set
			{
				if (value != null)
					SetInputPanel(value);
			}
		}

		/// <summary>  
		///    The parent of the component.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object Parent
		{
			get { return _owner; }
		}

		/// <summary> 		
		///    The designer-supplied name of the component.
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			get
			{
				// While sited, for example on a design surface, the Site name takes precedence.
				// The setter still writes _name, which the getter ignores until the component is
				// unsited.
				return (Site == null) ? _name : Site.Name;
			}
			set
			{
				_name = (value != null) ? value : string.Empty;
			}
		}

		/// <summary>
		/// Always the stored name, even when a Site supplies a different one.
		/// </summary>
		internal string ID
		{
			get { return _name; }
		}

		/// <summary>
		///    The height of the inner element.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("InputComponent.ElementHeight", "The height of the inner element."),
		Localizable(true)
		]
		virtual public int ElementHeight
		{
			get { return _elementHeight; }
			set
			{
				// After initialization, a non-negative value is ignored when Height is fixed and
				// the effective vertical alignment is Spread. For example, with Height 30 and
				// NotSet alignment, which defaults to Spread, setting 20 does nothing; with Height
				// -1 it is stored.
				if (!Initializing && value >= 0 && Height >= 0 && EffectiveVerticalAlign == InputContentAlignment.Spread)
					return; // ignore
				_elementHeight = value;
				// A negative value sets the element back to automatic (-1). A non-negative value
				// is not copied to the element here; ReapplyTheme and SetDirty make it pick up the
				// new size.
				if (value < 0)
					_xElement.ElementHeight = -1;
				else
				{
					_xElement.ReapplyTheme();
					_xElement.SetDirty();
				}
			}
		}

		virtual protected bool ShouldSerializeElementHeight()
		{
			// The inverse of the setter's ignore test, so values the setter would drop are not
			// serialized.
			return ElementHeight != DefaultElementHeight && (Height == -1 ||
				EffectiveVerticalAlign != InputContentAlignment.Spread);
		}

		virtual protected void ResetElementHeight()
		{
			ElementHeight = DefaultElementHeight;
		}

		virtual protected int DefaultElementHeight
		{
			get { return -1; }
		}

		/// <summary>
		///    The width of the inner element.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("InputComponent.ElementWidth", "The width of the inner element."),
		Localizable(true)
		]
		virtual public int ElementWidth
		{
			get { return _elementWidth; }
			set
			{
				if (!Initializing && value >= 0 && Width >= 0 && EffectiveHorizontalAlign == InputContentAlignment.Spread)
					return; // ignore
				_elementWidth = value;
				if (value < 0)
					_xElement.ElementWidth = -1;
				else
				{
					_xElement.ReapplyTheme();
					_xElement.SetDirty();
				}
			}
		}

		virtual protected bool ShouldSerializeElementWidth()
		{
			return ElementWidth != DefaultElementWidth && (Width == -1 ||
				EffectiveHorizontalAlign != InputContentAlignment.Spread);
		}

		virtual protected void ResetElementWidth()
		{
			ElementWidth = DefaultElementWidth;
		}

		virtual protected int DefaultElementWidth
		{
			get { return -1; }
		}

		/// <summary>
		///    The height of the component. Set to -1 to let the component
		///    calculate it automatically.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("InputComponent.Height", "The height of the component. Set to -1 to let the component calculate it automatically."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		virtual public int Height
		{
			get { return _componentHeight; }
			set
			{
				bool
					diff = false;
				// The XOR is true when the height switches between automatic (negative) and fixed.
				// Under Spread, that switch resets ElementHeight, because the setter's ignore rule
				// depends on the sign of Height. For example, going from -1 to 40 resets it, while
				// going from 40 to 50 does not.
				if (!Initializing && (Height < 0) ^ (value < 0))
					diff = EffectiveVerticalAlign == InputContentAlignment.Spread;
				_componentHeight = value;
				if (value < 0)
					_xElement.Height = -1;
				else
				{
					_xElement.ReapplyTheme();
					_xElement.SetDirty();
				}
				if (diff)
					ResetElementHeight();
			}
		}

		virtual protected bool ShouldSerializeHeight()
		{
			return (Height != DefaultHeight);
		}

		virtual protected void ResetHeight()
		{
			Height = DefaultHeight;
		}

		virtual protected int DefaultHeight
		{
			get { return -1; }
		}

		/// <summary>
		///    The width of the component. Set to -1 to have the component
		///    calculate it automatically.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("InputComponent.Width", "The width of the component. Set to -1 to have the component calculate it automatically."),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		virtual public int Width
		{
			get { return _componentWidth; }
			set
			{
				bool
					diff = false;
				if (!Initializing && (Width < 0) ^ (value < 0))
					diff = EffectiveHorizontalAlign == InputContentAlignment.Spread;
				_componentWidth = value;
				if (value < 0)
					_xElement.Width = -1;
				else
				{
					_xElement.ReapplyTheme();
					_xElement.SetDirty();
				}
				if (diff)
					ResetElementWidth();
			}
		}

		virtual protected bool ShouldSerializeWidth()
		{
			return (Width != DefaultWidth);
		}

		virtual protected void ResetWidth()
		{
			Width = DefaultWidth;
		}

		virtual protected int DefaultWidth
		{
			get { return -1; }
		}

		/// <summary>
		///  Gets or sets how content is horizontally aligned within the component.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("InputComponent.HorizontalAlign", "Gets or sets how content is horizontally aligned within the InputComponent."),
		DefaultValue(InputContentAlignment.NotSet),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		virtual public InputContentAlignment HorizontalAlign
		{
			get { return _customStyle.HorizontalAlign; }
			set
			{
				// During initialization the value is stored as is. Afterward, if the change turns
				// Spread on or off, ElementWidth resets. For example, going from NotSet, which
				// means Spread by default, to Center resets it.
				if (Initializing)
				{
					_customStyle.HorizontalAlign = value;
					return;
				}
				bool
					sizable = EffectiveHorizontalAlign == InputContentAlignment.Spread;
				_customStyle.HorizontalAlign = value;
				if (sizable ^ (EffectiveHorizontalAlign == InputContentAlignment.Spread))
					ResetElementWidth();
			}
		}

		/// <summary>
		/// NotSet resolves to Spread unless a subclass overrides this property.
		/// </summary>
		virtual protected InputContentAlignment NotSetHorizontalAlign
		{
			get { return InputContentAlignment.Spread; }
		}

		internal InputContentAlignment EffectiveHorizontalAlign
		{
			get
			{
				InputContentAlignment value = HorizontalAlign;
				if (value == InputContentAlignment.NotSet)
					value = NotSetHorizontalAlign;
				return value;
			}
		}

		/// <summary>
		///  Gets or sets how content is horizontally aligned within the component.
		/// </summary>
		[
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never),
		Obsolete("Use the InputComponent.HorizontalAlign property instead.")
		]
		public ContentAlignment HorizontalAlignment
		{
			// Casts numerically, so each value maps to the member of the other enum that has the
			// same underlying number.
			get { return (ContentAlignment)HorizontalAlign; }
			set { HorizontalAlign = (InputContentAlignment)value; }
		}

		/// <summary>
		///  Gets or sets how content is vertically aligned within the component.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("InputComponent.VerticalAlign", "Gets or sets how content is vertically aligned within the InputComponent."),
		DefaultValue(InputContentAlignment.NotSet),
		RefreshProperties(RefreshProperties.Repaint),
		Localizable(true)
		]
		virtual public InputContentAlignment VerticalAlign
		{
			get { return _customStyle.VerticalAlign; }
			set
			{
				if (Initializing)
				{
					_customStyle.VerticalAlign = value;
					return;
				}
				bool
					sizable = EffectiveVerticalAlign == InputContentAlignment.Spread;
				_customStyle.VerticalAlign = value;
				if (sizable ^ (EffectiveVerticalAlign == InputContentAlignment.Spread))
					ResetElementHeight();
			}
		}

		virtual protected InputContentAlignment NotSetVerticalAlign
		{
			get { return InputContentAlignment.Spread; }
		}

		internal InputContentAlignment EffectiveVerticalAlign
		{
			get
			{
				InputContentAlignment value = VerticalAlign;
				if (value == InputContentAlignment.NotSet)
					value = NotSetVerticalAlign;
				return value;
			}
		}

		/// <summary>
		///  Gets or sets how content is vertically aligned within the component.
		/// </summary>
		[
		Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never),
		Obsolete("Use the InputComponent.VerticalAlign property instead.")
		]
		public ContentAlignment VerticalAlignment
		{
			get { return (ContentAlignment)VerticalAlign; }
			set { VerticalAlign = (InputContentAlignment)value; }
		}

		/// <summary>
		///    Specifies padding within the input component.
		/// </summary>
		[C1Category("Layout"), C1Description("InputComponent.Padding", "Specifies padding within the input component."), Localizable(true)]
		virtual public Padding Padding
		{
			get { return _padding; }
			set
			{
				// Padding is a struct compared by value, so assigning an equal padding skips the
				// theme reapply.
				if (_padding != value)
				{
					_padding = value;
					_xElement.ReapplyTheme();
					_xElement.SetDirty();
				}
			}
		}

		protected bool ShouldSerializePadding()
		{
			return Padding != DefaultPadding;
		}

		protected void ResetPadding()
		{
			Padding = DefaultPadding;
		}

		virtual protected Padding DefaultPadding
		{
			// Zero on all four sides.
			get { return new Padding(0); }
		}

		/// <summary>
		/// The column index for this input component.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("InputComponent.ColumnIndex", "The column index for this input component."),
		Localizable(true),
		DefaultValue(0)
		]
		virtual public int ColumnIndex
		{
			get { return _columnIndex; }
			set
			{
				if (_columnIndex != value)
				{
					_columnIndex = value;
					// Only a layout panel owner re-lays out its elements. Other owners just keep
					// the new value.
					InputLayoutPanelBase ilpb = (_owner as InputLayoutPanelBase);
					if (ilpb != null)
						ilpb.UpdateElements();
				}
			}
		}

		/// <summary>
		/// The row index for this input component.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("InputComponent.ColumnIndex", "The row index for this input component."),
		Localizable(true),
		DefaultValue(0)
		]
		virtual public int RowIndex
		{
			get { return _rowIndex; }
			set
			{
				if (_rowIndex != value)
				{
					_rowIndex = value;
					InputLayoutPanelBase ilpb = (_owner as InputLayoutPanelBase);
					if (ilpb != null)
						ilpb.UpdateElements();
				}
			}
		}

		/// <summary>
		/// The value that indicates the total number of columns that input component spans within a grid.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("InputComponent.ColumnIndex", "The value that indicates the total number of columns that input component spans within a grid."),
		Localizable(true),
		DefaultValue(1)
		]
		virtual public int ColumnSpan
		{
			get { return _columnSpan; }
			set
			{
				if (_columnSpan != value)
				{
					_columnSpan = value;
					InputLayoutPanelBase ilpb = (_owner as InputLayoutPanelBase);
					if (ilpb != null)
						ilpb.UpdateElements();
				}
			}
		}

		/// <summary>
		/// The value that indicates the total number of rows that input component spans within a grid.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("InputComponent.ColumnIndex", "The value that indicates the total number of rows that input component spans within a grid."),
		Localizable(true),
		DefaultValue(1)
		]
		virtual public int RowSpan
		{
			get { return _rowSpan; }
			set
			{
				if (_rowSpan != value)
				{
					_rowSpan = value;
					InputLayoutPanelBase ilpb = (_owner as InputLayoutPanelBase);
					if (ilpb != null)
						ilpb.UpdateElements();
				}
			}
		}

		/// <summary>
		/// Indicates whether the component can respond to user interaction.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("InputComponent.Enabled", "Indicates whether the component can respond to user interaction."),
		DefaultValue(true)
		]
		virtual public bool Enabled
		{
			// While the no-data rule holds the element disabled, the getter and setter work on
			// WasEnabled instead. For example, setting false during that time stores WasEnabled as
			// false, so the component stays disabled when data returns.
			get {
				if (!_xElement.DisabledAfterBinding)
					return _xElement.Enabled;
				return _xElement.WasEnabled;
			}
			set
			{
				if (_xElement.DisabledAfterBinding)
					_xElement.WasEnabled = value;
				else
					_xElement.Enabled = value;

			}
		}

		/// <summary>
		/// The display state of the component.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("InputComponent.Visibility", "The display state of the component."),
		DefaultValue(Visibility.Visible)
		]
		virtual public Visibility Visibility
		{
			get { return _visibility; }
			set
			{
				if (_visibility != value)
				{
					_visibility = value;
					// The element stays visible when there is no panel or the panel is in design
					// mode, whatever the stored value. It is recomputed only when Visibility
					// changes.
					_xElement.Visible = (_inputPanel == null || _inputPanel.InDesignMode ? true : value == Visibility.Visible);
					_xElement.SetDirty();
				}
			}
		}

		/// <summary>
		/// Indicates whether the user can give the focus to this component using the TAB key.
		/// </summary>
		[C1Category("Behavior"), C1Description("InputComponent.TabStop", "Indicates whether the user can give the focus to this component using the TAB key."), DefaultValue(true)]
		virtual public bool TabStop
		{
			get { return _xElement.TabStop; }
			set { _xElement.TabStop = value; }
		}

		/// <summary>
		/// Specifies how the layout should break the flow after the component.
		/// </summary>
		[C1Category("Layout"), C1Description("InputComponent.Break", "Specifies how the layout should break the flow after the component."), DefaultValue(BreakType.Row), Localizable(true)]
		virtual public BreakType Break
		{
			get { return _xElement.Break; }
			set { _xElement.Break = value; }
		}

		/// <summary>
		/// The text that appears as a ToolTip for this component (may include HTML tags).
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("InputComponent.ToolTip", "The text that appears as a ToolTip for this component (may include HTML tags)."),
		Editor("C1.Win.InputPanel.Design.ToolTipEditor, C1.Win.GaldaZoPanel.5.Design, Version=6.0.20223.584", typeof(System.Drawing.Design.UITypeEditor)),
		DefaultValue(""),
		Localizable(true)
		]
		virtual public string ToolTipText
		{
			get { return _xElement.ToolTipText; }
			set
			{
				// Null is stored as empty. The tooltip refreshes only when the text actually
				// changes.
				if (value == null)
					value = string.Empty;
				if (value != ToolTipText)
				{
					_xElement.ToolTipText = value;
					UpdateToolTip();
				}
			}
		}

		/// <summary>
		/// Error description string with optional HTML tags.
		/// </summary>
		[
		C1Category("Behavior"), 
		C1Description("InputComponent.ErrorText", "Error description string with optional HTML tags."),
		Editor("C1.Win.InputPanel.Design.ToolTipEditor, C1.Win.GaldaZoPanel.5.Design, Version=6.0.20223.584", typeof(System.Drawing.Design.UITypeEditor)),
		DefaultValue(""),
		Localizable(true)
		]
		virtual public string ErrorText
		{
			get { return _xElement.ErrorText; }
			set
			{
				// Null is stored as empty.
				if (value == null)
					value = string.Empty;
				if (value != ErrorText)
					_xElement.ErrorText = value;
			}
		}

		/// <summary>
		/// User-defined data associated with the object.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("InputComponent.Tag", "User-defined data associated with the object."),
		Bindable(true),
		TypeConverter(typeof(StringConverter)),
		DefaultValue(null),
		Localizable(false)
		]
		public object Tag
		{
			get { return _xElement.Tag; }
			set { _xElement.Tag = value; }
		}

		/// <summary>
		/// The text associated with this component.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("InputComponent.Text", "The text associated with this component."),
		DefaultValue(""),
		Localizable(true),
		Bindable(true)
		]
		virtual public string Text
		{
			// Text is unsupported in the base class: it reads as empty and throws on set, which
			// BoundValue and LoadCommonProperties depend on subclasses overriding.
			get { return string.Empty; }
			set
			{
				throw new NotSupportedException(Strings.SettingTextNotSupported);
			}
		}

		/// <summary>  
		///    Gets the position of the component within its parent.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("InputComponent.Bounds", "Gets the position of the component within its parent.")]
		public Rectangle Bounds
		{
			get { return _xElement.Bounds; }
		}

		/// <summary>
		/// Gets a value indicating whether the component has the input focus.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		virtual public bool Focused
		{
			get { return _xElement.IsFocused; }
		}

		/// <summary>
		/// The font used by the component.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("InputComponent.Font", "The Font used by the InputComponent."),
		DefaultValue(null),
		Localizable(true)
		]
		virtual public Font Font
		{
			get { return _customStyle.Font; }
			set { _customStyle.Font = value; }
		}

		/// <summary>
		/// Indicates whether the <see cref="C1.Win.InputPanel.InputComponent"/> should use padding to avoid text clipping.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("InputComponent.FontPadding", "Indicates whether the InputComponent should use padding to avoid text clipping."),
		DefaultValue(false),
		Localizable(true)
		]
		virtual public bool FontPadding
		{
			get { return _customStyle.FontPadding; }
			set { _customStyle.FontPadding = value; }
		}

		/// <summary>
		/// The foreground color to use when rendering the component.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("InputComponent.ForeColor", "The Color used to display text in the InputComponent.")
		]
		virtual public Color ForeColor
		{
			get { return _customStyle.ForeColor; }
			set { _customStyle.ForeColor = value; }
		}

		protected bool ShouldSerializeForeColor()
		{
			// Color.Empty means no color has been set, so nothing is serialized.
			return !ForeColor.IsEmpty;
		}

		protected void ResetForeColor()
		{
			ForeColor = Color.Empty;
		}

		#endregion

		#region Events

		/// <summary>
		/// Fires to validate the contents of a component before it loses focus.
		/// </summary>
		[C1Category("Focus"), C1Description("InputComponent.Validating", "Fires to validate the contents of a component before it loses focus.")]
		public event CancelEventHandler Validating;

		/// <summary>
		/// Each event has a protected virtual On method that raises it and an internal Raise
		/// method. Every Raise method skips the call once the component is disposed.
		/// </summary>
		protected virtual void OnValidating(CancelEventArgs e)
		{
			if (Validating != null)
				Validating(this, e);
		}

		/// <summary>
		/// Sets the element's InValidating flag while the handlers run, so the element can tell a
		/// validation pass is in progress.
		/// </summary>
		internal void RaiseValidating(CancelEventArgs e)
		{
			if (!IsDisposed && _xElement != null)
			{
				_xElement.InValidating = true;
				OnValidating(e);
				_xElement.InValidating = false;
			}
		}

		/// <summary>
		/// Fires after the contents of a component have been validated.
		/// </summary>
		[C1Category("Focus"), C1Description("InputComponent.Validated", "Fires after the contents of a component have been validated.")]
		public event EventHandler Validated;

		protected virtual void OnValidated(EventArgs e)
		{
			if (Validated != null)
				Validated(this, e);
		}

		internal void RaiseValidated(EventArgs e)
		{
			if (!IsDisposed)
				OnValidated(e);
		}

		/// <summary>
		/// Fires when a key is pressed while the component has focus.
		/// </summary>
		[C1Category("Key"), C1Description("InputComponent.KeyDown", "Fires when a key is pressed while the component has focus.")]
		public event KeyEventHandler KeyDown;

		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			if (KeyDown != null)
				KeyDown(this, e);
		}

		internal void RaiseKeyDown(KeyEventArgs e)
		{
			if (!IsDisposed)
				OnKeyDown(e);
		}

		/// <summary>
		/// Fires when a key is pressed while the component has focus.
		/// </summary>
		[C1Category("Key"), C1Description("InputComponent.KeyPress", "Fires when a key is pressed while the component has focus.")]
		public event KeyPressEventHandler KeyPress;

		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			if (KeyPress != null)
				KeyPress(this, e);
		}

		internal void RaiseKeyPress(KeyPressEventArgs e)
		{
			if (!IsDisposed)
				OnKeyPress(e);
		}

		/// <summary>
		/// Fires when a key is released while the component has focus.
		/// </summary>
		[C1Category("Key"), C1Description("InputComponent.KeyUp", "Fires when a key is released while the component has focus.")]
		public event KeyEventHandler KeyUp;

		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			if (KeyUp != null)
				KeyUp(this, e);
		}

		internal void RaiseKeyUp(KeyEventArgs e)
		{
			if (!IsDisposed)
				OnKeyUp(e);
		}

		/// <summary>
		/// Fires when the component receives the focus.
		/// </summary>
		[C1Category("Focus"), C1Description("InputComponent.GotFocus", "Fires when the component receives the focus.")]
		public event System.EventHandler GotFocus;

		protected virtual void OnGotFocus(EventArgs e)
		{
			if (GotFocus != null)
				GotFocus(this, e);
		}

		internal void RaiseGotFocus()
		{
			if (!IsDisposed)
				OnGotFocus(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the component loses the focus.
		/// </summary>
		[C1Category("Focus"), C1Description("InputComponent.LostFocus", "Fires when the component loses the focus.")]
		public event System.EventHandler LostFocus;

		protected virtual void OnLostFocus(EventArgs e)
		{
			if (LostFocus != null)
				LostFocus(this, e);
		}

		internal void RaiseLostFocus()
		{
			if (!IsDisposed)
				OnLostFocus(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the component is clicked.
		/// </summary>
		[C1Category("Action"), C1Description("InputComponent.Click", "Fires when the component is clicked.")]
		public event EventHandler Click;

		protected virtual void OnClick(EventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		/// <summary>
		/// When asked, releases mouse capture before the handlers run.
		/// </summary>
		internal void RaiseClick(bool releaseCapture)
		{
			if (!IsDisposed)
			{
				if (releaseCapture)
					Win32.ReleaseCapture();
				OnClick(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires when the component is double-clicked.
		/// </summary>
		[C1Category("Action"), C1Description("InputComponent.DoubleClick", "Fires when the component is double-clicked.")]
		public event EventHandler DoubleClick;

		protected virtual void OnDoubleClick(EventArgs e)
		{
			if (DoubleClick != null)
				DoubleClick(this, e);
		}

		internal void RaiseDoubleClick(bool releaseCapture)
		{
			if (!IsDisposed)
			{
				if (releaseCapture)
					Win32.ReleaseCapture();
				OnDoubleClick(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires when the context menu should appear.
		/// </summary>
		[C1Category("Behavior"), C1Description("InputComponent.ContextMenuShowing", "Fires when the context menu should appear.")]
		public event ContextMenuShowingEventHandler ContextMenuShowing;

		protected virtual void OnContextMenuShowing(ContextMenuShowingEventArgs e)
		{
			if (ContextMenuShowing != null)
				ContextMenuShowing(this, e);
		}

		internal void RaiseContextMenuShowing(ContextMenuShowingEventArgs e)
		{
			if (!IsDisposed)
				OnContextMenuShowing(e);
		}

		/// <summary>
		/// Fires when the value of the <see cref="C1.Win.InputPanel.InputComponent.Text"/> property changes.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed"),
		C1Description("InputComponent.TextChanged", "Fires when the value of the Text property changes.")]
		public event System.EventHandler TextChanged;

		protected virtual void OnTextChanged(EventArgs e)
		{
			if (TextChanged != null)
				TextChanged(this, e);
		}

		/// <summary>
		/// Raises TextChanged and then BoundValueChanged, because BoundValue is Text. WinForms
		/// Binding watches the BoundValueChanged event, by its PropertyNameChanged naming
		/// convention, to push the value back to the source.
		/// </summary>
		internal virtual void RaiseTextChanged()
		{
			if (!IsDisposed)
			{
				OnTextChanged(EventArgs.Empty);
				RaiseBoundValueChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Fires when the value of the <see cref="C1.Win.InputPanel.InputComponent.BoundValue"/> property changes.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed"),
		C1Description("InputComponent.BoundValueChanged", "Fires when the value of the BoundValue property changes.")]
		public event System.EventHandler BoundValueChanged;

		protected virtual void OnBoundValueChanged(EventArgs e)
		{
			if (BoundValueChanged != null)
				BoundValueChanged(this, e);
		}

		internal void RaiseBoundValueChanged(EventArgs e)
		{
			// The argument is not passed on. Handlers always receive EventArgs.Empty.
			if (!IsDisposed)
				OnBoundValueChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the user commits changes to the component contents.
		/// </summary>
		[C1Category("Behavior"), C1Description("InputComponent.ChangeCommitted", "Fires when the user commits changes to the component contents.")]
		public event EventHandler ChangeCommitted;

		protected virtual void OnChangeCommitted(EventArgs e)
		{
			if (ChangeCommitted != null)
				ChangeCommitted(this, e);
		}

		internal void RaiseChangeCommitted()
		{
			if (!IsDisposed)
				OnChangeCommitted(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the user cancels changes to the component contents.
		/// </summary>
		[C1Category("Behavior"), C1Description("InputComponent.ChangeCanceled", "Fires when the user cancels changes to the component contents.")]
		public event EventHandler ChangeCanceled;

		protected virtual void OnChangeCanceled(EventArgs e)
		{
			if (ChangeCanceled != null)
				ChangeCanceled(this, e);
		}

		internal void RaiseChangeCanceled()
		{
			if (!IsDisposed)
				OnChangeCanceled(EventArgs.Empty);
		}

		/// <summary>
		/// Fires when the user presses a mouse button on the component.
		/// </summary>
		[C1Category("Mouse"), C1Description("InputComponent.MouseDown", "Fires when the user presses a mouse button on the component.")]
		public event MouseEventHandler MouseDown;

		protected virtual void OnMouseDown(MouseEventArgs e)
		{
			if (MouseDown != null)
				MouseDown(this, e);
		}

		internal virtual void RaiseMouseDown(MouseEventArgs e)
		{
			if (!this.IsDisposed)
				this.OnMouseDown(e);
		}

		/// <summary>
		/// Fires when the user moves the mouse over the component.
		/// </summary>
		[C1Category("Mouse"), C1Description("InputComponent.MouseMove", "Fires when the user moves the mouse over the component.")]
		public event MouseEventHandler MouseMove;

		protected virtual void OnMouseMove(MouseEventArgs e)
		{
			if (MouseMove != null)
				MouseMove(this, e);
		}

		internal void RaiseMouseMove(MouseEventArgs e)
		{
			if (!IsDisposed)
				OnMouseMove(e);
		}

		/// <summary>
		/// Fires when the user releases a mouse button over the component.
		/// </summary>
		[C1Category("Mouse"), C1Description("InputComponent.MouseUp", "Fires when the user releases a mouse button over the component.")]
		public event MouseEventHandler MouseUp;

		protected virtual void OnMouseUp(MouseEventArgs e)
		{
			if (MouseUp != null)
				MouseUp(this, e);
		}

		internal void RaiseMouseUp(MouseEventArgs e)
		{
			if (!IsDisposed)
				OnMouseUp(e);
		}

		/// <summary>
		/// Fires when the mouse enters the bounds of a component.
		/// </summary>
		[C1Category("Mouse"), C1Description("InputComponent.MouseEnter", "Fires when the mouse enters the bounds of a component.")]
		public event EventHandler MouseEnter;

		protected virtual void OnMouseEnter(EventArgs e)
		{
			if (MouseEnter != null)
				MouseEnter(this, e);
		}

		internal void RaiseMouseEnter(EventArgs e)
		{
			if (!IsDisposed)
				OnMouseEnter(e);
		}

		/// <summary>
		/// Fires when the mouse leaves the bounds of a component.
		/// </summary>
		[C1Category("Mouse"), C1Description("InputComponent.MouseLeave", "Fires when the mouse leaves the bounds of a component.")]
		public event EventHandler MouseLeave;

		protected virtual void OnMouseLeave(EventArgs e)
		{
			if (MouseLeave != null)
				MouseLeave(this, e);
		}

		internal void RaiseMouseLeave(EventArgs e)
		{
			if (!IsDisposed)
				OnMouseLeave(e);
		}
		#endregion

		#region Misc Public methods

		/// <summary>
		/// Sets input focus to this component.
		/// </summary>
		/// <returns>A bool value indicating whether or not input focus was set to the input component.</returns>
		public virtual bool Focus()
		{
			return _xElement.FocusIfAvailable(false);
		}

		/// <summary>
		/// Outer sizes and alignments are reset before the element sizes, so the final element
		/// resets happen after any resets that sign or alignment changes trigger. The theme is
		/// reapplied last.
		/// </summary>
		internal void ResetSize()
		{
			ResetWidth();
			ResetHeight();
			HorizontalAlign = InputContentAlignment.NotSet;
			VerticalAlign = InputContentAlignment.NotSet;
			ResetElementWidth();
			ResetElementHeight();
			_xElement.ReapplyTheme();
		}

		#endregion

		#region Miscellaneus internal methods and properties

		/// <summary>
		/// Runs only when the panel shows tooltips. A hosted control gets ErrorText when it is
		/// non-empty, or else ToolTipText, and then the panel refreshes its own tooltip state.
		/// </summary>
		internal void UpdateToolTip()
		{
			if (_inputPanel != null && _inputPanel.ShowToolTips)
			{
				if (ContainedControl != null)
				{
					string s = ErrorText.Length > 0 ? ErrorText : ToolTipText;
					_inputPanel.SetToolTip(ContainedControl, s);
				}

				_inputPanel.UpdateToolTip();
			}
		}

		virtual internal Control ContainedControl
		{
			// Null in the base class: no hosted WinForms control, so no per-control tooltip is
			// set.
			get { return null; }
		}

		/// <summary>
		/// These capability flags are true in the base class. Setting ShouldAttachBindingEvents or
		/// ShouldUpdateDataSource to false stops DataBindingChanged from hooking managers or
		/// updating the source fields.
		/// </summary>
		virtual internal bool ShouldAttachBindingEvents
		{
			get { return true; }
		}

		virtual internal bool ShouldUpdateDataSource
		{
			get { return true; }
		}

		virtual internal bool SupportDoubleClick
		{
			get { return true; }
		}

		virtual internal bool SupportMouseEvents
		{
			get { return true; }
		}

		virtual internal bool HorizontallySizable
		{
			get { return true; }
		}

		virtual internal bool VerticallySizable
		{
			get { return true; }
		}

		/// <summary>
		/// Base is empty. SetInputPanel calls it after attaching to a panel that is not
		/// initializing.
		/// </summary>
		virtual internal void UpdateReadOnly()
		{
		}

		internal bool IsReadOnly
		{
			get
			{
				// A panel-wide ReadOnly wins. Otherwise the element's own flag decides. Without a
				// panel, only the element flag counts.
				bool ro = _inputPanel != null ? _inputPanel.ReadOnly : false;
				if (!ro)
					ro = _xElement.ElementReadOnly;
				return ro;
			}
		}

		internal CustomStyle Style
		{
			get { return _customStyle; }
		}

		internal bool Initializing
		{
			// True while detached, so setters skip their Spread checks until a panel that has
			// finished initializing is attached.
			get { return _inputPanel == null || _inputPanel.Initializing; }
		}

		internal XInputElement XInputElement
		{
			get { return _xElement; }
			// Assigned by CreateElement during construction. Dispose disposes whatever element is
			// set here.
			set { _xElement = value; }
		}

		#endregion
	}
}
