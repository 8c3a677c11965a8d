using System;
using System.Xml;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using C1.GanttView;
using C1.Schedule;
using C1.Schedule.Localization;
using System.Windows.Shapes;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace BELVIVAN.GanttView
{
	/// <summary>
	/// Represents a visual style of a task bar.
	/// </summary>
	/// <remarks>
	/// The <see cref="BarStyle"/> class represents a visual style of a task bar.
	/// Every style defines: bar inner shape (<see cref="BarShape"/>), bar image (<see cref="BarPattern"/> and <see cref="BarColor"/>),
	/// and possibly text columns to be displayed around the bar (<see cref="LeftText1_ID"/> etc.), and optional images displayed
	/// at the beginning and end of the bar (<see cref="StartShape"/>, <see cref="StartPattern"/> and <see cref="StartColor"/> as well as
	/// <see cref="EndShape"/>, <see cref="EndPattern"/> and <see cref="EndColor"/>).
	/// The style also specifies how tasks of this style should behave when user changes their start or end date through the UI (see <see cref="BarType"/>).
	/// </remarks>
	[TypeConverter(typeof(BarStyleConverter))]
	public class BarStyle : ICloneable, IDisposable, INotifyPropertyChanged
	{
		#region Fields

		private RenvaLin _view;
		private int _leftText1_ID, _leftText2_ID, _rightText1_ID, _rightText2_ID, _topText1_ID, _topText2_ID, _bottomText1_ID, _bottomText2_ID;
		private BarType _barType;
		private BarShape _barShape;
		private HatchPattern _barPattern = HatchPattern.Gradient;
		private System.Windows.Media.Color _barColor = System.Windows.Media.Colors.Black;
		private int _startShape;
		private HatchPattern _startPattern = HatchPattern.Gradient;
		private System.Windows.Media.Color _startColor = System.Windows.Media.Colors.Black;
		private int _endShape;
		private HatchPattern _endPattern = HatchPattern.Gradient;
		private System.Windows.Media.Color _endColor = System.Windows.Media.Colors.Black;
		private System.Drawing.Bitmap _barImage;
		private System.Drawing.Bitmap _startImage;
		private System.Drawing.Bitmap _endImage;
		private double _barHeight = 11D;
		private bool _adaptiveBarHeight;
		private bool _useCommonBarHeightSettings = true;
		#endregion

		#region Object model

		/// <summary>
		/// Creates a new instance of the <see cref="BarStyle"/> class.
		/// </summary>
		public BarStyle()
		{		}

		#endregion

		#region ICloneable

		/// <summary>
		/// Creates a new instance of the <see cref="BarStyle"/> class that has the same values as this instance.
		/// </summary>
		/// <returns>A new instance of the <see cref="BarStyle"/> class that has the same values as this instance.</returns>
		public object Clone()
		{
			// The cached bitmaps are not copied, so the clone builds its own images on first use.
			BarStyle clone = new BarStyle();

			clone._barType = _barType;
			clone._barShape = _barShape;
			clone._barPattern = _barPattern;
			clone._barColor = _barColor;
			clone._startShape = _startShape;
			clone._startPattern = _startPattern;
			clone._startColor = _startColor;
			clone._endShape = _endShape;
			clone._endPattern = _endPattern;
			clone._endColor = _endColor;
			clone._leftText1_ID = _leftText1_ID;
			clone._leftText2_ID = _leftText2_ID;
			clone._rightText1_ID = _rightText1_ID;
			clone._rightText2_ID = _rightText2_ID;
			clone._topText1_ID = _topText1_ID;
			clone._topText2_ID = _topText2_ID;
			clone._bottomText1_ID = _bottomText1_ID;
			clone._bottomText2_ID = _bottomText2_ID;
			clone._barHeight = _barHeight;
			clone._adaptiveBarHeight = _adaptiveBarHeight;
			clone._useCommonBarHeightSettings = _useCommonBarHeightSettings;

			// The clone shares the same view, so column lookups and common bar height settings
			// resolve against it.
			clone._view = _view;
			return clone;
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Releases usused resources held by the <see cref="BarStyle"/> class.
		/// </summary>
		public void Dispose()
		{
			// Releases the three cached bitmaps; they are rebuilt on next use, so a disposed style
			// can still be drawn.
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

		#region Serializing

		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			// Attributes equal to their defaults are left out, and Load reads the same defaults,
			// so the defaults must stay in step between Save and Load.
			XmlUtil.WriteEnum<BarType>(writer, "barType", this.BarType, BarType.Undefined);
			XmlUtil.WriteEnum<BarShape>(writer, "barShape", this.BarShape, BarShape.None);
			XmlUtil.WriteEnum<HatchPattern>(writer, "barPattern", BarPattern, HatchPattern.Gradient);
			if (ShouldSerializeBarColor()){
				writer.WriteAttributeString("barColor", Util.FormatColor(BarColor));
			}
			XmlUtil.Write(writer, "startShape", StartShape, 0);
			XmlUtil.WriteEnum<HatchPattern>(writer, "startPattern", StartPattern, HatchPattern.Gradient);
			if (ShouldSerializeStartColor()){
				writer.WriteAttributeString("startColor", Util.FormatColor(StartColor));
			}
			XmlUtil.Write(writer, "endShape", EndShape, 0);
			XmlUtil.WriteEnum<HatchPattern>(writer, "endPattern", EndPattern, HatchPattern.Gradient);
			if (ShouldSerializeEndColor()){
				writer.WriteAttributeString("endColor", Util.FormatColor(EndColor));
			}
			XmlUtil.Write(writer, "leftText1", LeftText1_ID, 0);
			XmlUtil.Write(writer, "leftText2", LeftText2_ID, 0);
			XmlUtil.Write(writer, "rightText1", RightText1_ID, 0);
			XmlUtil.Write(writer, "rightText2", RightText2_ID, 0);
			XmlUtil.Write(writer, "topText1", TopText1_ID, 0);
			XmlUtil.Write(writer, "topText2", TopText2_ID, 0);
			XmlUtil.Write(writer, "bottomText1", BottomText1_ID, 0);
			XmlUtil.Write(writer, "bottomText2", BottomText2_ID, 0);
			// The raw stored height is written, not BarHeight, which may come from the view.
			if (ShouldSerializeBarHeight())
			{
				XmlUtil.Write(writer, "barHeight", _barHeight, 11D);
			}
			XmlUtil.Write(writer, "adaptiveBarHeight", _adaptiveBarHeight, false);
			XmlUtil.Write(writer, "useCommonBarHeightSettings", _useCommonBarHeightSettings, true);
			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			this.BarType = XmlUtil.ReadEnum<BarType>(node, "barType", BarType.Undefined);
			this.BarShape = XmlUtil.ReadEnum<BarShape>(node, "barShape", BarShape.None);
			BarPattern = XmlUtil.ReadEnum<HatchPattern>(node, "barPattern", HatchPattern.Gradient);
			// A missing colour attribute resets to black rather than leaving the current colour,
			// so loading always fully overwrites the style.
			string str = XmlUtil.Read(node, "barColor", string.Empty);
			if (str.Length > 0){
				BarColor = Util.ParseMColor(str);
			}else{
				this.ResetBarColor();
			}
			StartShape = XmlUtil.Read(node, "startShape", 0);
			StartPattern = XmlUtil.ReadEnum<HatchPattern>(node, "startPattern", HatchPattern.Gradient);
			str = XmlUtil.Read(node, "startColor", string.Empty);
			if (str.Length > 0){
				StartColor = Util.ParseMColor(str);
			}else{
				this.ResetStartColor();
			}
			EndShape = XmlUtil.Read(node, "endShape", 0);
			EndPattern = XmlUtil.ReadEnum<HatchPattern>(node, "endPattern", HatchPattern.Gradient);
			str = XmlUtil.Read(node, "endColor", string.Empty);
			if (str.Length > 0){
				EndColor = Util.ParseMColor(str);
			}else{
				this.ResetEndColor();
			}
			LeftText1_ID = XmlUtil.Read(node, "leftText1", 0);
			LeftText2_ID = XmlUtil.Read(node, "leftText2", 0);
			RightText1_ID = XmlUtil.Read(node, "rightText1", 0);
			RightText2_ID = XmlUtil.Read(node, "rightText2", 0);
			TopText1_ID = XmlUtil.Read(node, "topText1", 0);
			TopText2_ID = XmlUtil.Read(node, "topText2", 0);
			BottomText1_ID = XmlUtil.Read(node, "bottomText1", 0);
			BottomText2_ID = XmlUtil.Read(node, "bottomText2", 0);
			// Fields are set directly here, so the 6 to 50 range that the BarHeight setter applies
			// is not applied to loaded values.
			_barHeight = XmlUtil.Read(node, "barHeight", 11d);
			_adaptiveBarHeight = XmlUtil.Read(node, "adaptiveBarHeight", false);
			_useCommonBarHeightSettings = XmlUtil.Read(node, "useCommonBarHeightSettings", true);
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the <see cref="RenvaLin"/> that contains this instance.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public RenvaLin View
		{
			get{ return _view;}
		}

		internal void SetView(RenvaLin view)
		{
			_view = view;
		}

		/// <summary>
		/// Specifies the type of the bar.
		/// </summary>
		/// <remarks>The value of this property affects the behavior of the task when user changes task's start or finish date.</remarks>
		[DefaultValue(BarType.Undefined)]
		public BarType BarType
		{
			get{ return _barType;}
			set
			{
				if (_barType != value)
				{
					_barType = value;
					RaisePropertyChanged("BarType");
				}
			}
		}

		/// <summary>Specifies the inner shape of the bar.</summary>
		[DefaultValue(BarShape.None)]
		public BarShape BarShape
		{
			get {  return _barShape; }
			set
			{
				if (_barShape != value)
				{
					_barShape = value;
					// Rebuild the bar image when the bar shape changes
					this.ClearBarImage();
					RaisePropertyChanged("BarShape");
				}
			}
		}

		/// <summary>
		/// Specifies the hatch style used for filling the inner part of the bar.
		/// </summary>
		[DefaultValue(HatchPattern.Gradient)] 
		public HatchPattern BarPattern
		{
			get {return _barPattern;}
			set
			{
				if (_barPattern != value)
				{
					_barPattern = value;
					// Rebuild the bar image when the pattern changes:
					this.ClearBarImage();
					RaisePropertyChanged("BarPattern");
				}
			}
		}

		/// <summary>
		/// Specifies the inner color of the bar.
		/// </summary>
		public System.Windows.Media.Color BarColor
		{
			get {return _barColor;}
			set
			{
				if (_barColor != value)
				{
					_barColor = value;
					// Rebuild the bar image when the color changes
					this.ClearBarImage();
					RaisePropertyChanged("BarColor");
				}
			}
		}
		private bool ShouldSerializeBarColor()
		{
			return BarColor != Colors.Black;
		}
		/// <summary>
		/// Resets the value of the BarColor property to its default value.
		/// </summary>
		public void ResetBarColor()
		{
			BarColor = Colors.Black;
		}
		/// <summary>
		/// Specifies the shape for the bar start.
		/// </summary>
		[C1Description("BarStyle.StartShape", "Specifies the shape for the bar start.")]
		[DefaultValue(0)]
		public int StartShape
		{
			get {return _startShape;}
			set
			{
				// Only indexes 0 to 25 are kept; any other value becomes 0, which means no start
				// marker.
				if (value < 0 || value >= 26)
					value = 0; // unknown value, reset to none.
				if (_startShape != value)
				{
					_startShape = value;
					// Rebuild the bar start image when the shape changes:
					this.ClearStartImage();
					RaisePropertyChanged("StartShape");
				}
			}
		}

		/// <summary>
		/// Specifies the hatch style used for filling the shape at the bar start.
		/// </summary>
		[C1Description("BarStyle.StartPattern", "Specifies the hatch style used for filling the shape at the bar start.")]
		[DefaultValue(HatchPattern.Gradient)] 
		public HatchPattern StartPattern
		{
			get {return _startPattern;}
			set
			{
				if (_startPattern != value)
				{
					_startPattern = value;
					// Rebuild the bar start image when the pattern changes:
					this.ClearStartImage();
					RaisePropertyChanged("StartPattern");
				}
			}
		}

		/// <summary>
		/// Specifies the background color for the shape at the bar start.
		/// </summary>
		[C1Description("BarStyle.StartColor", "Specifies the background color for the shape at the bar start.")]
		public System.Windows.Media.Color StartColor
		{
			get {return _startColor;}
			set
			{
				if (_startColor != value)
				{
					_startColor = value;
					// Rebuild the bar start image when the color changes:
					this.ClearStartImage();
					RaisePropertyChanged("StartColor");
				}
			}
		}
		private bool ShouldSerializeStartColor()
		{
			return StartColor != Colors.Black;
		}
		/// <summary>
		/// Resets the value of the StartColor property to its default value.
		/// </summary>
		public void ResetStartColor()
		{
			StartColor = Colors.Black;
		}

		/// <summary>
		/// Specifies the shape for the bar end.
		/// </summary>
		[C1Description("BarStyle.EndShape", "Specifies the shape for the bar end.")]
		[DefaultValue(0)]
		public int EndShape
		{
			get {return _endShape;}
			set
			{
				// Only indexes 0 to 25 are kept; any other value becomes 0, which means no end
				// marker.
				if (value < 0 || value >= 26)
					value = 0; // unknown value, reset to none.
				if (_endShape != value)
				{
					_endShape = value;
					// Rebuild the bar end image when the shape changes:
					this.ClearEndImage();
					RaisePropertyChanged("EndShape");
				}
			}
		}

		/// <summary>
		/// Specifies the hatch style used for filling the shape at the bar end.
		/// </summary>
		[C1Description("BarStyle.EndPattern", "Specifies the hatch style used for filling the shape at the bar end.")]
		[DefaultValue(HatchPattern.Gradient)] 
		public HatchPattern EndPattern
		{
			get { return _endPattern;}
			set
			{
				if (_endPattern != value)
				{
					_endPattern = value;
					// Rebuild the bar end image when the pattern changes:
					this.ClearEndImage();
					RaisePropertyChanged("EndPattern");
				}
			}
		}

		/// <summary>
		/// Specifies the background color for the shape at the bar end.
		/// </summary>
		[C1Description("BarStyle.EndColor", "Specifies the background color for the shape at the bar end.")]
		public System.Windows.Media.Color EndColor
		{
			get { return _endColor; }
			set 
			{
				if (_endColor != value)
				{
					_endColor = value;
					// Rebuild the bar end image when the color changes:
					this.ClearEndImage();
					RaisePropertyChanged("EndColor");
				}
			}
		}
		private bool ShouldSerializeEndColor()
		{
			return EndColor != Colors.Black;
		}
		/// <summary>
		/// Resets the value of the EndColor property to its default value.
		/// </summary>
		public void ResetEndColor()
		{
			EndColor = Colors.Black;
		}

		/// <summary>
		/// Specifies the ID of the column displayed to the left of the bar.
		/// </summary>
		[Browsable(false), DefaultValue(0)]
		public int LeftText1_ID
		{
			get{ return _leftText1_ID;}
			set
			{
				if (_leftText1_ID != value)
				{
					_leftText1_ID = value;
					// The change is reported under the column property name, not the ID name, so
					// bindings to LeftText1 update.
					RaisePropertyChanged("LeftText1");
				}
			}
		}
		/// <summary>Specifies the column displayed to the left of the bar.</summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		TypeConverter(typeof(ColumnPropertyConverter)), 
		DefaultValue(null),
		C1Description("BarStyle.LeftText1", "Specifies the column displayed to the left of the bar.")
		]
		public C1.GanttView.BaseColumn LeftText1
		{
			get { return Util.GetColumnByID(_leftText1_ID, _view); }
			set
			{
				int id = (value != null)? value.ID : 0;
				if (_leftText1_ID != id)
				{
					// Setting the ID through the property descriptor instead of the field goes
					// through the component model, so designer change tracking sees the change.
					System.ComponentModel.TypeDescriptor.GetProperties(this).Find("LeftText1_ID", false).SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Specifies the ID of the column displayed to the left of the bar.
		/// </summary>
		[Browsable(false), DefaultValue(0)]
		public int LeftText2_ID
		{
			get{ return _leftText2_ID;}
			set
			{
				if (_leftText2_ID != value)
				{
					_leftText2_ID = value;
					RaisePropertyChanged("LeftText2");
				}
			}
		}
		/// <summary>Specifies the second column displayed to the left of the bar.</summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		TypeConverter(typeof(ColumnPropertyConverter)), 
		DefaultValue(null),
		C1Description("BarStyle.LeftText2", "Specifies the second column displayed to the left of the bar.")
		]
		public C1.GanttView.BaseColumn LeftText2
		{
			get { return Util.GetColumnByID(_leftText2_ID, _view); }
			set
			{
				int id = (value != null)? value.ID : 0;
				if (_leftText2_ID != id)
				{
					System.ComponentModel.TypeDescriptor.GetProperties(this).Find("LeftText2_ID", false).SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Specifies the ID of the column displayed to the right of the bar.
		/// </summary>
		[Browsable(false), DefaultValue(0)]
		public int RightText1_ID
		{
			get{ return _rightText1_ID;}
			set
			{
				if (_rightText1_ID != value)
				{
					_rightText1_ID = value;
					RaisePropertyChanged("RightText1");
				}
			}
		}
		/// <summary>Specifies the column displayed to the right of the bar.</summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		TypeConverter(typeof(ColumnPropertyConverter)), 
		DefaultValue(null),
		C1Description("BarStyle.RightText1", "Specifies the column displayed to the right of the bar.")
		]
		public C1.GanttView.BaseColumn RightText1
		{
			get { return Util.GetColumnByID(_rightText1_ID, _view); }
			set
			{
				int id = (value != null)? value.ID : 0;
				if (_rightText1_ID != id)
				{
					System.ComponentModel.TypeDescriptor.GetProperties(this).Find("RightText1_ID", false).SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Specifies the ID of the column displayed to the right of the bar.
		/// </summary>
		[Browsable(false), DefaultValue(0)]
		public int RightText2_ID
		{
			get{ return _rightText2_ID;}
			set
			{
				if (_rightText2_ID != value)
				{
					_rightText2_ID = value;
					RaisePropertyChanged("RightText2");
				}
			}
		}
		/// <summary>Specifies the second column displayed to the right of the bar.</summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		TypeConverter(typeof(ColumnPropertyConverter)), 
		DefaultValue(null),
		C1Description("BarStyle.RightText2", "Specifies the second column displayed to the right of the bar.")
		]
		public C1.GanttView.BaseColumn RightText2
		{
			get { return Util.GetColumnByID(_rightText2_ID, _view); }
			set
			{
				int id = (value != null)? value.ID : 0;
				if (_rightText2_ID != id)
				{
					System.ComponentModel.TypeDescriptor.GetProperties(this).Find("RightText2_ID", false).SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Specifies the ID of the column displayed above the bar.
		/// </summary>
		[Browsable(false), DefaultValue(0)]
		public int TopText1_ID
		{
			get{ return _topText1_ID;}
			set
			{
				if (_topText1_ID != value)
				{
					_topText1_ID = value;
					RaisePropertyChanged("TopText1");
					// Top and bottom text change the row layout, so the grid is rebound; the
					// second top and bottom texts do not do this.
					RebindGrid();
				}
			}
		}
		/// <summary>Specifies the column displayed above the bar.</summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		TypeConverter(typeof(ColumnPropertyConverter)), 
		DefaultValue(null),
		C1Description("BarStyle.TopText1", "Specifies the column displayed above the bar.")
		]
		public C1.GanttView.BaseColumn TopText1
		{
			get { return Util.GetColumnByID(_topText1_ID, _view); }
			set
			{
				int id = (value != null)? value.ID : 0;
				if (_topText1_ID != id)
				{
					System.ComponentModel.TypeDescriptor.GetProperties(this).Find("TopText1_ID", false).SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Specifies the ID of the column displayed above the bar.
		/// </summary>
		[Browsable(false), DefaultValue(0)]
		public int TopText2_ID
		{
			get{ return _topText2_ID;}
			set
			{
				if (_topText2_ID != value)
				{
					_topText2_ID = value;
					RaisePropertyChanged("TopText2");
				}
			}
		}
		/// <summary>Specifies the second column displayed above the bar.</summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		TypeConverter(typeof(ColumnPropertyConverter)), 
		DefaultValue(null),
		C1Description("BarStyle.TopText2", "Specifies the second column displayed above the bar.")
		]
		public C1.GanttView.BaseColumn TopText2
		{
			get { return Util.GetColumnByID(_topText2_ID, _view); }
			set
			{
				int id = (value != null)? value.ID : 0;
				if (_topText2_ID != id)
				{
					System.ComponentModel.TypeDescriptor.GetProperties(this).Find("TopText2_ID", false).SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Specifies the ID of the column displayed below the bar.
		/// </summary>
		[Browsable(false), DefaultValue(0)]
		public int BottomText1_ID
		{
			get{ return _bottomText1_ID;}
			set
			{
				if (_bottomText1_ID != value)
				{
					_bottomText1_ID = value;
					RaisePropertyChanged("BottomText1");
					RebindGrid();
				}
			}
		}
		/// <summary>Specifies the column displayed below the bar.</summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		TypeConverter(typeof(ColumnPropertyConverter)),
		DefaultValue(null),
		C1Description("BarStyle.BottomText1", "Specifies the column displayed below the bar.")
		]
		public C1.GanttView.BaseColumn BottomText1
		{
			get { return Util.GetColumnByID(_bottomText1_ID, _view); }
			set
			{
				int id = (value != null)? value.ID : 0;
				if (_bottomText1_ID != id)
				{
					System.ComponentModel.TypeDescriptor.GetProperties(this).Find("BottomText1_ID", false).SetValue(this, id);
				}
			}
		}

		/// <summary>
		/// Specifies the ID of the column displayed below the bar.
		/// </summary>
		[Browsable(false), DefaultValue(0)]
		public int BottomText2_ID
		{
			get{ return _bottomText2_ID;}
			set
			{
				if (_bottomText2_ID != value)
				{
					_bottomText2_ID = value;
					RaisePropertyChanged("BottomText2");
				}
			}
		}
		/// <summary>Specifies the second column displayed below the bar.</summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		TypeConverter(typeof(ColumnPropertyConverter)),
		DefaultValue(null),
		C1Description("BarStyle.BottomText2", "Specifies the second column displayed below the bar.")
		]
		public C1.GanttView.BaseColumn BottomText2
		{
			get { return Util.GetColumnByID(_bottomText2_ID, _view); }
			set
			{
				int id = (value != null)? value.ID : 0;
				if (_bottomText2_ID != id)
				{
					System.ComponentModel.TypeDescriptor.GetProperties(this).Find("BottomText2_ID", false).SetValue(this, id);
				}
			}
		}
		/// <summary>
		/// Gets or sets the height of task bar.
		/// </summary>
		[C1Description("BarStyle.BarHeight", "Gets or sets the height of task bar.")]
		public double BarHeight
		{
			// With common settings on, the view's height is used, or 11 when there is no view;
			// otherwise an adaptive height from the view's font applies when a view is set;
			// otherwise the stored value.
			get
			{
				if (UseCommonBarHeightSettings)
				{
					return this.View == null ? 11d : this.View.BarHeight;
				}
				else if (AdaptiveBarHeight && this.View != null)
				{
					return this.View.GetAdaptiveBarHeight(this.View.FontFamily, this.View.FontSize, this.View.FontWeight);
				}
				return _barHeight;
			}
			set
			{
				// Clamped to 6 to 50; for 4 this stores 6 and for 80 it stores 50. The stored
				// value only takes effect when UseCommonBarHeightSettings is false.
				_barHeight = value < 6 ? 6 : (value > 50 ? 50 : value);
			}
		}

		private bool ShouldSerializeBarHeight()
		{
			return _barHeight != 11d;
		}

		/// <summary>
		/// Gets or sets whether the bar height will be adapted according to C1GantView Font.
		/// </summary>
		[C1Description("BarStyle.BarHeightAdaptive", "Gets or sets whether the bar height will be adapted according to C1GantView Font."), DefaultValue(false)]
		public bool AdaptiveBarHeight
		{
			get
			{
				// if UseCommonBarHeightSettings then take AdaptiveBarHeight property from GanttView
				return UseCommonBarHeightSettings ? (this.View == null ? false : this.View.AdaptiveBarHeight) : _adaptiveBarHeight;
			}
			set
			{
				_adaptiveBarHeight = value;
			}
		}
		/// <summary>
		/// Gets or sets whether the common layout bar height settings will be used.
		/// </summary>
		[C1Description("BarStyle.UseCommonBarHeightSettings", "Gets or sets whether the common layout bar height settings will be used."), DefaultValue(true)]
		public bool UseCommonBarHeightSettings
		{
			get
			{
				return _useCommonBarHeightSettings;
			}
			set
			{
				// Changing this does not clear the cached images; they are rebuilt when their
				// height no longer matches BarHeight.
				_useCommonBarHeightSettings = value;
			}
		}
		#endregion

		#region Private methods

#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if(PropertyChanged != null)
				PropertyChanged(this, e);
		}

		internal void RaisePropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		private void RebindGrid()
		{
			if (_view != null)
				_view.RebindGrid(false);
		}

#endregion

		#endregion

		#region Internal methods

		/// <summary>
		/// Widens the task rectangle or shifts it left so that start and end marker images fit
		/// around the bar; marker images are rebuilt here when missing or when BarHeight has
		/// changed.
		/// </summary>
		internal void InflateTaskRectangleByShapes(ref System.Windows.Shapes.Rectangle r)
		{
			int shapeIdx;
			Color c;

			shapeIdx = StartShape;
			c = Util.ConverterToDrawColor(StartColor);
			// A marker is only drawn when its shape index is non-zero and its colour converts to a
			// non-empty drawing colour.
			if (shapeIdx != 0 && !c.IsEmpty)
			{
				if (_startImage == null || _startImage.Height != BarHeight)
					_startImage = PrepareShapeImage(shapeIdx, this.StartPattern, c);
				// Milestones and shapes 21 and 23 leave the start side of the rectangle as it is.
				if (_barType != BarType.Milestone && _barType != BarType.DurationOnlyMilestone
					&& _barType != BarType.InactiveMilestone && shapeIdx != 21 && shapeIdx != 23)
				{
					// Shapes 22 and 24 sit fully before the bar start, so the rectangle grows by
					// the whole image width and moves left by the same amount.
					if (shapeIdx == 22 || shapeIdx == 24)
					{
						int barWidth = _startImage.Width;
						r.Width += barWidth;
						r.Margin = new Thickness(r.Margin.Left - barWidth, r.Margin.Top, r.Margin.Right, r.Margin.Bottom);
					}
					else if (shapeIdx == 17)//IShapCircle
					{
						// Shape 17 keeps its margin unchanged; DrawBarStyle shifts this image
						// itself instead.
						r.Margin = new Thickness(r.Margin.Left, r.Margin.Top, r.Margin.Right, r.Margin.Bottom);
					}
					else
					{
						// Other start shapes are centred on the bar start, so the rectangle moves
						// left by half the image width; for width 14 this is 7.
						r.Margin = new Thickness(r.Margin.Left - (_startImage.Width >> 1), r.Margin.Top, r.Margin.Right, r.Margin.Bottom);
					}
				}
			}

			shapeIdx = EndShape;
			c = Util.ConverterToDrawColor(EndColor);
			if (shapeIdx != 0 && !c.IsEmpty)
			{
				if (_endImage == null || _endImage.Height != BarHeight)
					_endImage = PrepareShapeImage(shapeIdx, this.EndPattern, c);
				// Milestones take the width of the end image alone.
				if (_barType == BarType.Milestone || _barType == BarType.DurationOnlyMilestone
					|| _barType == BarType.InactiveMilestone)
				{
					r.Width = _endImage.Width;
				}
				// Summary bars add the end image width and stop here, skipping the shape-specific
				// handling below.
				if(_barType == BarType.InactiveSummary || _barType == BarType.ProjectSummary || _barType == BarType.SummaryTask)
				{
					r.Width += _endImage.Width;
					return;
				}
				// Shapes 21 and 23 sit after the bar end, so the rectangle grows by the image
				// width.
				if (shapeIdx == 21 || shapeIdx == 23)
				{
					r.Width += _endImage.Width;
				}
				else if (shapeIdx == 22 || shapeIdx == 24)
				{
					if (_barType == BarType.FinishOnly)
						r.Margin = new Thickness(r.Margin.Left - _endImage.Width, r.Margin.Top, r.Margin.Right, r.Margin.Bottom);
				}
				else
				{
					if (_barType == BarType.FinishOnly)
						r.Margin = new Thickness(r.Margin.Left - _endImage.Width, r.Margin.Top, r.Margin.Right, r.Margin.Bottom);
				}
			}
		}

		/// <summary>
		/// Renders this style into a new bitmap of the given size for previews; returns null when
		/// both the width and any marker width are 0. The caller owns the returned bitmap.
		/// </summary>
		internal Bitmap DrawBarStyle(int width, int height)
		{
			Color startColor = Util.ConverterToDrawColor(StartColor);
			Color endColor = Util.ConverterToDrawColor(EndColor);
			Color barColor = Util.ConverterToDrawColor(BarColor);
			if (StartShape != 0 && !startColor.IsEmpty && _startImage == null)
				_startImage = PrepareShapeImage(StartShape, this.StartPattern, startColor);
			if (EndShape != 0 && !endColor.IsEmpty && _endImage == null)
				_endImage = PrepareShapeImage(EndShape, this.EndPattern, endColor);

			Rectangle r = new Rectangle(0, 0, width, height);

			// A zero width falls back to the marker width, with the end marker winning when both
			// exist, so milestones still render.
			if (width.Equals(0))
			{
				if (_startImage != null)
				{
					width = _startImage.Width;
				}
				if (_endImage != null)
				{
					width = _endImage.Width;
				}
			}
			if (width.Equals(0))
			{
				return null;
			}

			Bitmap bar = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bar))
			{
				// r keeps the original width, so with a zero width no bar body is drawn, only the
				// markers.
				if (r.Width > 0 && BarShape != BarShape.None && !barColor.IsEmpty)
				{
					switch (this.BarPattern)
					{
						case HatchPattern.Gradient:
						case HatchPattern.None:
						case HatchPattern.SolidBrush:
						{
							// The cached bar image is rebuilt only when missing or when its height
							// no longer matches BarHeight.
							if (_barImage == null || _barImage.Height != BarHeight)
							{
								PrepareBarImage();
							}
							DrawStretched(g, r);
							break;
						}
						default:
						{
							DrawHatchedImage(g, r);
							break;
						}
					}
				}
				if (_startImage != null)
				{
					if (StartShape == 17) //if the shape is circle ,make the circumf Tangent to the barstart line or barorigin.
					{
						// Circle markers are shifted left by about half their width, plus 2 px, so
						// the circle meets the bar start; for width 11 the offset is -4.
						g.DrawImage(_startImage, -(int)Math.Round((double)_startImage.Width / 2, MidpointRounding.AwayFromZero) + 2, 0);
					}
					else
					{
						g.DrawImage(_startImage, 0, 0);
					}
				}
				if (_endImage != null)
				{
					// Finish-only bars place the end marker at the left edge.
					if (this._barType == BarType.FinishOnly)
					{
						g.DrawImage(_endImage, 0, 0);
					}
					else if (EndShape == 17) //if the shape is circle ,make the circumf Tangent to the barend line or barend.
					{
						if (r.Width != 0)
						{
							g.DrawImage(_endImage, bar.Width - (int)Math.Round((double)_endImage.Width / 2, MidpointRounding.AwayFromZero) - 1, 0);

						}
						else
						{
							// With no bar body the bitmap is as wide as the end image, so it is
							// drawn at the left edge.
							g.DrawImage(_endImage, 0, 0);
						}
					}
					else
					{
						g.DrawImage(_endImage, bar.Width - _endImage.Width, 0);
					}
				}

			}
			return bar;
		}

		/// <summary>
		/// Builds a start or end marker image from the preset shape at shapeIndex, filled with
		/// color and pattern, then scales it so its height is BarHeight and its width grows in the
		/// same ratio from the 11 px base.
		/// </summary>
		private Bitmap PrepareShapeImage(int shapeIndex, HatchPattern pattern, Color color)
		{
			System.Drawing.Bitmap source = Preset.OuterShapes[shapeIndex];
			// Magenta is the transparency key for the preset shapes; note this changes the shared
			// preset bitmap itself.
			source.MakeTransparent(Color.Magenta);
			int width = source.Width;
			int height = source.Height;
			Bitmap dest = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
			// A solid fill takes a shortcut: only the shape's magenta area is recoloured, with no
			// background clear or overlay.
			if (pattern == HatchPattern.SolidBrush)
			{
				Util.MagentaToTransparent(dest, source, color);
				Bitmap bmp = this.AdjustBitmap(dest, this.AdjustWidth(dest.Width), (int)this.BarHeight);
				dest.Dispose();
				return bmp;
			}
			Bitmap hatchedPattern = null;
			// Gradient draws no overlay; None overlays plain white on the shape, and any other
			// pattern overlays a white hatch clipped to the shape.
			if (pattern != HatchPattern.Gradient)// default
			{
				Bitmap shape = Preset.OuterShapes[shapeIndex];
				hatchedPattern = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
				if (pattern == HatchPattern.None)
				{
					Util.MagentaToTransparent(hatchedPattern, shape, Color.White);
				}
				else
				{
					Graphics gP = Graphics.FromImage(hatchedPattern);
					gP.Clear(Color.Transparent);
					HatchBrush hb = new HatchBrush(Util.PatternToHatchStyle(pattern), Color.Transparent, Color.White);
					gP.FillRectangle(hb, 0, 0, width, height);
					hb.Dispose();
					gP.Dispose();
					Util.MagentaToTransparent(hatchedPattern, shape, false);
				}
			}
			Graphics g = Graphics.FromImage(dest);
			g.Clear(color);
			g.DrawImage(source, 0, 0);
			if (hatchedPattern != null)
			{
				g.DrawImage(hatchedPattern, 0, 0);
				hatchedPattern.Dispose();
			}
			g.Dispose();
			// Shapes 23 and 24 have their white pixels recoloured instead of the usual
			// magenta-to-transparent step.
			if (shapeIndex == 23 || shapeIndex == 24)
			{
				Util.WhiteToColor(dest, source, color);
			}
			else
			{
				Util.MagentaToTransparent(dest, source, false);
			}
			Bitmap bmp2 = this.AdjustBitmap(dest, this.AdjustWidth(dest.Width), (int)this.BarHeight);
			dest.Dispose();
			return bmp2;
		}
		/// <summary>
		/// Scales a width drawn for the 11 px base height to the current BarHeight; for width 14
		/// and BarHeight 22 this gives 28.
		/// </summary>
		internal int AdjustWidth(float width)
		{
			return (int)Math.Round(width * BarHeight / 11);
		}

		/// <summary>
		/// Draws the cached bar image into r by keeping up to 12 px at each end unscaled and
		/// stretching the middle; for r.Width 100, the ends are 12 px each and the middle 76 px is
		/// stretched from the image's remaining source columns.
		/// </summary>
		private void DrawStretched(System.Drawing.Graphics g, Rectangle r)
		{
			// The 12 px end parts must match StretchToWidth so plain and hatched bars share the
			// same end caps.
			const int nMaxBeginChunk = 12;
			const int nMinChunk = 12;
			const int nStretchChunk = 1;
			Image image = _barImage;
			int nWidth = r.Width;
			// The begin part is half the width capped at 12, and the end part takes the other
			// half, so an odd width gives the extra pixel to the end; for width 7 this is 3 and 4.
			int beginWidth = Math.Min(nWidth >> 1, nMaxBeginChunk);
			int endWidth = Math.Min(nWidth - (nWidth >> 1), nMaxBeginChunk);
			// The middle is stretched only when the width exceeds 24; at 24 or less the two end
			// parts alone cover the whole width.
			int stretchWidth = (nWidth > (nMinChunk << 1)) ?
				nWidth - (nMinChunk << 1) : 0;
			Rectangle rDest = new Rectangle(r.X, r.Y, beginWidth, r.Height);
			Rectangle rSrc = new Rectangle(0, 0, beginWidth, r.Height);
			if (beginWidth > 0)
			{
				g.DrawImage(image, rDest, rSrc, GraphicsUnit.Pixel);
			}
			if (endWidth > 0)
			{
				rDest.X = r.Right - endWidth;
				rDest.Width = endWidth;
				// The end part is read from one column further right than the last endWidth
				// columns of the source image.
				rSrc.X = image.Width - endWidth + nStretchChunk;
				rSrc.Width = endWidth;
				g.DrawImage(image, rDest, rSrc, GraphicsUnit.Pixel);
			}
			if (stretchWidth > 0)
			{
				rDest.X = r.X + beginWidth;
				rDest.Width = stretchWidth;
				rSrc.X = beginWidth;
				// The source width of the middle is whatever lies between the two end parts, so
				// the source image must be wider than beginWidth plus endWidth for this to draw
				// anything.
				rSrc.Width = image.Width - beginWidth - endWidth;
				g.DrawImage(image, rDest, rSrc, GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Rebuilds _barImage from the preset for BarShape, filled with BarColor, and scaled to
		/// BarHeight while keeping the preset width.
		/// </summary>
		private void PrepareBarImage()
		{
			Color barColor = Util.ConverterToDrawColor(this.BarColor);
			System.Drawing.Bitmap source = Preset.OuterBars[(int)BarShape];
			source.MakeTransparent(Color.Magenta);
			int width = source.Width;
			int height = source.Height;
			Bitmap image = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
			if (this.BarPattern == HatchPattern.SolidBrush)
			{
				Util.MagentaToTransparent(image, source, barColor);
			}
			else
			{
				Bitmap hatchedPattern = null;
				if (this.BarPattern == HatchPattern.None)
				{
					// For the None pattern, a white copy of the shape is layered over the colour
					// fill.
					System.Drawing.Bitmap shape = Preset.OuterBars[(int)BarShape];
					hatchedPattern = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
					Util.MagentaToTransparent(hatchedPattern, shape, Color.White);
				}
				Graphics g = Graphics.FromImage(image);
				g.Clear(barColor);
				g.DrawImage(source, 0, 0);
				if (hatchedPattern != null)
				{
					g.DrawImage(hatchedPattern, 0, 0);
					hatchedPattern.Dispose();
				}
				g.Dispose();
				Util.MagentaToTransparent(image, source, false);
			}
			// The new image replaces _barImage without disposing it; callers clear the old one
			// first or only call here when it is null or the wrong height.
			_barImage = AdjustBitmap(image, width, (int)this.BarHeight);
			image.Dispose();
		}

		/// <summary>
		/// Always returns a new bitmap, cloning when the size already matches, so the caller can
		/// dispose bmp either way.
		/// </summary>
		private Bitmap AdjustBitmap(Bitmap bmp, int w, int h)
		{
			if (h == bmp.Height && w == bmp.Width)
				return (Bitmap)bmp.Clone();
			Bitmap nBmp = new Bitmap(w, h, PixelFormat.Format32bppPArgb);
			using (Graphics nBmpG = Graphics.FromImage(nBmp))
				nBmpG.DrawImage(bmp, 0, 0, w, h);
			return nBmp;
		}

		/// <summary>
		/// Hatched bars are drawn in two passes over the same scratch bitmap: first the shape
		/// filled with the bar colour, then the white hatch clipped to the shape, both scaled to r.
		/// </summary>
		private void DrawHatchedImage(System.Drawing.Graphics g, Rectangle r)
		{
			int width = r.Width;
			int height = r.Height;
			Bitmap shape1 = StretchToWidth(Preset.OuterBars[(int)BarShape], width);
			Bitmap bmp = new Bitmap(width, shape1.Height, PixelFormat.Format32bppPArgb);
			Graphics gBitmap = Graphics.FromImage(bmp);
			Color c = Util.ConverterToDrawColor(this.BarColor);
			gBitmap.Clear(c);
			gBitmap.DrawImage(shape1, 0, 0);
			gBitmap.Dispose();
			Util.MagentaToTransparent(bmp, shape1, false);
			Bitmap r2 = AdjustBitmap(bmp, width, height);
			g.DrawImage(r2, r.X, r.Y);
			r2.Dispose();
			shape1.Dispose();
			// The stretched shape is rebuilt because the previous copy was disposed after the
			// colour pass.
			shape1 = StretchToWidth(Preset.OuterBars[(int)this.BarShape], width);
			shape1.MakeTransparent(Color.Magenta);
			Graphics gBitmap1 = Graphics.FromImage(bmp);
			// The scratch bitmap is cleared before the hatch pass so the colour pass does not show
			// through a second time.
			gBitmap1.Clear(Color.Transparent);
			HatchBrush hb = new HatchBrush(Util.PatternToHatchStyle(this.BarPattern), Color.Transparent, Color.White);
			gBitmap1.FillRectangle(hb, 0, 0, width, height);
			hb.Dispose();
			gBitmap1.Dispose();
			Util.MagentaToTransparent(bmp, shape1, false);
			r2 = AdjustBitmap(bmp, width, height);
			g.DrawImage(r2, r.X, r.Y);
			r2.Dispose();
			shape1.Dispose();
			bmp.Dispose();
			
		}

		/// <summary>
		/// Builds a new bitmap of width w at the source height, copying up to 12 px from each edge
		/// unchanged and stretching the rest; the caller owns and must dispose the result.
		/// </summary>
		private Bitmap StretchToWidth(Bitmap img, int w)
		{
			const int nMaxBeginChunk = 12;
			const int nMinChunk = 12;
			Bitmap bmp = new Bitmap(w, img.Height, PixelFormat.Format32bppPArgb);
			// Same split as DrawStretched: for w 30, begin and end are 12 each and the middle 6 px
			// is stretched.
			int beginWidth = Math.Min(w >> 1, nMaxBeginChunk);
			int endWidth = Math.Min(w - (w >> 1), nMaxBeginChunk);
			int stretchWidth = (w > (nMinChunk << 1)) ? w - (nMinChunk << 1) : 0;
			Rectangle rDest = new Rectangle(0, 0, beginWidth, img.Height);
			Rectangle rSrc = new Rectangle(0, 0, beginWidth, img.Height);
			Graphics gr = Graphics.FromImage(bmp);
			gr.Clear(Color.Transparent);
			if (beginWidth > 0)
			{
				gr.DrawImage(img, rDest, rSrc, GraphicsUnit.Pixel);
			}
			if (endWidth > 0)
			{
				rDest.X = w - endWidth;
				rDest.Width = endWidth;
				rSrc.X = img.Width - endWidth;
				rSrc.Width = endWidth;
				gr.DrawImage(img, rDest, rSrc, GraphicsUnit.Pixel);
			}
			if (stretchWidth > 0)
			{
				rDest.X = beginWidth;
				rDest.Width = stretchWidth;
				rSrc.X = beginWidth;
				rSrc.Width = img.Width - beginWidth - endWidth;
				gr.DrawImage(img, rDest, rSrc, GraphicsUnit.Pixel);
			}
			gr.Dispose();
			return bmp;
		}
#endregion
	}
}
