using System.Linq;
using System.ComponentModel;
using C1.Win.Chart;
using C1.Win.Document.Serialization;

using C1.C1Report;

namespace C1.Win.FlexReport.Chart
{
	/// <summary>
	/// Represents the set of attributes which defines a visual effect style for the chart.
	/// </summary>
	public class ChartVisualEffectsStyle : ChartPropertyBagObject
	{
		// serialized info
		#region ** serialized

		private static readonly PropsTable s_PropsTable = new PropsTable();

		/// <summary>
		/// Name is kept in a field rather than in the property bag, so ResetProperties and Reset
		/// leave it unchanged.
		/// </summary>
		private const string c_Name = "Name";
		private const string c_Angle = "Angle";
		private const string c_Enabled = "Enabled";
		private const string c_GroupElements = "GroupElements";
		private const string c_Scalable = "Scalable";
		private const string c_ScaleEffect = "ScaleEffect";
		private const string c_Colors = "Colors";
		private const string c_Edge = "Edge";
		private const string c_Light = "Light";
		private const string c_Shadow = "Shadow";

		/// <summary>
		/// These are the fallbacks used only when a style has no base style. For example, a style
		/// without a base reports ScaleEffect as 0.5 until a value is set.
		/// </summary>
		const float c_DefAngle = 45;
		const bool c_DefEnabled = false;
		const bool c_DefGroupElements = false;
		const bool c_DefScalable = true;
		const float c_DefScaleEffect = 0.5f;

		private ColorOptions _colors;
		private EdgeStyle _edge;
		private LightStyle _light;
		private ShadowStyle _shadow;

		private string _name;
		private ChartVisualEffectsStyle _baseStyle;

		#endregion

		#region ** initialization

		internal ChartVisualEffectsStyle()
			: base()
		{
			// The sub-objects must exist before SetBaseStyle runs, because it dereferences all
			// four of them.
			Init();
		}

		internal ChartVisualEffectsStyle(string name, ChartVisualEffectsStyle baseStyle)
			: base()
		{
			_name = name;
			// Init has to run before SetBaseStyle, which calls into _colors, _edge, _light and
			// _shadow; reversing the order throws a null reference.
			Init();
			// A null base style is allowed. The getters then fall back to the constants declared
			// above.
			SetBaseStyle(baseStyle);
		}

		/// <summary>
		/// The handlers are attached once, to instances that live as long as this style. Loading
		/// and resetting work on these same instances, so the handlers stay in place.
		/// </summary>
		private void Init()
		{
			_colors = new ColorOptions(this);
			_edge = new EdgeStyle(this);
			_light = new LightStyle(this);
			_shadow = new ShadowStyle(this);

			// A change to any inner setting is raised under the sub-object's name, not the inner
			// property name. Listeners of this style only learn that Colors, Edge, Light or Shadow
			// changed.
			_colors.PropertyChanged += (s, e) => OnPropertyChanged(c_Colors);
			_edge.PropertyChanged += (s, e) => OnPropertyChanged(c_Edge);
			_light.PropertyChanged += (s, e) => OnPropertyChanged(c_Light);
			_shadow.PropertyChanged += (s, e) => OnPropertyChanged(c_Shadow);
		}

		/// <summary>
		/// This rewires the fallback of this style and of each sub-object to the matching
		/// sub-object of the new base. Passing null detaches all five at once, so the sub-objects
		/// never keep a base that the style itself has dropped.
		/// </summary>
		internal void SetBaseStyle(ChartVisualEffectsStyle baseStyle)
		{
			_baseStyle = baseStyle;
			// Each sub-object receives the base's sub-object, or null when the base is null, so
			// the fallbacks never point at a stale base.
			_colors.SetBaseColorOptions(_baseStyle == null ? null : _baseStyle._colors);
			_edge.SetBaseEdgeStyle(_baseStyle == null ? null : _baseStyle._edge);
			_light.SetBaseLightStyle(_baseStyle == null ? null : _baseStyle._light);
			_shadow.SetBaseShadowStyle(_baseStyle == null ? null : _baseStyle._shadow);
		}

		internal ChartVisualEffectsStylesCollection Parent { get; set; }
		#endregion

		#region ** public

