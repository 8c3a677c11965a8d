using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;

using C1.Win.InputPanel.Localization;
using Framework = C1.Framework;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Represents the data-navigating component that consists of two parts.
	/// The textbox displays the current position and a label displays the total count of rows.
	/// </summary>
	[DefaultEvent("ButtonClick")]
	public class InputDataNavigator : InputComponent
	{
		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="InputDataNavigator"/> class.
		/// </summary>
		public InputDataNavigator()
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether the input navigator is marked as enabled.
		/// Unlike <see cref="InputComponent.Disable"/>, this property does not control the kind of appearance of the navigator
		/// and hence its visual disabled state does not depend on the data item readonly state. Changing this value, however,
		/// does affect the <see cref="InputComponent.Disable"/> property.
		/// </summary>
		override public bool Enabled
		{
			get { return XInputDataNavigator.WasEnabled; }
			set
			{
				XInputDataNavigator element = XInputDataNavigator;
				// The theme is reapplied only on an actual change, because reapplying restyles the
				// whole element.
				if (element.WasEnabled != value)
				{
					element.WasEnabled = value;
					element.ReapplyTheme();
				}
			}
		}

		/// <summary>
		/// Gets or sets the data source object for this <see cref="InputDataNavigator"/>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[C1Description("InputDataNavigator.DataSource", "The data source object for this InputDataNavigator.")]
		public override object DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				// The check uses reference equality. Assigning the same object again does nothing.
				if (_dataSource != value)
				{
					if (InputPanel != null)
					{
						// When one non-null source is replaced by another, DataMember is cleared
						// because the old member may not exist in the new source. While the panel
						// is initializing, the member is kept so that values restored during
						// initialization survive.
						if (_dataSource != null && !InputPanel.Initializing)
							_dataMember = string.Empty;
					}
					else
					{
						// The first assignment from null keeps any DataMember set earlier. Setting
						// DataMember before DataSource therefore works.
						if (_dataSource != null)
							_dataMember = string.Empty;
					}
					SetDataBinding(value, _dataMember);
				}
			}
		}

		/// <summary>
		/// Gets or sets the specific list in a <see cref="InputDataNavigator.DataSource"/> object that the
		/// <see cref="InputDataNavigator"/> navigates.
		/// </summary>
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
		[C1Category("Data")]
		[C1Description("InputDataNavigator.DataMember", "The specific list in a DataSource object that the InputDataNavigator navigates.")]
		public string DataMember
		{
			get
			{
				return _dataMember;
			}
			set
			{
				// Null is stored as an empty string, which means the whole source is used as the
				// list.
				if (value == null)
					value = string.Empty;
				if (_dataMember != value)
				{
					// Without a source the member is only stored. It takes effect when DataSource
					// is set later.
					if (_dataSource != null)
						SetDataBinding(_dataSource, value);
					else
						_dataMember = value;                
				}
			}
		}

		/// <summary>
		/// Gets or sets the position of a <see cref="Binding"/>in the <see cref="CurrencyManager"/>.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(true)]
		[Browsable(false)]
		public int Position
		{
			get
			{
				// Returns -1 when unbound.
				if (_cm == null)
					return -1;
				else
					return _cm.Position;
			}
			set
			{
				// Setting Position while unbound is silently ignored. When bound, CurrencyManager
				// clamps values outside 0..Count-1.
				if (_cm != null)
					_cm.Position = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="CurrencyManager"/> associated with the bound data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public CurrencyManager CurrencyManager
		{
			get { return _cm; }
		}

		/// <summary>
		/// Gets or sets what chunks appear on the <see cref="InputDataNavigator"/>.
		/// </summary>
		[DefaultValue(InputNavigatorItems.All)]
		[Editor("C1.Win.Design.FlagEditor, C1.Win.5.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		[C1Category("Appearance")]
		[C1Description("InputDataNavigator.NavigatorItems", "Indicates which items should appear on the InputDataNavigator.")]
		public InputNavigatorItems NavigatorItems
		{
			get { return XInputDataNavigator.NavigatorItems; }
			set { XInputDataNavigator.NavigatorItems = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the edit button is displayed in this <see cref="InputDataNavigator"/>.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("InputDataNavigator.ShowEditButton", "Indicates whether the 'Edit' button should appear on the InputDataNavigator.")]
		public bool ShowEditButton
		{
			get { return XInputDataNavigator.ShowEditButton; }
			set { XInputDataNavigator.ShowEditButton = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the save button is displayed in this <see cref="InputDataNavigator"/>.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("InputDataNavigator.ShowSaveButton", "Indicates whether the 'Save Data' button should appear on the InputDataNavigator.")]
		public bool ShowSaveButton
		{
			get { return XInputDataNavigator.ShowSaveButton; }
			set { XInputDataNavigator.ShowSaveButton = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the reload button is displayed in this <see cref="InputDataNavigator"/>.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Appearance")]
		[C1Description("InputDataNavigator.ShowReloadButton", "Indicates whether the 'Reload Data' button should appear on the InputDataNavigator.")]
		public bool ShowReloadButton
		{
			get { return XInputDataNavigator.ShowReloadButton; }
			set { XInputDataNavigator.ShowReloadButton = value; }
		}

		/// <summary>
		/// Gets or sets the size of the images that will be displayed on the buttons.
		/// </summary>
		/// <remarks>
		/// See also <see cref="InputDataNavigator.ImageAlign"/> and <see cref="InputDataNavigator.ImageScaling"/>.
		/// </remarks>
		[DefaultValue(typeof(Size),"-1, -1")]
		[Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("InputDataNavigator.ImageSize", "The size of the images that will be displayed on the buttons.")]
		public Size ImageSize
		{
			get { return XInputDataNavigator.ImageSize; }
			set { XInputDataNavigator.ImageSize = value; }
		}

		/// <summary>
		/// Gets or sets the alignment of the image within the bounds specified
		/// by the <see cref="InputDataNavigator.ImageSize"/> property.
		/// </summary>
		/// <remarks>
		/// See also <see cref="InputDataNavigator.ImageSize"/> and <see cref="InputDataNavigator.ImageScaling"/>.
		/// </remarks>
		[DefaultValue(InputImageAlignment.MiddleCenter)]
		[Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("InputDataNavigator.ImageAlign", "The alignment of the image within the bounds specified by the ImageSize property.")]
		public InputImageAlignment ImageAlign
		{
			get { return XInputDataNavigator.ImageAlign; }
			set { XInputDataNavigator.ImageAlign = value; }
		}

		/// <summary>
		/// Specifies how the image will be scaled to fit within the size specified
		/// by the <see cref="InputDataNavigator.ImageSize"/> property.
		/// </summary>
		[DefaultValue(InputImageScaling.Scale)]
		[Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("InputDataNavigator.ImageScaling", "Specifies how the image will be scaled to fit within 'ImageSize'.")]
		public InputImageScaling ImageScaling
		{
			get { return XInputDataNavigator.ImageScaling; }
			set { XInputDataNavigator.ImageScaling = value; }
		}

		/// <summary>
		/// Gets or sets the width of the text box that displays the current position.
		/// </summary>
		[DefaultValue(50)]
		[Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("InputDataNavigator.PositionWidth", "The width of the text box that displays the current position.")]
		public int PositionWidth
		{
			get { return XInputDataNavigator.PositionWidth; }
			set { XInputDataNavigator.PositionWidth = value; }
		}

		/// <summary>
		/// Gets or sets how text is aligned in the text box that displays the current position.
		/// </summary>
		[DefaultValue(System.Windows.Forms.HorizontalAlignment.Left)]
		[Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("InputDataNavigator.TextAlign", "Gets or sets how text is aligned in the text box that displays the current position.")]
		public HorizontalAlignment TextAlign
		{
			get { return XInputDataNavigator.TextAlign; }
			set { XInputDataNavigator.TextAlign = value; }
		}

		/// <summary>
		/// Gets or sets a string displayed as the count label after the text box displaying the current position.
		/// </summary>
		/// <remarks>
		/// The string must contain the {0} composite format item: at run time it will be replaced by a number,
		/// representing the count of rows in the <see cref="CurrencyManager"/>.
		/// </remarks>
		[Localizable(true)]
		[C1Category("Appearance")]
		[C1Description("InputDataNavigator.CountLabelFormat", "A string displayed as the count label.")]
		public string CountLabelFormat
		{
			get { return _countLabelFormat; }
			set
			{
				if (_countLabelFormat != value)
				{
					// Null, or a format without {0}, throws instead of being stored. For example,
					// the format "of {0}" with 25 rows in the manager displays "of 25". Assigning
					// the current value again skips both the check and the label update.
					if (value == null || value.IndexOf("{0}") < 0)
						throw new ApplicationException(DesignStrings.Misc.NoArgumentInCountLabel);
					_countLabelFormat = value;
					XInputDataNavigator.UpdateCountLabel();
				}
			}
		}

		/// <summary>
		/// Determines if the <see cref="InputDataNavigator.CountLabelFormat"/> property needs to be serialized.
		/// </summary>
		protected bool ShouldSerializeCountLabelFormat()
		{
			// Compared with the current default. Because the default comes from localized strings,
			// the result can differ between cultures.
			return !CountLabelFormat.Equals(DefaultCountLabelFormat);
		}

		/// <summary>
		/// Resets the value of the <see cref="InputDataNavigator.CountLabelFormat"/> property to default.
		/// </summary>
		protected void ResetCountLabelFormat()
		{
			CountLabelFormat = DefaultCountLabelFormat;
		}

		/// <summary>
		/// Gets the default value of a <see cref="InputDataNavigator.CountLabelFormat"/> property.
		/// </summary>
		protected virtual string DefaultCountLabelFormat
		{
			get { return DesignStrings.Misc.OfX; }
		}

		/// <summary>
		/// Gets or sets the error message that appears if the specified position number is incorrect.
		/// </summary>
		[Localizable(true)]
		[C1Category("Localization")]
		[C1Description("InputDataNavigator.WrongPositionErrorText", "Error message that appears if the specified position number is incorrect.")]
		public string WrongPositionErrorText
		{
			get
			{
				return XInputDataNavigator.WrongPositionErrorText;
			}
			set
			{
				// Unlike CountLabelFormat, a null value or one without {0} is silently ignored and
				// the previous text stays. This includes a value read by Load.
				if (value != null && value.IndexOf("{0}") >= 0)
					XInputDataNavigator.WrongPositionErrorText = value;
			}
		}

		/// <summary>
		/// Determines if the <see cref="InputDataNavigator.WrongPositionErrorText"/>
		/// property needs to be serialized.
		/// </summary>
		protected bool ShouldSerializeWrongPositionErrorText()
		{
			// Only a text different from InputConst.DataNavigator_WrongPositionText is serialized.
			// Save uses this same test.
			return WrongPositionErrorText != InputConst.DataNavigator_WrongPositionText;
		}

		/// <summary>
		/// Resets the value of the <see cref="InputDataNavigator.WrongPositionErrorText"/>
		/// property to default.
		/// </summary>
		protected void ResetWrongPositionErrorText()
		{
			WrongPositionErrorText = InputConst.DataNavigator_WrongPositionText;
		}

		/// <summary>
		/// Gets or sets the ContextMenuStrip associated with this InputDataNavigator.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public ContextMenuStrip ContextMenuStrip
		{
			// The menu belongs to the position text box. Replacing the text box would lose it.
			get { return XInputDataNavigator.TextBoxControl.ContextMenuStrip; }
			set { XInputDataNavigator.TextBoxControl.ContextMenuStrip = value; }
		}

		/// <summary>
		/// Gets the text box used to display the current position.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public TextBox TextBox
		{
			get { return XInputDataNavigator.TextBoxControl; }
		}

		/// <summary>
		/// Gets or sets a ToolTip associated with the 'Move First' button.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("ToolTips")]
		[C1Description("InputDataNavigator.MoveFirstToolTip", "The ToolTip associated with the 'Move First' button.")]
		public string MoveFirstToolTip
		{
			get
			{
				return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.MoveFirst);
			}
			set 
			{ 
				XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MoveFirst, value); 
			}
		}

		/// <summary>
		/// Gets or sets a ToolTip associated with the 'Move Previous' button.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("ToolTips")]
		[C1Description("InputDataNavigator.MovePreviousToolTip", "The ToolTip associated with the 'Move Previous' button.")]
		public string MovePreviousToolTip
		{
			get
			{
				return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.MovePrevious);
			}
			set 
			{ 
				XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MovePrevious, value); 
			}
		}

		/// <summary>
		/// Gets or sets a ToolTip associated with the 'Move Next' button.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("ToolTips")]
		[C1Description("InputDataNavigator.MoveNextToolTip", "The ToolTip associated with the 'Move Next' button.")]
		public string MoveNextToolTip
		{
			get
			{
				return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.MoveNext);
			}
			set 
			{ 
				XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MoveNext, value); 
			}
		}

		/// <summary>
		/// Gets or sets a ToolTip associated with the 'Move Last' button.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("ToolTips")]
		[C1Description("InputDataNavigator.MoveLastToolTip", "The ToolTip associated with the 'Move Last' button.")]
		public string MoveLastToolTip
		{
			get
			{
				return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.MoveLast);
			}
			set 
			{ 
				XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MoveLast, value); 
			}
		}

		/// <summary>
		/// Gets or sets a ToolTip associated with the 'Add New' button.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("ToolTips")]
		[C1Description("InputDataNavigator.AddNewToolTip", "The ToolTip associated with the 'Add New' button.")]
		public string AddNewToolTip
		{
			get
			{
				return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.AddNew);
			}
			set 
			{ 
				XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.AddNew, value); 
			}
		}

		/// <summary>
		/// Gets or sets a ToolTip associated with the 'Delete' button.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("ToolTips")]
		[C1Description("InputDataNavigator.DeleteToolTip", "The ToolTip associated with the 'Delete' button.")]
		public string DeleteToolTip
		{
			get
			{
				return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Delete);
			}
			set 
			{ 
				XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Delete, value); 
			}
		}

		/// <summary>
		/// Gets or sets a ToolTip associated with the 'Edit' button.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("ToolTips")]
		[C1Description("InputDataNavigator.EditToolTip", "The ToolTip associated with the 'Edit' button.")]
		public string EditToolTip
		{
			get
			{
				return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Edit);
			}
			set 
			{ 
				XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Edit, value); 
			}
		}

		/// <summary>
		/// Gets or sets a ToolTip associated with the 'Apply' button.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("ToolTips")]
		[C1Description("InputDataNavigator.ApplyToolTip", "The ToolTip associated with the 'Apply' button.")]
		public string ApplyToolTip
		{
			get
			{
				return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Apply);
			}
			set 
			{ 
				XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Apply, value); 
			}
		}

		/// <summary>
		/// Gets or sets a ToolTip associated with the 'Cancel' button.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("ToolTips")]
		[C1Description("InputDataNavigator.CancelToolTip", "The ToolTip associated with the 'Cancel' button.")]
		public string CancelToolTip
		{
			get
			{
				return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Cancel);
			}
			set 
			{ 
				XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Cancel, value); 
			}
		}

		/// <summary>
		/// Gets or sets a ToolTip associated with the 'Save Data' button.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("ToolTips")]
		[C1Description("InputDataNavigator.SaveToolTip", "The ToolTip associated with the 'Save Data' button.")]
		public string SaveToolTip
		{
			get
			{
				return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Save);
			}
			set 
			{ 
				XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Save, value); 
			}
		}

		/// <summary>
		/// Gets or sets a ToolTip associated with the 'Reload Data' button.
		/// </summary>
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("ToolTips")]
		[C1Description("InputDataNavigator.ReloadToolTip", "The ToolTip associated with the 'Reload Data' button.")]
		public string ReloadToolTip
		{
			get
			{
				return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Reload);
			}
			set 
			{ 
				XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Reload, value); 
			}
		}        
		#endregion

		#region Images

		/// <summary>
		/// Gets or sets an image associated with the 'Move First' button.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		[C1Category("Images")]
		[C1Description("InputDataNavigator.MoveFirstImage", "The image associated with the 'Move First' button.")]
		public Image MoveFirstImage
		{
			get
			{
				return XInputDataNavigator.MoveFirstImage;
			}
			set 
			{ 
				XInputDataNavigator.MoveFirstImage = value; 
			}
		}

		/// <summary>
		/// Gets or sets an image associated with the 'Move Previous' button.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		[C1Category("Images")]
		[C1Description("InputDataNavigator.MovePreviousImage", "The image associated with the 'Move Previous' button.")]
		public Image MovePreviousImage
		{
			get
			{
				return XInputDataNavigator.MovePreviousImage;
			}
			set 
			{ 
				XInputDataNavigator.MovePreviousImage = value; 
			}
		}

		/// <summary>
		/// Gets or sets an image associated with the 'Move Next' button.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		[C1Category("Images")]
		[C1Description("InputDataNavigator.MoveNextImage", "The image associated with the 'Move Next' button.")]
		public Image MoveNextImage
		{
			get
			{
				return XInputDataNavigator.MoveNextImage;
			}
			set 
			{ 
				XInputDataNavigator.MoveNextImage = value; 
			}
		}

		/// <summary>
		/// Gets or sets an image associated with the 'Move Last' button.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		[C1Category("Images")]
		[C1Description("InputDataNavigator.MoveLastImage", "The image associated with the 'Move Last' button.")]
		public Image MoveLastImage
		{
			get
			{
				return XInputDataNavigator.MoveLastImage;
			}
			set 
			{ 
				XInputDataNavigator.MoveLastImage = value; 
			}
		}

		/// <summary>
		/// Gets or sets an image associated with the 'Add New' button.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		[C1Category("Images")]
		[C1Description("InputDataNavigator.AddNewImage", "The image associated with the 'Add New' button.")]
		public Image AddNewImage
		{
			get
			{
				return XInputDataNavigator.AddNewImage;
			}
			set 
			{ 
				XInputDataNavigator.AddNewImage = value; 
			}
		}

		/// <summary>
		/// Gets or sets an image associated with the 'Delete' button.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		[C1Category("Images")]
		[C1Description("InputDataNavigator.DeleteImage", "The image associated with the 'Delete' button.")]
		public Image DeleteImage
		{
			get
			{
				return XInputDataNavigator.DeleteImage;
			}
			set 
			{ 
				XInputDataNavigator.DeleteImage = value; 
			}
		}

		/// <summary>
		/// Gets or sets an image associated with the 'Edit' button.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		[C1Category("Images")]
		[C1Description("InputDataNavigator.EditImage", "The image associated with the 'Edit' button.")]
		public Image EditImage
		{
			get
			{
				return XInputDataNavigator.EditImage;
			}
			set 
			{ 
				XInputDataNavigator.EditImage = value; 
			}
		}

		/// <summary>
		/// Gets or sets an image associated with the 'Apply' button.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		[C1Category("Images")]
		[C1Description("InputDataNavigator.ApplyImage", "The image associated with the 'Apply' button.")]
		public Image ApplyImage
		{
			get
			{
				return XInputDataNavigator.ApplyImage;
			}
			set 
			{ 
				XInputDataNavigator.ApplyImage = value; 
			}
		}

		/// <summary>
		/// Gets or sets an image associated with the 'Cancel' button.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		[C1Category("Images")]
		[C1Description("InputDataNavigator.CancelImage", "The image associated with the 'Cancel' button.")]
		public Image CancelImage
		{
			get
			{
				return XInputDataNavigator.CancelImage;
			}
			set 
			{ 
				XInputDataNavigator.CancelImage = value; 
			}
		}

		/// <summary>
		/// Gets or sets an image associated with the 'Save Data' button.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		[C1Category("Images")]
		[C1Description("InputDataNavigator.SaveImage", "The image associated with the 'Save Data' button.")]
		public Image SaveImage
		{
			get
			{
				return XInputDataNavigator.SaveImage;
			}
			set 
			{ 
				XInputDataNavigator.SaveImage = value; 
			}
		}

		/// <summary>
		/// Gets or sets an image associated with the 'Reload Data' button.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Localizable(true)]
		[C1Category("Images")]
		[C1Description("InputDataNavigator.ReloadImage", "The image associated with the 'Reload Data' button.")]
		public Image ReloadImage
		{
			get
			{
				return XInputDataNavigator.ReloadImage;
			}
			set 
			{ 
				XInputDataNavigator.ReloadImage = value; 
			}
		}        
		#endregion

		#region Behavior

		/// <summary>
		/// Gets or sets the interval before the 'Move Previous' and 'Move Next' buttons
		/// start firing click events, in milliseconds.
		/// </summary>
		/// <remarks>
		/// If the button is kept pressed for less than this interval, it acts like clicked only once.
		/// </remarks>
		[DefaultValue(500)]
		[C1Category("Behavior")]
		[C1Description("InputDataNavigator.MoveButtonPressDelay", "The interval before the 'Move Previous' and 'Move Next' buttons start firing click events, in milliseconds.")]
		public int MoveButtonPressDelay
		{
			get { return XInputDataNavigator.MoveButtonPressDelay; }
			set { XInputDataNavigator.MoveButtonPressDelay = value; }
		}

		/// <summary>
		/// Gets or sets the interval between clicks for the 'Move Previous' and 'Move Next' buttons
		/// when they are kept pressed, in milliseconds.
		/// </summary>
		/// <remarks>
		/// If the button is kept pressed longer than <see cref="MoveButtonPressDelay"/>, the component
		/// will fire click events every timespan set by this property until the button gets released.
		/// </remarks>
		[DefaultValue(150)]
		[C1Category("Behavior")]
		[C1Description("InputDataNavigator.MoveButtonPressInterval", "The interval between clicks when the 'Move Previous' and 'Move Next' buttons are kept pressed, in milliseconds.")]
		public int MoveButtonPressInterval
		{
			get { return XInputDataNavigator.MoveButtonPressInterval; }
			set { XInputDataNavigator.MoveButtonPressInterval = value; }
		}

		/// <summary>
		/// Occurs before deleting a row.
		/// Allows to ask the user and cancel deleting if necessary.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputDataNavigator.ConfirmDelete", "Occurs before deleting a row. Allows to ask the user and cancel deleting if necessary.")]
		public event CancelEventHandler ConfirmDelete;

		/// <summary>
		/// Raises the ConfirmDelete event.
		/// </summary>
		/// <param name="e">A <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnConfirmDelete(CancelEventArgs e)
		{
			if (ConfirmDelete != null)
				ConfirmDelete(this, e);
		}

		internal void RaiseConfirmDelete(CancelEventArgs e)
		{
			// The Raise helpers do nothing once the component is disposed, because the element and
			// currency manager can still call back after disposal.
			if (!IsDisposed)
				OnConfirmDelete(e);
		}        
		#endregion

		#region Action
		/// <summary>
		/// Occurs when the 'Edit' button has been clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("InputDataNavigator.Editing", "Occurs when the 'Edit' button has been clicked.")]
		public event InputNavigatorEditingEventHandler Editing;

		/// <summary>
		/// Raises the Editing event.
		/// </summary>
		/// <param name="e">A <see cref="InputNavigatorEditingEventArgs"/> that contains the event data.</param>
		protected virtual void OnEditing(InputNavigatorEditingEventArgs e)
		{
			if (Editing != null)
				Editing(this, e);
		}

		internal void RaiseEditing(int rowIndex)
		{
			if (!IsDisposed)
				OnEditing(new InputNavigatorEditingEventArgs(rowIndex));
		}

		/// <summary>
		/// Occurs when the 'Save Data' button has been clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("InputDataNavigator.SaveData", "Occurs when the 'Save Data' button has been clicked.")]
		public event EventHandler SaveData;

		/// <summary>
		/// Raises the SaveData event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnSaveData(EventArgs e)
		{
			if (SaveData != null)
				SaveData(this, e);
		}

		internal void RaiseSaveData()
		{
			if (!IsDisposed)
				OnSaveData(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the 'Reload Data' button has been clicked.
		/// </summary>
		[C1Category("Action")]
		[C1Description("InputDataNavigator.ReloadData", "Occurs when the 'Reload Data' button has been clicked.")]
		public event EventHandler ReloadData;

		/// <summary>
		/// Raises the ReloadData event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnReloadData(EventArgs e)
		{
			if (ReloadData != null)
				ReloadData(this, e);
		}

		internal void RaiseReloadData()
		{
			if (!IsDisposed)
				OnReloadData(EventArgs.Empty);
		}
		#endregion

		#region Behavior

		/// <summary>
		/// Occurs when the current position has been changed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputDataNavigator.PositionChanged", "Occurs when the current position has been changed.")]
		public event EventHandler PositionChanged;

		/// <summary>
		/// Raises the <see cref="InputDataNavigator.PositionChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnPositionChanged(EventArgs e)
		{
			if (PositionChanged != null)
				PositionChanged(this, e);
		}

		internal void RaisePositionChanged()
		{
			if (!IsDisposed)
				OnPositionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when an exception is thrown performing an action on button click.
		/// </summary>
		/// <remarks>
		/// <para>If the event handler sets the
		/// <see cref="InputNavigatorErrorEventArgs.Handled"/> property to <b>true</b>,
		/// the exception will not be rethrown, otherwise the user will possibly see
		/// a message box about the exception if no other event handler has declared it
		/// either.</para>
		/// </remarks>
		[C1Category("Behavior")]
		[C1Description("InputDataNavigator.Error", "Occurs when an exception is thrown performing an action on button click.")]
		public event InputNavigatorErrorEventHandler Error;

		/// <summary>
		/// Raises the Error event.
		/// </summary>
		/// <param name="e">An <see cref="InputNavigatorErrorEventArgs"/> that contains the event data.</param>
		protected virtual void OnError(InputNavigatorErrorEventArgs e)
		{
			if (Error != null)
				Error(this, e);
		}

		internal void RaiseError(InputNavigatorErrorEventArgs e)
		{
			if (!IsDisposed)
				OnError(e);
		}

		/// <summary>
		/// Occurs when a navigator button is clicked, before its built-in processing.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputDataNavigator.BeforeButtonClick", "Occurs when a navigator button is clicked, before its built-in processing.")]
		public event InputNavigatorClickEventHandler BeforeButtonClick;

		/// <summary>
		/// Raises the BeforeButtonClick event.
		/// </summary>
		/// <param name="e">A <see cref="InputNavigatorClickEventArgs"/> that contains the event data.</param>
		protected virtual void OnBeforeButtonClick(InputNavigatorClickEventArgs e)
		{
			if (BeforeButtonClick != null)
				BeforeButtonClick(this, e);
		}

		/// <summary>
		/// Occurs when a navigator button is clicked.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("InputDataNavigator.ButtonClick", "Occurs when a navigator button is clicked.")]
		public event InputNavigatorClickEventHandler ButtonClick;

		/// <summary>
		/// Raises the InputNavigatorClick event.
		/// </summary>
		/// <param name="e">An <see cref="InputNavigatorClickEventArgs"/> that contains the event data.</param>
		protected virtual void OnButtonClick(InputNavigatorClickEventArgs e)
		{
			// Three stages run in a fixed order: BeforeButtonClick, then the built-in action
			// unless a handler set Handled, then ButtonClick. ButtonClick fires even when Handled
			// is true. IsDisposed is checked again before each stage because any handler or
			// built-in action may dispose the component.
			if (!IsDisposed)
				OnBeforeButtonClick(e);
			if (!IsDisposed && !e.Handled)
			{
				switch (e.Button)
				{
					case InputNavigatorButton.MoveFirst:
						XInputDataNavigator.OnMoveFirst();
						break;
					case InputNavigatorButton.MovePrevious:
						XInputDataNavigator.OnMovePrevious(false);
						break;
					case InputNavigatorButton.MoveNext:
						XInputDataNavigator.OnMoveNext(false);
						break;
					case InputNavigatorButton.MoveLast:
						XInputDataNavigator.OnMoveLast();
						break;
					case InputNavigatorButton.AddNew:
						XInputDataNavigator.OnAddNew();
						break;
					case InputNavigatorButton.Delete:
						XInputDataNavigator.OnDelete();
						break;
					case InputNavigatorButton.Edit:
						XInputDataNavigator.OnEdit();
						break;
					case InputNavigatorButton.Apply:
						XInputDataNavigator.OnApply();
						break;
					case InputNavigatorButton.Cancel:
						XInputDataNavigator.OnCancel();
						break;
					case InputNavigatorButton.Save:
						XInputDataNavigator.OnSave();
						break;
					case InputNavigatorButton.Reload:
						XInputDataNavigator.OnReload();
						break;
				}
			}
			if (!IsDisposed && ButtonClick != null)
				ButtonClick(this, e);
		}

		internal void RaiseButtonClick(InputNavigatorButton button)
		{
			if (!IsDisposed)
			{
				// Mouse capture is kept for MovePrevious and MoveNext. Those buttons repeat while
				// held (see MoveButtonPressDelay and MoveButtonPressInterval), so they must keep
				// receiving mouse input until the button is released.
				if (button != InputNavigatorButton.MovePrevious && button != InputNavigatorButton.MoveNext)
					Util.Win.Win32.ReleaseCapture();		// fix for problem with the Delete button: after pressing OK in the messsage box, it would still be "pressed"
				// The whole form is validated before the action runs. If validation fails (for
				// example, the focused editor rejects its value), no click event is raised and no
				// navigation happens.
				if (Validate())
					OnButtonClick(new InputNavigatorClickEventArgs(button));
			}
		}
		#endregion

		#region Strongly hidden
		/// <summary>
		/// Occurs when the component is validating.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event CancelEventHandler Validating;

		/// <summary>
		/// Occurs when the component is finished validating.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Validated;

		/// <summary>
		/// Occurs when the component is clicked.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler Click;

		/// <summary>
		/// Occurs when the component is double-clicked.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler DoubleClick;

		/// <summary>
		/// Occurs when the is a change in the <see cref="InputDataNavigator.Text"/> property value.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged;
		#endregion

		#region Hidden

		/// <summary>
		/// Gets or sets the property value of the object specified in the <see cref="InputComponent.DataField"/> property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Bindable(false)]
		[Localizable(false)]
		public override string Text
		{
			get { return base.Text; }
			// Writes are ignored. The navigator shows a position, not a bound value. BoundValue,
			// DataField and DisableOnNoData ignore writes for the same reason.
			set { }
		}

		/// <summary>
		/// Occurs when the bound value is changed.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler BoundValueChanged;

		/// <summary>
		/// Gets or sets the current value of the databinding control.
		/// </summary>
		[Bindable(false)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object BoundValue
		{
			get { return base.BoundValue; }
			set { }
		}

		/// <summary>
		/// Gets or sets the property name of the data object to bind.
		/// </summary> 
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string DataField
		{
			get { return base.DataField; }
			set { }
		}

		/// <summary>
		/// Gets or sets the value indicating whether to disable the control when there is no data to bind onto.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool DisableOnNoData
		{
			get { return base.DisableOnNoData; }
			set { }
		}
		#endregion

		#region Methods

		/// <summary>
		/// Associates this <see cref="T:InputDataNavigator"/> control with the specified
		/// data source and data member.
		/// </summary> 
		public void SetDataBinding(object dataSource, string dataMember)
		{
			// Null and empty members are treated alike. If neither the source nor the member
			// changed, the call is a no-op and the manager is not resolved again.
			if (dataMember == null)
				dataMember = string.Empty;
			if (dataSource != _dataSource || dataMember != _dataMember)
			{
				_dataSource = dataSource;
				_dataMember = dataMember;
				UpdateCurrencyManager();
			}
		}

		/// <summary>
		/// Simulates a click on the specified button.
		/// </summary>
		public void ClickButton(InputNavigatorButton button)
		{
			// A programmatic click obeys the same rules as a mouse click. Nothing happens if the
			// component cannot be clicked or the button is currently disabled, and form validation
			// still applies.
			if (InputUtil.CanClick(this) && XInputDataNavigator.IsButtonEnabled(button))
				RaiseButtonClick(button);
		}
		#endregion

		#region Internal

		internal override NewItemType GetItemType()
		{
			return NewItemType.InputDataNavigator;
		}

		internal override void CreateElement()
		{
			// The field gets the default together with the element. Setters,
			// ShouldSerializeCountLabelFormat and Load then never start from null.
			_countLabelFormat = DefaultCountLabelFormat;
			XInputElement = new XInputDataNavigator(this);
		}

		internal override void InitializeNewItem(InputComponentCollection collection)
		{
			// The strip holds 11 frames. ExtractImageH takes frame i of 11, and the indexes follow
			// button order from MoveFirst (0) to Reload (10). Adding a button means changing both
			// the frame count and the strip.
			Image img = InputUtil.GetImageFromResource("NavigatorImages.png");
			MoveFirstImage = InputUtil.ExtractImageH(img, 0, 11);
			XInputDataNavigator.SetButtonToolTip(
				InputNavigatorButton.MoveFirst, DesignStrings.Misc.MoveFirst);
			MovePreviousImage = InputUtil.ExtractImageH(img, 1, 11);
			XInputDataNavigator.SetButtonToolTip(
				InputNavigatorButton.MovePrevious, DesignStrings.Misc.MovePrevious);
			MoveNextImage = InputUtil.ExtractImageH(img, 2, 11);
			XInputDataNavigator.SetButtonToolTip(
				InputNavigatorButton.MoveNext, DesignStrings.Misc.MoveNext);
			MoveLastImage = InputUtil.ExtractImageH(img, 3, 11);
			XInputDataNavigator.SetButtonToolTip(
				InputNavigatorButton.MoveLast, DesignStrings.Misc.MoveLast);
			AddNewImage = InputUtil.ExtractImageH(img, 4, 11);
			XInputDataNavigator.SetButtonToolTip(
				InputNavigatorButton.AddNew, DesignStrings.Misc.AddNew);
			DeleteImage = InputUtil.ExtractImageH(img, 5, 11);
			XInputDataNavigator.SetButtonToolTip(
				InputNavigatorButton.Delete, DesignStrings.Misc.Delete);
			EditImage = InputUtil.ExtractImageH(img, 6, 11);
			XInputDataNavigator.SetButtonToolTip(
				InputNavigatorButton.Edit, DesignStrings.Misc.Edit);
			ApplyImage = InputUtil.ExtractImageH(img, 7, 11);
			XInputDataNavigator.SetButtonToolTip(
				InputNavigatorButton.Apply, DesignStrings.Misc.ApplyChanges);
			CancelImage = InputUtil.ExtractImageH(img, 8, 11);
			XInputDataNavigator.SetButtonToolTip(
				InputNavigatorButton.Cancel, DesignStrings.Misc.CancelChanges);
			SaveImage = InputUtil.ExtractImageH(img, 9, 11);
			XInputDataNavigator.SetButtonToolTip(
				InputNavigatorButton.Save, DesignStrings.Misc.SaveData);
			ReloadImage = InputUtil.ExtractImageH(img, 10, 11);
			XInputDataNavigator.SetButtonToolTip(
				InputNavigatorButton.Reload, DesignStrings.Misc.ReloadData);
			// These values must match the DefaultValue attributes and the defaults used in Load
			// and Save. Otherwise a new item would be written out as non-default.
			MoveButtonPressDelay = 500;
			MoveButtonPressInterval = 150;
		}

		internal override void OnBindingContextChanged()
		{
			// Currency managers are per BindingContext, so a new context must resolve a new
			// manager.
			base.OnBindingContextChanged();
			UpdateCurrencyManager();
		}

		internal override void UpdateDataSource(object dataSource, object prevDataSource)
		{
			// The panel's data source change is only followed when this navigator was using the
			// panel's previous source. A navigator bound to a different source keeps its own
			// binding.
			if (_dataSource == prevDataSource)
				SetDataBinding(dataSource, _dataMember);
			base.UpdateDataSource(dataSource, prevDataSource);
		}

		private void UpdateCurrencyManager()
		{
			GaldaZoPanel ip = InputPanel;
            CurrencyManager newCm = null;
            // A currency manager is only resolved at run time, outside panel initialization, with
            // a panel and a source present. In every other case the navigator is treated as
            // unbound: Position is -1 and the buttons update from a null manager.
            if (_dataSource != null && ip != null && !ip.InDesignMode && !ip.Initializing)
			{
                // The panel's BindingContext is used so the navigator shares its currency manager
                // with other controls bound to the same source and member through that context.
                // Moving here moves them.
                BindingContext bc = ip.BindingContext;
				if (bc != null)
                    newCm = bc[_dataSource, _dataMember] as CurrencyManager;
			}
            // The UI is refreshed and handlers are moved only when the manager really changes.
            // Repeated calls with the same binding cost nothing.
            if (newCm != _cm)
            {
                if (_cm != null)
                {
                    // Handlers are detached from the old manager before it is replaced, so events
                    // from a previous binding no longer update this navigator.
                    _cm.PositionChanged -= new EventHandler(CurrencyManager_PositionChanged);
                    _cm.ListChanged -= new ListChangedEventHandler(CurrencyManager_ListChanged);
                }
                _cm = newCm;
                if (newCm != null)
                {
                    _cm.PositionChanged += new EventHandler(CurrencyManager_PositionChanged);
                    _cm.ListChanged += new ListChangedEventHandler(CurrencyManager_ListChanged);
                }
                // All three parts of the display are refreshed because position, count and button
                // states all depend on the manager.
                XInputDataNavigator.UpdateButtons();
                XInputDataNavigator.UpdatePositionText();
                XInputDataNavigator.UpdateCountLabel();
            }
        }

		private void CurrencyManager_PositionChanged(object sender, EventArgs e)
		{
			// Buttons and position text are refreshed before PositionChanged is raised, so
			// handlers see the navigator already showing the new row.
			XInputDataNavigator.UpdateButtons();
			XInputDataNavigator.UpdatePositionText();
			RaisePositionChanged();
		}

		private void CurrencyManager_ListChanged(object sender, ListChangedEventArgs e)
		{
			// The position text is rewritten on Reset and on a deletion. Other list changes refresh
			// only the buttons and the count; a change that moves the current row also arrives
			// through PositionChanged, except a deletion of the current last row on Mono.
			if (e.ListChangedType == ListChangedType.Reset || e.ListChangedType == ListChangedType.ItemDeleted)
				XInputDataNavigator.UpdatePositionText();
			XInputDataNavigator.UpdateButtons();
			// The count label is refreshed on every list change, so additions and deletions show
			// at once.
			XInputDataNavigator.UpdateCountLabel();
		}

		//--------------------------------------------------
		// Serialization
		//--------------------------------------------------
		internal override void Load(XmlNode node)
		{
			// Text and data properties are excluded. The binding comes from DataSource and
			// DataMember, not from the XML.
			LoadCommonProperties(node, ExcludedProperties.Text | ExcludedProperties.Data);

			TypeConverter conv;
			string val;

			// Every attribute that is absent resets its property to the default instead of keeping
			// the current value. A load therefore fully defines the state, including clearing the
			// tooltips set by InitializeNewItem.
			val = Framework.XmlUtil.Read(node, "navigatorItems", string.Empty);
			if (val.Length > 0)
			{
				conv = TypeDescriptor.GetConverter(typeof(InputNavigatorItems));
				// The flags value is converted with the invariant culture, so a comma-separated
				// combination of names round-trips regardless of UI culture.
				NavigatorItems = (InputNavigatorItems)conv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, val);
			}
			else
				NavigatorItems = InputNavigatorItems.All;

			ShowEditButton = Framework.XmlUtil.Read(node, "showEditButton", false);
			ShowSaveButton = Framework.XmlUtil.Read(node, "showSaveButton", false);
			ShowReloadButton = Framework.XmlUtil.Read(node, "showReloadButton", false);

			conv = TypeDescriptor.GetConverter(typeof(Size));
			val = Framework.XmlUtil.Read(node, "imageSize", "-1, -1");
			// The size is parsed with the invariant culture, matching Save. "-1, -1" is the same
			// default as the ImageSize DefaultValue attribute.
			ImageSize = (Size)conv.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, val);

			val = Framework.XmlUtil.Read(node, "imageAlign", string.Empty);
			// Enum.Parse here is case-sensitive and throws on an unknown name. It matches the
			// ToString() output that Save writes.
			if (val.Length > 0)
				ImageAlign = (InputImageAlignment)Enum.Parse(typeof(InputImageAlignment), val);
			else
				ImageAlign = InputImageAlignment.MiddleCenter;

			val = Framework.XmlUtil.Read(node, "imageScaling", string.Empty);
			if (val.Length > 0)
				ImageScaling = (InputImageScaling)Enum.Parse(typeof(InputImageScaling), val);
			else
				ImageScaling = InputImageScaling.Scale;

			PositionWidth = Framework.XmlUtil.Read(node, "positionWidth", 50);

			val = Framework.XmlUtil.Read(node, "textAlign", string.Empty);
			if (val.Length > 0)
				TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), val);
			else
				TextAlign = System.Windows.Forms.HorizontalAlignment.Left;

			// An empty or missing attribute restores the localized default. A non-empty value
			// without {0} makes the CountLabelFormat setter throw.
			val = Framework.XmlUtil.Read(node, "countLabelFormat", string.Empty);
			if (val.Length > 0)
				CountLabelFormat = val;
			else
				ResetCountLabelFormat();

			val = Framework.XmlUtil.Read(node, "wrongPositionErrorText", string.Empty);
			if (val.Length > 0)
				WrongPositionErrorText = val;
			else
				ResetWrongPositionErrorText();

			MoveButtonPressDelay = Framework.XmlUtil.Read(node, "moveButtonPressDelay", 500);
			MoveButtonPressInterval = Framework.XmlUtil.Read(node, "moveButtonPressInterval", 150);

			MoveFirstToolTip   = Framework.XmlUtil.Read(node, "moveFirstToolTip"   , string.Empty);
			MovePreviousToolTip= Framework.XmlUtil.Read(node, "movePreviousToolTip", string.Empty);
			MoveNextToolTip    = Framework.XmlUtil.Read(node, "moveNextToolTip"    , string.Empty);
			MoveLastToolTip    = Framework.XmlUtil.Read(node, "moveLastToolTip"    , string.Empty);
			AddNewToolTip      = Framework.XmlUtil.Read(node, "addNewToolTip"      , string.Empty);
			DeleteToolTip      = Framework.XmlUtil.Read(node, "deleteToolTip"      , string.Empty);
			EditToolTip        = Framework.XmlUtil.Read(node, "editToolTip"        , string.Empty);
			ApplyToolTip       = Framework.XmlUtil.Read(node, "applyToolTip"       , string.Empty);
			CancelToolTip      = Framework.XmlUtil.Read(node, "cancelToolTip"      , string.Empty);
			SaveToolTip        = Framework.XmlUtil.Read(node, "saveToolTip"        , string.Empty);
			ReloadToolTip      = Framework.XmlUtil.Read(node, "reloadToolTip"      , string.Empty);

			MoveFirstImage    = Framework.XmlUtil.ReadImage(node, "moveFirstImage");
			MovePreviousImage = Framework.XmlUtil.ReadImage(node, "movePreviousImage");
			MoveNextImage     = Framework.XmlUtil.ReadImage(node, "moveNextImage");
			MoveLastImage     = Framework.XmlUtil.ReadImage(node, "moveLastImage");
			AddNewImage       = Framework.XmlUtil.ReadImage(node, "addNewImage");
			DeleteImage       = Framework.XmlUtil.ReadImage(node, "deleteImage");
			EditImage         = Framework.XmlUtil.ReadImage(node, "editImage");
			ApplyImage        = Framework.XmlUtil.ReadImage(node, "applyImage");
			CancelImage       = Framework.XmlUtil.ReadImage(node, "cancelImage");
			SaveImage         = Framework.XmlUtil.ReadImage(node, "saveImage");
			ReloadImage       = Framework.XmlUtil.ReadImage(node, "reloadImage");
		}

		internal override void Save(XmlWriter writer)
		{
			writer.WriteStartElement("dataNavigator");
			
			SaveCommonProperties(writer, ExcludedProperties.Text | ExcludedProperties.Data);

			// Each attribute is written only when it differs from its default, and Load restores
			// exactly that default when the attribute is absent. The pairs must stay in sync: All,
			// false, "-1, -1", MiddleCenter, Scale, Left, 50, 500, 150 and empty tooltips.
			if (NavigatorItems != InputNavigatorItems.All)
			{
				TypeConverter conv = TypeDescriptor.GetConverter(typeof(InputNavigatorItems));
				writer.WriteAttributeString("navigatorItems",
					conv.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, NavigatorItems));
			}

			Framework.XmlUtil.Write(writer, "showEditButton", ShowEditButton, false);
			Framework.XmlUtil.Write(writer, "showSaveButton", ShowSaveButton, false);
			Framework.XmlUtil.Write(writer, "showReloadButton", ShowReloadButton, false);

			TypeConverter c = TypeDescriptor.GetConverter(typeof(Size));
			string v = c.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, ImageSize);
			Framework.XmlUtil.Write(writer, "imageSize", v, "-1, -1");

			if (ImageAlign != InputImageAlignment.MiddleCenter)
				writer.WriteAttributeString("imageAlign", ImageAlign.ToString());
			if (ImageScaling != InputImageScaling.Scale)
				writer.WriteAttributeString("imageScaling", ImageScaling.ToString());

			Framework.XmlUtil.Write(writer, "positionWidth", PositionWidth, 50);

			if (TextAlign != System.Windows.Forms.HorizontalAlignment.Left)
				writer.WriteAttributeString("textAlign", TextAlign.ToString());

			// The same test as the designer serializer uses, so XML and designer code agree on
			// what counts as default.
			if (ShouldSerializeCountLabelFormat())
				writer.WriteAttributeString("countLabelFormat", CountLabelFormat);

			if (ShouldSerializeWrongPositionErrorText())
				writer.WriteAttributeString("wrongPositionErrorText", WrongPositionErrorText);

			Framework.XmlUtil.Write(writer, "moveButtonPressDelay", MoveButtonPressDelay, 500);
			Framework.XmlUtil.Write(writer, "moveButtonPressInterval", MoveButtonPressInterval, 150);

			// Tooltips filled in by InitializeNewItem are non-empty, so they are written here.
			// Only tooltips the user cleared are omitted.
			Framework.XmlUtil.Write(writer, "moveFirstToolTip"   , MoveFirstToolTip, string.Empty);
			Framework.XmlUtil.Write(writer, "movePreviousToolTip", MovePreviousToolTip, string.Empty);
			Framework.XmlUtil.Write(writer, "moveNextToolTip"    , MoveNextToolTip, string.Empty);
			Framework.XmlUtil.Write(writer, "moveLastToolTip"    , MoveLastToolTip, string.Empty);
			Framework.XmlUtil.Write(writer, "addNewToolTip"      , AddNewToolTip, string.Empty);
			Framework.XmlUtil.Write(writer, "deleteToolTip"      , DeleteToolTip, string.Empty);
			Framework.XmlUtil.Write(writer, "editToolTip"        , EditToolTip, string.Empty);
			Framework.XmlUtil.Write(writer, "applyToolTip"       , ApplyToolTip, string.Empty);
			Framework.XmlUtil.Write(writer, "cancelToolTip"      , CancelToolTip, string.Empty);
			Framework.XmlUtil.Write(writer, "saveToolTip"        , SaveToolTip, string.Empty);
			Framework.XmlUtil.Write(writer, "reloadToolTip"      , ReloadToolTip, string.Empty);

			Framework.XmlUtil.WriteImage(writer, "moveFirstImage",    MoveFirstImage);
			Framework.XmlUtil.WriteImage(writer, "movePreviousImage", MovePreviousImage);
			Framework.XmlUtil.WriteImage(writer, "moveNextImage",     MoveNextImage);
			Framework.XmlUtil.WriteImage(writer, "moveLastImage",     MoveLastImage);
			Framework.XmlUtil.WriteImage(writer, "addNewImage",       AddNewImage);
			Framework.XmlUtil.WriteImage(writer, "deleteImage",       DeleteImage);
			Framework.XmlUtil.WriteImage(writer, "editImage",         EditImage);
			Framework.XmlUtil.WriteImage(writer, "applyImage",        ApplyImage);
			Framework.XmlUtil.WriteImage(writer, "cancelImage",       CancelImage);
			Framework.XmlUtil.WriteImage(writer, "saveImage",         SaveImage);
			Framework.XmlUtil.WriteImage(writer, "reloadImage",       ReloadImage);

			writer.WriteEndElement();
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// Gets the vertical alignment used when none is set.
		/// </summary>
		protected override InputContentAlignment NotSetVerticalAlign
		{
			get { return InputContentAlignment.Near; }
		}

		internal override Control ContainedControl
		{
			// The position text box is the hosted control, so focus and validation go through it.
			get { return TextBox; }
		}

		internal override bool ShouldAttachBindingEvents
		{
			// The navigator follows the currency manager directly, so the per-field binding events
			// of the base class are not attached.
			get { return false; }
		}

		internal override bool SupportDoubleClick
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the touch-extended element created for this <see cref="InputDataNavigator"/>.
		/// </summary>
		private XInputDataNavigator XInputDataNavigator
		{
			// Valid only after CreateElement, which always creates an XInputDataNavigator.
			get { return (XInputDataNavigator)XInputElement; }
		}


		internal override void UpdateReadOnly()
		{
			// Read-only state only changes which buttons are enabled. The visual enabled state
			// stays under the Enabled property.
			XInputDataNavigator.UpdateButtons();
		}

		#endregion

		#region Private

		private string _countLabelFormat;
		private CurrencyManager _cm;

		private bool Validate()
		{
			// Expects InputPanel to be set. The loop climbs from the panel to the topmost parent,
			// so validation covers the active control of the whole form, not just this panel.
			Control c = InputPanel;
			while (c.Parent != null)
				c = c.Parent;

            ContainerControl cc = c as ContainerControl;
            // A top-level parent that is not a ContainerControl cannot validate, so the click is
            // allowed to proceed.
            return (cc == null) || cc.Validate();
        }

		#endregion
    }
}
