/*
 * Holds the bar settings of a 3D chart group: the column and row format and width, the Z origin
 * that bars fill from, and a collection of bar colors. A public setter stores a new value only
 * when it differs from the current one, then reports the change by name through OnPropertyChanged.
 * Edits to the color collection are reported under the same Colors name. A shared static table
 * pairs each property name with a write delegate and a read delegate. Both delegates work on the
 * fields directly, so loading a report bypasses the setters and raises no change notifications.
 * IsDefault and AssignFrom cover the same six pieces of state as that table.
 */
using System.ComponentModel;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport.Chart {

#region ** Chart3DBar class

	/// <summary>
	/// Represents the <see cref="Chart3DGroup"/>'s bar settings.
	/// </summary>
	public class Chart3DBar : ChartObject {

		#region ** static

		#region ** Property names

		/// <summary>
		/// These names serve both as serialization keys in the props table and as the property
		/// names passed to OnPropertyChanged, so renaming one changes both the stored format and
		/// the change notification.
		/// </summary>
		private const string c_Colors = "Colors";
		private const string c_ColumnFormat = "ColumnFormat";
		private const string c_ColumnWidth = "ColumnWidth";
		private const string c_Origin = "Origin";
		private const string c_RowFormat = "RowFormat";
		private const string c_RowWidth = "RowWidth";

		#endregion ** Property names

		#region ** Default values

		/// <summary>
		/// These defaults feed the field initializers, the DefaultValue attributes, the props-table
		/// writers and IsDefault, so changing one here changes all four together.
		/// </summary>
		private const Chart3DBarFormat c_DefColumnFormat = Chart3DBarFormat.Fixed;
		private const float c_DefColumnWidth = 80.0f;
		private const double c_DefOrigin = 0;
		private const Chart3DBarFormat c_DefRowFormat = Chart3DBarFormat.Fixed;
		private const float c_DefRowWidth = 80.0f;

		#endregion ** Default values

		/// <summary>
		/// One table serves every instance and is built once, when the class is first used.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<Chart3DBar> {

			public PropsTable() {

				// Colors are written only when the collection holds at least one item. For an
				// empty collection nothing is written, and on reading the collection stays as the
				// constructor created it.
				RegisterProp(c_Colors, delegate(C1WriterBase w, Chart3DBar o) {
					if (o.ShouldSerializeColors()) {
						w.WriteCollection(c_Colors, o._colors, false, false, false, true);
					}
				}, delegate(C1ReaderBase r, Chart3DBar o) {
					// Items are read into the existing collection created by Init, so the
					// constructor must already have run. The read delegate cannot replace the
					// collection object itself.
					r.ReadCollection(o._colors, null);
				});

				RegisterProp(c_ColumnFormat, delegate(C1WriterBase w, Chart3DBar o) {
					// The default is passed along with the value. The matching reader assigns the
					// field directly, without raising a change.
					w.WriteEnum<Chart3DBarFormat>(c_ColumnFormat, o._columnFormat, c_DefColumnFormat);
				}, delegate(C1ReaderBase r, Chart3DBar o) {
					o._columnFormat = r.ReadEnum<Chart3DBarFormat>();
				});

				RegisterProp(c_RowFormat, delegate(C1WriterBase w, Chart3DBar o) {
					w.WriteEnum<Chart3DBarFormat>(c_RowFormat, o._rowFormat, c_DefRowFormat);
				}, delegate(C1ReaderBase r, Chart3DBar o) {
					o._rowFormat = r.ReadEnum<Chart3DBarFormat>();
				});

				RegisterProp(c_ColumnWidth, delegate(C1WriterBase w, Chart3DBar o) {
					w.WriteFloat(c_ColumnWidth, o._columnWidth, c_DefColumnWidth);
				}, delegate(C1ReaderBase r, Chart3DBar o) {
					o._columnWidth = r.ReadFloat();
				});

				RegisterProp(c_RowWidth, delegate(C1WriterBase w, Chart3DBar o) {
					w.WriteFloat(c_RowWidth, o._rowWidth, c_DefRowWidth);
				}, delegate(C1ReaderBase r, Chart3DBar o) {
					o._rowWidth = r.ReadFloat();
				});

				RegisterProp(c_Origin, delegate(C1WriterBase w, Chart3DBar o) {
					w.WriteDouble(c_Origin, o._origin, c_DefOrigin);
				}, delegate(C1ReaderBase r, Chart3DBar o) {
					o._origin = r.ReadDouble();
				});

			}
		}

		#endregion ** static

		#region ** private fields

		private Chart3DBarFormat _columnFormat = c_DefColumnFormat;
		private float _columnWidth = c_DefColumnWidth;
		private double _origin = c_DefOrigin;
		private Chart3DBarFormat _rowFormat = c_DefRowFormat;
		private float _rowWidth = c_DefRowWidth;

		private Chart3DBarColorsCollection _colors;
		private Chart3DGroup _group;

		#endregion ** private fields

		#region ** construction and initializaion

		/// <summary>
		/// Initializes a new instance of the <see cref="Chart3DBar"/> class.
		/// </summary>
		/// <param name="group">The group.</param>
		internal Chart3DBar( Chart3DGroup group ) {
			_group = group;

			// Creates the color collection and subscribes to it. Colors, the serializer delegates
			// and AssignFrom all use _colors without a null check, so this must run before any of
			// them.
			Init();
		}

		private void Init() {
			_colors = new Chart3DBarColorsCollection();
			// Any CollectionChanged event on the colors is surfaced as a change of this object's
			// Colors property.
			_colors.CollectionChanged += delegate
			{
				OnPropertyChanged( c_Colors );
			};
		}

		#endregion ** construction and initializaion

		#region ** object model

		/// <summary>
		/// Returns the owning group passed to the constructor; nothing in this class reassigns it.
		/// </summary>
		internal Chart3DGroup Group {
			get {
				return _group;
			}
		}

		/// <summary>
		/// Gets a <see cref="Chart3DBarColorsCollection"/> object.
		/// </summary>
		[C1Description("Chart3DBar.Colors", "The collection of Chart3DBarColor objects.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DBarColorsCollection Colors {
			get {
				return _colors;
			}
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeColors() {
			return _colors.Count > 0;
		}

		/// <summary>
		/// Gets or sets the column format.
		/// </summary>
		[DefaultValue(c_DefColumnFormat)]
		[C1Description("Chart3DBar.ColumnFormat", "The column format.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DBarFormat ColumnFormat {
			get {
				return _columnFormat;
			}
			set {
				// The equality check skips both the store and the notification when nothing
				// changes. For example, setting Fixed on a new instance raises no event.
				if (_columnFormat == value) {
					return;
				}
				_columnFormat = value;
				OnPropertyChanged(c_ColumnFormat);

			}
		}

		/// <summary>
		/// Gets or sets the column width.
		/// </summary>
		[DefaultValue(c_DefColumnWidth)]
		[C1Description("Chart3DBar.ColumnWidth", "The column width, measured as a percentage of the total amount of space available.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float ColumnWidth {
			get {
				return _columnWidth;
			}
			set {
				// Uses exact float equality, so setting 80.0f on a new instance raises nothing,
				// while 80.0001f counts as a change. No range check is made on the value.
				if (_columnWidth == value) {
					return;
				}
				_columnWidth = value;
				OnPropertyChanged(c_ColumnWidth);

			}
		}

		/// <summary>
		/// Gets or sets the origin of the Z axis for the bar chart. 
		/// Defines the Z value from which bars are filled.
		/// </summary>
		[DefaultValue(c_DefOrigin)]
		[C1Description("Chart3DBar.Origin", "The origin of Z-axis for the bar chart. Defines the Z-value from which bars are filled.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public double Origin {
			get {
				return _origin;
			}
			set {
				// Setting 0 on a new instance does nothing. Any other value is stored, notified,
				// and makes IsDefault false.
				if (_origin == value) {
					return;
				}
				_origin = value;
				OnPropertyChanged(c_Origin);

			}
		}

		/// <summary>
		/// Gets or sets the row format.
		/// </summary>
		[DefaultValue(c_DefRowFormat)]
		[C1Description("Chart3DBar.RowFormat", "The row format.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public Chart3DBarFormat RowFormat {
			get {
				return _rowFormat;
			}
			set {
				if (_rowFormat == value) {
					return;
				}
				_rowFormat = value;
				OnPropertyChanged(c_RowFormat);

			}
		}

		/// <summary>
		/// Gets or sets the row width.
		/// </summary>
		[DefaultValue(c_DefRowWidth)]
		[C1Description("Chart3DBar.RowWidth", "The row width, measured as a percentage of the total amount of space available.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float RowWidth {
			get {
				return _rowWidth;
			}
			set {
				if (_rowWidth == value) {
					// Like ColumnWidth, this accepts any float without a range check.
					return;
				}
				_rowWidth = value;
				OnPropertyChanged(c_RowWidth);

			}
		}
		#endregion ** object model

		#region ** implementation
		internal override bool IsDefault {
			get {
				// The object is default only when the base part is default, no colors exist, and
				// each scalar equals its constant. For example, a new object with RowWidth set to
				// 50 returns false.
				return base.IsDefault
						&& !ShouldSerializeColors()
						&& _columnFormat == c_DefColumnFormat
						&& _columnWidth == c_DefColumnWidth
						&& _origin == c_DefOrigin
						&& _rowFormat == c_DefRowFormat
						&& _rowWidth == c_DefRowWidth;
			}
		}
		
		/// <summary>
		/// Copies data from class of the same type.
		/// </summary>
		public override void AssignFrom(ChartObject source) {
			
			// Base state is copied first. If the source is not a Chart3DBar, only that base part
			// is copied and the method returns.
			base.AssignFrom(source);

			Chart3DBar src = source as Chart3DBar;

			if (src == null) {
				return;
			}

			// Colors are copied into this object's own collection, so the subscription made in
			// Init stays attached. The scalar fields below are assigned directly, which skips
			// their setters and notifications.
			_colors.AssignFrom(src._colors);

			_columnFormat = src._columnFormat;
			_columnWidth = src._columnWidth;
			_origin = src._origin;
			_rowFormat = src._rowFormat;
			_rowWidth = src._rowWidth;

		}

		internal override IC1PropsTable GetPropsTable() {
			// Returns the shared table, which supplies the write and read delegates for this type.
			return s_PropsTable;
		}
		#endregion

	}
#endregion ** Chart3DBar class

}
