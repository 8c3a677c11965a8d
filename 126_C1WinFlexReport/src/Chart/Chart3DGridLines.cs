/*
 * Settings for 3D chart grid lines: three independent flags choosing which coordinate planes get
 * lines, plus a line style object. All three flags start false, and the style is created once in
 * Init and kept for the object's lifetime, with its changes re-raised here under the name "Style".
 * Each flag setter notifies only when the value actually changes. IsDefault, AssignFrom and the
 * static props table all cover the same four members.
 */
using System.ComponentModel;
using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;

#pragma warning disable 1591

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Defines chart 3D grid lines settings.
	/// </summary>
	public class Chart3DGridLines : ChartObject
	{
		#region Constants

		private const string c_IsOnXYPlane = "IsOnXYPlane";
		private const string c_IsOnXZPlane = "IsOnXZPlane";
		private const string c_IsOnYZPlane = "IsOnYZPlane";
		private const string c_Style = "Style";

		/// <summary>
		/// These feed the DefaultValue attributes and the writers; IsDefault tests the fields with
		/// the ! operator, which matches these constants only while they are false.
		/// </summary>
		private const bool c_DefIsOnXYPlane = false;
		private const bool c_DefIsOnXZPlane = false;
		private const bool c_DefIsOnYZPlane = false;

		#endregion

		#region Fields

		/// <summary>
		/// The flags start false through C#'s default initialization, which is what the default
		/// constants state.
		/// </summary>
		private bool _isOnXYPlane;
		private bool _isOnXZPlane;
		private bool _isOnYZPlane;
		private ChartLineStyle _style;

		#endregion

		#region Constructors

		internal Chart3DGridLines()
		{
			Init();
		}

		/// <summary>
		/// The style is never replaced, since Style has no setter and AssignFrom and the reader
		/// copy into this instance, so the subscription made here stays attached.
		/// </summary>
		private void Init()
		{
			_style = new ChartLineStyle();
			// Forwards any change inside the style under the single name "Style", without the
			// inner property name.
			_style.PropertyChanged += (s, e) => OnPropertyChanged(c_Style);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Specifies whether grid lines are to appear on the XY-plane.
		/// </summary>
		[C1Description("Chart3DGridLines.IsOnXYPlane", "Specifies whether grid lines are to appear on the XY-plane.")]
        [DefaultValue(c_DefIsOnXYPlane)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsOnXYPlane
		{
			get
			{
				return _isOnXYPlane;
			}
			set
			{
				// Returning early on an unchanged value means repeated assignments raise no
				// notifications.
				if (_isOnXYPlane == value)
				{
					return;
				}
				_isOnXYPlane = value;
				OnPropertyChanged(c_IsOnXYPlane);
			}
		}

		/// <summary>
		/// Specifies whether grid lines are to appear on the XZ-plane.
		/// </summary>
		[C1Description("Chart3DGridLines.IsOnXZPlane", "Specifies whether grid lines are to appear on the XZ-plane.")]
        [DefaultValue(c_DefIsOnXZPlane)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsOnXZPlane
		{
			get
			{
				return _isOnXZPlane;
			}
			set
			{
				if (_isOnXZPlane == value)
				{
					return;
				}
				_isOnXZPlane = value;
				OnPropertyChanged(c_IsOnXZPlane);
			}
		}
		
		/// <summary>
		/// Specifies whether grid lines are to appear on the YZ-plane.
		/// </summary>
		[C1Description("Chart3DGridLines.IsOnYZPlane", "Specifies whether grid lines are to appear on the YZ-plane.")]
		[DefaultValue(c_DefIsOnYZPlane)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsOnYZPlane
		{
			get
			{
				return _isOnYZPlane;
			}
			set
			{
				if (_isOnYZPlane == value)
				{
					return;
				}
				_isOnYZPlane = value;
				OnPropertyChanged(c_IsOnYZPlane);
			}
		}

		/// <summary>
		/// The line style used to draw the grid.
		/// </summary>
		[C1Description("Chart3DGridLines.Style", "The line style used to draw the grid.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartLineStyle Style
		{
			get
			{
				return _style;
			}
		}

		/// <summary>
		/// Follows the ShouldSerialize naming convention, and the writer below also calls it so a
		/// default style is left out.
		/// </summary>
		[DoNotObfuscate]
		private bool ShouldSerializeStyle()
		{
			return !_style.IsDefault;
		}

		#endregion

		#region Internal Properties

		/// <summary>
		/// Requires the base, all three flags off and the style default; turning only IsOnXZPlane
		/// on makes this false.
		/// </summary>
		internal override bool IsDefault
		{
			get
			{
				return base.IsDefault
					&& !_isOnXYPlane
					&& !_isOnXZPlane
					&& !_isOnYZPlane
					&& _style.IsDefault;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Copies the specified object from the template.
		/// </summary>
		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);

			// A source of another ChartObject type gets only the base copy.
			var grid = source as Chart3DGridLines;
			if (grid == null)
			{
				return;
			}

			// Fields are set directly rather than through the setters, so these copies raise no
			// property notifications.
			_isOnXYPlane = grid._isOnXYPlane;
			_isOnXZPlane = grid._isOnXZPlane;
			_isOnYZPlane = grid._isOnYZPlane;
			_style.AssignFrom(grid._style);
		}

		#endregion

		#region Implementation
		#region Serialization

		static readonly PropsTable s_PropsTable = new PropsTable();

		class PropsTable : C1PropsTable<Chart3DGridLines>
		{
			public PropsTable()
			{
				// Readers assign the fields directly, so loading does not raise change
				// notifications.
				RegisterProp(c_IsOnXYPlane, (w, o) => { w.WriteBool(c_IsOnXYPlane, o._isOnXYPlane, c_DefIsOnXYPlane); },
					                        (r, o) => { o._isOnXYPlane = r.ReadBool(); });
				RegisterProp(c_IsOnXZPlane, (w, o) => { w.WriteBool(c_IsOnXZPlane, o._isOnXZPlane, c_DefIsOnXZPlane); },
					                        (r, o) => { o._isOnXZPlane = r.ReadBool(); });
				RegisterProp(c_IsOnYZPlane, (w, o) => { w.WriteBool(c_IsOnYZPlane, o._isOnYZPlane, c_DefIsOnYZPlane); },
					                        (r, o) => { o._isOnYZPlane = r.ReadBool(); });
				// The style is written only when non-default and is read into the existing
				// instance.
				RegisterProp(c_Style, (w, o) => { if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); },
					                  (r, o) => { r.ReadObject(o._style); });
			}
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion
		#endregion
	}
}