		/// <summary>
		/// Gets the style name.
		/// </summary>
		[
		C1Description("ChartVisualEffectsStyle.Name", "The style name.")
		]
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets or sets the angle which is used during rendering.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ChartVisualEffectsStyle.Angle", "The angle which is used during rendering.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float Angle
		{
			// When Angle has no stored value, the base style's Angle is read, which may itself
			// fall back to its own base. The chain ends at the first style with no base, which
			// returns 45. The chain must not loop back on itself, or this getter recurses without
			// end.
			get { return (float)GetProperty(c_Angle, _baseStyle == null ? c_DefAngle : _baseStyle.Angle); }
			set { SetProperty(c_Angle, value); }
		}
		/// <summary>
		/// Returns <strong>true</strong> if the <see cref="Angle"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeAngle() { return HasProperty(c_Angle); }
		/// <summary>
		/// Resets the <see cref="Angle"/> property to its default value.
		/// </summary>
		public void ResetAngle() { RemoveProperty(c_Angle); }

		/// <summary>
		/// Gets or sets a value indicating whether effects are enabled.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ChartVisualEffectsStyle.Enabled", "Indicates whether effects are enabled.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Enabled
		{
			// Unlike the other settings, Enabled never consults the base style. An unset Enabled
			// is always false, whatever the base style holds.
			get { return (bool)GetProperty(c_Enabled, c_DefEnabled); }
			set { SetProperty(c_Enabled, value); }
		}
		/// <summary>
		/// Returns <strong>true</strong> if the <see cref="Enabled"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeEnabled() { return HasProperty(c_Enabled); }
		/// <summary>
		/// Resets the <see cref="Enabled"/> property to its default value.
		/// </summary>
		public void ResetEnabled() { RemoveProperty(c_Enabled); }

		/// <summary>
		/// Gets or sets a value indicating whether the graphic elements can be grouped when rendering.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("ChartVisualEffectsStyle.GroupElements", "Indicates whether the graphic elements can be grouped when rendering.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool GroupElements
		{
			get { return (bool)GetProperty(c_GroupElements, _baseStyle == null ? c_DefGroupElements : _baseStyle.GroupElements); }
			set { SetProperty(c_GroupElements, value); }
		}
		/// <summary>
		/// Returns <strong>true</strong> if the <see cref="GroupElements"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeGroupElements() { return HasProperty(c_GroupElements); }
		/// <summary>
		/// Resets the <see cref="GroupElements"/> property to its default value.
		/// </summary>
		public void ResetGroupElements() { RemoveProperty(c_GroupElements); }

		/// <summary>
		/// Gets or sets a value indicating whether the size of elements depends on field size.
		/// </summary>
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("ChartVisualEffectsStyle.Scalable", "Indicates whether the size of elements depends on field size.")]
		public bool Scalable
		{
			get { return (bool)GetProperty(c_Scalable, _baseStyle == null ? c_DefScalable : _baseStyle.Scalable); }
			set { SetProperty(c_Scalable, value); }
		}
		/// <summary>
		/// Returns <strong>true</strong> if the <see cref="Scalable"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeScalable() { return HasProperty(c_Scalable); }
		/// <summary>
		/// Resets the <see cref="Scalable"/> property to its default value.
		/// </summary>
		public void ResetScalable() { RemoveProperty(c_Scalable); }

		/// <summary>
		/// Gets or sets a scaling factor which is used to scale chart elements when <see cref="Scalable"/> property is <strong>true</strong>.
		/// </summary>
		[C1Category("Misc")]
		[C1Description("ChartVisualEffectsStyle.ScaleEffect", "The scale factor which is used to scale elements when Scalable property is true.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public float ScaleEffect
		{
			get { return (float)GetProperty(c_ScaleEffect, _baseStyle == null ? c_DefScaleEffect : _baseStyle.ScaleEffect); }
			set { SetProperty(c_ScaleEffect, value); }
		}
		/// <summary>
		/// Returns <strong>true</strong> if the <see cref="ScaleEffect"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeScaleEffect() { return HasProperty(c_ScaleEffect); }
		/// <summary>
		/// Resets the <see cref="ScaleEffect"/> property to its default value.
		/// </summary>
		public void ResetScaleEffect() { RemoveProperty(c_ScaleEffect); }

		/// <summary>
		/// Gets color options for the style.
		/// </summary>
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("ChartVisualEffectsStyle.Colors", "The color options for the style.")]
		[C1Category("Styles")]
		public ColorOptions Colors { get { return _colors; } }
		/// <summary>
		/// Returns <strong>true</strong> if the <see cref="Colors"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeColors() { return !_colors.IsDefault; }
		/// <summary>
		/// Resets the <see cref="Colors"/> property to its default value.
		/// </summary>
		public void ResetColors() { _colors.ResetProperties(); }

		/// <summary>
		/// Gets the edge settings for the style.
		/// </summary>
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("ChartVisualEffectsStyle.Edge", "The edge settings for the style.")]
		[C1Category("Styles")]
		public EdgeStyle Edge { get { return _edge; } }
		/// <summary>
		/// Returns <strong>true</strong> if the <see cref="Edge"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeEdge() { return !_edge.IsDefault; }
		/// <summary>
		/// Resets the <see cref="Edge"/> property to its default value.
		/// </summary>
		public void ResetEdge() { _edge.ResetProperties(); }

