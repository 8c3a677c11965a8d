/*
 * Two on/off settings for 3D chart projections, one for contours and one for zones, both false by
 * default. Each setter notifies only on an actual change. With no child objects there is no
 * constructor or Init; IsDefault, AssignFrom and the static props table each cover the base state
 * plus both flags.
 */
using System.ComponentModel;
using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;

#pragma warning disable 1591

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Defines chart 3D projection settings.
	/// </summary>
	public class Chart3DProjection : ChartObject
	{
		#region Constants

		private const string c_IsContoured = "IsContoured";
		private const string c_IsZoned = "IsZoned";

		private const bool c_DefIsContoured = false;
		private const bool c_DefIsZoned = false;

		#endregion

		#region Fields

		/// <summary>
		/// Both start false through C#'s default initialization, matching the default constants.
		/// </summary>
		private bool _isContoured;
		private bool _isZoned;

		#endregion

		#region Public Properties

		/// <summary>
		/// Specifies whether projected contours are to be drawn.
		/// </summary>
		[C1Description("Chart3DProjection.IsContoured", "Specifies whether projected contours are to be drawn.")]
		[DefaultValue(c_DefIsContoured)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsContoured
		{
			get
			{
				return _isContoured;
			}
			set
			{
				// Returning early on an unchanged value avoids a redundant notification.
				if (_isContoured == value)
				{
					return;
				}
				_isContoured = value;
				OnPropertyChanged(c_IsContoured);
			}
		}
		
		/// <summary>
		/// Specifies whether the projected zones are to be drawn.
		/// </summary>
		[C1Description("Chart3DProjection.IsZoned", "Specifies whether the projected zones are to be drawn.")]
		[DefaultValue(c_DefIsZoned)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool IsZoned
		{
			get
			{
				return _isZoned;
			}
			set
			{
				if (_isZoned == value)
				{
					return;
				}
				_isZoned = value;
				OnPropertyChanged(c_IsZoned);
			}
		}

		#endregion

		#region Internal Properties

		internal override bool IsDefault
		{
			get
			{
				// True only when the base is default and both flags are off; setting IsZoned alone
				// makes it false.
				return base.IsDefault 
					&& !_isContoured
					&& !_isZoned;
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

			// A source of a different type receives only the base copy; the fields below are set
			// directly, without notifications.
			var projection = source as Chart3DProjection;
			if (projection == null)
			{
				return;
			}

			_isContoured = projection._isContoured;
			_isZoned = projection._isZoned;
		}

		#endregion

		#region Implementation
		#region Serialization

		static readonly PropsTable s_PropsTable = new PropsTable();

		class PropsTable : C1PropsTable<Chart3DProjection>
		{
			public PropsTable()
			{
				// Each flag is written with its default, and the reader assigns the field
				// directly, bypassing the setter and its notification.
				RegisterProp(c_IsContoured, (w, o) => { w.WriteBool(c_IsContoured, o._isContoured, c_DefIsContoured); },
					                        (r, o) => { o._isContoured = r.ReadBool(); });
				RegisterProp(c_IsZoned, (w, o) => { w.WriteBool(c_IsZoned, o._isZoned, c_DefIsZoned); },
					                    (r, o) => { o._isZoned = r.ReadBool(); });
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
