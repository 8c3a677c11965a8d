/*
 * Holds the contour and zone settings of a 3D chart group: whether contours and zones are drawn,
 * which contour and zone methods apply, the number of levels, and whether level spacing is
 * generated automatically. A setter stores a value only when it differs from the current one, then
 * reports the change by name through OnPropertyChanged. A shared static table pairs each of the
 * six property names with write and read delegates. Those delegates touch the fields directly, so
 * reading saved settings bypasses the setters and their notifications. IsDefault and AssignFrom
 * cover the same six fields, and the constructor does nothing beyond recording the owning group.
 */
using System.ComponentModel;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart {

#region ** Chart3DContour class

	/// <summary>
	/// Represents the Chart3D group's contour settings.
	/// </summary>
	public class Chart3DContour : ChartObject {

		#region ** static

		#region ** Property names
		/// <summary>
		/// These names serve both as serialization keys in the props table and as the names passed
		/// to OnPropertyChanged, so renaming one changes the stored format and the notification
		/// together.
		/// </summary>
		private const string c_AutoDistribution = "AutoDistribution";
		private const string c_ContourMethod = "ContourMethod";
		private const string c_IsContoured = "IsContoured";
		private const string c_IsZoned = "IsZoned";
		private const string c_NumLevels = "NumLevels";
		private const string c_ZoneMethod = "ZoneMethod";
		#endregion ** Property names

		#region ** Default values
		/// <summary>
		/// These defaults are shared by the field initializers, DefaultValue attributes, writers
		/// and IsDefault. A new object therefore has 10 levels and auto distribution on, with
		/// contouring and zoning off.
		/// </summary>
		private const bool c_DefAutoDistribution = true;
		private const Chart3DContourMethod c_DefContourMethod = Chart3DContourMethod.Default;
		private const bool c_DefIsContoured = false;
		private const bool c_DefIsZoned = false;
		private const int c_DefNumLevels = 10;
		private const Chart3DZoneMethod c_DefZoneMethod = Chart3DZoneMethod.Contours;

		#endregion ** Default values



		/// <summary>
		/// One table serves every instance and is built once, when the class is first used.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<Chart3DContour> {

			public PropsTable() {

				RegisterProp(c_ContourMethod, delegate(C1WriterBase w, Chart3DContour o) {
					// The default is passed along with the value. The matching reader assigns the
					// field directly, without a change notification.
					w.WriteEnum<Chart3DContourMethod>(c_ContourMethod, o._contourMethod, c_DefContourMethod);
				}, delegate(C1ReaderBase r, Chart3DContour o) {
					o._contourMethod = r.ReadEnum<Chart3DContourMethod>();
				});

				RegisterProp(c_ZoneMethod, delegate(C1WriterBase w, Chart3DContour o) {
					w.WriteEnum<Chart3DZoneMethod>(c_ZoneMethod, o._zoneMethod, c_DefZoneMethod);
				}, delegate(C1ReaderBase r, Chart3DContour o) {
					o._zoneMethod = r.ReadEnum<Chart3DZoneMethod>();
				});

				RegisterProp(c_AutoDistribution, delegate(C1WriterBase w, Chart3DContour o) {
					// AutoDistribution is written and read even though its property is internal,
					// so it round-trips through saved reports while staying hidden from code
					// outside the assembly.
					w.WriteBool(c_AutoDistribution, o._autoDistribution, c_DefAutoDistribution);
				}, delegate(C1ReaderBase r, Chart3DContour o) {
					o._autoDistribution = r.ReadBool();
				});

				RegisterProp(c_IsContoured, delegate(C1WriterBase w, Chart3DContour o) {
					w.WriteBool(c_IsContoured, o._isContoured, c_DefIsContoured);
				}, delegate(C1ReaderBase r, Chart3DContour o) {
					o._isContoured = r.ReadBool();
				});

				RegisterProp(c_IsZoned, delegate(C1WriterBase w, Chart3DContour o) {
					w.WriteBool(c_IsZoned, o._isZoned, c_DefIsZoned);
				}, delegate(C1ReaderBase r, Chart3DContour o) {
					o._isZoned = r.ReadBool();
				});

				RegisterProp(c_NumLevels, delegate(C1WriterBase w, Chart3DContour o) {
					w.WriteInt(c_NumLevels, o._numLevels, c_DefNumLevels);
				}, delegate(C1ReaderBase r, Chart3DContour o) {
					// The level count read back is stored as is. Neither this reader nor the
					// setter applies a range check.
					o._numLevels = r.ReadInt();
				});

			}
		}
		#endregion ** static

		#region ** private fields
		private bool _autoDistribution = c_DefAutoDistribution;
		private Chart3DContourMethod _contourMethod = c_DefContourMethod;
		private bool _isContoured = c_DefIsContoured;
		private bool _isZoned = c_DefIsZoned;
		private int _numLevels = c_DefNumLevels;
		private Chart3DZoneMethod _zoneMethod = c_DefZoneMethod;

		private Chart3DGroup _group;
		#endregion ** private fields

		#region ** construction and initializaion
		internal Chart3DContour( Chart3DGroup group ) {
			// Only the owning group is recorded; every setting starts from its field initializer.
			_group = group;
		}
		#endregion ** construction and initializaion

		#region ** object model
		internal Chart3DGroup Group {
			get {
				return _group;
			}
		}

		/// <summary>
		/// Indicates whether to use linear distribution table to determine the spacing
		/// of contour levels. If true the chart automatically generates linear distribution table using NumLevels property.
		/// </summary>
		[DefaultValue(c_DefAutoDistribution)]
		[C1Description("Chart3DContour.AutoDistribution", "Indicates whether to use a linear distribution table to determine the spacing of contour levels. If true, the chart automatically generates linear distribution table using NumLevels property.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		internal bool AutoDistribution {
			get {
				return _autoDistribution;
			}
			set {
				if (_autoDistribution == value) {
					return;
				}
				_autoDistribution = value;
				OnPropertyChanged(c_AutoDistribution);

			}
		}

		/// <summary>
		/// Gets or sets the contour calculation method.
		/// </summary>
		[DefaultValue(c_DefContourMethod)]
		[C1Description("Chart3DContour.ContourMethod", "The contour calculation method.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DContourMethod ContourMethod {
			get {
				return _contourMethod;
			}
			set {
				if (_contourMethod == value) {
					return;
				}
				_contourMethod = value;
				OnPropertyChanged(c_ContourMethod);

			}
		}

		/// <summary>
		/// Indicates whether the chart is contoured.
		/// </summary>
		[DefaultValue(c_DefIsContoured)]
		[C1Description("Chart3DContour.IsContoured", "Indicates whether the chart is contoured.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsContoured {
			get {
				return _isContoured;
			}
			set {
				// IsContoured and IsZoned are independent flags, and nothing here stops both from
				// being true at once.
				if (_isContoured == value) {
					return;
				}
				_isContoured = value;
				OnPropertyChanged(c_IsContoured);
			}
		}

		/// <summary>
		/// Indicates whether the chart is zoned.
		/// </summary>
		[DefaultValue(c_DefIsZoned)]
		[C1Description("Chart3DContour.IsZoned", "Indicates whether the chart is zoned.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsZoned {
			get {
				return _isZoned;
			}
			set {
				if (_isZoned == value) {
					return;
				}
				_isZoned = value;
				OnPropertyChanged(c_IsZoned);

			}
		}

		/// <summary>
		/// Gets or sets number of contour levels.
		/// </summary>
		[DefaultValue(c_DefNumLevels)]
		[C1Description("Chart3DContour.NumLevels", "The number of contour levels.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int NumLevels {
			get {
				return _numLevels;
			}
			set {
				// Any int is accepted, including zero or a negative number. Setting 10 on a new
				// instance raises no event because it already equals the default.
				if (_numLevels == value) {
					return;
				}
				_numLevels = value;
				OnPropertyChanged(c_NumLevels);

			}
		}

		/// <summary>
		/// Gets or sets the zone method.
		/// </summary>
		[DefaultValue(c_DefZoneMethod)]
		[C1Description("Chart3DContour.ZoneMethod", "The zone method.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DZoneMethod ZoneMethod {
			get {
				return _zoneMethod;
			}
			set {
				if (_zoneMethod == value) {
					return;
				}
				_zoneMethod = value;
				OnPropertyChanged(c_ZoneMethod);

			}
		}
		#endregion ** object model

		#region ** implementation
		internal override bool IsDefault {
			get {
				// The object is default only when the base part is default and every field equals
				// its constant. For example, a new object with IsZoned set to true returns false.
				return base.IsDefault
						&& _autoDistribution == c_DefAutoDistribution
						&& _contourMethod == c_DefContourMethod
						&& _isContoured == c_DefIsContoured
						&& _isZoned == c_DefIsZoned
						&& _numLevels == c_DefNumLevels
						&& _zoneMethod == c_DefZoneMethod;
			}
		}

		/// <summary>
		/// Copies data from class of the same type.
		/// </summary>
		public override void AssignFrom(ChartObject source) {

			// Base state is copied first. If the source is not a Chart3DContour, only that base
			// part is copied.
			base.AssignFrom(source);

			Chart3DContour src = source as Chart3DContour;

			if (src == null) {
				return;
			}

			// Fields are assigned directly rather than through the setters, so copying raises no
			// per-property change notifications.
			_autoDistribution = src._autoDistribution;
			_contourMethod = src._contourMethod;
			_isContoured = src._isContoured;
			_isZoned = src._isZoned;
			_numLevels = src._numLevels;
			_zoneMethod = src._zoneMethod;
		}

		internal override IC1PropsTable GetPropsTable() {
			// Returns the shared table, which supplies the write and read delegates for this type.
			return s_PropsTable;
		}
		#endregion ** implementation
	}
#endregion ** Chart3DContour class

}
