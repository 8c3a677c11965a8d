namespace C1.Win.DataFilter.Styles
{
	/// <summary>
	/// Defines styles that determine the general appearance of the data filter control and its elements.
	/// </summary>
	public class DataFilterTheme : C1.Win.Themes.BaseStyle
	{
		/// <summary>
		/// The theme has no parent style. Every sub-style is created here because each accessor
		/// casts GetProperty directly and each ShouldSerialize method reads IsDefault without a
		/// null check.
		/// </summary>
		internal DataFilterTheme(DataFilterThemeProvider provider)
			: base(provider, null)
		{
			// Root is the key path under which this theme's settings are stored, and it is set
			// before the sub-styles are attached.
			Root = "C1DataFilter\\C1DataFilter";
			Common = new DataFilterCommonStyle();
			Header = new DataFilterHeaderStyle();
			FilterCaption = new DataFilterCaptionStyle();
			Filter = new DataFilterFilterStyle();
			Editor = new DataFilterEditorStyle();
			Button = new DataFilterButtonStyle();
			CheckBox = new DataFilterCheckBoxStyle();
			ScrollBar = new DataFilterScrollBarStyle();
		}

		/// <summary>
		/// The cast holds because the only constructor shown takes a DataFilterThemeProvider.
		/// </summary>
		internal DataFilterThemeProvider GetThemeProvider()
		{
			return (DataFilterThemeProvider)ThemeProvider;
		}

		/// <summary>
		/// Gets DataFilterCommonStyle containing display attributes that determine the general appearance of the control on the screen.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("DataFilterTheme.Common", "Gets DataFilterCommonStyle containing display attributes that determine the general appearance of the control on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterCommonStyle Common
		{
			get
			{
				return (DataFilterCommonStyle)GetProperty("Common");
			}
			private set
			{
				SetProperty(value, "Common");
			}
		}

		/// <summary>
		/// Determines if the Common property should be serialized.
		/// </summary>
		/// <returns>True if the Common property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializeCommon()
		{
			// Only a sub-style that differs from its defaults is written by the designer; the same
			// rule applies to each property below.
			return !Common.IsDefault;
		}

		/// <summary>
		/// Resets the Common property to its default value.
		/// </summary>
		protected void ResetCommon()
		{
			// Resetting changes the existing sub-style in place and never replaces it with a new
			// instance.
			Common.Reset();
		}

		/// <summary>
		/// Gets DataFilterHeaderStyle containing display attributes that determine the general appearance of the control header on the screen.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("DataFilterTheme.Header", "Gets DataFilterHeaderStyle containing display attributes that determine the general appearance of the control header on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterHeaderStyle Header
		{
			get
			{
				return (DataFilterHeaderStyle)GetProperty("Header");
			}
			private set
			{
				SetProperty(value, "Header");
			}
		}

		/// <summary>
		/// Determines if the Header property should be serialized.
		/// </summary>
		/// <returns>True if the Header property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializeHeader()
		{
			return !Header.IsDefault;
		}

		/// <summary>
		/// Resets the Header property to its default value.
		/// </summary>
		protected void ResetHeader()
		{
			Header.Reset();
		}

		/// <summary>
		/// Gets DataFilterCaptionStyle containing display attributes that determine the general appearance of the filter captions on the screen.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("DataFilterTheme.FilterCaption", "Gets DataFilterCaptionStyle containing display attributes that determine the general appearance of the filter captions on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterCaptionStyle FilterCaption
		{
			get
			{
				return (DataFilterCaptionStyle)GetProperty("FilterCaption");
			}
			private set
			{
				SetProperty(value, "FilterCaption");
			}
		}

		/// <summary>
		/// Determines if the FilterCaption property should be serialized.
		/// </summary>
		/// <returns>True if the FilterCaption property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializeFilterCaption()
		{
			return !FilterCaption.IsDefault;
		}

		/// <summary>
		/// Resets the FilterCaption property to its default value.
		/// </summary>
		protected void ResetFilterCaption()
		{
			FilterCaption.Reset();
		}

		/// <summary>
		/// Gets DataFilterFilterStyle containing display attributes that determine the general appearance of the filters on the screen.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("DataFilterTheme.Filter", "Gets DataFilterFilterStyle containing display attributes that determine the general appearance of the filters on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterFilterStyle Filter
		{
			get
			{
				return (DataFilterFilterStyle)GetProperty("Filter");
			}
			private set
			{
				SetProperty(value, "Filter");
			}
		}

		/// <summary>
		/// Determines if the Filter property should be serialized.
		/// </summary>
		/// <returns>True if the Filter property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializeFilter()
		{
			return !Filter.IsDefault;
		}

		/// <summary>
		/// Resets the Filter property to its default value.
		/// </summary>
		protected void ResetFilter()
		{
			Filter.Reset();
		}

		/// <summary>
		/// Gets DataFilterEditorStyle containing display attributes that determine the general appearance of the editors on the screen.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("DataFilterTheme.Editor", "Gets DataFilterEditorStyle containing display attributes that determine the general appearance of the editors on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterEditorStyle Editor
		{
			get
			{
				return (DataFilterEditorStyle)GetProperty("Editor");
			}
			private set
			{
				SetProperty(value, "Editor");
			}
		}

		/// <summary>
		/// Determines if the Editor property should be serialized.
		/// </summary>
		/// <returns>True if the Editor property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializeEditor()
		{
			return !Editor.IsDefault;
		}

		/// <summary>
		/// Resets the Editor property to its default value.
		/// </summary>
		protected void ResetEditor()
		{
			Editor.Reset();
		}

		/// <summary>
		/// Gets or sets DataFilterButtonStyle containing display attributes that determine the general appearance of buttons on the screen.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("DataFilterTheme.Button", "Gets or sets DataFilterButtonStyle containing display attributes that determine the general appearance of buttons on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterButtonStyle Button
		{
			get
			{
				return (DataFilterButtonStyle)GetProperty("Button");
			}
			private set
			{
				SetProperty(value, "Button");
			}
		}

		/// <summary>
		/// Determines if the Button property should be serialized.
		/// </summary>
		/// <returns>True if the Button property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializeButton()
		{
			return !Button.IsDefault;
		}

		/// <summary>
		/// Resets the Button property to its default value.
		/// </summary>
		protected void ResetButton()
		{
			Button.Reset();
		}

		/// <summary>
		/// Gets or sets DataFilterCheckBoxStyle containing display attributes that determine the general appearance of the  check boxes on the screen.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("DataFilterTheme.CheckBox", "Gets or sets DataFilterCheckBoxStyle containing display attributes that determine the general appearance of the  check boxes on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterCheckBoxStyle CheckBox
		{
			get
			{
				return (DataFilterCheckBoxStyle)GetProperty("CheckBox");
			}
			private set
			{
				SetProperty(value, "CheckBox");
			}
		}

		/// <summary>
		/// Determines if the CheckBox property should be serialized.
		/// </summary>
		/// <returns>True if the CheckBox property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializeCheckBox()
		{
			return !CheckBox.IsDefault;
		}

		/// <summary>
		/// Resets the CheckBox property to its default value.
		/// </summary>
		protected void ResetCheckBox()
		{
			CheckBox.Reset();
		}

		/// <summary>
		/// Gets or sets DataFilterScrollBarStyle containing display attributes that determine the general appearance of the scroll bars on the screen.
		/// </summary>
		[C1.Win.DataFilter.Localization.C1Description("DataFilterTheme.ScrollBar", "Gets or sets DataFilterScrollBarStyle containing display attributes that determine the general appearance of the scroll bars on the screen.")]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public DataFilterScrollBarStyle ScrollBar
		{
			get
			{
				return (DataFilterScrollBarStyle)GetProperty("ScrollBar");
			}
			private set
			{
				SetProperty(value, "ScrollBar");
			}
		}

		/// <summary>
		/// Determines if the ScrollBar property should be serialized.
		/// </summary>
		/// <returns>True if the ScrollBar property should be serialized; false, otherwise.</returns>
		protected bool ShouldSerializeScrollBar()
		{
			return !ScrollBar.IsDefault;
		}

		/// <summary>
		/// Resets the Scrollbar property to its default value.
		/// </summary>
		protected void ResetScrollbar()
		{
			ScrollBar.Reset();
		}
	}
}
