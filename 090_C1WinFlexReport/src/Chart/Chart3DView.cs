using System.Drawing;
using C1.Win.Interop;
using System.ComponentModel;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.Document.Serialization;
using C1.Win.FlexReport.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents a view of the 3D chart.
	/// </summary>
	public class Chart3DView : ChartObject
	{
		#region ** constructor

		/// <summary>
		/// The area's style must be assigned before Init runs, because Init makes it the base style
		/// of this view.
		/// </summary>
		internal Chart3DView(Chart3DArea area)
		{
			_area = area;
			Init();
		}

		private void Init()
		{
			// The base style has to be set before the fonts are built, because both font
			// initialisers clone _style.Font and would otherwise start from a style with no base.
			ChartStyle areaStyle = _area.Style;

			_style.SetBaseStyle(areaStyle);
			InitAxisFont();
			InitAxisTitleFont();
			_ceiling = new Chart3DProjection();
			_floor = new Chart3DProjection();

			// Changes inside the projections and font holders are reported under this view's
			// property names. A designer then sees, for example, a change of Floor.Visible as a
			// change of Floor.
			_ceiling.PropertyChanged += (s, e) => { OnPropertyChanged(c_Ceiling); };
			_floor.PropertyChanged += (s, e) => { OnPropertyChanged(c_Floor); };
			_axisFont.PropertyChanged += (s, e) => { OnPropertyChanged(c_AxisFont); };
			_axisTitleFont.PropertyChanged += (s, e) => { OnPropertyChanged(c_AxisTitleFont); };
		}

		/// <summary>
		/// The axis font inherits the style font but overrides its size: a style font of any size
		/// yields an axis font of size 10.
		/// </summary>
		private void InitAxisFont()
		{
			FontHolder baseFont = _style.Font.Clone();
			baseFont.Size = 10;
			_axisFont = new FontHolder(baseFont, null);
		}

		/// <summary>
		/// This is the same scheme as the axis font, with size 12 for axis titles.
		/// </summary>
		private void InitAxisTitleFont()
		{
			FontHolder baseFont = _style.Font.Clone();
			baseFont.Size = 12;
			_axisTitleFont = new FontHolder(baseFont, null);
		}

		#endregion

		#region ** constants

		//--------------------------------------------------------------------------------//
		//DO NOT sort constant and field declarations - used in designer serialization
		//--------------------------------------------------------------------------------//
		#region ** Name constants
		private const string c_AutoFit = "AutoFit";
		private const string c_AxisFont = "AxisFont";
		private const string c_AxisTitleFont = "AxisTitleFont";
		private const string c_BackColor = "BackColor";
		private const string c_Boxed = "Boxed";
		private const string c_Ceiling = "Ceiling";
		private const string c_Floor = "Floor";
		private const string c_ForeColor = "ForeColor";
		private const string c_Perspective = "Perspective";
		private const string c_RotationX = "RotationX";
		private const string c_RotationY = "RotationY";
		private const string c_RotationZ = "RotationZ";
		private const string c_TextRotation = "TextRotation";
		private const string c_View3D = "View3D";
		private const string c_ViewportHorizontalShift = "ViewportHorizontalShift";
		private const string c_ViewportScale = "ViewportScale";
		private const string c_ViewportVerticalShift = "ViewportVerticalShift";
		private const string c_XScale = "XScale";
		private const string c_YScale = "YScale";
		#endregion ** Name constants

		#region ** Default value constants
		internal const bool c_DefAutoFit = false;
		internal const bool c_DefBoxed = false;
		internal const float c_DefPerspective = 2.5f;
		internal const int c_DefRotationX = 45;
		internal const int c_DefRotationY = 0;
		internal const int c_DefRotationZ = 135;
		internal const Chart3DTextRotation c_DefTextRotation = Chart3DTextRotation.Rot3D;
		internal const float c_DefViewportHorizontalShift = 0f;
		internal const float c_DefViewportScale = 1f;
		internal const float c_DefViewportVerticalShift = 0f;
		internal const float c_DefXScale = 1f;
		internal const float c_DefYScale = 1f;
		#endregion ** Default value constants

		#endregion ** constants

		#region ** fields

		//--------------------------------------------------------------------------------//
		//DO NOT sort constant and field declarations - used in designer serialization
		//--------------------------------------------------------------------------------//
		#region ** backing fields

		private bool _autoFit;
		private bool _boxed;
		/// <summary>
		/// The fields without an initialiser rely on the CLR zero default, which matches their
		/// default constants (false and 0). The initialised fields repeat their default constants.
		/// </summary>
		private int _rotationY;
		private float _viewportHorizontalShift;
		private float _viewportVerticalShift;
		/// <summary>
		/// These initial values must stay equal to the defaults of Chart3DViewState and to
		/// PredefinedViews[0]. Then a new view (45, 0, 135, 2.5, 1, 0, 0, 1, 1) reports View3D as
		/// Default and not Custom.
		/// </summary>
		private float _perspective = c_DefPerspective;
		private int _rotationX = c_DefRotationX;
		private int _rotationZ = c_DefRotationZ;
		private FontHolder _axisFont;
		private FontHolder _axisTitleFont;
		private Chart3DProjection _ceiling;
		private Chart3DProjection _floor;
		private Chart3DTextRotation _textRotation = c_DefTextRotation;
		private float _viewportScale = c_DefViewportScale;
		private float _xScale = c_DefXScale;
		private float _yScale = c_DefYScale;

		private ChartStyle _style = new ChartStyle();
		private Chart3DArea _area;

		#endregion ** backing fields

		#endregion ** fields

		#region ** object model

		/// <summary>
		/// Gets or sets a value indicating whether the x/y ratio for 2D projection is calculated automatically.
		/// </summary>
		[C1Description("Chart3DView.AutoFit", "Specifies whether the x/y ratio for 2D projection is calculated automatically.")]
		[DefaultValue(c_DefAutoFit)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool AutoFit
		{
			get { return _autoFit; }
			set
			{
				if (_autoFit == value) return;
				_autoFit = value;
				OnPropertyChanged(c_AutoFit);
			}
		}

		/// <summary>
		/// Gets or sets the axis annotation font, measured in hundredths of the unit cube size.
		/// All axes have the same axis font.
		/// </summary>
		[C1Description("Chart3DView.AxisFont", "The axis annotation font, measured in hundredths of the unit cube size. All axes have the same axis font.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public FontHolder AxisFont
		{
			get { return _axisFont; }
			set
			{
				// Only the Font is copied into the existing holder. Replacing the holder would
				// drop the PropertyChanged handler attached in Init, and later changes to its
				// members would no longer be reported.
				_axisFont.Font = value.Font;
				OnPropertyChanged(c_AxisFont);
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeAxisFont()
		{
			// The holder decides whether it differs from its inherited base. The loader and
			// IsDefault both depend on this answer.
			return _axisFont.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetAxisFont()
		{
			// Reset returns the holder to the font it inherits. The notification is raised
			// unconditionally, even if the font was already at its default.
			_axisFont.Reset();
			OnPropertyChanged(c_AxisFont);
		}

		/// <summary>
		/// Gets or sets the axis title font, measured in hundredths of the unit cube size.
		/// All axes have the same axis title font.
		/// </summary>
		[C1Description("Chart3DView.AxisTitleFont", "The axis title font, measured in hundredths of the unit cube size. All axes have the same axis title font.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public FontHolder AxisTitleFont
		{
			get { return _axisTitleFont; }
			set
			{
				// The holder instance is kept for the same reason as in AxisFont.
				_axisTitleFont.Font = value.Font;
				OnPropertyChanged(c_AxisTitleFont);
			}
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		internal bool ShouldSerializeAxisTitleFont()
		{
			return _axisTitleFont.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetAxisTitleFont()
		{
			_axisTitleFont.Reset();
			OnPropertyChanged(c_AxisTitleFont);
		}

		/// <summary>
		/// Gets or sets the background color of plot cube.
		/// </summary>
		[C1Description("Chart3DView.BackColor", "The background color of plot cube.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Color BackColor
		{
			get { return _style.BackColor; }
			set
			{
				// The early return applies only when the colour is set locally and equal. If the
				// colour is only inherited, assigning the same value still stores it locally, so
				// ShouldSerializeBackColor becomes true and the colour is written.
				if (_style.ShouldSerializeBackColor() && C1Colors.AreColorsEqual(_style.BackColor, value))
					return;

				_style.BackColor = value;
				OnPropertyChanged(c_BackColor);
			}
		}
		/// <summary>
		/// This method is used by a designer to determine whether the <see cref="BackColor"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="BackColor"/> should be serialized, False if it should not.</returns>
		public bool ShouldSerializeBackColor()
		{
			return _style.ShouldSerializeBackColor();
		}
		/// <summary>
		/// This method is used by a designer to reset the value of the <see cref="BackColor"/> property to its default value.
		/// </summary>
		public void ResetBackColor()
		{
			_style.ResetBackColor();
			OnPropertyChanged(c_BackColor);
		}

		/// <summary>
		/// Gets or sets the foreground color of plot cube.
		/// </summary>
		[C1Description("Chart3DView.ForeColor", "The foreground color of plot cube.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Color ForeColor
		{
			get { return _style.ForeColor; }
			set
			{
				// This is the same rule as BackColor: an inherited colour assigned explicitly
				// becomes a local value even when it is unchanged.
				if (_style.ShouldSerializeForeColor() &&
					C1Colors.AreColorsEqual(_style.ForeColor, value))
				{
					return;
				}

				_style.ForeColor = value;
				OnPropertyChanged(c_ForeColor);
			}
		}
		/// <summary>
		/// This method is used by a designer to determine whether the <see cref="ForeColor"/> property should be serialized.
		/// </summary>
		/// <returns>True if <see cref="ForeColor"/> should be serialized, False if it should not.</returns>
		public bool ShouldSerializeForeColor()
		{
			return _style.ShouldSerializeForeColor();
		}
		/// <summary>
		/// This method is used by a designer to reset the value of the <see cref="ForeColor"/> property to its default value.
		/// </summary>
		public void ResetForeColor()
		{
			_style.ResetForeColor();
			OnPropertyChanged(c_ForeColor);
		}

		/// <summary>
		/// Gets or sets a value indicating whether all plotting cube edges are rendered.
		/// </summary>
		[C1Description("Chart3DView.Boxed", "Specifies whether all plotting cube edges are rendered.")]
		[DefaultValue(c_DefBoxed)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Boxed
		{
			get { return _boxed; }
			set
			{
				if (_boxed == value) return;
				_boxed = value;
				OnPropertyChanged(c_Boxed);
			}
		}

		/// <summary>
		/// Gets the Chart3DProject object for ceiling.
		/// </summary>
		[C1Description("Chart3DView.Ceiling", "The Chart3DProject object for ceiling.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DProjection Ceiling
		{
			// This property is read-only. The instance is created once in Init and is only
			// modified in place by AssignFrom and the loader, so the change handler stays
			// attached.
			get { return _ceiling; }
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeCeiling()
		{
			// A projection is written only when it differs from its defaults.
			return !_ceiling.IsDefault;
		}

		/// <summary>
		/// Gets the Chart3DProject object for floor.
		/// </summary>
		[C1Description("Chart3DView.Floor", "The Chart3DProject object for floor.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DProjection Floor
		{
			get { return _floor; }
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeFloor()
		{
			return !_floor.IsDefault;
		}

		/// <summary>
		/// Gets or sets perspective of 3-D view. Must be a value greater than 1.
		/// Higher values reduce the perspective effect and approach a parallel projection.
		/// </summary>
		[C1Description("Chart3DView.Perspective", "The perspective of 3-D view. Must be a value greater than 1. Higher values reduce the perspective effect and approach a parallel projection.")]
		[DefaultValue(c_DefPerspective)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float Perspective
		{
			get { return _perspective; }
			set
			{
				if (_perspective == value) return;
				_perspective = value;
				OnPropertyChanged(c_Perspective);
			}
		}

		/// <summary>
		/// Gets or sets the rotation of the plot cube about the X-axis, in degrees.
		/// </summary>
		[C1Description("Chart3DView.RotationX", "The rotation of the plot cube about the X-axis, in degrees.")]
		[DefaultValue(c_DefRotationX)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int RotationX
		{
			get { return _rotationX; }
			set
			{
				if (_rotationX == value) return;
				_rotationX = value;
				OnPropertyChanged(c_RotationX);
			}
		}

		/// <summary>
		/// Gets or sets the rotation of the plot cube about the Y-axis, in degrees.
		/// </summary>
		[C1Description("Chart3DView.RotationY", "The rotation of the plot cube about the Y-axis, in degrees.")]
		[DefaultValue(c_DefRotationY)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int RotationY
		{
			get { return _rotationY; }
			set
			{
				if (_rotationY == value) return;
				_rotationY = value;
				OnPropertyChanged(c_RotationY);
			}
		}

		/// <summary>
		/// Gets or sets the rotation of the plot cube about the Z-axis, in degrees.
		/// </summary>
		[C1Description("Chart3DView.RotationZ", "The rotation of the plot cube about the Z-axis, in degrees.")]
		[DefaultValue(c_DefRotationZ)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int RotationZ
		{
			get { return _rotationZ; }
			set
			{
				if (_rotationZ == value) return;
				_rotationZ = value;
				OnPropertyChanged(c_RotationZ);
			}
		}

		/// <summary>
		/// Gets or sets the text rotation for axis titles and axis annotations.
		/// </summary>
		[C1Description("Chart3DView.TextRotation", "Text rotation for axis titles and axis annotations.")]
		[DefaultValue(c_DefTextRotation)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DTextRotation TextRotation
		{
			get { return _textRotation; }
			set
			{
				if (_textRotation == value) return;
				_textRotation = value;
				OnPropertyChanged(c_TextRotation);
			}
		}

		/// <summary>
		/// Gets or sets the horizontal shift of chart viewport.
		/// </summary>
		[C1Description("Chart3DView.ViewportHorizontalShift", "The horizontal shift of chart viewport.")]
		[DefaultValue(c_DefViewportHorizontalShift)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float ViewportHorizontalShift
		{
			get { return _viewportHorizontalShift; }
			set
			{
				if (_viewportHorizontalShift == value)
					return;
				_viewportHorizontalShift = value;
				OnPropertyChanged(c_ViewportHorizontalShift);
			}
		}

		/// <summary>
		/// Gets or sets the degree of scaling (zooming) of chart viewport up or down from a full (maximal, non-clipped) view.
		/// </summary>
		[C1Description("Chart3DView.ViewportScale", "Specifies the degree of scaling (zooming) of chart viewport up or down from a full (maximal, non-clipped) view.")]
		[DefaultValue(c_DefViewportScale)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float ViewportScale
		{
			get { return _viewportScale; }
			set
			{
				if (_viewportScale == value) return;
				_viewportScale = value;
				OnPropertyChanged(c_ViewportScale);
			}
		}

		/// <summary>
		/// Gets or sets the vertical shift of chart viewport.
		/// </summary>
		[C1Description("Chart3DView.ViewportVerticalShift", "The vertical shift of chart viewport.")]
		[DefaultValue(c_DefViewportVerticalShift)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float ViewportVerticalShift
		{
			get { return _viewportVerticalShift; }
			set
			{
				if (_viewportVerticalShift == value) return;
				_viewportVerticalShift = value;
				OnPropertyChanged(c_ViewportVerticalShift);
			}
		}

		/// <summary>
		/// Gets or sets the amount of scaling in the X-axis direction, measured as relation to the height (Z-axis) of the cube.
		/// </summary>
		[C1Description("Chart3DView.XScale", "The amount of scaling in the X-axis direction, measured as relation to the height (Z-axis) of the cube.")]
		[DefaultValue(c_DefXScale)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float XScale
		{
			get { return _xScale; }
			set
			{
				if (_xScale == value) return;
				_xScale = value;
				OnPropertyChanged(c_XScale);
			}
		}

		/// <summary>
		/// Gets or sets the amount of scaling in the Y-axis direction, measured as relation to the height (Z-axis) of the cube.
		/// </summary>
		[C1Description("Chart3DView.YScale", "The amount of scaling in the Y-axis direction, measured as relation to the height (Z-axis) of the cube.")]
		[DefaultValue(c_DefYScale)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float YScale
		{
			get { return _yScale; }
			set
			{
				if (_yScale == value) return;
				_yScale = value;
				OnPropertyChanged(c_YScale);
			}
		}

		/// <summary>
		/// Gets or sets a predefined view.
		/// </summary>
		[C1Description("Chart3DView.View3D", "The predefined view.")]
		[DefaultValue(Chart3DView3D.Default)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DView3D View3D
		{
			get
			{
				// The view is derived each time by comparing all nine values with the table using
				// exact equality. Changing any one of them, even slightly, makes the view Custom.
				return Chart3DViewState.GetView(ViewState);
			}
			set
			{
				// Custom has no table entry, so assigning it leaves the settings as they are.
				if (value == Chart3DView3D.Custom) return;
				if (View3D == value) return;

				int val = (int)value;

				// The enum value is used directly as an index into PredefinedViews. Only values
				// inside the table change the state; the notification below is raised in either
				// case.
				if (val < Chart3DViewState.PredefinedViews.Length)
				{
					// The fields are replaced through ViewState, which raises no per-property
					// notifications. Only the View3D notification below reports the change.
					ViewState = Chart3DViewState.PredefinedViews[(int)value];
				}

				OnPropertyChanged(c_View3D);
			}
		}

		internal Chart3DViewState ViewState
		{
			get
			{
				// Each read returns a new snapshot, so changing the returned object does not
				// affect this view.
				return new Chart3DViewState(_rotationX, _rotationY, _rotationZ,
					_perspective, _viewportScale, _viewportHorizontalShift, _viewportVerticalShift, _xScale, _yScale);
			}
			set
			{
				_rotationX = value.RotationX;
				_rotationY = value.RotationY;
				_rotationZ = value.RotationZ;
				_perspective = value.Perspective;
				_viewportScale = value.ViewportScale;
				_viewportHorizontalShift = value.ViewportHorizontalShift;
				_viewportVerticalShift = value.ViewportVerticalShift;
				_xScale = value.XScale;
				_yScale = value.YScale;
			}
		}

		#endregion ** object model

		#region ** internal

		/// <summary>
		/// This class is a snapshot of the nine geometry values that make up a predefined view.
		/// TextRotation, AutoFit, Boxed, colours, fonts and projections are not part of it and do
		/// not affect View3D.
		/// </summary>
		internal class Chart3DViewState
		{
			#region Ctors

			public Chart3DViewState()
			{
			}

			public Chart3DViewState(int rotX, int rotY, int rotZ, float perspective, float viewScale, float viewHorShift,
				float viewVertShift, float scaleX, float scaleY)
			{
				_rotX = rotX;
				_rotY = rotY;
				_rotZ = rotZ;
				_perspective = perspective;
				_scale = viewScale;
				_shiftX = viewHorShift;
				_shiftY = viewVertShift;
				_scaleX = scaleX;
				_scaleY = scaleY;
			}

			/// <summary>
			/// The viewport scale, shifts and axis scales keep their field defaults (1, 0, 0, 1,
			/// 1). Predefined views therefore differ only in rotation and perspective.
			/// </summary>
			public Chart3DViewState(int rotX, int rotY, int rotZ, float perspective)
			{
				_rotX = rotX;
				_rotY = rotY;
				_rotZ = rotZ;
				_perspective = perspective;
			}
			#endregion

			#region Props
			public int RotationX
			{
				get { return _rotX; }
				set { _rotX = value; }
			}

			public int RotationY
			{
				get { return _rotY; }
				set { _rotY = value; }
			}

			public int RotationZ
			{
				get { return _rotZ; }
				set { _rotZ = value; }
			}

			public float Perspective
			{
				get { return _perspective; }
				set { _perspective = value; }
			}

			public float ViewportScale
			{
				get { return _scale; }
				set { _scale = value; }
			}

			public float ViewportHorizontalShift
			{
				get { return _shiftX; }
				set { _shiftX = value; }
			}

			public float ViewportVerticalShift
			{
				get { return _shiftY; }
				set { _shiftY = value; }
			}

			public float XScale
			{
				get { return _scaleX; }
				set { _scaleX = value; }
			}

			public float YScale
			{
				get { return _scaleY; }
				set { _scaleY = value; }
			}
			#endregion

			#region Methods
			public bool EqualsTo(Chart3DViewState other)
			{
				// Floats are compared exactly. Values loaded from a file or computed elsewhere
				// match a predefined view only if they are bit-identical.
				return _rotX == other._rotX && _rotY == other._rotY && _rotZ == other._rotZ && _perspective == other._perspective
					&& _scale == other._scale && _shiftX == other._shiftX && _shiftY == other._shiftY && _scaleX == other._scaleX && _scaleY == other._scaleY;
			}

			public static Chart3DView3D GetView(Chart3DViewState viewParams)
			{
				// The position in the table is the Chart3DView3D value. Reordering or inserting
				// entries changes which enum value each view reports.
				for (int i = 0; i < PredefinedViews.Length; i++)
				{
					if (viewParams.EqualsTo(PredefinedViews[i])) return (Chart3DView3D)i;
				}
				return Chart3DView3D.Custom;
			} 
			#endregion

			#region Fields
			/// <summary>
			/// These defaults must equal the c_Def constants of Chart3DView, so that entry 0
			/// (Default) matches a newly created view.
			/// </summary>
			private int _rotX = 45;
			private int _rotY;
			private int _rotZ = 135;
			private float _perspective = 2.5f;
			private float _scale = 1f;
			private float _shiftX;
			private float _shiftY;
			private float _scaleX = 1f;
			private float _scaleY = 1f;

			/// <summary>
			/// A perspective of 10000 stands for a nearly parallel projection: per the Perspective
			/// description, higher values approach parallel projection. The entries with this value
			/// are the 2D views.
			/// </summary>
			internal static Chart3DViewState[] PredefinedViews = new Chart3DViewState[]{
				new Chart3DViewState(), // Default,
				new Chart3DViewState(0, 0, 180, 10000), // Original (2D), 
				new Chart3DViewState(180, 0, 180, 10000), // Typical (2D)
				new Chart3DViewState(90, 0, 0, 10000), // Front (2D)
				new Chart3DViewState(90, 0, 180, 10000), // Back (2D)
				new Chart3DViewState(90, 0, 90, 10000), // Left (2D)
				new Chart3DViewState(90, 0, 270, 10000), // Right (2D)
				new Chart3DViewState(60, 0, 60, 1.5f), // Classic (3D)
				};

			#endregion
		}

		#endregion

		#region ** serialization

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// A single table is shared by all instances. The registration order is the order in which
		/// the properties are written.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<Chart3DView>
		{
			public PropsTable()
			{
				// Each writer receives the default value and skips values equal to it. The readers
				// assign fields directly, so loading raises no change notifications.
				RegisterProp(c_AutoFit, (w, o) => w.WriteBool(c_AutoFit, o._autoFit, c_DefAutoFit),
											(r, o) => o._autoFit = r.ReadBool());

				RegisterProp(c_Boxed, (w, o) => w.WriteBool(c_Boxed, o._boxed, c_DefBoxed),
											  (r, o) => o._boxed = r.ReadBool());

				// Colours have no constant default. They are written only when set locally, and
				// reading one stores it locally.
				RegisterProp(c_BackColor, (w, o) => { if (o.ShouldSerializeBackColor()) w.WriteColor(c_BackColor, o.BackColor); },
												   (r, o) => o._style.BackColor = r.ReadColor());

				RegisterProp(c_ForeColor, (w, o) => { if (o.ShouldSerializeForeColor()) w.WriteColor(c_ForeColor, o.ForeColor); },
												   (r, o) => o._style.ForeColor = r.ReadColor());

				RegisterProp(c_Perspective, (w, o) => w.WriteFloat(c_Perspective, o._perspective, c_DefPerspective),
										   (r, o) => o._perspective = r.ReadFloat());

				RegisterProp(c_ViewportHorizontalShift, (w, o) => w.WriteFloat(c_ViewportHorizontalShift, o._viewportHorizontalShift, c_DefViewportHorizontalShift),
													   (r, o) => o._viewportHorizontalShift = r.ReadFloat());

				RegisterProp(c_ViewportScale, (w, o) => w.WriteFloat(c_ViewportScale, o._viewportScale, c_DefViewportScale),
										     (r, o) => o._viewportScale = r.ReadFloat());

				RegisterProp(c_ViewportVerticalShift, (w, o) => w.WriteFloat(c_ViewportVerticalShift, o._viewportVerticalShift, c_DefViewportVerticalShift),
													 (r, o) => o._viewportVerticalShift = r.ReadFloat());

				RegisterProp(c_XScale, (w, o) => w.WriteFloat(c_XScale, o._xScale, c_DefXScale),
									  (r, o) => o._xScale = r.ReadFloat());

				RegisterProp(c_YScale, (w, o) => w.WriteFloat(c_YScale, o._yScale, c_DefYScale),
									  (r, o) => o._yScale = r.ReadFloat());


				RegisterProp(c_RotationX, (w, o) => w.WriteInt(c_RotationX, o._rotationX, c_DefRotationX),
									  (r, o) => o._rotationX = r.ReadInt());

				RegisterProp(c_RotationY, (w, o) => w.WriteInt(c_RotationY, o._rotationY, c_DefRotationY),
									  (r, o) => o._rotationY = r.ReadInt());

				RegisterProp(c_RotationZ, (w, o) => w.WriteInt(c_RotationZ, o._rotationZ, c_DefRotationZ),
									  (r, o) => o._rotationZ = r.ReadInt());

				RegisterProp(c_TextRotation, (w, o) => w.WriteEnum<Chart3DTextRotation>(c_TextRotation, o._textRotation, c_DefTextRotation),
											 (r, o) => o._textRotation = r.ReadEnum<Chart3DTextRotation>());

				// The projection is read into the existing instance, not into a new one, so the
				// handler from Init stays attached.
				RegisterProp(c_Ceiling, (w, o) => { if (o.ShouldSerializeCeiling()) w.WriteObject(c_Ceiling, o._ceiling, false, false); },
									  (r, o) => r.ReadObject(o._ceiling, null));

				RegisterProp(c_Floor, (w, o) => { if (o.ShouldSerializeFloor()) w.WriteObject(c_Floor, o._floor, false, false); },
									  (r, o) => r.ReadObject(o._floor, null));

				// Fonts are read into the existing holders for the same reason as the projections.
				RegisterProp(c_AxisFont, (w, o) => { if (o.ShouldSerializeAxisFont()) w.WriteFont(c_AxisFont, o._axisFont); },
									  (r, o) => r.ReadFont(o._axisFont));

				RegisterProp(c_AxisTitleFont, (w, o) => { if (o.ShouldSerializeAxisTitleFont()) w.WriteFont(c_AxisTitleFont, o._axisTitleFont); },
									  (r, o) => r.ReadFont(o._axisTitleFont));
			}
		}

		#endregion ** serialization

		internal override bool IsDefault
		{
			get
			{
				// This check must cover every serialized member. A field added to the class
				// without being added here could make the whole view be treated as default and not
				// be saved.
				return base.IsDefault &&
				  _style.IsDefault &&
				  !_autoFit &&
				  !_boxed &&
				  _perspective == c_DefPerspective &&
				  _rotationX == c_DefRotationX &&
				  _rotationY == c_DefRotationY &&
				  _rotationZ == c_DefRotationZ &&
				  _textRotation == c_DefTextRotation &&
				  _viewportHorizontalShift == c_DefViewportHorizontalShift &&
				  _viewportScale == c_DefViewportScale &&
				  _viewportVerticalShift == c_DefViewportVerticalShift &&
				  _xScale == c_DefXScale && _yScale == c_DefYScale &&
				  !ShouldSerializeAxisFont() &&
				  !ShouldSerializeAxisTitleFont() &&
				  _ceiling.IsDefault && _floor.IsDefault;
			}
		}

		/// <summary>
		/// The settings are copied field by field, so no PropertyChanged notifications are raised
		/// for the copied values.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			Chart3DView view3D = source as Chart3DView;
			// For a source that is not a Chart3DView, only the base members are copied.
			if (view3D == null) return;

			//Style
			_style.AssignFrom(view3D._style);

			_autoFit = view3D._autoFit;
			_boxed = view3D._boxed;
			_perspective = view3D._perspective;
			_rotationX = view3D._rotationX;
			_rotationY = view3D._rotationY;
			_rotationZ = view3D._rotationZ;
			_textRotation = view3D._textRotation;
			_viewportHorizontalShift = view3D._viewportHorizontalShift;
			_viewportScale = view3D._viewportScale;
			_viewportVerticalShift = view3D._viewportVerticalShift;
			_xScale = view3D._xScale;
			_yScale = view3D._yScale;
			// Fonts and projections are copied into this view's own instances, not shared by
			// reference. Later edits to the source then do not affect this view, and the handlers
			// from Init keep working.
			_axisFont.AssignFrom(view3D._axisFont);
			_axisTitleFont.AssignFrom(view3D._axisTitleFont);
			_ceiling.AssignFrom(view3D._ceiling);
			_floor.AssignFrom(view3D._floor);
		}
	}
}
