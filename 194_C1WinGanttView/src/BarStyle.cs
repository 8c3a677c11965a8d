using C1.Win.FlexGrid;
using C1.Win.GanttView.Localization;
using SmartAssembly.Attributes;
using System;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Represents style settings for a task bar.
	/// </summary>
	[TypeConverter(typeof(BarStyleConverter))]
	public class BarStyle : ICloneable, IDisposable, INotifyPropertyChanged
	{
		/// <summary>
		/// Shape indexes address the preset shape tables. The four diamond indexes get their own
		/// placement rules when the rectangle is inflated.
		/// </summary>
		private const int ShapeCount = 26;
		private const int DiamondRight = 21;
		private const int DiamondLeft = 22;
		private const int DiamondRightHollow = 23;
		private const int DiamondLeftHollow = 24;

		private RenvaLin _view;
		private int _leftText1_ID = 0;
		private int _leftText2_ID = 0;
		private int _rightText1_ID = 0;
		private int _rightText2_ID = 0;
		private int _topText1_ID = 0;
		private int _topText2_ID = 0;
		private int _bottomText1_ID = 0;
		private int _bottomText2_ID = 0;
		private int _centerText1_ID = 0;
		private int _centerText2_ID = 0;
		private BarType _barType;
		private BarShape _barShape;
		private HatchPattern _barPattern = HatchPattern.Gradient;
		private Color _barColor = Color.Black;
		private int _startShape = 0;
		private HatchPattern _startPattern = HatchPattern.Gradient;
		private Color _startColor = Color.Black;
		private int _endShape = 0;
		private HatchPattern _endPattern = HatchPattern.Gradient;
		private Color _endColor = Color.Black;
		private Bitmap _barImage;
		private Bitmap _startImage;
		private Bitmap _endImage;
		private int _barHeight = 11;
		bool _adaptiveBarHeight = false;
		bool _useCommonBarHeightSettings = true;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="BarStyle"/> class.
		/// </summary>
		public BarStyle()
		{
		}

		#region ICloneable

		/// <summary>
		/// Creates a new <see cref="BarStyle"/> that is a copy of the current instance.
		/// </summary>
		/// <returns>A new <see cref="BarStyle"/> that is a copy of the current instance.</returns>
		public object Clone()
		{
			// Cached images are not copied, so the copy builds its own on first draw.
			// PropertyChanged subscribers are not copied either. The owning view reference is
			// shared.
			return new BarStyle()
			{
				_barType = this._barType,
				_barShape = this._barShape,
				_barPattern = this._barPattern,
				_barColor = this._barColor,
				_startShape = this._startShape,
				_startPattern = this._startPattern,
				_startColor = this._startColor,
				_endShape = this._endShape,
				_endPattern = this._endPattern,
				_endColor = this._endColor,
				_leftText1_ID = this._leftText1_ID,
				_leftText2_ID = this._leftText2_ID,
				_rightText1_ID = this._rightText1_ID,
				_rightText2_ID = this._rightText2_ID,
				_topText1_ID = this._topText1_ID,
				_topText2_ID = this._topText2_ID,
				_bottomText1_ID = this._bottomText1_ID,
				_bottomText2_ID = this._bottomText2_ID,
				_centerText1_ID = this._centerText1_ID,
				_centerText2_ID = this._centerText2_ID,
				_barHeight = this._barHeight,
				_adaptiveBarHeight = this._adaptiveBarHeight,
				_useCommonBarHeightSettings = this._useCommonBarHeightSettings,
				_view = this._view
			};
		}
		#endregion

		#region IDisposable

		/// <summary>
		/// Releases all the resources used by this <see cref="BarStyle"/>.
		/// </summary>
		public void Dispose()
		{
			// Only the cached images hold resources. Each clear nulls its field, so repeated calls
			// do nothing further.
			ClearBarImage();
			ClearStartImage();
			ClearEndImage();
		}

		private void ClearBarImage()
		{
			if (_barImage != null)
			{
				_barImage.Dispose();
				_barImage = null;
			}
		}

		private void ClearStartImage()
		{
			if (_startImage != null)
			{
				_startImage.Dispose();
				_startImage = null;
			}
		}

		private void ClearEndImage()
		{
			if (_endImage != null)
			{
				_endImage.Dispose();
				_endImage = null;
			}
		}
		#endregion

		#region Serialization

		/// <summary>
		/// Colours and bar height are written only when they differ from black and 11. The other
		/// attributes pass their default values to XmlUtil.
		/// </summary>
		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			XmlUtil.WriteEnum(writer, "barType", BarType, BarType.Undefined);
			XmlUtil.WriteEnum(writer, "barShape", BarShape, BarShape.None);

			XmlUtil.WriteEnum(writer, "barPattern", BarPattern, HatchPattern.Gradient);
			if (ShouldSerializeBarColor()) writer.WriteAttributeString("barColor", Util.FormatColor(BarColor));

			XmlUtil.Write(writer, "startShape", StartShape, 0);
			XmlUtil.WriteEnum(writer, "startPattern", StartPattern, HatchPattern.Gradient);
			if (ShouldSerializeStartColor()) writer.WriteAttributeString("startColor", Util.FormatColor(StartColor));

			XmlUtil.Write(writer, "endShape", EndShape, 0);
			XmlUtil.WriteEnum(writer, "endPattern", EndPattern, HatchPattern.Gradient);
			if (ShouldSerializeEndColor()) writer.WriteAttributeString("endColor", Util.FormatColor(EndColor));

			XmlUtil.Write(writer, "leftText1", LeftText1_ID, 0);
			XmlUtil.Write(writer, "leftText2", LeftText2_ID, 0);

			XmlUtil.Write(writer, "rightText1", RightText1_ID, 0);
			XmlUtil.Write(writer, "rightText2", RightText2_ID, 0);

			XmlUtil.Write(writer, "topText1", TopText1_ID, 0);
			XmlUtil.Write(writer, "topText2", TopText2_ID, 0);

			XmlUtil.Write(writer, "bottomText1", BottomText1_ID, 0);
			XmlUtil.Write(writer, "bottomText2", BottomText2_ID, 0);

			XmlUtil.Write(writer, "centerText1", CenterText1_ID, 0);
			XmlUtil.Write(writer, "centerText2", CenterText2_ID, 0);

			if (ShouldSerializeBarHeight()) XmlUtil.Write(writer, "barHeight", _barHeight, 11);
			XmlUtil.Write(writer, "adaptiveBarHeight", _adaptiveBarHeight, false);
			XmlUtil.Write(writer, "useCommonBarHeightSettings", _useCommonBarHeightSettings, true);

			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			BarType = XmlUtil.ReadEnum(node, "barType", BarType.Undefined);
			BarShape = XmlUtil.ReadEnum(node, "barShape", BarShape.None);

			BarPattern = XmlUtil.ReadEnum(node, "barPattern", HatchPattern.Gradient);
			string value = XmlUtil.Read(node, "barColor", string.Empty);
			// An absent or empty colour attribute means black, matching Save, which omits black.
			// This lets the colour round-trip.
			if (value.Length > 0) BarColor = Util.ParseColor(value);
			else ResetBarColor();

			// Loading goes through the properties, so an out-of-range shape index becomes 0 and
			// every changed value raises PropertyChanged and drops its cached image.
			StartShape = XmlUtil.Read(node, "startShape", 0);
			StartPattern = XmlUtil.ReadEnum(node, "startPattern", HatchPattern.Gradient);
			value = XmlUtil.Read(node, "startColor", string.Empty);
			if (value.Length > 0) StartColor = Util.ParseColor(value);
			else ResetStartColor();
			
			EndShape = XmlUtil.Read(node, "endShape", 0);
			EndPattern = XmlUtil.ReadEnum(node, "endPattern", HatchPattern.Gradient);
			value = XmlUtil.Read(node, "endColor", string.Empty);
			if (value.Length > 0) EndColor = Util.ParseColor(value);
			else ResetEndColor();

			LeftText1_ID = XmlUtil.Read(node, "leftText1", 0);
			LeftText2_ID = XmlUtil.Read(node, "leftText2", 0);

			RightText1_ID = XmlUtil.Read(node, "rightText1", 0);
			RightText2_ID = XmlUtil.Read(node, "rightText2", 0);

			TopText1_ID = XmlUtil.Read(node, "topText1", 0);
			TopText2_ID = XmlUtil.Read(node, "topText2", 0);

			BottomText1_ID = XmlUtil.Read(node, "bottomText1", 0);
			BottomText2_ID = XmlUtil.Read(node, "bottomText2", 0);

			CenterText1_ID = XmlUtil.Read(node, "centerText1", 0);
			CenterText2_ID = XmlUtil.Read(node, "centerText2", 0);

			// The three height fields are assigned directly, so a loaded barHeight skips the 6..50
			// clamp and raises no change event.
			_barHeight = XmlUtil.Read(node, "barHeight", 11);
			_adaptiveBarHeight = XmlUtil.Read(node, "adaptiveBarHeight", false);
			_useCommonBarHeightSettings = XmlUtil.Read(node, "useCommonBarHeightSettings", true);
		}
		#endregion

		/// <summary>
		/// Gets a reference to the <see cref="RenvaLin"/> instance this style belongs to.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenvaLin View { get { return _view; } }

		/// <summary>
		/// Sets the <see cref="RenvaLin"/> instance this style belongs to.
		/// </summary>
		/// <param name="view">The <see cref="RenvaLin"/> instance to set as owner.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetView(RenvaLin view)
		{
			_view = view;
		}

		#region Bar shape
		/// <summary>
		/// Gets or sets the target bar type for the style.
		/// </summary>
		[C1Category("BarShape", "Bar Shape")]
		[C1Description("BarStyle.BarType", "Specifies the target bar type for the Style.")]
		[DefaultValue(BarType.Undefined)]
		public BarType BarType
		{
			get { return _barType; }
			set
			{
				// Bar type only changes placement, so no cached image is cleared.
				if (_barType != value)
				{
					_barType = value;
					RaisePropertyChanged("BarType");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the shape of the bar.
		/// </summary>
		[C1Category("BarShape", "Bar Shape")]
		[C1Description("BarStyle.BarShape", "Specifies the shape of the bar.")]
		[DefaultValue(BarShape.None)]
		public BarShape BarShape
		{
			get { return _barShape; }
			set
			{
				if (_barShape != value)
				{
					_barShape = value;
					// The cached bar image depends on shape, pattern and colour, so each of these
					// setters drops it and the next draw rebuilds it.
					ClearBarImage();
					RaisePropertyChanged("BarShape");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the pattern used to fill the bar.
		/// </summary>
		[C1Category("BarShape", "Bar Shape")]
		[C1Description("BarStyle.BarPattern", "Specifies the hatch style used for filling the bar.")]
		[DefaultValue(HatchPattern.Gradient)]
		public HatchPattern BarPattern
		{
			get { return _barPattern; }
			set
			{
				if (_barPattern != value)
				{
					_barPattern = value;
					ClearBarImage();
					RaisePropertyChanged("BarPattern");
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used to fill the bar.
		/// </summary>
		[C1Category("BarShape", "Bar Shape")]
		[C1Description("BarStyle.BarColor", "Specifies the background color for the bar.")]
		public Color BarColor
		{
			get { return _barColor; }
			set
			{
				if (_barColor != value)
				{
					_barColor = value;
					ClearBarImage();
					RaisePropertyChanged("BarColor");
				}
			}
		}
		/// <summary>
		/// The Windows Forms designer finds ShouldSerialize methods by name through reflection.
		/// Renaming this method changes what the designer persists.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeBarColor()
		{
			return BarColor != Color.Black;
		}
		/// <summary>
		/// Resets the BarColor property to its default value.
		/// </summary>
		public void ResetBarColor()
		{
			BarColor = Color.Black;
		}

		/// <summary>
		/// Gets or sets a value indicating the index of the shape to be drawn at the Task start.
		/// </summary>
		[C1Category("BarShape", "Bar Shape")]
		[C1Description("BarStyle.StartShape", "Specifies the shape for the bar start.")]
		[DefaultValue(0)]
		[Editor("C1.Win.GanttView.Design.ShapeEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		public int StartShape
		{
			get { return _startShape; }
			set 
			{
				// Valid indexes are 0 to ShapeCount - 1. Anything else silently becomes 0, which
				// means no start shape is drawn.
				if (value < 0 || value >= ShapeCount)
					value = 0;
				if (_startShape != value)
				{
					_startShape = value;
					ClearStartImage();
					RaisePropertyChanged("StartShape");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the pattern used to fill the start shape.
		/// </summary>
		[C1Category("BarShape", "Bar Shape")]
		[C1Description("BarStyle.StartPattern", "Specifies the hatch style used for filling the shape at the bar start.")]
		[DefaultValue(HatchPattern.Gradient)]
		public HatchPattern StartPattern
		{
			get { return _startPattern; }
			set
			{
				if (_startPattern != value)
				{
					_startPattern = value;
					ClearStartImage();
					RaisePropertyChanged("StartPattern");
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used to fill the start shape.
		/// </summary>
		[C1Category("BarShape", "Bar Shape")]
		[C1Description("BarStyle.StartColor", "Specifies the background color for the shape at the bar start.")]
		public Color StartColor
		{
			get { return _startColor; }
			set
			{
				if (_startColor != value)
				{
					_startColor = value;
					ClearStartImage();
					RaisePropertyChanged("StartColor");
				}
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeStartColor()
		{
			return StartColor != Color.Black;
		}
		/// <summary>
		/// Resets the StartColor property to its default value.
		/// </summary>
		public void ResetStartColor()
		{
			StartColor = Color.Black;
		}

		/// <summary>
		/// Gets or sets a value indicating the index of the shape to be drawn at the Task end.
		/// </summary>
		[C1Category("BarShape", "Bar Shape")]
		[C1Description("BarStyle.EndShape", "Specifies the shape for the bar end.")]
		[DefaultValue(0)]
		[Editor("C1.Win.GanttView.Design.ShapeEditor, C1.Win.GanttView.6.Design, Version=6.0.20223.584", typeof(UITypeEditor))]
		public int EndShape
		{
			get { return _endShape; }
			set 
			{
				// Out-of-range indexes become 0, which means no end shape.
				if (value < 0 || value >= ShapeCount) 
					value = 0;
				if (_endShape != value)
				{
					_endShape = value;
					ClearEndImage();
					RaisePropertyChanged("EndShape");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the pattern used to fill the end shape.
		/// </summary>
		[C1Category("BarShape", "Bar Shape")]
		[C1Description("BarStyle.EndPattern", "Specifies the hatch style used for filling the shape at the bar end.")]
		[DefaultValue(HatchPattern.Gradient)]
		public HatchPattern EndPattern
		{
			get { return _endPattern; }
			set
			{
				if (_endPattern != value)
				{
					_endPattern = value;
					ClearEndImage();
					RaisePropertyChanged("EndPattern");
				}
			}
		}

		/// <summary>
		/// Gets or sets the color used to fill the end shape.
		/// </summary>
		[C1Category("BarShape", "Bar Shape")]
		[C1Description("BarStyle.EndColor", "Specifies the background color for the shape at the bar end.")]
		public Color EndColor
		{
			get { return _endColor; }
			set
			{
				if (_endColor != value)
				{
					_endColor = value;
					ClearEndImage();
					RaisePropertyChanged("EndColor");
				}
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeEndColor()
		{
			return EndColor != Color.Black;
		}
		/// <summary>
		/// Resets the EndColor property to its default value.
		/// </summary>
		public void ResetEndColor()
		{
			EndColor = Color.Black;
		}
		#endregion

		#region Bar text
		/// <summary>
		/// Gets or sets the ID of the column which appears on the left side of the bar, near the start point.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int LeftText1_ID
		{
			get { return _leftText1_ID; }
			set
			{
				if (_leftText1_ID != value)
				{
					_leftText1_ID = value;
					// The event carries the column property name rather than the _ID name.
					// Listeners watch "LeftText1" for both properties.
					RaisePropertyChanged("LeftText1");
				}
			}
		}

		/// <summary>
		/// Gets or sets the column which appears on the left side of the bar, near the start point.
		/// </summary>
		[C1Category("BarText", "Bar Text")]
		[C1Description("BarStyle.LeftText1", "Specifies the column displayed to the left of the bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ColumnPropertyConverter))]
		[DefaultValue((string)null)]
		public BaseColumn LeftText1
		{
			// Resolved from the view on every read, so the result follows the view's current
			// columns.
			get { return Util.GetColumnByID(_leftText1_ID, _view); }
			set
			{
				// A null column is stored as ID 0. The value goes through the ID property's
				// descriptor, so that property's setter runs and raises the change event.
				int id = value != null ? value.ID : 0;
				if (_leftText1_ID != id)
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this)["LeftText1_ID"];
					pd.SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of the column which appears on the left side of the bar, near the end point.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int LeftText2_ID
		{
			get { return _leftText2_ID; }
			set
			{
				if (_leftText2_ID != value)
				{
					_leftText2_ID = value;
					RaisePropertyChanged("LeftText2");
				}
			}
		}

		/// <summary>
		/// Gets or sets the column which appears on the left side of the bar, near the end point.
		/// </summary>
		[C1Category("BarText", "Bar Text")]
		[C1Description("BarStyle.LeftText2", "Specifies the second column displayed to the left of the bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ColumnPropertyConverter))]
		[DefaultValue((string)null)]
		public BaseColumn LeftText2
		{
			get { return Util.GetColumnByID(_leftText2_ID, _view); }
			set
			{
				int id = value != null ? value.ID : 0;
				if (_leftText2_ID != id)
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this)["LeftText2_ID"];
					pd.SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of the column which appears on the right side of the bar, near the end point.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int RightText1_ID
		{
			get { return _rightText1_ID; }
			set
			{
				if (_rightText1_ID != value)
				{
					_rightText1_ID = value;
					RaisePropertyChanged("RightText1");
				}
			}
		}

		/// <summary>
		/// Gets or sets the column which appears on the right side of the bar, near the end point.
		/// </summary>
		[C1Category("BarText", "Bar Text")]
		[C1Description("BarStyle.RightText1", "Specifies the column displayed to the right of the bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ColumnPropertyConverter))]
		[DefaultValue((string)null)]
		public BaseColumn RightText1
		{
			get { return Util.GetColumnByID(_rightText1_ID, _view); }
			set
			{
				int id = value != null ? value.ID : 0;
				if (_rightText1_ID != id)
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this)["RightText1_ID"];
					pd.SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of the second column which appears on the right side of the bar, near the end point.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int RightText2_ID
		{
			get { return _rightText2_ID; }
			set
			{
				if (_rightText2_ID != value)
				{
					_rightText2_ID = value;
					RaisePropertyChanged("RightText2");
				}
			}
		}

		/// <summary>
		/// Gets or sets the second column which appears on the right side of the bar, near the end point.
		/// </summary>
		[C1Category("BarText", "Bar Text")]
		[C1Description("BarStyle.RightText2", "Specifies the second column displayed to the right of the bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ColumnPropertyConverter))]
		[DefaultValue((string)null)]
		public BaseColumn RightText2
		{
			get { return Util.GetColumnByID(_rightText2_ID, _view); }
			set
			{
				int id = value != null ? value.ID : 0;
				if (_rightText2_ID != id)
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this)["RightText2_ID"];
					pd.SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of the column which appears above the bar, near the start point.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int TopText1_ID
		{
			get { return _topText1_ID; }
			set
			{
				if (_topText1_ID != value)
				{
					_topText1_ID = value;
					RaisePropertyChanged("TopText1");
				}
			}
		}

		/// <summary>
		/// Gets or sets the column which appears above the bar, near the start point.
		/// </summary>
		[C1Category("BarText", "Bar Text")]
		[C1Description("BarStyle.TopText1", "Specifies the column displayed above the bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ColumnPropertyConverter))]
		[DefaultValue((string)null)]
		public BaseColumn TopText1
		{
			get { return Util.GetColumnByID(_topText1_ID, _view); }
			set
			{
				int id = value != null ? value.ID : 0;
				if (_topText1_ID != id)
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this)["TopText1_ID"];
					pd.SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of the second column which appears above the bar, near the end point.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int TopText2_ID
		{
			get { return _topText2_ID; }
			set
			{
				if (_topText2_ID != value)
				{
					_topText2_ID = value;
					RaisePropertyChanged("TopText2");
				}
			}
		}

		/// <summary>
		/// Gets or sets the second column which appears above the bar, near the end point.
		/// </summary>
		[C1Category("BarText", "Bar Text")]
		[C1Description("BarStyle.TopText2", "Specifies the second column displayed above the bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ColumnPropertyConverter))]
		[DefaultValue((string)null)]
		public BaseColumn TopText2
		{
			get { return Util.GetColumnByID(_topText2_ID, _view); }
			set
			{
				int id = value != null ? value.ID : 0;
				if (_topText2_ID != id)
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this)["TopText2_ID"];
					pd.SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of the column which appears below the bar, near the start point.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int BottomText1_ID
		{
			get { return _bottomText1_ID; }
			set
			{
				if (_bottomText1_ID != value)
				{
					_bottomText1_ID = value;
					RaisePropertyChanged("BottomText1");
				}
			}
		}

		/// <summary>
		/// Gets or sets the column which appears below the bar, near the start point.
		/// </summary>
		[C1Category("BarText", "Bar Text")]
		[C1Description("BarStyle.BottomText1", "Specifies the column displayed below the bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ColumnPropertyConverter))]
		[DefaultValue((string)null)]
		public BaseColumn BottomText1
		{
			get { return Util.GetColumnByID(_bottomText1_ID, _view); }
			set
			{
				int id = value != null ? value.ID : 0;
				if (_bottomText1_ID != id)
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this)["BottomText1_ID"];
					pd.SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of the second column which appears below the bar, near the end point.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int BottomText2_ID
		{
			get { return _bottomText2_ID; }
			set
			{
				if (_bottomText2_ID != value)
				{
					_bottomText2_ID = value;
					RaisePropertyChanged("BottomText2");
				}
			}
		}

		/// <summary>
		/// Gets or sets the second column which appears below the bar, near the end point.
		/// </summary>
		[C1Category("BarText", "Bar Text")]
		[C1Description("BarStyle.BottomText2", "Specifies the second column displayed below the bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ColumnPropertyConverter))]
		[DefaultValue((string)null)]
		public BaseColumn BottomText2
		{
			get { return Util.GetColumnByID(_bottomText2_ID, _view); }
			set
			{
				int id = value != null ? value.ID : 0;
				if (_bottomText2_ID != id)
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this)["BottomText2_ID"];
					pd.SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of the column which appears inside the bar, in the central point.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int CenterText1_ID
		{
			get { return _centerText1_ID; }
			set
			{
				if (_centerText1_ID != value)
				{
					_centerText1_ID = value;
					RaisePropertyChanged("CenterText1");
				}
			}
		}

		/// <summary>
		/// Gets or sets the column which appears inside the bar, in the central point.
		/// </summary>
		[C1Category("BarText", "Bar Text")]
		[C1Description("BarStyle.CenterText1", "Specifies the column displayed inside the bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ColumnPropertyConverter))]
		[DefaultValue((string)null)]
		public BaseColumn CenterText1
		{
			get { return Util.GetColumnByID(_centerText1_ID, _view); }
			set
			{
				int id = value != null ? value.ID : 0;
				if (_centerText1_ID != id)
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this)["CenterText1_ID"];
					pd.SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ID of the second column which appears inside the bar, in the central point.
		/// </summary>
		[DefaultValue(0)]
		[Browsable(false)]
		public int CenterText2_ID
		{
			get { return _centerText2_ID; }
			set
			{
				if (_centerText2_ID != value)
				{
					_centerText2_ID = value;
					RaisePropertyChanged("CenterText2");
				}
			}
		}

		/// <summary>
		/// Gets or sets the second column which appears inside the bar, in the central point.
		/// </summary>
		[C1Category("BarText", "Bar Text")]
		[C1Description("BarStyle.CenterText2", "Specifies the second column displayed inside the bar.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ColumnPropertyConverter))]
		[DefaultValue((string)null)]
		public BaseColumn CenterText2
		{
			get { return Util.GetColumnByID(_centerText2_ID, _view); }
			set
			{
				int id = value != null ? value.ID : 0;
				if (_centerText2_ID != id)
				{
					PropertyDescriptor pd = TypeDescriptor.GetProperties(this)["CenterText2_ID"];
					pd.SetValue(this, id);
				}
			}
		}
		#endregion

		#region Bar height

		/// <summary>
		/// Gets or sets bar height.
		/// </summary>
		[C1Description("BarStyle.BarHeight", "Gets or sets the height of task bar.")]
		public int BarHeight
		{
			get
			{
				// Precedence: common settings from the view win first, then the adaptive height,
				// then the stored value. With no view, the common path returns 11 and the adaptive
				// path falls back to the stored value.
				if (UseCommonBarHeightSettings) return (_view == null) ? 11 : _view.BarHeight;
				if (AdaptiveBarHeight == false || _view == null)
				{
					return _barHeight;
				}
				else
				{
					// The adaptive height scales the default 11 by the ratio of the view font to
					// the default control font. For example, font heights 20 and 13 give 20 / 13 *
					// 11 = 16.9, rounded to 17. This result is not clamped to the 6..50 range of
					// the setter.
					return (int)Math.Round(_view.Font.Height / (float)Control.DefaultFont.Height * 11);
				}
			}
			set
			{
				// Clamps to 6..50, so 3 becomes 6 and 80 becomes 50. Nothing is raised and no
				// cached image is cleared here. Cached images compare their height with BarHeight
				// when used and are rebuilt then.
				_barHeight =
					value < 6 ? 6 :
					value > 50 ? 50 : value;
			}
		}
		[SmartAssembly.Attributes.DoNotObfuscate, Obfuscation(Exclude = true)]
		private bool ShouldSerializeBarHeight()
		{
			// Tests the stored field, not the computed BarHeight, so a height supplied by the view
			// or by the adaptive rule is never written.
			return (_barHeight != 11);
		}

		/// <summary>
		/// Gets or sets whether the bar height will be adapted according to C1GantView Font.
		/// </summary>
		[C1Description("BarStyle.BarHeightAdaptive", "Gets or sets whether the bar height will be adapted according to C1GantView Font.")]
		[DefaultValue(false)]
		public bool AdaptiveBarHeight
		{
			get
			{
				if (UseCommonBarHeightSettings) return _view == null ? false : _view.AdaptiveBarHeight;
				return _adaptiveBarHeight;
			}
			set { _adaptiveBarHeight = value; }
		}

		/// <summary>
		/// Gets or sets whether the common layout bar height settings will be used.
		/// </summary>
		[C1Description("BarStyle.UseCommonBarHeightSettings", "Gets or sets whether the common layout bar height settings will be used.")]
		[DefaultValue(true)]
		public bool UseCommonBarHeightSettings
		{
			get { return _useCommonBarHeightSettings; }
			set { _useCommonBarHeightSettings = value; }
		}

		#endregion

		/// <summary>
		/// Occurs when a property of this BarStyle changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the PropertyChanged event when a property of this BarStyle changes.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		internal void RaisePropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		internal Image GetSamplePattern()
		{
			// The bitmap is 4 pixels taller than the bar and 110 wide. At BarHeight 11 it is 110 x
			// 15. The bar then sits at Y 1, height 11, X 5, width 100.
			Rectangle rect = new Rectangle(0, 0, 110, BarHeight + 4);
			Bitmap bmp = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(bmp))
			{
				g.Clear(Color.White);
				int space = 5;
				if (BarType == BarType.Deadline)
				{
					// Deadline bars leave 10 pixels each side, giving width 90 at X 10.
					space += 5;
				}
				else if (BarType == BarType.FinishOnly)
				{
					// FinishOnly narrows the area to 16 before the 5-pixel margins, so the bar
					// itself is 6 wide.
					rect.Width = 16;
				}
				rect.Y += 1;
				rect.Height -= 4;
				rect.X += space;
				// Shifting left by one doubles the space, taking a margin off each side.
				rect.Width -= space << 1;
				Draw(g, rect, false);
			}
			return bmp;
		}

		/// <summary>
		/// Flags, so both Left and Right can be set together.
		/// </summary>
		[Flags]
		internal enum RightLeftSet
		{
			None = 0,
			Right = 1,
			Left = 2
		}

		/// <summary>
		/// Moves r outward so it covers the start and end shapes, and returns through xLeft and
		/// xRight where each shape image is drawn. The flags say which shapes exist. A shape counts
		/// only when its index is non-zero and its colour is not Color.Empty. Otherwise its x stays
		/// -1.
		/// </summary>
		internal RightLeftSet InflateTaskRectangleByShapes(bool sample, out int xLeft, out int xRight, ref Rectangle r)
		{
			int n = StartShape;
			xLeft = xRight = -1;
			RightLeftSet rightLeftSet = RightLeftSet.None;
			if (n != 0)
			{
				if (!StartColor.IsEmpty)
				{
					// The cached shape is rebuilt when missing or when BarHeight has changed since
					// it was made, because shape width and height both follow BarHeight.
					if (_startImage == null || _startImage.Height != BarHeight)
						_startImage = PrepareShapeImage(n, StartPattern, StartColor);
					// The default shapes are centred on the task start, so r grows left by half
					// the image width. For width 12, xLeft and r.X move 6 left and r.Width grows
					// by 6. Left-pointing diamonds sit fully before the start, and right-pointing
					// ones start at it.
					xLeft = r.X;
					// A real milestone keeps its start shape at r.X without shifting. Samples
					// always shift, so the preview shows the full layout.
					if (sample || (BarType != BarType.Milestone && BarType != BarType.DurationOnlyMilestone))
					{
						switch (n)
						{
							case DiamondRight:
							case DiamondRightHollow:
								break;	// don't move right
							case DiamondLeft:
							case DiamondLeftHollow:
								{
									// move left
									int i = (_startImage.Width);
									xLeft -= i;
									r.Width += i;
									r.X -= i;
									break;
								}
							default:
								{
									// move left
									int i = (_startImage.Width >> 1);
									xLeft -= i;
									r.Width += i;
									r.X -= i;
									break;
								}
						}
					}
					rightLeftSet |= RightLeftSet.Left;
				}
			}
			n = EndShape;
			if (n != 0)
			{
				if (!EndColor.IsEmpty)
				{
					if (_endImage == null || _endImage.Height != BarHeight)
						_endImage = PrepareShapeImage(n, EndPattern, EndColor);
					xRight = r.Right;
					// For a real milestone, the end shape is drawn at the task start and r shrinks
					// to just the shape width. This replaces the task span.
					if (!sample && (BarType == BarType.Milestone || BarType == BarType.DurationOnlyMilestone))
					{
						xRight = r.Left;
						r.Width = _endImage.Width;
					}
					else
					{
						switch (n)
						{
							case DiamondRight:
							case DiamondRightHollow:
								{
									// move right and add space
									r.Width += _endImage.Width;
									break;
								}
							case DiamondLeft:
							case DiamondLeftHollow:
								{
									// move left
									xRight -= _endImage.Width;
									break;
								}
							default:
								{
									// move right and add half space
									xRight -= _endImage.Width >> 1;
									r.Width += _endImage.Width >> 1;
									break;
								}
						}
					}
					rightLeftSet |= RightLeftSet.Right;
				}
			}
			return rightLeftSet;
		}

		internal Rectangle Draw(Graphics g, Rectangle r, bool sample, float opacity = 1.0f)
		{
			// draw bar
			if (r.Width > 0 && BarShape != BarShape.None)
			{
				if (!BarColor.IsEmpty)
				{
					HatchPattern pattern = BarPattern;
					// Only real hatch styles take the uncached, per-width path. Gradient,
					// default(HatchPattern) and SolidBrush use the cached bar image stretched by
					// slices.
					if (pattern != HatchPattern.Gradient && pattern != default(HatchPattern) && pattern != HatchPattern.SolidBrush)
					{
						DrawHatchedImage(g, r);
					}
					else
					{
						// find source bitmaps
						if (_barImage == null || _barImage.Height != BarHeight)
							PrepareBarImage();
						DrawStretched(g, r);
					}
				}
			}

			int xLeft, xRight;
			// Shapes are drawn after the bar so they overlap its ends. The returned rectangle
			// includes the shapes.
			RightLeftSet rightLeftSet = InflateTaskRectangleByShapes(sample, out xLeft, out xRight, ref r);
			// At full opacity the cached images are drawn directly. Otherwise a faded copy is made
			// per draw and disposed at once.
			if (opacity == 1.0f)
			{
				if (rightLeftSet.HasFlag(RightLeftSet.Left))
					g.DrawImage(_startImage, xLeft, r.Y);

				if (rightLeftSet.HasFlag(RightLeftSet.Right))
					g.DrawImage(_endImage, xRight, r.Y);
			}
			else
			{
				if (rightLeftSet.HasFlag(RightLeftSet.Left))
				{
					using (var img = SetOpacity(_startImage, opacity))
						g.DrawImage(img, xLeft, r.Y);
				}

				if (rightLeftSet.HasFlag(RightLeftSet.Right))
				{
					using (var img = SetOpacity(_endImage, opacity))
						g.DrawImage(img, xRight, r.Y);
				}
			}

			return r;
		}

		internal static Image SetOpacity(Image image, float opacity)
		{
			if (image == null) return null;

			var colorMatrix = new ColorMatrix();
			// Matrix33 scales the alpha component, so 0.5 halves the alpha of every pixel. The
			// caller owns and must dispose the new bitmap. Null input gives null.
			colorMatrix.Matrix33 = opacity;
			var attributes = new ImageAttributes();
			attributes.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

			var result = new Bitmap(image.Width, image.Height);
			using (var g = Graphics.FromImage(result))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			}
			return result;
		}

		/// <summary>
		/// Gives the horizontal extent of bar plus shapes without changing rect. For example, X =
		/// 100 and width 50 with default 12-pixel shapes at both ends gives left 94 and right 156,
		/// so width is 62.
		/// </summary>
		internal Rectangle GetBarStyleContainerRectangle(Rectangle rect)
		{
			int left = rect.X;
			int right = rect.Right;

			if (rect.Width > 0 && BarShape != BarShape.None)
			{
				if (!BarColor.IsEmpty)
				{
					HatchPattern pattern = BarPattern;
					if (pattern == HatchPattern.Gradient || pattern == default(HatchPattern) || pattern == HatchPattern.SolidBrush)
					{
						// find source bitmaps
						if (_barImage == null || _barImage.Height != BarHeight)
							PrepareBarImage();
					}
				}
			}

			int n = StartShape;
			if (n != 0)
			{
				if (!StartColor.IsEmpty)
				{
					// Unlike InflateTaskRectangleByShapes, a cached image is reused here whatever
					// its height.
					if (_startImage == null) 
						_startImage = PrepareShapeImage(n, StartPattern, StartColor);
					int i = _startImage.Width;
					if (BarType != BarType.Milestone && BarType != BarType.DurationOnlyMilestone)
					{
						switch (n)
						{
							case DiamondRight:
							case DiamondRightHollow:
								{
									right = Math.Max(right, rect.X + i);
									break;
								}
							case DiamondLeft:
							case DiamondLeftHollow:
								{
									left -= i;
									right = Math.Max(right, left + i);
									break;
								}
							default:
								{
									int i2 = (i >> 1);
									left -= i2;
									right = Math.Max(right, left + i);
									break;
								}
						}
					}
				}
			}

			n = EndShape;
			if (n != 0)
			{
				if (!EndColor.IsEmpty)
				{
					if (_endImage == null) 
						_endImage = PrepareShapeImage(n, EndPattern, EndColor);
					int i = _endImage.Width;
					if (BarType == BarType.Milestone || BarType == BarType.DurationOnlyMilestone)
					{
						right = Math.Max(right, rect.X + i);
					}
					else
					{
						switch (n)
						{
							case DiamondRight:
							case DiamondRightHollow:
								{
									right = Math.Max(right, rect.Right + i);
									break;
								}
							case DiamondLeft:
							case DiamondLeftHollow:
								{
									left = Math.Min(left, rect.Right - i);
									break;
								}
							default:
								{
									int i2 = (i >> 1);
									left = Math.Min(left, rect.Right - i2);
									right = Math.Max(right, rect.Right + i - i2);
									break;
								}
						}
					}
				}
			}
			return new Rectangle(left, rect.Y, right - left, rect.Height);
		}

		/// <summary>
		/// Builds a shape image scaled to AdjustWidth(width) by BarHeight. Hollow diamonds ignore
		/// the pattern. SolidBrush colours the shape. Otherwise the colour is overlaid with the
		/// outline and then with a white pattern limited by the inner mask. The caller owns the
		/// result.
		/// </summary>
		// The bar and shape images are 32-bit ARGB: Util.MagentaToTransparent copies them as 32-bit
		// pixels and clears the alpha of the key colour (they were made 16-bit RGB, which has neither).
		private Bitmap PrepareShapeImage(int shapeIndex, HatchPattern pattern, Color color)
		{
			Bitmap outerBitmap = Preset.OuterShapes[shapeIndex];
			int w = outerBitmap.Width;
			int h = outerBitmap.Height;
			Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			if (shapeIndex == DiamondRightHollow ||
				shapeIndex == DiamondLeftHollow)
			{
				Util.WhiteToColor(bitmap, outerBitmap, color); // white out, colored in
				Bitmap r3 = AdjustBitmap(bitmap, AdjustWidth(bitmap.Width), BarHeight);
				bitmap.Dispose();
				return r3;
			}
			if (pattern == HatchPattern.SolidBrush)
			{
				Util.MagentaToTransparent(bitmap, outerBitmap, color); //colored out
				Bitmap r2 = AdjustBitmap(bitmap, AdjustWidth(bitmap.Width), BarHeight);
				bitmap.Dispose();
				return r2;
			}
			else
			{
				Graphics g;
				Bitmap patternBmp = null;
				// Gradient adds no pattern layer, so only the colour and outline are drawn.
				if (pattern != HatchPattern.Gradient)
				{
					Bitmap innerBitmap = Preset.InnerShapes[shapeIndex];
					patternBmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);

					// default(HatchPattern) takes its white fill from the inner preset bitmap
					// instead of a HatchBrush.
					if (pattern == default(HatchPattern))
					{
						Util.MagentaToTransparent(patternBmp, innerBitmap, Color.White);
					}
					else
					{
						g = Graphics.FromImage(patternBmp);
						g.Clear(Color.Transparent);
						HatchBrush swatch = new HatchBrush(Util.PatternToHatchStyle(pattern), Color.Transparent, Color.White);
						g.FillRectangle(swatch, 0, 0, w, h);
						swatch.Dispose();
						g.Dispose();
						Util.MagentaToTransparent(patternBmp, innerBitmap);
					}
				}
				g = Graphics.FromImage(bitmap);
				g.Clear(color);
				g.DrawImage(outerBitmap, 0, 0);
				if (patternBmp != null)
				{
					g.DrawImage(patternBmp, 0, 0);
					patternBmp.Dispose();
				}
				g.Dispose();
				Util.MagentaToTransparent(bitmap, outerBitmap);
				Bitmap r = AdjustBitmap(bitmap, AdjustWidth(bitmap.Width), BarHeight);
				bitmap.Dispose();
				return r;
			}
		}
		internal int AdjustWidth(float width)
		{
			// Scales a width given at the 11-pixel base height to the current BarHeight. For
			// example, width 16 at height 22 gives 32, and width 15 at height 17 gives 23.18,
			// rounded to 23.
			return (int)Math.Round(width * BarHeight / 11);
		}

		private void DrawStretched(Graphics g, Rectangle r)
		{
			int w = r.Width;
			// decide left, middle, right widths
			int wl = Math.Min((w >> 1), 12);
			int wr = Math.Min(w - (w >> 1), 12);
			int wm = w > 24 ? w - 24 : 0;
			Bitmap bmp = _barImage;
			Rectangle r2 = new Rectangle(r.X, r.Y, wl, r.Height);
			Rectangle r3 = new Rectangle(0, 0, wl, r.Height);
			if (wl > 0)
				g.DrawImage(bmp, r2, r3, GraphicsUnit.Pixel);
			if (wr > 0)
			{
				r2.X = r.Right - wr;
				r2.Width = wr;
				// Source slices index into the cached bar image, whose width is the preset width
				// and not the target width.
				r3.X = bmp.Width - wr;
				r3.Width = wr;
				g.DrawImage(bmp, r2, r3, GraphicsUnit.Pixel);
			}
			if (wm > 0)
			{
				r2.X = r.X + wl;
				r2.Width = wm;
				r3.X = wl;
				r3.Width = (bmp.Width - wl - wr);
				Util.DrawImagePart(g, bmp, r2, r3);
			}
		}

		/// <summary>
		/// Only the height is scaled to BarHeight. The width stays at the preset width because
		/// DrawStretched stretches it horizontally when drawing.
		/// </summary>
		private void PrepareBarImage()
		{
			Bitmap outerBitmap = Preset.OuterBars[(int)BarShape];
			int w = outerBitmap.Width, h = outerBitmap.Height;
			Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			if (BarPattern == HatchPattern.SolidBrush)
				Util.MagentaToTransparent(bitmap, outerBitmap, BarColor); // colored out
			else
			{
				Bitmap patternBmp = null;
				if (BarPattern == default(HatchPattern))
				{
					Bitmap innerBitmap = Preset.InnerBars[(int)BarShape];
					patternBmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
					Util.MagentaToTransparent(patternBmp, innerBitmap, Color.White);
				}
				Graphics g = Graphics.FromImage(bitmap);
				g.Clear(BarColor);
				g.DrawImage(outerBitmap, 0, 0);
				if (patternBmp != null)
				{
					g.DrawImage(patternBmp, 0, 0);
					patternBmp.Dispose();
				}
				g.Dispose();
				Util.MagentaToTransparent(bitmap, outerBitmap);
			}
			_barImage = AdjustBitmap(bitmap, w, BarHeight);
			bitmap.Dispose();
		}

		private Bitmap AdjustBitmap(Bitmap bmp, int w, int h)
		{
			// Returns a clone even when no scaling is needed, so callers can always dispose the
			// bitmap they passed in.
			if (h == bmp.Height && w == bmp.Width) return (Bitmap)(bmp.Clone());
			else
			{
				Bitmap result = new Bitmap(w, h, PixelFormat.Format32bppArgb);
				using (Graphics g = Graphics.FromImage(result)) g.DrawImage(bmp, 0, 0, w, h);
				return result;
			}
		}

		/// <summary>
		/// Draws in two passes, first the coloured outer shape and then a white hatch masked by the
		/// inner shape. bitmap2 is cleared and reused for the second pass. Nothing is cached,
		/// because the hatch depends on the width.
		/// </summary>
		private void DrawHatchedImage(Graphics g, Rectangle r)
		{
			int w = r.Width, h = r.Height;
			// generate bar image
			Bitmap outerBitmap = StretchToWidth(Preset.OuterBars[(int)BarShape], w);
			Bitmap bitmap2 = new Bitmap(w, outerBitmap.Height, PixelFormat.Format32bppArgb);
			Graphics g2 = Graphics.FromImage(bitmap2);
			g2.Clear(BarColor);
			g2.DrawImage(outerBitmap, 0, 0);
			g2.Dispose();
			Util.MagentaToTransparent(bitmap2, outerBitmap);
			Bitmap temp = AdjustBitmap(bitmap2, w, h);
			g.DrawImage(temp, r.X, r.Y);
			temp.Dispose();
			outerBitmap.Dispose();


			outerBitmap = StretchToWidth(Preset.InnerBars[(int)BarShape], w);
			g2 = Graphics.FromImage(bitmap2);
			g2.Clear(Color.Transparent);
			HatchBrush brush = new HatchBrush(Util.PatternToHatchStyle(BarPattern), Color.Transparent, Color.White);
			g2.FillRectangle(brush, 0, 0, w, h);
			brush.Dispose();
			g2.Dispose();
			Util.MagentaToTransparent(bitmap2, outerBitmap);
			temp = AdjustBitmap(bitmap2, w, h);
			g.DrawImage(temp, r.X, r.Y);
			temp.Dispose();
			outerBitmap.Dispose();

			bitmap2.Dispose();
		}

		private Bitmap StretchToWidth(Bitmap img, int w)
		{
			Bitmap bmp = new Bitmap(w, img.Height, PixelFormat.Format32bppArgb);
			// decide left, middle, right widths
			int wl = Math.Min((w >> 1), 12);
			int wr = Math.Min(w - (w >> 1), 12);
			int wm = w > 24 ? w - 24 : 0;
			Rectangle r2 = new Rectangle(0, 0, wl, img.Height);
			Rectangle r3 = new Rectangle(0, 0, wl, img.Height);
			Graphics g = Graphics.FromImage(bmp);
			g.Clear(Color.Transparent);
			if (wl > 0)
				g.DrawImage(img, r2, r3, GraphicsUnit.Pixel);
			if (wr > 0)
			{
				r2.X = w - wr;
				r2.Width = wr;
				r3.X = img.Width - wr;
				r3.Width = wr;
				g.DrawImage(img, r2, r3, GraphicsUnit.Pixel);
			}
			if (wm > 0)
			{
				r2.X = wl;
				r2.Width = wm;
				r3.X = wl;
				r3.Width = (img.Width - wl - wr);
				Util.DrawImagePart(g, img, r2, r3);
			}
			g.Dispose();
			return bmp;
		}
	}
}
