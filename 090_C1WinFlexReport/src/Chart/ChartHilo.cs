/*
 * Holds the Hi-Lo display options of one Chart2DGroup as five flags that control candle filling,
 * the width of the open/close ticks, and whether open and close values are shown. Each setter
 * stores a new flag only when it differs, then raises OnPropertyChanged with the name constant
 * that the static props table also uses as the serialization key for that flag. IsDefault,
 * AssignFrom and the props table each cover the same five fields plus whatever the base
 * ChartObject holds, so a newly added flag needs an entry in all three.
 */
using System.ComponentModel;
using C1.Win.Document.Serialization;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Hi-Lo chart options (not used for other charts).
	/// </summary>
	public class ChartHilo : ChartObject
	{
		#region constants

		/// <summary>
		/// These strings are both the props table keys and the names reported by OnPropertyChanged;
		/// the value of each, not the constant's identifier, is what gets written and read.
		/// </summary>
		const string c_FillFalling    = "FillFallling";
		const string c_FillTransparent= "FillTransparent";
		const string c_FullWidth      = "FullWidth";
		const string c_ShowClose      = "ShowClose";
		const string c_ShowOpen       = "ShowOpen";

		/// <summary>
		/// Three of the five flags default to true. IsDefault and the writers compare against these
		/// same constants, so changing one here changes what counts as default everywhere in this
		/// class.
		/// </summary>
		const bool c_DefFillFalling     = true;
		const bool c_DefFillTransparent = true;
		const bool c_DefFullWidth       = false;
		const bool c_DefShowClose       = true;
		const bool c_DefShowOpen        = true;

		#endregion

		#region fields

		/// <summary>
		/// The initializers copy the default constants, so a newly constructed object reports
		/// IsDefault whenever its base does.
		/// </summary>
		private bool         _fillFalling     = c_DefFillFalling;
		private bool         _fillTransparent = c_DefFillTransparent;
		private bool         _fullWidth       = c_DefFullWidth;
		/// <summary>
		/// The owning group is set once by the constructor and exposed read-only through Group.
		/// </summary>
		private Chart2DGroup _group;
		private bool         _showClose       = c_DefShowClose;
		private bool         _showOpen        = c_DefShowOpen;

		#endregion

		#region object model

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartHilo"/> class.
		/// </summary>
		internal ChartHilo(Chart2DGroup group)
		{
			_group = group;
		}

		internal Chart2DGroup Group
		{
			get { return _group; }
		}

		[C1Description("ChartHilo.FillFalling", "Specifies whether filled candles represent falling values (true) or rising values (false).")]
		[DefaultValue(c_DefFillFalling)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool FillFalling
		{
			get { return _fillFalling; }
			set
			{
				// An unchanged value returns before notifying, so redundant assignments from
				// designers or code raise no change events.
				if (_fillFalling == value)
					return;

				_fillFalling = value;
				OnPropertyChanged(c_FillFalling);
			}
		}

		[C1Description("ChartHilo.FillTransparent", "Specifies whether open candles are transparent (true) or filled with the series symbol color (false).")]
		[DefaultValue(c_DefFillTransparent)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool FillTransparent
		{
			get { return _fillTransparent; }
			set
			{
				if (_fillTransparent == value)
					return;

				_fillTransparent = value;
				OnPropertyChanged(c_FillTransparent);
			}
		}

		[C1Description("ChartHilo.FullWidth", "Specifies whether the opening and closing values of a Hi-Lo-Open-Close chart are represented by a horizontal line on both sides of the Hi-Lo bar.")]
		[DefaultValue(c_DefFullWidth)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool FullWidth
		{
			get { return _fullWidth; }
			set
			{
				if (_fullWidth == value)
					return;

				_fullWidth = value;
				OnPropertyChanged(c_FullWidth);
			}
		}

		[C1Description("ChartHilo.ShowClose", "Specifies whether the closing value is shown in a Hi-Lo-Open-Close chart.")]
		[DefaultValue(c_DefShowClose)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool ShowClose
		{
			get { return _showClose; }
			set
			{
				if (_showClose == value)
					return;

				_showClose = value;
				OnPropertyChanged(c_ShowClose);
			}
		}

		[C1Description("ChartHilo.ShowOpen", "Specifies whether the opening value is shown in a Hi-Lo-Open-Close chart.")]
		[DefaultValue(c_DefShowOpen)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool ShowOpen
		{
			get { return _showOpen; }
			set
			{
				if (_showOpen == value)
					return;

				_showOpen = value;
				OnPropertyChanged(c_ShowOpen);
			}
		}

		#endregion

		#region overrides

		/// <summary>
		/// Gets value indicating whether object has all its properties set to default values.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				// Every flag must match its default; for example, setting only FullWidth to true
				// makes this false even though the other four flags are unchanged.
				return base.IsDefault &&
					_fillFalling == c_DefFillFalling &&
					_fillTransparent == c_DefFillTransparent &&
					_fullWidth == c_DefFullWidth && 
					_showClose == c_DefShowClose &&
					_showOpen == c_DefShowOpen;
			}
		}

		/// <summary>
		/// Assigns properties of the current object from the source object.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			// The base copy runs first and always happens; when source is some other ChartObject
			// type, only base properties are transferred.
			base.AssignFrom(source);
			ChartHilo src = source as ChartHilo;
			if (src == null)
				return;

			// All five flags are copied by field, so no change notification is raised here, unlike
			// assignment through the properties.
			_fillFalling = src._fillFalling;
			_fillTransparent = src._fillTransparent;
			_fullWidth = src._fullWidth;
			_showClose = src._showClose;
			_showOpen = src._showOpen;
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion

		#region props table

		/// <summary>
		/// The table is static and created once, so every ChartHilo shares the same registrations.
		/// </summary>
		static readonly PropsTable s_PropsTable = new PropsTable();

		private class PropsTable : C1PropsTable<ChartHilo>
		{
			public PropsTable()
			{
				// Each writer hands the flag together with its default constant to WriteBool, and
				// each reader sets the field directly with ReadBool, so deserializing raises no
				// OnPropertyChanged.
				RegisterProp(c_FillFalling,     (w, o) => { w.WriteBool(c_FillFalling, o._fillFalling, c_DefFillFalling); },         (r, o) => { o._fillFalling = r.ReadBool(); });
				RegisterProp(c_FillTransparent, (w, o) => { w.WriteBool(c_FillTransparent, o._fillTransparent, c_DefFillTransparent); }, (r, o) => { o._fillTransparent = r.ReadBool(); });
				RegisterProp(c_FullWidth,       (w, o) => { w.WriteBool(c_FullWidth, o._fullWidth, c_DefFullWidth); },               (r, o) => { o._fullWidth = r.ReadBool(); });
				RegisterProp(c_ShowClose,       (w, o) => { w.WriteBool(c_ShowClose, o._showClose, c_DefShowClose); },               (r, o) => { o._showClose = r.ReadBool();} );
				RegisterProp(c_ShowOpen,        (w, o) => { w.WriteBool(c_ShowOpen, o._showOpen, c_DefShowOpen); },                  (r, o) => { o._showOpen = r.ReadBool(); });
			}
		}

		#endregion
	}
}
