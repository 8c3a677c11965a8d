/*
 * Renders shapes, text and collections of shapes through GDI+ with a lit, edged and shadowed look,
 * driven by a set of float parameters that also serialize to arrays and comma-separated strings.
 * Public properties clamp each parameter and raise Changed through NotifyChanges, while
 * LoadFromArray and the preset loaders write fields directly and raise no event. Named presets in
 * a hashtable hold alternative parameter arrays: the preset-aware draw methods save the current
 * array, load the preset, draw, then load the saved array back. DrawRect, DrawPie, DrawDoughnut
 * and DrawString all end in DrawPath, which draws an optional offset shadow, fills a gradient
 * body, overlays a light brush chosen by LightShape and strokes an outset gradient border.
 * Relative sizes become pixels through ToAbsoluteValue against the World rectangle, or in
 * DrawCollection as percentages of the drawing area.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;

namespace C1.Util.VisualEffects
{
	//-----------------------------------------------------
	// SmartPainterEngine --
	// SmartPainterEngine
	internal partial class SmartPainterEngine
	{
		/// <summary>
		/// Reports whether the engine still matches the defaults snapshot. Any preset that is
		/// enabled or holds parameters makes it non-default; after that, the current 20-value array
		/// is compared entry by entry with _defaults, over the shorter of the two lengths only.
		/// With no presets and no _defaults it returns true.
		/// </summary>
		internal bool IsDefault()
		{
			if (_htPresets != null && _htPresets.Count > 0)
			{
				foreach (DictionaryEntry entry in _htPresets)
				{
					Preset p = entry.Value as Preset;
					if (p != null)
					{
						if (p.Enabled || p.Params != null)
							return false;
					}
				}
			}
			float[] parameters = SaveToArray();
			if (_defaults != null && parameters != null)
			{
				int len = Math.Min(parameters.Length, _defaults.Length);
				for (int i = 0; i < len; i++)
				{
					if (parameters[i] != _defaults[i])
						return false;
				}
			}
			return true;
		}

		#region presets

		private Hashtable _htPresets; // presets with labels (user), key = <master class name>, object = Preset

		/// <summary>
		/// Creates the table on first use, so writers such as SetPreset and Delete never see null,
		/// while readers use _htPresets directly and treat null as no presets.
		/// </summary>
		private Hashtable Presets
		{
			get
			{
				if (_htPresets == null)
					_htPresets = new Hashtable();
				return _htPresets;
			}
		}

		/// <summary>
		/// Get preset names.
		/// </summary>
		public string[] GetPresetNames()
		{
			// Returns null, not an empty array, while no preset has ever been stored; once the
			// table exists, deleting every preset gives an empty array. Names come in hashtable
			// order, which is unspecified.
			if (_htPresets != null)
			{
				string[] names = new string[_htPresets.Count];
				_htPresets.Keys.CopyTo(names, 0);
				return names;
			}
			return null;
		}

		/// <summary>
		/// Get preset by name.
		/// </summary>
		/// <param name="name">Search string in form <code>MasterControlClass.MasterProperty.UnderlineClass.UnderlineProperty</code>.</param>
		/// <returns>Preset object.</returns>
		public Preset GetPreset(string name)
		{
			// A null or empty name yields null without touching the table; an unknown name also
			// yields null because Hashtable returns null for missing keys.
			if (_htPresets != null && name != null && name.Length > 0)
				return (Preset)_htPresets[name];
			return null;
		}

		/// <summary>
		/// Set preset values.
		/// </summary>
		/// <param name="name">Hash name in form <code>MasterControlClass.MasterProperty.UnderlineClass.UnderlineProperty</code></param>
		/// <param name="parameters">Preset parameters.</param>
		public void SetPreset(string name, float[] parameters)
		{
			SetPreset(name, parameters, null);
		}
		/// <summary>
		/// Set preset values.
		/// </summary>
		/// <param name="name">Hash name in form <code>MasterControlClass.MasterProperty.UnderlineClass.UnderlineProperty</code></param>
		/// <param name="parameters">Preset parameters.</param>
		/// <param name="desc">Preset description.</param>
		public void SetPreset(string name, float[] parameters, string desc)
		{
			Preset p = (Preset)Presets[name];
			bool useDefaults = false;
			// An empty, non-null array means use the defaults: it is replaced by a copy of
			// _defaults and the preset is flagged UseDefaults. A null array is stored as null and
			// clears that flag.
			if (parameters != null && parameters.Length == 0)
			{
				useDefaults = true;
				parameters = new float[_defaults.Length];
				Array.Copy(_defaults, parameters, _defaults.Length);
			}
			// An existing preset keeps its object and only gets new Params, so references to it
			// held elsewhere see the change.
			if (p == null)
			{
				p = new Preset(name, parameters);
				Presets.Add(name, p);
			}
			else
				p.Params = parameters;
			// A null description leaves any earlier description in place.
			if (desc != null)
				p.Description = desc;
			p.UseDefaults = useDefaults;
		}

		/// <summary>
		/// Delete preset.
		/// </summary>
		/// <param name="name">Hash name in form <code>MasterControlClass.MasterProperty.UnderlineClass.UnderlineProperty</code>.</param>
		public void Delete(string name)
		{
			// Removing a name that is not present does nothing, though the call still creates the
			// table if it did not exist.
			Presets.Remove(name);
		}

		/// <summary>
		/// Save for preset.
		/// </summary>
		/// <returns>Preset parameters array.</returns>
		internal float[] SavePresetToArray()
		{
			// Returns the nine light parameters in the same order as the first nine entries of
			// SaveToArray, with both enums stored as integers, so LoadFromArray can hand a full
			// array to LoadPresetFromArray.
			return new float[]
			{
				_angle,
				_gradientScale,
				_lightSize,
				_focus,
				_lightShift,
				_lightIntensity,
				(int)_lightShape,
				(int)_lightGradient,
				_edgeSize
			};
		}
		
		/// <summary>
		/// Load preset parameters.
		/// </summary>
		/// <param name="parameters">Parameters array.</param>
		public void LoadPresetFromArray(float[] parameters)
		{
			// Arrays shorter than nine entries are ignored entirely. Values go straight into
			// fields without the clamping the properties apply and without raising Changed; enum
			// entries are cast from float, so 1.0 becomes LightShape.Rectangle.
			if (parameters == null || parameters.Length < 9) // nParamsInPreset
				return;

			_angle = parameters[0];
			_gradientScale = parameters[1];
			_lightSize = parameters[2];
			_focus = parameters[3];
			_lightShift = parameters[4];
			_lightIntensity = parameters[5];
			_lightShape = (LightShape)parameters[6];
			_lightGradient = (LightGradient)parameters[7];
			_edgeSize = parameters[8];
		}

		#endregion

		#region save/load

		/// <summary>
		/// Backing store for the public Changed event; OnChanged invokes it.
		/// </summary>
		private event EventHandler _eventChanged;

		/// <summary>
		/// Save to array.
		/// </summary>
		/// <returns>Parameters array.</returns>
		internal float[] SaveToArray()
		{
			// Layout of the full settings array: 0-8 as in SavePresetToArray, 9 Enabled, 10
			// UseGroups, 11 Scalable, 12 ScaleEffect in its 0..1 form rather than the raw factor,
			// 13 Brightness, 14 Saturation, 15 HueShift, 16 SoftShadow, 17 ShadowSize, 18
			// ShadowTransparency, 19 Rounding. Booleans are stored as 1 or 0; gamma correction,
			// colors and World are not included.
			return new float[]
			{
				_angle,
				_gradientScale,
				_lightSize,
				_focus,
				_lightShift,
				_lightIntensity,
				(int)_lightShape,
				(int)_lightGradient,
				_edgeSize,
				_enabled ? 1 : 0,
				_useGroups ? 1 : 0,
				_scalable ? 1 : 0,
				ScaleEffect,
				_brightness,
				_saturation,
				_hueShift,
				_softShadow ? 1 : 0,
				_shadowSize,
				_shadowTransparency,
				_edgeRounding
			};
		}

		/// <summary>
		/// Load parameters.
		/// </summary>
		/// <param name="parameters">Parameters array.</param>
		public void LoadFromArray(float[] parameters)
		{
			// Anything shorter than nParamsTotal (20) is ignored, so a truncated string loads
			// nothing at all.
			if (parameters == null || parameters.Length < nParamsTotal)
				return;
			LoadPresetFromArray(parameters);
			// Any nonzero value reads as true.
			_enabled = (parameters[9] != 0f);
			_useGroups = (parameters[10] != 0f);
			_scalable = (parameters[11] != 0f);
			// ScaleEffect goes through its property to turn the 0..1 form back into the raw
			// factor. Notify is switched off around it so that loading raises no Changed event,
			// then restored to its earlier value.
			bool n = notify;
			notify = false;
			ScaleEffect = parameters[12];
			notify = n;
			// Integer settings are truncated from float, so 12.7 becomes 12.
			_brightness = (int)parameters[13];
			_saturation = (int)parameters[14];
			_hueShift = (int)parameters[15];
			_softShadow = (parameters[16] != 0f);
			_shadowSize = parameters[17];
			_shadowTransparency = (int)parameters[18];
			_edgeRounding = parameters[19];
		}

		/// <summary>
		/// Joins values with commas using the invariant culture, so the decimal separator is always
		/// '.'; for example {45, 1, 0.6} gives "45,1,0.6". Null or empty input gives an empty
		/// string.
		/// </summary>
		private string ArrayToString(float[] ps)
		{
			if (ps == null)
				return "";
			int nParamsCount = ps.Length;
			if (nParamsCount == 0)
				return "";
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(ps[0].ToString(CultureInfo.InvariantCulture));
			for (int i = 1; i < nParamsCount; i++)
			{
				sb.Append(',');
				sb.Append(ps[i].ToString(CultureInfo.InvariantCulture));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Splits on commas and parses each part with the invariant culture; a part that fails to
		/// parse stays 0 instead of aborting the load. A null or empty string gives null, which
		/// LoadFromArray and LoadPresetFromArray ignore.
		/// </summary>
		private float[] StringToArray(string s)
		{
			float[] parameters = null;
			if (s != null && s.Length > 0)
			{
				string[] ss = s.Split(',');
				int nParamsCount = ss.Length;
				parameters = new float[nParamsCount];
				for (int i = 0; i < nParamsCount; i++)
				{
					try
					{
						parameters[i] = float.Parse(ss[i], CultureInfo.InvariantCulture);
					}
					catch (Exception)
					{
					}
				}
			}
			return parameters;
		}

		#endregion

		#region public interface

		#region properties
		[Browsable(false)]
		public System.Drawing.RectangleF World
		{
			// Reference rectangle whose smaller side ToAbsoluteValue scales against; while empty,
			// the primary screen's working area is used instead.
			get { return _rectWorld; }
			set
			{
				if (_rectWorld != value)
				{
					_rectWorld = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Enable/disable highlight spots.
		/// </summary>
		public bool Enabled
		{
			// Besides switching the effect on, this gates the internal ToAbsoluteValue(float):
			// while false, that method returns values unscaled.
			get { return _enabled; }
			set
			{
				if (_enabled != value)
				{
					_enabled = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Enable/disable highlight spots on group painting.
		/// </summary>
		/// <remarks>
		/// Disabling this option could improve performance.
		/// </remarks>
		public bool UseGroups
		{
			// Read by DrawPie and DrawDoughnut. When true, the light brush spans the whole ellipse
			// rectangle instead of each slice's own bounds, and DrawDoughnut then draws no shadow.
			get { return _useGroups; }
			set
			{
				if (_useGroups != value)
				{
					_useGroups = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Type of light gradient.
		/// </summary>
		[Category("Light")]
		public LightGradient LightGradient
		{
			get { return _lightGradient; }
			set
			{
				if (_lightGradient != value)
				{
					_lightGradient = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Size of lighting area. 0=0%, 0.5=50%, 1=100%.
		/// </summary>
		[Category("Light")]
		public float LightSize
		{
			get { return _lightSize; }
			set
			{
				// The comparison runs before clamping, so setting 1.5 while the value is already 1
				// stores 1 again and still raises Changed.
				if (_lightSize != value)
				{
					if (value < 0f)
						value = 0f;
					else if (value > 1f)
						value = 1f;
					_lightSize = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Shift for lighting area. 0=0%, 0.5=50%, 1=100%.
		/// </summary>
		[Category("Light")]
		public float LightShift
		{
			get { return _lightShift; }
			set
			{
				if (_lightShift != value)
				{
					if (value < 0f)
						value = 0f;
					else if (value > 1f)
						value = 1f;
					_lightShift = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Light intensity. 0=0%, 0.5=50%, 1=100%.
		/// </summary>
		[Category("Light")]
		public float LightIntensity
		{
			get { return _lightIntensity; }
			set
			{
				if (_lightIntensity != value)
				{
					if (value < 0f)
						value = 0f;
					else if (value > 1f)
						value = 1f;
					_lightIntensity = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Use scaling of effect parameters when drawing (affects light spot, edge size, rounding, shadow size).
		/// </summary>
		[Browsable(false)]
		public bool Scalable
		{
			get { return _scalable; }
			set
			{
				if (_scalable != value)
				{
					_scalable = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Scaling effect. 0=0.001, 0.5=0.01, 1=0.1.
		/// </summary>
		public float ScaleEffect
		{
			// The getter maps the raw factor back to 0..1 through log10: 0.01 gives (-2 + 3) × 0.5
			// = 0.5, rounded to five decimals.
			get { return (float)Math.Round((Math.Log10(_scaleEffect) + 3.0) * 0.5, 5); }
			set
			{
				if (value > 1f)
					value = 1f;
				else if (value < 0f)
					value = 0f;
				// The setter maps 0..1 to a factor on a log scale: 0 gives 0.001, 0.5 gives 10^-2
				// = 0.01 and 1 gives 0.1. Changed fires only if the factor itself changes.
				float v = (float)Math.Pow(10.0, -3f + value * 2f);
				if (_scaleEffect != v)
				{
					_scaleEffect = v;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Light color.
		/// </summary>
		[Browsable(false)]
		public System.Drawing.Color LightColor
		{
			// Alpha is derived from LightIntensity, so the default 0.9 gives alpha 229 (255 × 0.9,
			// truncated). The setter compares against this derived color and takes the new alpha
			// back into LightIntensity.
			get { return Color.FromArgb((int)(255f * _lightIntensity), _lightColor.R, _lightColor.G, _lightColor.B); }
			set
			{
				if (value != this.LightColor)
				{
					_lightColor = value;
					_lightIntensity = _lightColor.A / 255f;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Scale of gradient (0.1..1).
		/// </summary>
		[Category("Light")]
		public float Scale
		{
			// The lower bound of 0.1 matches the floor that CreateLightBrushRect enforces when it
			// multiplies the gradient rectangle by this value.
			get { return _gradientScale; }
			set
			{
				if (value != _gradientScale)
				{
					if (value < 0.1f)
						value = 0.1f;
					else if (value > 1f)
						value = 1f;
					_gradientScale = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Focus (0..1).
		/// </summary>
		[Category("Light")]
		public float Focus
		{
			get { return _focus; }
			set
			{
				if (value != _focus)
				{
					if (value < 0f)
						value = 0f;
					else if (value > 1f)
						value = 1f;
					_focus = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Angle (-180..180).
		/// </summary>
		[Category("Light")]
		public float Angle
		{
			// One angle drives every directional effect: the gradient direction of body, border
			// and rectangular light, the shift of the ellipse light's center, which edge
			// CreateLightBrushEdge lights, and the shadow offset.
			get { return _angle; }
			set
			{
				if (value != _angle)
				{
					if (value < -180f)
						value = -180f;
					else if (value > 180f)
						value = 180f;
					_angle = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// The raw edge setting, used as the on/off test for edges in DrawRect and DrawPath,
		/// separate from the scaled edgeSize those methods receive.
		/// </summary>
		private float EdgeSizeInternal { get { return _edgeSize; } }
		/// <summary>
		/// Size of edges. [0,5]
		/// </summary>
		[Category("Edge")]
		[Description("[0,5]")]
		public float EdgeSize
		{
			// Stored within 0..2.
			get { return _edgeSize; }
			set
			{
				if (value != _edgeSize)
				{
					if (value < 0f)
						value = 0f;
					else if (value > 2f)
						value = 2f;
					_edgeSize = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Rounding of rect edges. [0,10]
		/// </summary>
		[Category("Edge")]
		[Description("[0,10]")]
		public float Rounding
		{
			// Stored within 0..5.
			get { return _edgeRounding; }
			set
			{
				if (value != _edgeRounding)
				{
					if (value < 0f)
						value = 0f;
					else if (value > 5f)
						value = 5f;
					_edgeRounding = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Enable/disable gamma correction.
		/// </summary>
		[Browsable(false)]
		public bool GammaCorrection
		{
			get { return _gamma; }
			set
			{
				if (_gamma != value)
				{
					_gamma = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Shape of light spot.
		/// </summary>
		[Category("Light")]
		public LightShape LightShape
		{
			get { return _lightShape; }
			set
			{
				if (_lightShape != value)
				{
					_lightShape = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Enable/disable smooth shadow edges.
		/// </summary>
		/// <remarks>
		/// Performs S-L-O-W for large objects!
		/// </remarks>
		[Category("Shadow")]
		public bool SoftShadow
		{
			get { return _softShadow; }
			set
			{
				if (_softShadow != value)
				{
					_softShadow = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Size of shadow. [0,5]
		/// </summary>
		[Category("Shadow")]
		public float ShadowSize
		{
			// Clamps before comparing, unlike most setters here, so a value that equals the
			// current one after clamping raises no event.
			get { return _shadowSize; }
			set
			{
				if (value < 0f)
					value = 0f;
				else if (value > 5f)
					value = 5f;
				if (_shadowSize != value)
				{
					_shadowSize = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Shadow color.
		/// </summary>
		[Category("Shadow")]
		[Browsable(false)]
		public System.Drawing.Color ShadowColor
		{
			// The getter combines the stored RGB with _shadowTransparency. The setter compares
			// against the stored color, including its own alpha, and copies that alpha into the
			// transparency.
			get { return System.Drawing.Color.FromArgb(_shadowTransparency, _shadowColor); }
			set
			{
				if (value != _shadowColor)
				{
					_shadowColor = value;
					_shadowTransparency = _shadowColor.A;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Shadow transparency.
		/// </summary>
		[Category("Shadow")]
		public int ShadowTransparency
		{
			get { return _shadowTransparency; }
			set
			{
				if (_shadowTransparency != value)
				{
					// Kept within 0..255 so it is always a valid alpha.
					if (value < 0)
						value = 0;
					else if (value > 0xff)
						value = 0xff;
					_shadowTransparency = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Saturation. [-100..100]
		/// </summary>
		[Category("Colors")]
		[Description("[-100,100]")]
		public int Saturation
		{
			get { return _saturation; }
			set
			{
				if (value != _saturation)
				{
					if (value < -100)
						value = -100;
					else if (value > 100)
						value = 100;
					_saturation = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Brightness. [-100..100]
		/// </summary>
		[Category("Colors")]
		[Description("[-100,100]")]
		public int Brightness
		{
			get { return _brightness; }
			set
			{
				if (value != _brightness)
				{
					if (value < -100)
						value = -100;
					else if (value > 100)
						value = 100;
					_brightness = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// HueShift. [0,360]
		/// </summary>
		[Category("Colors")]
		[Description("[0,360]")]
		public int HueShift
		{
			get { return _hueShift; }
			set
			{
				if (value != _hueShift)
				{
					// Wraps instead of clamping: 725 becomes 5 and -30 becomes 330, since C# %
					// keeps the sign of the left operand.
					value = value % 360;
					if (value < 0)
						value += 360;
					_hueShift = value;
					NotifyChanges();
				}
			}
		}
		#endregion properties

		#region defaults

		/// <summary>
		/// Fields without initializers start at zero: LightShape.None, LightGradient.Triangle,
		/// false, and 0 for saturation and hue shift. These values, together with the initialized
		/// ones below, are what the constructor captures into _defaults.
		/// </summary>
		LightShape _lightShape;
		LightGradient _lightGradient;
		bool _softShadow;
		bool _enabled;
		bool _useGroups;
		int _saturation;
		int _hueShift;

		/// <summary>
		/// 45.
		/// </summary>
		float _angle = 45f;
		/// <summary>
		/// 1.
		/// </summary>
		float _gradientScale = 1f;
		/// <summary>
		/// 0.6.
		/// </summary>
		float _lightSize = 0.6f;
		/// <summary>
		/// 0.1.
		/// </summary>
		float _focus = 0.1f;
		/// <summary>
		/// 0.5.
		/// </summary>
		float _lightShift = 0.5f;
		/// <summary>
		/// 0.9.
		/// </summary>
		float _lightIntensity = 0.9f;
		/// <summary>
		/// 1.
		/// </summary>
		float _shadowSize = 1f;
		/// <summary>
		/// 64.
		/// </summary>
		int _shadowTransparency = 64;
		/// <summary>
		/// 0.15.
		/// </summary>
		float _edgeSize = 0.15f;
		/// <summary>
		/// 1.
		/// </summary>
		float _edgeRounding = 1f;
		/// <summary>
		/// true.
		/// </summary>
		bool _scalable = true;
		/// <summary>
		/// 0.01.
		/// </summary>
		private float _scaleEffect = 0.01f;
		/// <summary>
		/// -25.
		/// </summary>
		int _brightness = -25;
		/// <summary>
		/// AntiAlias.
		/// </summary>
		SmoothingMode _smoothingMode = SmoothingMode.AntiAlias;
		/// <summary>
		/// true.
		/// </summary>
		bool _gamma = true;
		/// <summary>
		/// White.
		/// </summary>
		Color _lightColor = Color.White;
		/// <summary>
		/// Black.
		/// </summary>
		Color _shadowColor = Color.Black;

		/// <summary>
		/// Empty until World is set; while empty, scaling falls back to the screen's working area.
		/// </summary>
		RectangleF _rectWorld = RectangleF.Empty;
		#endregion defaults

		#region ctor
		/// <summary>
		/// Create default engine.
		/// </summary>
		public SmartPainterEngine()
		{
			// The static _defaults snapshot is taken once, by the first engine built, from the
			// field initializers. All later instances share it for IsDefault, ResetDefault, Reset
			// and empty-array presets.
			if (_defaults == null)
				_defaults = this.SaveToArray();
		}
		#endregion ctor

		#region event support
		/// <summary>
		/// While false, NotifyChanges does nothing; LoadFromArray clears it temporarily.
		/// </summary>
		internal bool notify = true;
		/// <summary>
		/// Notify about changing.
		/// </summary>
		public virtual void NotifyChanges()
		{
			if (notify)
				OnChanged(this, EventArgs.Empty);
		}
		/// <summary>
		/// Event fires when engine changed.
		/// </summary>
		public event EventHandler Changed
		{
			add { _eventChanged += value; }
			remove { _eventChanged -= value; }
		}
		/// <summary>
		/// Event handler.
		/// </summary>
		protected void OnChanged(object sender, EventArgs e)
		{
			if (_eventChanged != null)
				_eventChanged(sender, e);
		}
		#endregion event support

		#region color brightness/saturation corrections

		/// <summary>
		/// Moves a 0..1 value toward 0 for a negative percentage and toward 1 for a positive one.
		/// With -25, 0.8 becomes 0.8 - 0.2 = 0.6; with 50, 0.4 becomes 0.4 + 0.6 × 0.5 = 0.7. The
		/// result stays in 0..1 while the percentage is within ±100.
		/// </summary>
		private static double AdjustValue(double val, int parameter)
		{
			if (parameter != 0)
			{
				if (parameter < 0)
					val += val * 0.01 * parameter;
				else val += (1 - val) * 0.01 * parameter;
			}
			return val;
		}

		private Color AdjustColor(Color clr)
		{
			return AdjustColor(clr, _brightness, _saturation, _hueShift);
		}

		/// <summary>
		/// Works in hue, saturation and brightness via Color.GetHue, GetSaturation and
		/// GetBrightness. It adjusts brightness and saturation by percentage, adds the hue shift in
		/// degrees and rebuilds the color with ColorUtils.ColorFromHSL, which receives no alpha, so
		/// DrawPath reapplies the alpha itself.
		/// </summary>
		internal static Color AdjustColor(Color clr, int brightness, int saturation, int hueShift)
		{
			double hue = clr.GetHue();
			double brg = clr.GetBrightness();
			double sat = clr.GetSaturation();
			brg = AdjustValue(brg, brightness);
			sat = AdjustValue(sat, saturation);
			return ColorUtils.ColorFromHSL(hue + hueShift, sat, brg);
		}

		#endregion color brightness/saturation corrections

		#endregion public interface

		#region parameters to abslolute
		/// <summary>
		/// Get absolute value for parameter.
		/// </summary>
		/// <param name="value">Relative parameter value 0..1.</param>
		/// <param name="r">World rectangle.</param>
		/// <returns>Absolute value.</returns>
		private float ToAbsoluteValue(float value, RectangleF r)
		{
			// Converts to pixels as value × raw scale factor × smaller side of r, without looking
			// at Enabled. For example, 0.15 with factor 0.01 on an 800×600 world gives 0.15 × 0.01
			// × 600 = 0.9. An empty r falls back to the primary screen's working area.
			if (r.IsEmpty)
				r = (RectangleF)Screen.PrimaryScreen.WorkingArea;
			float dim = Math.Min(r.Width, r.Height);
			return value * _scaleEffect * dim;
		}
		internal float ToAbsoluteValue(float value)
		{
			// Unlike the private overload, this one scales only while both Enabled and Scalable
			// are set; otherwise the value is returned unchanged.
			if (this.Enabled && this.Scalable)
			{
				RectangleF r = _rectWorld;
				if (r.IsEmpty)
					r = (RectangleF)Screen.PrimaryScreen.WorkingArea;
				float dim = Math.Min(r.Width, r.Height);
				return value * _scaleEffect * dim;
			}
			return value;
		}
		#endregion parameters to absolute

		#region draw collection
		internal void DrawCollection(Graphics g, SpObjectCollection coll)
		{
			// Uses the World rectangle as the area for the percentage sizes, with shadows enabled.
			DrawCollection(g, coll, _rectWorld, DrawOptions.Default);
		}

		internal void DrawCollection(Graphics g, SpObjectCollection coll, RectangleF area, DrawOptions opts)
		{
			if (coll == null)
				throw new ArgumentNullException();
			// Sizes here are percentages of the area's smaller side, not ToAbsoluteValue results:
			// Rounding 1 on a 400×300 area gives 1 × 0.01 × 300 = 3 pixels.
			float dim = Math.Min(area.Width, area.Height);
			float rounding = _edgeRounding * 0.01f * dim;
			float edgeSize = _edgeSize * 0.01f * dim;
			float shadowSize = _shadowSize * 0.01f * dim;
			int nParamsCount = coll.Count;
			// Shadows for all objects are drawn in a first pass, so no shadow lands on top of an
			// object drawn earlier; the second pass then draws the objects with their own shadow
			// off.
			if ((opts & DrawOptions.DisableShadow) == 0)
			{
				// shadow
				bool bIsRegion = false;
				Region shadowRegion = null;
				if (bIsRegion)
				{
					shadowRegion = new Region();
					shadowRegion.MakeEmpty();
				}

				for (int i = 0; i < nParamsCount; i++)
				{
					SpObject et = coll[i];
					// Each object's clip is applied fresh: ClipRect takes precedence over
					// ClipRegion, and with neither the clip is reset, so no clip carries over from
					// the previous object.
					if (!et.ClipRect.IsEmpty)
						g.SetClip(et.ClipRect);
					else
						if (et.ClipRegion != null)
						g.SetClip(et.ClipRegion, CombineMode.Replace);
					else g.ResetClip();
					switch (et.Type)
					{
						case SpObjectType.Rect:
							SpRect sprect = (SpRect)et;
							// Rectangles with zero or negative width or height cast no shadow.
							if (sprect.Rect.Width > 0 &&
								sprect.Rect.Height > 0)
							{
								GraphicsPath pathShadow = GraphicsUtils.CreateRoundPath(sprect.Rect, rounding);
								if (bIsRegion)
									shadowRegion.Union(pathShadow);
								else
									DrawShadow(g, ShadowColor, pathShadow, shadowSize);
							}
							break;
						case SpObjectType.Pie:
							SpPie sppie = (SpPie)et;
							RectangleF r = sppie.Rect;
							if (sppie.Rect.Width > 0 &&
								sppie.Rect.Height > 0)
							{
								GraphicsPath pathShadow = new GraphicsPath();
								pathShadow.AddPie(r.X, r.Y, r.Width, r.Height, sppie.Angle, sppie.Sweep);
								if (bIsRegion)
									shadowRegion.Union(pathShadow);
								else DrawShadow(g, this.ShadowColor, pathShadow, shadowSize);
							}
							break;
						case SpObjectType.Doughnut:
							SpDoughnut spdou = (SpDoughnut)et;
							r = spdou.Rect;
							if (spdou.Rect.Width > 0 &&
								spdou.Rect.Height > 0)
							{

								RectangleF ri = spdou.RectI;
								GraphicsPath pathShadow = new GraphicsPath();
								pathShadow.AddArc(r.X, r.Y, r.Width, r.Height, spdou.Angle, spdou.Sweep);
								// The ring outline is the outer arc drawn forward, then the inner
								// arc drawn backward from the sweep's end, closed into one ring
								// segment.
								pathShadow.AddArc(ri.X, ri.Y, ri.Width, ri.Height, spdou.Angle + spdou.Sweep, -spdou.Sweep);
								pathShadow.CloseFigure();
								if (bIsRegion)
									shadowRegion.Union(pathShadow);
								else DrawShadow(g, this.ShadowColor, pathShadow, shadowSize);
							}
							break;
						case SpObjectType.Path:
						case SpObjectType.PathSolid:
							SpPath sppath = (SpPath)et;
							if (sppath.Path != null)
							{
								// An outline requested through CreateOutline is built only once:
								// the flag is cleared, and on success the original path is
								// disposed and replaced, so later draws use the outlined path.
								if (sppath.CreateOutline)
								{
									sppath.CreateOutline = false;
									GraphicsPath gpTemp = GdiPlus.OutlinePath(sppath.Path);
									if (gpTemp != null)
									{
										sppath.Path.Dispose();
										sppath.Path = gpTemp;
									}
								}
								if (bIsRegion)
									shadowRegion.Union(sppath.Path);
								else
									DrawShadow(g, ShadowColor, sppath.Path, shadowSize);
							}
							break;
					}
				}
				if (bIsRegion)
				{
					DrawShadow(g, ShadowColor, shadowRegion, shadowSize);
					shadowRegion.Dispose();
				}
			}
			for (int i = 0; i < nParamsCount; i++)
			{
				SpObject et = coll[i];
				if (!et.ClipRect.IsEmpty)
					g.SetClip(et.ClipRect);
				else
					if (et.ClipRegion != null)
					g.SetClip(et.ClipRegion, CombineMode.Replace);
				else g.ResetClip();
				switch (et.Type)
				{
					case SpObjectType.Rect:
						SpRect sprect = (SpRect)et;
						// Rounding and edgeSize are the area-based pixel values; shadow is false
						// because the first pass already drew the shadows.
						DrawRect(g, sprect.Color, sprect.Rect, rounding, edgeSize, false);

						break;
					case SpObjectType.Pie:
						SpPie sppie = (SpPie)et;
						DrawPie(g, sppie.Color, sppie.Rect,
							sppie.Angle, sppie.Sweep, edgeSize, false);
						break;
					case SpObjectType.Doughnut:
						SpDoughnut spdou = (SpDoughnut)et;
						DrawDoughnut(g, spdou.Color, spdou.Rect, spdou.RectI,
							spdou.Angle, spdou.Sweep, edgeSize, false);
						break;
					case SpObjectType.Path:
						SpPath sppath = (SpPath)et;
						if (sppath.Path != null)
						{
							// A failure while drawing one path is swallowed, so the remaining
							// objects are still drawn.
							try
							{
								DrawPath(g, sppath.Color, sppath.Path, edgeSize, false);
							}
							catch (Exception)
							{
							}
						}
						break;
					case SpObjectType.PathSolid:
						// PathSolid objects get a flat fill with no gradient, light or border.
						SpPathSolid spsolid = (SpPathSolid)et;
						if (spsolid.Path != null)
						{
							try
							{
								DrawSolidPath(g, spsolid.Color, spsolid.Path);
							}
							catch (Exception)
							{
							}
						}
						break;
				}
			}
		}

		#endregion

		#region private implementations

		/// <summary>
		/// Linear light from LightColor to transparent along the angle, over a rectangle anchored
		/// at r's top-left corner and sized by Scale; for example, Scale 0.5 on 200×100 gives
		/// 100×50. Focus places the peak of the triangular or sigma-bell blend.
		/// </summary>
		private Brush CreateLightBrushRect(RectangleF r)
		{
			// Fields loaded from arrays do not pass through the Scale setter, so its 0.1 floor is
			// applied here again.
			if (_gradientScale < 0.1f)
				_gradientScale = 0.1f;
			LinearGradientBrush lb = new LinearGradientBrush(
				new RectangleF(r.X, r.Y, r.Width * _gradientScale, r.Height * _gradientScale),
				this.LightColor, Color.Transparent, _angle);
			lb.GammaCorrection = _gamma;
			switch (_lightGradient)
			{
				case LightGradient.Triangle:
					lb.SetBlendTriangularShape(_focus);
					break;
				case LightGradient.SigmeBell:
					lb.SetSigmaBellShape(_focus);
					break;
			}
			return lb;
		}

		/// <summary>
		/// Builds an elliptical path gradient. The ellipse is r grown on each side by LightSize
		/// times its half sizes, so a width of 100 with LightSize 0.6 grows 30 per side to 160.
		/// </summary>
		private Brush CreateLightBrushEllipse(RectangleF r)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				float smallRadius = r.Width * 0.5f;
				float largeRadius = r.Height * 0.5f;
				r.Inflate(_lightSize * smallRadius, _lightSize * largeRadius);
				smallRadius = r.Width * 0.5f;
				largeRadius = r.Height * 0.5f;
				double degRadian = _angle * Math.PI / 180.0;
				float dx = (float)(smallRadius * Math.Cos(degRadian));
				float dy = (float)(largeRadius * Math.Sin(degRadian));
				// LightShift slides the bright center along the angle: 0 puts it at -d, 0.5 at the
				// middle and 1 at +d, where d is the radius projected on the angle, about 56.6 for
				// radius 80 at 45°.
				dx = _lightShift * dx * 2f - dx;
				dy = _lightShift * dy * 2f - dy;
				PointF p = new PointF(r.X + smallRadius + dx, r.Y + largeRadius + dy);
				path.AddEllipse(r);
				PathGradientBrush pgr = new PathGradientBrush(path);
				pgr.CenterColor = LightColor;
				pgr.SurroundColors = new Color[] { Color.Transparent };
				pgr.CenterPoint = p;
				switch (_lightGradient)
				{
					case LightGradient.Triangle:
						pgr.SetBlendTriangularShape(_focus);
						break;
					case LightGradient.SigmeBell:
						pgr.SetSigmaBellShape(_focus);
						break;
				}
				return pgr;
			}
		}

		private Brush CreateLightBrushEdge(RectangleF r)
		{
			RectangleF lr = r;
			// The lit strip is inset into r by a tenth of the smaller side and is that tenth
			// thick; the corner cases reach five tenths along each side.
			float effectValueInner = Math.Min(r.Width, r.Height) * 0.1f;
			lr.Inflate(-effectValueInner, -effectValueInner);

			using (GraphicsPath path = new GraphicsPath())
			{
				// Maps the angle to one of eight 45° sectors, after shifting negative angles into
				// 0..360 and adding 22.5 for rounding. 0° gives 0 (left strip), 45° gives 1
				// (top-left corner), 90° gives 2 (top strip), 180° gives 4 (right strip) and -90°
				// gives 6 (bottom strip). -10° gives 8, which falls to the default, the same as 7.
				int nEdge = (int)(((_angle >= 0 ? _angle : _angle + 360f) + 22.5) / 45.0);
				switch (nEdge)
				{
					case 0:
						path.AddClosedCurve(new PointF[] {
							lr.Location,
							new PointF(lr.X + effectValueInner, lr.Y), 
							new PointF(lr.X + effectValueInner, lr.Bottom),
							new PointF(lr.X, lr.Bottom)}, 1f);
						break;
					case 1:
						path.AddClosedCurve(new PointF[] {
							lr.Location,
							new PointF(lr.X + 5f * effectValueInner, lr.Y), 
							new PointF(lr.X, lr.Y + 5f * effectValueInner)}, 1f);
						break;
					case 2:
						path.AddClosedCurve(new PointF[] {
							lr.Location,
							new PointF(lr.Right, lr.Y), 
							new PointF(lr.Right, lr.Y + effectValueInner),
							new PointF(lr.X, lr.Y + effectValueInner)}, 1f);
						break;
					case 3:
						path.AddClosedCurve(new PointF[] {
							new PointF(lr.Right - 5f * effectValueInner, lr.Y),
							new PointF(lr.Right, lr.Y), 
							new PointF(lr.Right, lr.Y + 5f * effectValueInner)}, 1f);
						break;
					case 4:
						path.AddClosedCurve(new PointF[] {
							new PointF(lr.Right - effectValueInner,lr.Y),
							new PointF(lr.Right, lr.Y), 
							new PointF(lr.Right, lr.Bottom),
							new PointF(lr.Right - effectValueInner, lr.Bottom)}, 1f);
						break;
					case 5:
						path.AddClosedCurve(new PointF[] {
							new PointF(lr.Right - 5f * effectValueInner, lr.Bottom), 
							new PointF(lr.Right, lr.Bottom - 5f * effectValueInner),
							new PointF(lr.Right, lr.Bottom)}, 1f);
						break;
					case 6:
						path.AddClosedCurve(new PointF[] {
							new PointF(lr.Left, lr.Bottom - effectValueInner),
							new PointF(lr.Right, lr.Bottom - effectValueInner),
							new PointF(lr.Right, lr.Bottom), 
							new PointF(lr.Left, lr.Bottom)}, 1f);
						break;
					case 7:
					default:
						path.AddClosedCurve(new PointF[] {
							new PointF(lr.Left, lr.Bottom - 5f * effectValueInner),
							new PointF(lr.Left + 5f * effectValueInner, lr.Bottom),
							new PointF(lr.Left, lr.Bottom)}, 1f);
						break;
				}
				PathGradientBrush pgr = new PathGradientBrush(path);
				pgr.CenterColor = LightColor;
				pgr.SurroundColors = new Color[] { Color.Transparent };
				return pgr;
			}
		}

		private Brush CreateLightBrush(RectangleF r)
		{
			// The returned brush is new and belongs to the caller; DrawPath disposes it through
			// using.
			switch (_lightShape)
			{
				case LightShape.Rectangle:
					return CreateLightBrushRect(r);
				case LightShape.Ellipse:
					return CreateLightBrushEllipse(r);
				case LightShape.Edge:
					return CreateLightBrushEdge(r);
				default:
					break;
			}
			// LightShape.None and unknown values return null, and the caller then draws no light.
			return null;
		}

		/// <summary>
		/// Moves the given region itself by ShadowSize along the angle, so size 2 at 45° shifts it
		/// by about (1.41, 1.41), then fills it flat with no soft edge.
		/// </summary>
		private void DrawShadow(Graphics g, Color shadowClr, Region region, float shadowSize)
		{
			SmoothingMode smMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			double degRadian = _angle * Math.PI / 180.0;
			float x = (float)(shadowSize * Math.Cos(degRadian));
			float y = (float)(shadowSize * Math.Sin(degRadian));
			// An empty color falls back to the ShadowColor property.
			if (shadowClr.IsEmpty)
				shadowClr = this.ShadowColor;
			Matrix m = new Matrix();
			m.Translate(x, y);
			region.Transform(m);
			using (SolidBrush sb = new SolidBrush(shadowClr))
			{
				g.FillRegion(sb, region);
			}
			g.SmoothingMode = smMode;
		}

		/// <summary>
		/// Fills the path, then clips its interior away and strokes ten round outset pens with
		/// widths from 10 down to 1. Narrower pens are more opaque, so the overlapping strokes
		/// darken toward the shape and fade outward.
		/// </summary>
		private void DrawSoftShadow(Graphics g, GraphicsPath path, Color clr)
		{
			using (SolidBrush sb = new SolidBrush(clr))
			{
				g.FillPath(sb, path);
			}
			g.SetClip(path, CombineMode.Exclude);
			// Per-step alpha is 0.1 × A - (i - 1) × A / 100; for A = 64, width 10 gets 0 and width
			// 1 gets 6.
			float stepTrans = clr.A * 0.1f / 10f;
			using (Pen p = new Pen(clr, 10f))
			{
				p.Alignment = PenAlignment.Outset;
				p.LineJoin = LineJoin.Round;
				p.StartCap = LineCap.Round;
				p.EndCap = LineCap.Round;
				for (int i = 10; i > 0; i--)
				{
					Color c = Color.FromArgb((int)(0.1f * clr.A - (i - 1) * stepTrans), (int)clr.R, (int)clr.G, (int)clr.B);
					p.Color = c;
					p.Width = (float)i;
					g.DrawPath(p, path);
				}
			}
			// Leaves the Graphics with no clip, whatever clip it had on entry.
			g.ResetClip();
		}

		#endregion private implementations

		#region draw simples

		/// <summary>
		/// Draw rect using specified preset.
		/// </summary>
		public void DrawRect(Graphics g, Color clr, RectangleF rect, string presetName)
		{
			// Loads the named preset's full array for this one draw and restores the previous 20
			// values afterwards. An unknown name draws with the current settings, and a preset
			// whose Params is null or shorter than 20 changes nothing, because LoadFromArray
			// ignores it.
			Preset p = GetPreset(presetName);
			float[] oldPreset = null;
			if (p != null)
			{
				oldPreset = this.SaveToArray();
				this.LoadFromArray(p.Params);
			}
			DrawRect(g, clr, rect);
			if (oldPreset != null)
				this.LoadFromArray(oldPreset);
		}
		/// <summary>
		/// Draw rectangle.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="clr">Color.</param>
		/// <param name="rect">Rectangle.</param>
		public void DrawRect(Graphics g, Color clr, RectangleF rect)
		{
			// Rounding becomes pixels whenever Scalable is set, regardless of Enabled, because the
			// private ToAbsoluteValue overload is used.
			float rounding = _edgeRounding;
			if (_scalable)
				rounding = this.ToAbsoluteValue(rounding, _rectWorld);
			DrawRect(g, clr, rect, rounding);
		}
		/// <summary>
		/// Draw rectangle.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="clr">Color.</param>
		/// <param name="rect">Rectangle.</param>
		/// <param name="rounding">Size of rounded edges. 0=0, 0.5=50, 1=100.</param>
		public void DrawRect(Graphics g, Color clr, RectangleF rect, float rounding)
		{
			float edgeSize = _edgeSize;
			if (_scalable)
				edgeSize = this.ToAbsoluteValue(edgeSize, _rectWorld);
			DrawRect(g, clr, rect, rounding, edgeSize, true);
		}
		/// <summary>
		/// Draw rectangle.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="clr">Color.</param>
		/// <param name="rect">Rectangle.</param>
		/// <param name="rounding">Size of rounded edges. 0=0, 0.5=50, 1=100.</param>
		/// <param name="edgeSize">Size of edges. 0=0, 0.5=50, 1=100.</param>
		/// <param name="shadow">True - show shadow; false - otherwise.</param>
		public void DrawRect(Graphics g, Color clr, RectangleF rect, float rounding, float edgeSize, bool shadow)
		{
			// Only exactly zero sizes are skipped.
			if (rect.Width == 0f || rect.Height == 0f)
				return;
			if (shadow && !this._shadowColor.IsEmpty)
			{
				using (GraphicsPath pathShadow = GraphicsUtils.CreateRoundPath(rect, rounding))
				{
					DrawShadow(g, pathShadow);
				}
			}
			RectangleF r = rect;
			// The border is capped at half the smaller side. While edges are on, the rectangle is
			// inset by half the border so the outset stroke stays near the original bounds: a
			// 10×40 rect with edge 8 is capped to 5 and inset 2.5 per side.
			edgeSize = Math.Min(Math.Min(r.Width, r.Height) * 0.5f, edgeSize);
			if (EdgeSizeInternal > 0f)
				r.Inflate(-edgeSize * 0.5f, -edgeSize * 0.5f);
			using (GraphicsPath path = GraphicsUtils.CreateRoundPath(r, rounding))
			{
				DrawPath(g, clr, path, edgeSize, false);
			}
		}
		/// <summary>
		/// Draw pie.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="clr">Color.</param>
		public void DrawPie(Graphics g, Color clr, RectangleF rf, float angle, float sweep)
		{
			float edgeSize = _edgeSize;
			if (_scalable)
				edgeSize = this.ToAbsoluteValue(edgeSize, _rectWorld);
			DrawPie(g, clr, rf, angle, sweep, edgeSize, true);
		}
		/// <summary>
		/// Draw pie.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="clr">Color.</param>
		/// <param name="edgeSize">Size of edges. 0=0, 0.5=50, 1=100.</param>
		/// <param name="shadow">True - show shadow; false - otherwise.</param>
		public void DrawPie(Graphics g, Color clr, RectangleF rf, float angle, float sweep, float edgeSize, bool shadow)
		{
			if (rf.Width == 0f || rf.Height == 0f)
				return;
			if (shadow && !this._shadowColor.IsEmpty)
			{
				using (GraphicsPath pathShadow = new GraphicsPath())
				{
					pathShadow.AddPie(rf.X, rf.Y, rf.Width, rf.Height, angle, sweep);
					DrawShadow(g, pathShadow);
				}
			}

			// Inset by half the edge so the outset border covers the original pie area.
			rf.Inflate(-edgeSize * 0.5f, -edgeSize * 0.5f);
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddPie(rf.X, rf.Y, rf.Width, rf.Height, angle, sweep);
				// With groups on, the light brush spans the full ellipse rectangle rf, so slices
				// sharing one rf show one continuous highlight. The shadow was already drawn
				// above, so false is passed either way.
				if (_useGroups)
					DrawPath(g, clr, path, rf, edgeSize, false);
				else
					DrawPath(g, clr, path, edgeSize, false);
			}
		}
		/// <summary>
		/// Draw doughnut.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="clr">Color.</param>
		public void DrawDoughnut(Graphics g, Color clr, RectangleF rf, RectangleF rfi, float angle, float sweep)
		{
			float edgeSize = _edgeSize;
			if (_scalable)
				edgeSize = this.ToAbsoluteValue(edgeSize, _rectWorld);
			DrawDoughnut(g, clr, rf, rfi, angle, sweep, edgeSize, true);
		}
		/// <summary>
		/// Draw doughnut.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="clr">Color.</param>
		/// <param name="edgeSize">Size of edges. 0=0, 0.5=50, 1=100.</param>
		/// <param name="shadow">True - show shadow; false - otherwise.</param>
		public void DrawDoughnut(Graphics g, Color clr, RectangleF rf, RectangleF rfi, float angle, float sweep, float edgeSize, bool shadow)
		{
			// Both the outer and the inner rectangle must have nonzero size.
			if (rf.Width == 0f || rf.Height == 0f
				|| rfi.Width == 0f || rfi.Height == 0f)
				return;
			// The outer ellipse shrinks and the inner one grows by half the edge, narrowing the
			// ring so the outset border fills the removed space. Unlike DrawRect and DrawPie, no
			// shadow is drawn before this point.
			rf.Inflate(-edgeSize * 0.5f, -edgeSize * 0.5f);
			rfi.Inflate(edgeSize * 0.5f, edgeSize * 0.5f);
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddArc(rf.X, rf.Y, rf.Width, rf.Height, angle, sweep);
				path.AddArc(rfi.X, rfi.Y, rfi.Width, rfi.Height, angle + sweep, -sweep);
				path.CloseFigure();
				// A shadow is drawn only on the ungrouped branch, by DrawPath itself.
				if (this._useGroups)
					DrawPath(g, clr, path, rf, edgeSize, false);
				else
					DrawPath(g, clr, path, edgeSize, shadow);
			}
		}

		/// <summary>
		/// Draw shadow using engine settings.
		/// </summary>
		public void DrawShadow(Graphics g, GraphicsPath path)
		{
			// Uses the ShadowColor property, meaning the stored RGB with ShadowTransparency as its
			// alpha.
			DrawShadow(g, ShadowColor, path);
		}

		/// <summary>
		/// Draw shadow using engine settings.
		/// </summary>
		public void DrawShadow(Graphics g, Color shadowClr, GraphicsPath path)
		{
			// The shadow offset is converted to pixels when Scalable is set.
			float shadowSize = _shadowSize;
			if (_scalable)
				shadowSize = this.ToAbsoluteValue(shadowSize, _rectWorld);
			DrawShadow(g, shadowClr, path, shadowSize);
		}

		/// <summary>
		/// Draw shadow.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="path">GraphicsPath using in shadow. The shadow will be drawn as filling the whole path.</param>
		/// <param name="shadowSize">Shadow intensity. 0=0, 0.5=50, 1=100.</param>
		public void DrawShadow(Graphics g, Color shadowClr, GraphicsPath path, float shadowSize)
		{
			// Offsets under half a unit draw nothing. The path is copied into p before it is
			// moved, so the caller's path stays in place; the offset is shadowSize along the
			// angle.
			if (shadowSize < 0.5f || path.PathData.Points.Length < 1)
				return;
			SmoothingMode smMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			using (GraphicsPath p = new GraphicsPath())
			{
				p.AddPath(path, true);
				double degRadian = _angle * Math.PI / 180.0;
				float x = (float)(shadowSize * Math.Cos(degRadian));
				float y = (float)(shadowSize * Math.Sin(degRadian));
				if (shadowClr.IsEmpty)
					shadowClr = this.ShadowColor;
				using (Matrix m = new Matrix())
				{
					m.Translate(x, y);
					p.Transform(m);
				}
				// SoftShadow switches to the layered-pen fill that feathers the shadow's edge.
				if (_softShadow)
				{
					DrawSoftShadow(g, p, shadowClr);
				}
				else
				{
					using (SolidBrush sb = new SolidBrush(shadowClr))
					{
						g.FillPath(sb, p);
					}
				}
			}
			g.SmoothingMode = smMode;
		}
		/// <summary>
		/// Draws glow along specified path.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="clr">Color.</param>
		/// <param name="path">GraphicsPath for drawing glow.</param>
		public void DrawGlow(Graphics g, Color clr, GraphicsPath path)
		{
			// Draws only outside the path. The interior is clipped away, then round outset pens of
			// width 20, 18, ... 2 are stroked, with nParamsTotal used as the widest width and
			// alpha rising as the width falls.
			SmoothingMode smMode = g.SmoothingMode;
			g.SmoothingMode = _smoothingMode;
			g.SetClip(path, CombineMode.Exclude);
			int maxWidth = nParamsTotal;
			// For A = 255 the step is 1.275, so width 20 gets alpha 1 and width 2 gets 24.
			float stepTrans = clr.A * 0.1f / maxWidth;
			for (int i = maxWidth; i > 0; i -= 2)
			{
				Pen p = new Pen(Color.FromArgb((int)(0.1f * clr.A - (i - 1) * stepTrans),
					(int)clr.R, (int)clr.G, (int)clr.B), i);
				p.Alignment = PenAlignment.Outset;
				p.LineJoin = LineJoin.Round;
				p.StartCap = LineCap.Round;
				p.EndCap = LineCap.Round;
				g.DrawPath(p, path);
				p.Dispose();
			}
			// The clip is reset, not restored.
			g.ResetClip();
			g.SmoothingMode = smMode;
		}

		/// <summary>
		/// Draws with a partial override: each non-negative entry of parameters replaces the
		/// matching current setting, and each negative entry keeps it. For example, {-1, 0.5} keeps
		/// the angle, sets Scale to 0.5 and keeps the rest. The merged array always has 20 entries,
		/// so it loads, and the saved settings are loaded back afterwards.
		/// </summary>
		private void DrawPath(Graphics g, Color clr, GraphicsPath path, float[] parameters)
		{
			float[] saved = SaveToArray();
			int nParamsCount = saved.Length;
			float[] drawParams = new float[nParamsCount];
			for (int i = 0; i < nParamsCount; i++)
			{
				if (i < parameters.Length && parameters[i] >= 0f)
				{
					drawParams[i] = parameters[i];
				}
				else drawParams[i] = saved[i];
			}
			LoadFromArray(drawParams);
			DrawPath(g, clr, path);
			LoadFromArray(saved);
		}

		/// <summary>
		/// "A.B.C" gives "A.B". A name with no dot, or with only a leading dot, gives an empty
		/// string, which GetPreset treats as not found.
		/// </summary>
		private string GetParentName(string name)
		{
			if (name != null && name.Length > 0)
			{
				int iPLen = name.LastIndexOf('.');
				if (iPLen > 0)
					return name.Substring(0, iPLen);
			}
			return String.Empty;
		}

		/// <summary>
		/// Draw path with specified preset.
		/// </summary>
		public void DrawPath(Graphics g, Color clr, GraphicsPath path, string presetName)
		{
			// A preset without parameters borrows its parent's, one level up through
			// GetParentName. If neither has parameters, the current settings are used and nothing
			// needs restoring.
			Preset p = GetPreset(presetName);
			float[] oldPreset = null;
			if (p != null)
			{
				float[] pparams = p.Params;
				if (pparams == null)
				{
					Preset pp = GetPreset(GetParentName(presetName));
					if (pp != null)
						pparams = pp.Params;
				}
				if (pparams != null)
				{
					oldPreset = this.SaveToArray();
					this.LoadFromArray(pparams);
				}
			}
			DrawPath(g, clr, path);
			if (oldPreset != null)
				this.LoadFromArray(oldPreset);
		}
		/// <summary>
		/// Draw figure using current engine settings.
		/// The rectangle area of figure drawn separately under base color
		/// and the engine's border will draw as bounds of figure, i.e.
		/// it scales as figure's area.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="clr">Color.</param>
		/// <param name="path">GraphicsPath.</param>
		public void DrawPath(Graphics g, Color clr, GraphicsPath path)
		{
			float edgeSize = this._edgeSize;
			if (_scalable)
				edgeSize = this.ToAbsoluteValue(edgeSize, _rectWorld);
			// Scales the edge size when Scalable is set and asks DrawPath to draw the shadow.
			DrawPath(g, clr, path, edgeSize, true);
		}
		/// <summary>
		/// Draw figure using current engine settings.
		/// The rectangle area of figure drawn separately under base color
		/// and the engine's border will draw as bounds of figure, i.e.
		/// it scales as figure's area.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="clr">Color.</param>
		/// <param name="path">GraphicsPath.</param>
		/// <param name="edgeSize">Size of edges. 0=0, 0.5=50, 1=100.</param>
		/// <param name="shadow">True - show shadow; false - otherwise.</param>
		public void DrawPath(Graphics g, Color clr, GraphicsPath path, float edgeSize, bool shadow)
		{
			DrawPath(g, clr, path, RectangleF.Empty, edgeSize, shadow);
		}
		/// <summary>
		/// Draw figure using current settings.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="clr">Color.</param>
		/// <param name="path">GraphicsPath.</param>
		/// <param name="lr">Rectangle for drawing light highlight.</param>
		/// <param name="edgeSize">Size of edges. 0=0, 0.5=50, 1=100.</param>
		/// <param name="shadow">True - show shadow; false - otherwise.</param>
		public void DrawPath(Graphics g, Color clr, GraphicsPath path, RectangleF lr,
			float edgeSize, bool shadow)
		{
			// Paths with zero or one point are skipped. The layers go shadow, gradient body, light
			// overlay, then border, each lying over the one before.
			if (path.PointCount <= 1)
				return;
			SmoothingMode smMode = g.SmoothingMode;
			g.SmoothingMode = _smoothingMode;
			// The alpha is read before AdjustColor, whose HSL rebuild has no alpha input, and is
			// reapplied to the three derived colors below.
			int transparency = clr.A;
			clr = this.AdjustColor(clr);
			if (shadow && !this._shadowColor.IsEmpty)
				DrawShadow(g, path);
			// The bounds come from the path without its border; a path that is flat in either
			// direction draws nothing beyond its shadow.
			RectangleF bounds = path.GetBounds();
			if (bounds.Width == 0f || bounds.Height == 0f)
				return;
			// ControlPaint.Dark and Light at 0.5 give mid shades, and Light at 1.0 gives the
			// lightest shade. With edges on, the body runs from the lightest shade to the light
			// one; without edges, from the light shade to the adjusted base color.
			Color clrD = Color.FromArgb(transparency, ControlPaint.Dark(clr, 0.5f));
			Color clrL = Color.FromArgb(transparency, ControlPaint.Light(clr, 0.5f));
			Color clrW = Color.FromArgb(transparency, ControlPaint.Light(clr, 1.0f));
			LinearGradientBrush lgbCenter;
			if (EdgeSizeInternal > 0f)
				lgbCenter = new LinearGradientBrush(bounds, clrW, clrL, _angle);
			else lgbCenter = new LinearGradientBrush(bounds, clrL, clr, _angle);
			using (lgbCenter)
			{
				lgbCenter.GammaCorrection = _gamma;
				g.FillPath(lgbCenter, path);
			}
			// The light is skipped only when the light color is exactly Transparent;
			// LightShape.None still reaches this point and yields a null brush.
			if (this._lightColor != Color.Transparent)
			{
				using (Brush lightBrush = CreateLightBrush(lr.IsEmpty ? bounds : lr))
				{
					if (lightBrush != null)
						g.FillPath(lightBrush, path);
				}
			}
			if (EdgeSizeInternal > 0f)
			{
				// The border gradient runs dark to light along the angle across the bounds grown
				// by the edge size, and the outset pen of width edgeSize lies outside the path.
				bounds.Inflate(edgeSize, edgeSize);
				using (LinearGradientBrush lgbBorder = new LinearGradientBrush(bounds, clrD, clrL, _angle))
				{
					lgbBorder.GammaCorrection = _gamma;
					using (Pen p = new Pen(lgbBorder, edgeSize))
					{
						p.Alignment = PenAlignment.Outset;
						p.LineJoin = LineJoin.Round;
						p.StartCap = LineCap.Round;
						p.EndCap = LineCap.Round;
						g.DrawPath(p, path);
					}
				}
			}
			g.SmoothingMode = smMode;
		}

		/// <summary>
		/// Draw solid path.
		/// </summary>
		public void DrawSolidPath(Graphics g, Color clr, GraphicsPath path)
		{
			// A flat fill with smoothing set to Default; brightness, saturation and hue
			// adjustments are not applied here.
			if (path.PointCount <= 1)
				return;
			SmoothingMode smMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.Default;
			RectangleF bounds = path.GetBounds();
			if (bounds.Width == 0f || bounds.Height == 0f)
				return;
			Color clrBase = clr;
			using (SolidBrush sb = new SolidBrush(clrBase))
			{
				g.FillPath(sb, path);
			}
			g.SmoothingMode = smMode;
		}

		#endregion draw simples

		#region draw strings
		/// <summary>
		/// Draw 2d string.
		/// </summary>
		public void DrawString(Graphics g, string s, Font font, Color clr, RectangleF rf, string presetName, StringFormat sf, float angle)
		{
			// Uses the same preset and parent fallback as the preset overload of DrawPath.
			Preset p = GetPreset(presetName);
			float[] oldPreset = null;
			if (p != null)
			{
				float[] pparams = p.Params;
				if (pparams == null)
				{
					Preset pp = GetPreset(GetParentName(presetName));
					if (pp != null)
						pparams = pp.Params;
				}
				if (pparams != null)
				{
					oldPreset = this.SaveToArray();
					this.LoadFromArray(pparams);
				}
			}
			DrawString(g, s, font, clr, rf, sf, angle);
			if (oldPreset != null)
				this.LoadFromArray(oldPreset);
		}
		/// <summary>
		/// Draw 2d string.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="s">String.</param>
		/// <param name="font">Font.</param>
		/// <param name="clr">Color.</param>
		/// <param name="rf">Rectangle</param>
		public void DrawString(Graphics g, string s, Font font, Color clr, RectangleF rf)
		{
			// A null format means centered text, and an angle of 0 means no rotation.
			DrawString(g, s, font, clr, rf, null, 0f);
		}
		/// <summary>
		/// Draw 2d string.
		/// </summary>
		/// <param name="g">Graphics.</param>
		/// <param name="s">String.</param>
		/// <param name="font">Font.</param>
		/// <param name="clr">Color.</param>
		/// <param name="rf">Rectangle</param>
		/// <param name="sf">String format.</param>
		/// <param name="angle">Rotation angle.</param>
		public void DrawString(Graphics g, string s, Font font, Color clr, RectangleF rf, StringFormat sf, float angle)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				bool bTempFormat = false;
				if (sf == null)
				{
					bTempFormat = true;
					sf = new StringFormat();
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;
				}
				// The path is built in points, so device coordinates are multiplied by 72/dpi: at
				// 96 dpi a rect at x = 100 becomes 75 points.
				float dpiXrate = (float)(72.0 / g.DpiX);
				float dpiYrate = (float)(72.0 / g.DpiY);
				// Above 120 dpi, if the screen's dpi differs from g's, a fixed 0.72 (72 per 100
				// units) is used instead.
				if (Math.Min(g.DpiX, g.DpiY) > 120)
				{
					using (Graphics vg = Graphics.FromHwnd(IntPtr.Zero))
					{
						if (vg.DpiX != g.DpiX || vg.DpiY != g.DpiY)
						{
							dpiXrate = dpiYrate = 72f / 100f;
						}
					}
				}
				RectangleF r = new RectangleF(rf.X * dpiXrate, rf.Y * dpiYrate, rf.Width * dpiXrate, rf.Height * dpiYrate);
				// The font size is given in points to match the Point page unit set below.
				path.AddString(s, font.FontFamily, (int)font.Style, (float)font.SizeInPoints, r, sf);
				if (angle != 0f)
				{
					using (Matrix m = new Matrix())
					{
						// Rotation is about the center of the converted rectangle.
						m.RotateAt(angle, new PointF(r.X + r.Width * 0.5f, r.Y + r.Height * 0.5f));
						path.Transform(m);
					}
				}
				// The page unit is switched to points only for this draw and restored with the
				// saved state, so DrawPath's own offsets, such as the shadow, also apply in
				// points.
				GraphicsState gs = g.Save();
				g.PageUnit = GraphicsUnit.Point;
				DrawPath(g, clr, path);
				g.Restore(gs);
				// Only a format created here is disposed; a caller's format is left alone.
				if (bTempFormat)
					sf.Dispose();
			}
		}
		#endregion draw strings

		public override string ToString()
		{
			return "SmartPainter";
		}

		#region read/write

		/// <summary>
		/// Save the current settings to string.
		/// </summary>
		/// <returns>String.</returns>
		public string SaveToString()
		{
			// Produces the 20 settings as invariant comma-separated numbers; presets are not
			// included.
			float[] ps = SaveToArray();
			return ArrayToString(ps);
		}

		/// <summary>
		/// Load settings from string (presets are not loaded here).
		/// </summary>
		/// <param name="s">Settings.</param>
		public void LoadFromString(string s)
		{
			// note: presets are not loaded here
			float[] ps = StringToArray(s);
			// A string with fewer than 20 numbers leaves every setting unchanged.
			LoadFromArray(ps);
		}

		/// <summary>
		/// Save settings and presets to string.
		/// </summary>
		/// <returns>String.</returns>
		public string SaveAllToString()
		{
			// The format is the settings string followed by ";name=values" for each preset that is
			// enabled or has parameters. An enabled preset without parameters writes "name=" with
			// nothing after it, and presets appear in hashtable order.
			float[] ps = SaveToArray();
			string s = ArrayToString(ps);
			if (_htPresets != null && _htPresets.Count > 0)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder(s);
				foreach (DictionaryEntry entry in _htPresets)
				{
					Preset p = entry.Value as Preset;
					if (p != null)
					{
						if (p.Enabled || p.Params != null)
						{
							sb.Append(";");
							sb.AppendFormat("{0}={1}", p.Info, ArrayToString(p.Params));
						}
					}
				}
				s = sb.ToString();
			}
			return s;
		}

		/// <summary>
		/// Load settings and presets from string.
		/// </summary>
		/// <param name="s">String.</param>
		public void LoadAllFromString(string s)
		{
			// The first segment holds the settings; every later segment is one preset entry.
			string[] ss = s.Split(';');
			// remove presets
			if (ss.Length > 0)
			{
				float[] ps = StringToArray(ss[0]);
				LoadFromArray(ps);
				if (_htPresets != null)
				{
					// Before the entries are read, every existing preset is disabled and its
					// parameters cleared, or set to a fresh copy of the defaults if it uses
					// defaults, so presets missing from the string keep no old values.
					foreach (DictionaryEntry entry in this._htPresets)
					{
						Preset p = (Preset)entry.Value;
						p.Enabled = false;
						if (p.UseDefaults && _defaults != null) 
						{
							p.Params = new float[_defaults.Length];
							Array.Copy(_defaults, p.Params, _defaults.Length);
						} else
							p.Params = null;
					}
				}
				for (int i = 1, iL = ss.Length; i < iL; i++)
				{
					string[] pss = ss[i].Split('=');
					// Segments without exactly one '=' are skipped. An empty value parses to null,
					// so SetPreset stores no parameters and clears UseDefaults, and the preset is
					// then re-enabled, which matches the "name=" form written by SaveAllToString.
					if (pss.Length == 2)
					{
						this.SetPreset(pss[0], StringToArray(pss[1]));
						if (pss[1].Length == 0)
							this.GetPreset(pss[0]).Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Presets as strings
		/// </summary>
		public string SavePresetToString()
		{
			// Holds only the nine light parameters, as an invariant comma-separated string.
			float[] ps = SavePresetToArray();
			return ArrayToString(ps);
		}
		/// <summary>
		/// Load preset from string.
		/// </summary>
		/// <param name="s">Preset string.</param>
		public void LoadPresetFromString(string s)
		{
			// Fewer than nine numbers leave the light settings unchanged.
			float[] ps = StringToArray(s);
			LoadPresetFromArray(ps);
		}
		#endregion read/write

		#region static presets
		/// <summary>
		/// Number of static presets.
		/// </summary>
		public static int GetNumberOfPresets()
		{
			return Preset.Presets.Length;
		}
		/// <summary>
		/// Load specified preset (0..nPresets - 1).
		/// </summary>
		public void LoadPreset(int nPreset)
		{
			// An index outside 0..count-1 throws. Only the nine light parameters are loaded, and
			// no Changed event is raised.
			if (nPreset < 0 || nPreset > Preset.Presets.Length - 1)
				throw new ArgumentException();
			LoadPresetFromArray(Preset.Presets[nPreset].Params);
		}
		#endregion static presets

		#region reset
		internal void ResetDefault()
		{
			// Restores the 20 settings from the defaults snapshot and leaves presets untouched.
			if (_defaults != null)
				LoadFromArray(_defaults);
		}

		internal void Reset()
		{
			// Also clears every preset. A preset that used defaults gets a fresh copy through
			// SetPreset with an empty array, looked up by p.Info, which also sets its UseDefaults
			// flag again.
			if (_defaults != null)
				LoadFromArray(_defaults);
			if (_htPresets != null && _htPresets.Count > 0)
			{
				foreach (DictionaryEntry entry in _htPresets)
				{
					Preset p = entry.Value as Preset;
					if (p != null)
					{
						p.Enabled = false;
						p.Params = null;
						if (p.UseDefaults) 
							this.SetPreset(p.Info, new float[0]);
                    }
				}
			}
		}
		#endregion reset
	}
}