		/// <summary>
		/// Gets the light settings for the style.
		/// </summary>
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Description("ChartVisualEffectsStyle.Light", "The light settings for the style.")]
		[C1Category("Styles")]
		public LightStyle Light { get { return _light; } }
		/// <summary>
		/// Returns <strong>true</strong> if the <see cref="Light"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeLight() { return !_light.IsDefault; }
		/// <summary>
		/// Resets the <see cref="Light"/> property to its default value.
		/// </summary>
		public void ResetLight() { _light.ResetProperties(); }

		/// <summary>
		/// Gets the shadow settings for the style.
		/// </summary>
		[C1Description("ChartVisualEffectsStyle.Shadow", "The shadow settings for the style.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[C1Category("Styles")]
		public ShadowStyle Shadow { get { return _shadow; } }
		/// <summary>
		/// Returns <strong>true</strong> if the <see cref="Shadow"/> property should be serialized.
		/// </summary>
		public bool ShouldSerializeShadow() { return !_shadow.IsDefault; }
		/// <summary>
		/// Resets the <see cref="Shadow"/> property to its default value.
		/// </summary>
		public void ResetShadow() { _shadow.ResetProperties(); }

		/// <summary>
		/// Resets the chart visual style to its default settings.
		/// </summary>
		public void Reset()
		{
			// Reset clears every stored value in this style and its sub-objects. Afterwards, each
			// getter returns the base style's value, or the constant when there is no base.
			ResetProperties();
		}

		#endregion

		#region ** internal

		/// <summary>
		/// Assigns data properties from the specified <see cref="ChartObject"/>.
		/// </summary>
		/// <param name="source">
		/// <strong>ChartObject</strong> to assign properties from.
		/// </param>
		public override void AssignFrom(ChartObject source)
		{
			// The base call copies this object's own stored values; the four sub-objects are
			// fields rather than bag entries, so they are copied one by one below. The base-style
			// links and the name are not touched here, so the target keeps its own fallback chain.
			base.AssignFrom(source);
			var vs = source as ChartVisualEffectsStyle;
			// A source of any other ChartObject type still has its bag copied by the base call;
			// only the sub-object copy is skipped.
			if (vs == null) return;

			_colors.AssignFrom(vs._colors);
			_edge.AssignFrom(vs._edge);
			_light.AssignFrom(vs._light);
			_shadow.AssignFrom(vs._shadow);
		}

		/// <summary>
		/// Gets a value indicating whether all the properties have their default values. 
		/// </summary>
		internal override bool IsDefault
		{
			// True only when nothing is stored here or in any sub-object. Inherited values do not
			// count, so a style that shows non-default results through its base can still be
			// default.
			get
			{
				return base.IsDefault &&
					   _colors.IsDefault &&
					   _edge.IsDefault &&
					   _light.IsDefault &&
					   _shadow.IsDefault;
			}
		}

		/// <summary>
		/// Gets a value indicating whether all the properties except the Enabled property have their default values. 
		/// </summary>
		internal bool IsDefaultExceptEnabled
		{
			// Enabled is the only stored value that is ignored here. The name is also not checked,
			// since it lives outside the bag.
			get
			{
				return
					!ShouldSerializeAngle() &&
					!ShouldSerializeGroupElements() &&
					!ShouldSerializeScalable() &&
					!ShouldSerializeScaleEffect() &&
					_colors.IsDefault &&
					_edge.IsDefault &&
					_light.IsDefault &&
					_shadow.IsDefault;
			}
		}

		/// <summary>
		/// Resets all the properties to its default values.
		/// </summary>
		internal override void ResetProperties()
		{
			// The base call clears only this style's own bag. The sub-objects hold their values
			// separately, so each one must be cleared too.
			base.ResetProperties();

			_colors.ResetProperties();
			_edge.ResetProperties();
			_light.ResetProperties();
			_shadow.ResetProperties();
		}

		/// <summary>
		/// Gets a props table for this instance.
		/// </summary>
		/// <returns>The table with options of type <strong>ChartVisualEffectsStyle</strong>.</returns>
		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		#endregion

		#region ** PropsTable

		/// <summary>
		/// One table is shared by all instances through the static field. The lambdas reach each
		/// instance only through their object argument.
		/// </summary>
		private class PropsTable : C1PropsTable<ChartVisualEffectsStyle>
		{
			public PropsTable()
			{
				// Name is always written, even when null. It is read back straight into the field,
				// so it raises no change notification.
				RegisterProp(c_Name,
					(w, o) => w.WriteString(c_Name, o._name),
					(r, o) => { o._name = r.ReadString(); });
				// Each writer emits its entry only when the value is stored locally, which keeps
				// inherited values out of the file. Each reader assigns through the setter, which
				// stores the value again, so a loaded value is written out again on the next save.
				RegisterProp(c_Angle, (w, o) =>
				{
					if (o.ShouldSerializeAngle())
						w.WriteFloat(c_Angle, o.Angle);
				},
					(r, o) => { o.Angle = r.ReadFloat(); });
				RegisterProp(c_ScaleEffect, (w, o) =>
				{
					if (o.ShouldSerializeScaleEffect())
						w.WriteFloat(c_ScaleEffect, o.ScaleEffect);
				},
					(r, o) => { o.ScaleEffect = r.ReadFloat(); });
				RegisterProp(c_Enabled, (w, o) =>
				{
					if (o.ShouldSerializeEnabled())
						w.WriteBool(c_Enabled, o.Enabled);
				},
					(r, o) => { o.Enabled = r.ReadBool(); });
				RegisterProp(c_GroupElements, (w, o) =>
				{
					if (o.ShouldSerializeGroupElements())
						w.WriteBool(c_GroupElements, o.GroupElements);
				},
					(r, o) => { o.GroupElements = r.ReadBool(); });
				RegisterProp(c_Scalable, (w, o) =>
				{
					if (o.ShouldSerializeScalable())
						w.WriteBool(c_Scalable, o.Scalable);
				},
					(r, o) => { o.Scalable = r.ReadBool(); });
				// A sub-object is written only when it holds at least one stored value. On load,
				// it is read into the existing instance rather than a new one, which keeps its
				// base link and the change handler attached in Init.
				RegisterProp(c_Colors, (w, o) =>
				{
					if (o.ShouldSerializeColors())
						w.WriteObject(c_Colors, o._colors, false, false);
				},
					(r, o) => { r.ReadObject(o._colors, null); });
				RegisterProp(c_Edge, (w, o) =>
				{
					if (o.ShouldSerializeEdge())
						w.WriteObject(c_Edge, o._edge, false, false);
				},
					(r, o) => { r.ReadObject(o._edge, null); });
				RegisterProp(c_Light, (w, o) =>
				{
					if (o.ShouldSerializeLight())
						w.WriteObject(c_Light, o._light, false, false);
				},
					(r, o) => { r.ReadObject(o._light, null); });
				RegisterProp(c_Shadow, (w, o) =>
				{
					if (o.ShouldSerializeShadow())
						w.WriteObject(c_Shadow, o._shadow, false, false);
				},
					(r, o) => { r.ReadObject(o._shadow, null); });
			}
		}
		#endregion

		#region ** EdgeStyle
		/// <summary>
		/// Represents the set of attributes for the edge effect of the element.
		/// </summary>
		public class EdgeStyle : ChartPropertyBagObject
		{
			#region ** serialized

			/// <summary>
			/// Each nested style keeps the same pattern: its own bag, a base of the same nested
			/// type set by the owning style, and constant fallbacks used only when there is no
			/// base.
			/// </summary>
			private static readonly PropsTable s_PropsTable = new PropsTable();

			private const string c_Rounding = "Rounding";
			private const string c_Width = "Width";

			const float c_DefRounding = 1.0f;
			const float c_DefWidth = 0.15f;

			private EdgeStyle _baseEdgeStyle;

			private readonly ChartVisualEffectsStyle _parent;

			#endregion

			#region ** initialization

			public EdgeStyle(ChartVisualEffectsStyle parent)
			{
				_parent = parent;
			}

			internal void SetBaseEdgeStyle(EdgeStyle edgeStyle)
			{
				_baseEdgeStyle = edgeStyle;
			}
			#endregion

			#region ** public

			/// <summary>
			/// Gets or sets the radius rounding for rectangular elements.
			/// When Scalable property is true it is measured in relative units, otherwise - in pixels.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.EdgeStyle.Rounding", "Gets or sets the radius rounding for rectangular elements. When Scalable property is true it is measured in relative units, otherwise - in pixels.")]
			public float Rounding
			{
				// Falls back along the chain of base edge styles, and ends at 1.0 when there is no
				// base. Whether the value is relative or in pixels depends on the owning style's
				// Scalable, not on anything stored here.
				get { return (float)GetProperty(c_Rounding, _baseEdgeStyle == null ? c_DefRounding : _baseEdgeStyle.Rounding); }
				set { SetProperty(c_Rounding, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Rounding"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeRounding() { return HasProperty(c_Rounding); }
			/// <summary>
			/// Resets the <see cref="Rounding"/> property to its default value.
			/// </summary>
			public void ResetRounding() { RemoveProperty(c_Rounding); }

			/// <summary>
			/// Gets or sets the width of element edge.
			/// When Scalable property is true it is measured in relative units, otherwise - in pixels.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.EdgeStyle.Width", "Gets or sets the width of element edge. When Scalable property is true it is measured in relative units, otherwise - in pixels.")]
			public float Width
			{
				// Falls back along the chain of base edge styles, and ends at 0.15 when there is
				// no base.
				get { return (float)GetProperty(c_Width, _baseEdgeStyle == null ? c_DefWidth : _baseEdgeStyle.Width); }
				set { SetProperty(c_Width, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Width"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeWidth() { return HasProperty(c_Width); }
			/// <summary>
			/// Resets the <see cref="Width"/> property to its default value.
			/// </summary>
			public void ResetWidth() { RemoveProperty(c_Width); }

			#endregion

			#region ** internal

			internal override IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}

			#endregion

			#region ** PropsTable

			private class PropsTable : C1PropsTable<EdgeStyle>
			{
				public PropsTable()
				{
					RegisterProp(c_Rounding, (w, o) =>
						{
							if (o.ShouldSerializeRounding())
								w.WriteFloat(c_Rounding, o.Rounding);
						},
						(r, o) => { o.Rounding = r.ReadFloat(); });
					RegisterProp(c_Width, (w, o) =>
						{
							if (o.ShouldSerializeWidth())
								w.WriteFloat(c_Width, o.Width);
						},
						(r, o) => { o.Width = r.ReadFloat(); });
				}
			}
			#endregion
		}
		#endregion

		#region ** LightStyle
		/// <summary>
		/// Represents the set of attributes which defines the light effect of the element.
		/// </summary>
		public class LightStyle : ChartPropertyBagObject
		{
			#region ** serialized

			private static readonly PropsTable s_PropsTable = new PropsTable();

			private const string c_Focus = "Focus";
			private const string c_Gradient = "Gradient";
			private const string c_Intensity = "Intensity";
			private const string c_Scale = "Scale";
			private const string c_Shape = "Shape";
			private const string c_Shift = "Shift";
			private const string c_Size = "Size";

			/// <summary>
			/// Defaults used only at the end of the base chain. For example, an unset Intensity on
			/// a light style with no base reads 0.9.
			/// </summary>
			const float c_DefFocus = 0.1f;
			const ChartLightGradient c_DefGradient = ChartLightGradient.Simple;
			const float c_DefIntensity = 0.9f;
			const float c_DefScale = 1.0f;
			const ChartLightShape c_DefShape = ChartLightShape.Rectangle;
			const float c_DefShift = 0.5f;
			const float c_DefSize = 0.6f;

			private LightStyle _baseLightStyle;

			private readonly ChartVisualEffectsStyle _parent;

			#endregion

			#region ** initialization

			public LightStyle(ChartVisualEffectsStyle parent)
			{
				_parent = parent;
			}

			internal void SetBaseLightStyle(LightStyle lightStyle)
			{
				_baseLightStyle = lightStyle;
			}
			#endregion

			#region ** public

			/// <summary>
			/// Gets or sets focus position of the lighting for the graphic element.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.LightStyle.Focus", "Gets or sets the position of light focus.")]
			public float Focus
			{
				get { return (float)GetProperty(c_Focus, _baseLightStyle == null ? c_DefFocus : _baseLightStyle.Focus); }
				set { SetProperty(c_Focus, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Focus"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeFocus() { return HasProperty(c_Focus); }
			/// <summary>
			/// Resets the <see cref="Focus"/> property to its default value.
			/// </summary>
			public void ResetFocus() { RemoveProperty(c_Focus); }

			/// <summary>
			/// Gets or sets the light gradient type that is used to shade the background inside the light pattern.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.LightStyle.Gradient", "Gets or sets the type of light gradient.")]
			public ChartLightGradient Gradient
			{
				// The fallback constant is boxed as the enum and then unboxed. A stored value of
				// another type would fail this cast, so the setter and the reader must both keep
				// storing ChartLightGradient.
				get { return (ChartLightGradient)GetProperty(c_Gradient, _baseLightStyle == null ? c_DefGradient : _baseLightStyle.Gradient); }
				set { SetProperty(c_Gradient, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Gradient"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeGradient() { return HasProperty(c_Gradient); }
			/// <summary>
			/// Resets the <see cref="Gradient"/> property to its default value.
			/// </summary>
			public void ResetGradient() { RemoveProperty(c_Gradient); }

			/// <summary>
			/// Gets or sets the light intensity.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.LightStyle.Intensity", "Gets or sets the light intensity.")]
			public float Intensity
			{
				get { return (float)GetProperty(c_Intensity, _baseLightStyle == null ? c_DefIntensity : _baseLightStyle.Intensity); }
				set { SetProperty(c_Intensity, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Intensity"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeIntensity() { return HasProperty(c_Intensity); }
			/// <summary>
			/// Resets the <see cref="Intensity"/> property to its default value.
			/// </summary>
			public void ResetIntensity() { RemoveProperty(c_Intensity); }

			/// <summary>
			/// Gets or sets the light scale.
			/// When scale is less than 1 the light pattern is repeated through the element.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.LightStyle.Scale", "Gets or sets the light scale. When scale is less than 1 the light pattern is repeated through the element.")]
			public float Scale
			{
				get { return (float)GetProperty(c_Scale, _baseLightStyle == null ? c_DefScale : _baseLightStyle.Scale); }
				set { SetProperty(c_Scale, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Scale"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeScale() { return HasProperty(c_Scale); }
			/// <summary>
			/// Resets the <see cref="Scale"/> property to its default value.
			/// </summary>
			public void ResetScale() { RemoveProperty(c_Scale); }

			/// <summary>
			/// Gets or sets the light shape.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.LightStyle.Shape", "Gets or sets the light shape.")]
			public ChartLightShape Shape
			{
				// This is the same unboxing rule as Gradient: only ChartLightShape values may be
				// stored under this key.
				get { return (ChartLightShape)GetProperty(c_Shape, _baseLightStyle == null ? c_DefShape : _baseLightStyle.Shape); }
				set { SetProperty(c_Shape, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Shape"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeShape() { return HasProperty(c_Shape); }
			/// <summary>
			/// Resets the <see cref="Shape"/> property to its default value.
			/// </summary>
			public void ResetShape() { RemoveProperty(c_Shape); }

			/// <summary>
			/// Gets or sets the shift of light spot center.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.LightStyle.Shift", "Gets or sets the light shift.")]
			public float Shift
			{
				get { return (float)GetProperty(c_Shift, _baseLightStyle == null ? c_DefShift : _baseLightStyle.Shift); }
				set { SetProperty(c_Shift, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Shift"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeShift() { return HasProperty(c_Shift); }
			/// <summary>
			/// Resets the <see cref="Shift"/> property to its default value.
			/// </summary>
			public void ResetShift() { RemoveProperty(c_Shift); }

			/// <summary>
			/// Gets or sets the light spot size.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.LightStyle.Size", "Gets or sets the size of light spot.")]
			public float Size
			{
				get { return (float)GetProperty(c_Size, _baseLightStyle == null ? c_DefSize : _baseLightStyle.Size); }
				set { SetProperty(c_Size, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Size"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeSize() { return HasProperty(c_Size); }
			/// <summary>
			/// Resets the <see cref="Size"/> property to its default value.
			/// </summary>
			public void ResetSize() { RemoveProperty(c_Size); }

			#endregion

			#region ** internal

			internal override IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}

			#endregion

			#region ** PropsTable

			private class PropsTable : C1PropsTable<LightStyle>
			{
				public PropsTable()
				{
					RegisterProp(c_Focus, (w, o) =>
						{
							if (o.ShouldSerializeFocus())
								w.WriteFloat(c_Focus, o.Focus);
						},
						(r, o) => { o.Focus = r.ReadFloat(); });
					RegisterProp(c_Intensity, (w, o) =>
						{
							if (o.ShouldSerializeIntensity())
								w.WriteFloat(c_Intensity, o.Intensity);
						},
						(r, o) => { o.Intensity = r.ReadFloat(); });
					RegisterProp(c_Scale, (w, o) =>
						{
							if (o.ShouldSerializeScale())
								w.WriteFloat(c_Scale, o.Scale);
						},
						(r, o) => { o.Scale = r.ReadFloat(); });
					RegisterProp(c_Shift, (w, o) =>
						{
							if (o.ShouldSerializeShift())
								w.WriteFloat(c_Shift, o.Shift);
						},
						(r, o) => { o.Shift = r.ReadFloat(); });
					RegisterProp(c_Size, (w, o) =>
						{
							if (o.ShouldSerializeSize())
								w.WriteFloat(c_Size, o.Size);
						},
						(r, o) => { o.Size = r.ReadFloat(); });
					// The enum entries are registered after the float entries. Their position in
					// the table decides where they appear in the output, not whether they load.
					RegisterProp(c_Gradient, (w, o) =>
						{
							if (o.ShouldSerializeGradient())
								w.WriteEnum(c_Gradient, o.Gradient);
						},
						(r, o) => { o.Gradient = r.ReadEnum<ChartLightGradient>(); });
					RegisterProp(c_Shape, (w, o) =>
						{
							if (o.ShouldSerializeShape())
								w.WriteEnum(c_Shape, o.Shape);
						},
						(r, o) => { o.Shape = r.ReadEnum<ChartLightShape>(); });
				}
			}
			#endregion
		}
		#endregion

		#region ** ShadowStyle
		/// <summary>
		/// Represents the set of attributes for the graphic element shadow effect.
		/// </summary>
		public class ShadowStyle : ChartPropertyBagObject
		{
			#region ** serialized

			private static readonly PropsTable s_PropsTable = new PropsTable();

			private const string c_Offset = "Offset";
			private const string c_Soft = "Soft";
			private const string c_Transparency = "Transparency";

			/// <summary>
			/// Defaults used only at the end of the base chain. Transparency is stored as an int
			/// and Offset as a float, and the reader and writer below must keep those types.
			/// </summary>
			const float c_DefOffset = 1.0f;
			const bool c_DefSoft = false;
			const int c_DefTransparency = 64;

			private ShadowStyle _baseShadowStyle;

			private readonly ChartVisualEffectsStyle _parent;

			#endregion

			#region ** initialization

			public ShadowStyle(ChartVisualEffectsStyle parent)
			{
				_parent = parent;
			}

			internal void SetBaseShadowStyle(ShadowStyle shadowStyle)
			{
				_baseShadowStyle = shadowStyle;
			}
			#endregion

			#region ** public

			/// <summary>
			/// Gets or sets the shadow offset.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.ShadowStyle.Offset", "Gets or sets the shadow offset.")]
			public float Offset
			{
				get { return (float)GetProperty(c_Offset, _baseShadowStyle == null ? c_DefOffset : _baseShadowStyle.Offset); }
				set { SetProperty(c_Offset, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Offset"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeOffset() { return HasProperty(c_Offset); }
			/// <summary>
			/// Resets the <see cref="Offset"/> property to its default value.
			/// </summary>
			public void ResetOffset() { RemoveProperty(c_Offset); }

			/// <summary>
			/// Gets or sets a value indicating whether the shadow has soft shape.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.ShadowStyle.Soft", "Gets or sets a value indicating whether the shadow has soft shape.")]
			public bool Soft
			{
				get { return (bool)GetProperty(c_Soft, _baseShadowStyle == null ? c_DefSoft : _baseShadowStyle.Soft); }
				set { SetProperty(c_Soft, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Soft"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeSoft() { return HasProperty(c_Soft); }
			/// <summary>
			/// Resets the <see cref="Soft"/> property to its default value.
			/// </summary>
			public void ResetSoft() { RemoveProperty(c_Soft); }

			/// <summary>
			/// Gets or sets the shadow transparency.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.ShadowStyle.Transparency", "Gets or sets the shadow transparency.")]
			public int Transparency
			{
				// The cast to int requires an int in the bag. Storing any other numeric type under
				// this key would throw here.
				get { return (int)GetProperty(c_Transparency, _baseShadowStyle == null ? c_DefTransparency : _baseShadowStyle.Transparency); }
				set { SetProperty(c_Transparency, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Transparency"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeTransparency() { return HasProperty(c_Transparency); }
			/// <summary>
			/// Resets the <see cref="Transparency"/> property to its default value.
			/// </summary>
			public void ResetTransparency() { RemoveProperty(c_Transparency); }

			#endregion

			#region ** internal

			internal override IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}

			#endregion

			#region ** PropsTable

			private class PropsTable : C1PropsTable<ShadowStyle>
			{
				public PropsTable()
				{
					RegisterProp(c_Offset, (w, o) =>
						{
							if (o.ShouldSerializeOffset())
								w.WriteFloat(c_Offset, o.Offset);
						},
						(r, o) => { o.Offset = r.ReadFloat(); });
					RegisterProp(c_Soft, (w, o) =>
						{
							if (o.ShouldSerializeSoft())
								w.WriteBool(c_Soft, o.Soft);
						},
						(r, o) => { o.Soft = r.ReadBool(); });
					RegisterProp(c_Transparency, (w, o) =>
						{
							// Written as an int to match the cast in the getter.
							if (o.ShouldSerializeTransparency())
								w.WriteInt(c_Transparency, o.Transparency);
						},
						(r, o) => { o.Transparency = r.ReadInt(); });
				}
			}
			#endregion
		}
		#endregion

		#region ** ColorOptions
		/// <summary>
		/// Represents color options for <see cref="ChartVisualEffectsStyle"/>.
		/// </summary>
		public class ColorOptions : ChartPropertyBagObject
		{
			#region ** serialized

			private static readonly PropsTable s_PropsTable = new PropsTable();

			private const string c_Brightness = "Brightness";
			private const string c_HueShift = "HueShift";
			private const string c_Saturation = "Saturation";

			/// <summary>
			/// Defaults used only at the end of the base chain. A style with no base therefore
			/// reports Brightness -25 rather than zero until a value is set.
			/// </summary>
			const int c_DefBrightness = -25;
			const int c_DefHueShift = 0;
			const int c_DefSaturation = 0;

			private ColorOptions _baseColorOptions;

			private readonly ChartVisualEffectsStyle _parent;

			#endregion

			#region ** initialization

			public ColorOptions(ChartVisualEffectsStyle parent)
			{
				_parent = parent;
			}

			internal void SetBaseColorOptions(ColorOptions colorOptions)
			{
				_baseColorOptions = colorOptions;
			}
			#endregion

			#region ** public

			/// <summary>
			/// Gets or sets the brightness adjustment from -100 to 100.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.ColorOptions.Brightness", "Gets or sets the brightness adjustment from -100 to 100.")]
			public int Brightness
			{
				// The documented range is -100 to 100, but the setter stores any int unchanged.
				get { return (int)GetProperty(c_Brightness, _baseColorOptions == null ? c_DefBrightness : _baseColorOptions.Brightness); }
				set { SetProperty(c_Brightness, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Brightness"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeBrightness() { return HasProperty(c_Brightness); }
			/// <summary>
			/// Resets the <see cref="Brightness"/> property to its default value.
			/// </summary>
			public void ResetBrightness() { RemoveProperty(c_Brightness); }

			/// <summary>
			/// Gets or sets the color hue shift from 0 to 359.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.ColorOptions.HueShift", "Gets or sets the color hue shift from 0 to 359.")]
			public int HueShift
			{
				// The documented range is 0 to 359. The setter does not wrap or clamp, so a value
				// such as 360 is stored and written as given.
				get { return (int)GetProperty(c_HueShift, _baseColorOptions == null ? c_DefHueShift : _baseColorOptions.HueShift); }
				set { SetProperty(c_HueShift, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="HueShift"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeHueShift() { return HasProperty(c_HueShift); }
			/// <summary>
			/// Resets the <see cref="HueShift"/> property to its default value.
			/// </summary>
			public void ResetHueShift() { RemoveProperty(c_HueShift); }

			/// <summary>
			/// Gets or sets the saturation adjustment from -100 to 100.
			/// </summary>
			[NotifyParentProperty(true)]
			[RefreshProperties(RefreshProperties.All)]
			[C1Description("ChartVisualEffectsStyle.ColorOptions.Saturation", "Gets or sets the saturation adjustment from -100 to 100.")]
			public int Saturation
			{
				// The documented range is -100 to 100, and the value is stored without clamping.
				get { return (int)GetProperty(c_Saturation, _baseColorOptions == null ? c_DefSaturation : _baseColorOptions.Saturation); }
				set { SetProperty(c_Saturation, value); }
			}
			/// <summary>
			/// Returns <strong>true</strong> if the <see cref="Saturation"/> property should be serialized.
			/// </summary>
			public bool ShouldSerializeSaturation() { return HasProperty(c_Saturation); }
			/// <summary>
			/// Resets the <see cref="Saturation"/> property to its default value.
			/// </summary>
			public void ResetSaturation() { RemoveProperty(c_Saturation); }

			#endregion

			#region ** internal

			internal override IC1PropsTable GetPropsTable()
			{
				return s_PropsTable;
			}

			#endregion

			#region ** PropsTable

			private class PropsTable : C1PropsTable<ColorOptions>
			{
				public PropsTable()
				{
					// Each color value is written only when stored locally. An empty ColorOptions
					// is skipped entirely by the owning style's ShouldSerializeColors.
					RegisterProp(c_Brightness, (w, o) =>
						{
							if (o.ShouldSerializeBrightness())
								w.WriteInt(c_Brightness, o.Brightness);
						},
						(r, o) => { o.Brightness = r.ReadInt(); });
					RegisterProp(c_HueShift, (w, o) =>
						{
							if (o.ShouldSerializeHueShift())
								w.WriteInt(c_HueShift, o.HueShift);
						},
						(r, o) => { o.HueShift = r.ReadInt(); });
					RegisterProp(c_Saturation, (w, o) =>
						{
							if (o.ShouldSerializeSaturation())
								w.WriteInt(c_Saturation, o.Saturation);
						},
						(r, o) => { o.Saturation = r.ReadInt(); });
				}
			}
			#endregion
		}
		#endregion
	}
}
