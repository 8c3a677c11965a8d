/*
 * Models one chart label: a rectangle-based chart object that holds text, an optional image, a
 * style, attachment settings and placement options such as compass, offset, rotation and 3D plane.
 * Most setters store a value only when it differs from the current one, then raise a
 * property-change notification named by one of the c_ constants. The owned style and
 * attachment-data objects forward their own change events the same way. Setting Parent links the
 * style to the collection's default label style and lets Image find the report. IsDefault,
 * AssignFrom and the nested PropsTable walk the same fields, so a new property must be added to
 * all three.
 */
using System.Reflection;
using System.ComponentModel;
using SD = System.Drawing;
using SD2D = System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Design;

using C1.Win.Document.Serialization;

using SmartAssembly.Attributes;
using Win = C1.Win.Interop;
using C1.Win.FlexReport.Design;

namespace C1.Win.FlexReport.Chart
{
	public class ChartLabel : ChartRect
	{
		/// <summary>
		/// These names are used both in change notifications and as keys in serialized reports, so
		/// changing one changes what is written and what can be read back.
		/// </summary>
		private const string	c_Connected = "Connnected";
		private const string	c_Name = "Nname";
		private const string	c_Offset = "Offset";
		private const string	c_Style = "Style";
		private const string	c_Text = "Text";
		private const string	c_AttachMethod = "AttachMethod";
		private const string	c_AttachMethodData = "AttachMethodData";
		private const string	c_Compass = "Compass";
		private const string	c_RotationOverride = "RotationOverride";
		private const string	c_View3D = "View3D";
		private const string	c_Image = "Image";
		//Default
		private const bool				c_DefConnected = false;
		private const string			c_DefName = "";
		private const double			c_DefOffset = 0;
		private const string			c_DefText = "";
		private const ChartAttachMethod	c_DefAttachMethod = ChartAttachMethod.Coordinate;
		private const ChartLabelCompass	c_DefCompass = ChartLabelCompass.Auto;
		private const int				c_DefRotationOverride = 0;
		private const ChartLabelView3D	c_DefView3D = ChartLabelView3D.None;

		private bool						_connected;
		private string						_name = "";
		private double						_offset;
		private string						_text = "";
		private ChartAttachMethod			_attachMethod;
		private ChartLabelCompass			_compass = ChartLabelCompass.Auto;
		/// <summary>
		/// The label owns this object for its whole life and never replaces it. AssignFrom and the
		/// reader fill it in place, so the handler hooked in Init stays attached.
		/// </summary>
		private readonly ChartAttachMethodData _attachMethodData = new ChartAttachMethodData();
		private int							_rotationOverride;
		private ChartLabelView3D			_view3D;
		/// <summary>
		/// Created once in Init and then filled in place like _attachMethodData. Its base style
		/// follows Parent.
		/// </summary>
		private ChartStyle					_style;
		/// <summary>
		/// Null means no image, which is what IsDefault and the Image writer test for.
		/// </summary>
		private PictureHolder				_image;
		private ChartLabelsCollection		_parent;

		//////////////////////////////////////////////////////////////////////////

		public ChartLabel() 
		{
			Init();
		}

		private void Init()
		{
			// Sets the inherited default visibility to false before the handlers are hooked.
			SetDefaultVisible(false);

			this._style = new ChartStyle();
			// Any change inside the style is reported as a change of the whole Style property. The
			// inner property name in e is dropped.
			this._style.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler((s, e)=>OnPropertyChanged(c_Style));

			this._attachMethodData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler((s, e) => OnPropertyChanged(c_AttachMethodData));
		}

		//////////////////////////////////////////////////////////////////////////
		internal ChartLabelsCollection Parent
		{
			get { return this._parent; }
			set 
			{ 
				this._parent = value;
				// With a parent, unset style values fall back to the collection's
				// DefaultLabelStyle. Detaching passes null, so the label stops inheriting from the
				// old collection.
				this._style.SetBaseStyle(this._parent == null ? null : this._parent.ChartLabels.DefaultLabelStyle);
			}
		}

		//////////////////////////////////////////////////////////////////////////
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override global::C1.Win.Interop.Point Location // qualified: the namespace C1.Win hides the file's alias Win
		{
			get { return base.Location; }
			set { base.Location = value; }
		}
		
		[C1Description("ChartLabel.Connected", "Indicates whether a connecting line is drawn to the associated data point.")]
		[DefaultValue(c_DefConnected)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public bool Connected
		{
			get { return this._connected; }
			set 
			{
				// Equal values return early. For example, setting Connected = false on a new label
				// raises no notification; the other setters behave the same way.
				if (this._connected == value)		return;
				this._connected = value; 
				OnPropertyChanged(c_Connected);
			}
		}
		
		[C1Description("ChartLabel.Name", "The label name.")]
		[DefaultValue(c_DefName)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Name
		{
			get { return this._name; }
			set 
			{
				if (this._name == value)			return;
				this._name = value; 
				OnPropertyChanged(c_Name);
			}
		}
		
		[C1Description("ChartLabel.Offset", "The offset distance from the associated data point in twips.")]
		[DefaultValue(c_DefOffset)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[TypeConverter(typeof(PageUnitConverter))]
		public double Offset
		{
			get { return this._offset; }
			set 
			{
				if (this._offset == value)			return;
				this._offset = value; 
				OnPropertyChanged(c_Offset);
			}
		}
		
		[C1Description("ChartLabel.Text", "The label text.")]
		[DefaultValue(c_DefText)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public string Text
		{
			get { return this._text; }
			set 
			{
				if (this._text == value)			return;
				this._text = value; 
				OnPropertyChanged(c_Text);
			}
		}

		[C1Description("ChartLabel.AttachMethod", "The label attachment method.")]
		[DefaultValue(c_DefAttachMethod)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartAttachMethod AttachMethod
		{
			get { return this._attachMethod; }
			set 
			{
				if (this._attachMethod == value)	return;
				this._attachMethod = value; 
				OnPropertyChanged(c_AttachMethod);
			}
		}

		[C1Description("ChartLabel.AttachMethodData", "Gets the attachment data for the label.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartAttachMethodData AttachMethodData
		{
			// Read-only: callers change the object's contents, and those changes reach
			// OnPropertyChanged through the handler hooked in Init.
			get { return this._attachMethodData; }
		}

		/// <summary>
		/// The component model finds this method by name for designer serialization, and the
		/// PropsTable writer also calls it. Attachment data left at its defaults is skipped in
		/// both.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeAttachMethodData()
		{
			return !this._attachMethodData.IsDefault;
		}
		
		[C1Description("ChartLabel.Compass", "The position of the label relative to its specified location.")]
		[DefaultValue(c_DefCompass)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartLabelCompass Compass
		{
			get { return this._compass; }
			set 
			{
				if (this._compass == value)			return;
				this._compass = value; 
				OnPropertyChanged(c_Compass);
			}
		}
		
		[C1Description("ChartLabel.RotationOverride", "The rotation angle of the label, in degrees. Overrides the Rotation value set in the style.")]
		[DefaultValue(c_DefRotationOverride)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public int RotationOverride
		{
			get { return this._rotationOverride; }
			set 
			{
				if (this._rotationOverride == value)	return;
				this._rotationOverride = value; 
				OnPropertyChanged(c_RotationOverride);
			}
		}
		
		[C1Description("ChartLabel.View3D", "The 3D-View plane of a label of a 3D chart.")]
		[DefaultValue(c_DefView3D)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartLabelView3D View3D
		{
			get { return this._view3D; }
			set 
			{
				if (this._view3D == value)			return;
				this._view3D = value; 
				OnPropertyChanged(c_View3D);
			}
		}
		
		[C1Description("ChartLabel.Style", "The style of the label.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public ChartStyle Style
		{
			get { return this._style; }
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeStyle()
		{
			return !this._style.IsDefault;
		}

		[C1Description("ChartLabel.Image", "The label's image")]
		[DefaultValue(null)]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		public object Image
		{
			get { return this._image; }
			set 
			{
				// Assigning the same image again returns here, with no new holder and no event.
				if (PictureHolder.IsSameAs(this._image, value))	return;
				// The report is reachable only once the label belongs to a collection. Before
				// that, null goes to GetActualBasePath, so an image assigned before Parent is
				// built without the report's base path.
				var report = this._parent == null ? null : this._parent.ChartLabels.Chart.ParentReport;
				this._image = PictureHolder.FromObject(value, C1FlexReport.GetActualBasePath(report));
				OnPropertyChanged(c_Image);
			}
		}

		//////////////////////////////////////////////////////////////////////////

		public override string ToString()
		{
			// For example, Name "Peak" gives "Peak", while a null or empty name falls back to
			// base.ToString().
			return string.IsNullOrEmpty(this._name) ? base.ToString() : this._name;
		}

		internal override bool IsDefault
		{
			get 
			{
			    // True only when the base values and every field here equal their defaults. A
			    // label whose only change is Text = "A" is not default, and neither is one holding
			    // any image.
			    return base.IsDefault
		      		   && this._connected == c_DefConnected
		      		   && this._name == c_DefName
		      		   && this._offset == c_DefOffset
					   && this._style.IsDefault
					   && this._text == c_DefText
					   && this._attachMethod == c_DefAttachMethod
					   && this._compass == c_DefCompass
					   && this._rotationOverride == c_DefRotationOverride
					   && this._view3D == c_DefView3D
					   && this._attachMethodData.IsDefault
					   && this._image == null;
			}
		}

		public override void AssignFrom(ChartObject source)
		{
			// Base fields are copied first. A source that is not a ChartLabel contributes only
			// those.
			base.AssignFrom(source);

			ChartLabel src = source as ChartLabel;
			if (src == null)	return;

			// Fields are copied directly, bypassing the setters, so no change notifications fire.
			// Parent is not copied.
			this._connected = src._connected;
			this._name = src._name;
			this._offset = src._offset;
			this._text = src._text;
			this._attachMethod = src._attachMethod;
			this._compass = src._compass;
			this._rotationOverride = src._rotationOverride;
			this._view3D = src._view3D;
			// Copied into the existing instances so the event subscriptions made in Init keep
			// working.
			this._style.AssignFrom(src._style);
			this._attachMethodData.AssignFrom(src._attachMethodData);
			// Passed by ref so Assign can set this label's image field itself.
			PictureHolder.Assign(ref this._image, src._image);
		}

		//////////////////////////////////////////////////////////////////////////
		private static readonly PropsTable s_PropsTable = new PropsTable();

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// Pairs each property key with a writer lambda and a reader lambda that act on a
		/// ChartLabel instance o.
		/// </summary>
		private class PropsTable : PropsTable<ChartLabel>
		{
			public PropsTable()
			{
				// Writers get the default constant along with the value. Readers assign the fields
				// directly, so loading raises no change notifications.
				base.RegisterProp(c_Connected,
				      (w, o) => w.WriteBool(c_Connected, o._connected, c_DefConnected),
				      (r, o) => o._connected = r.ReadBool());

				base.RegisterProp(c_Name,
				      (w, o) => w.WriteIfNotNullOrEmpty(c_Name, o._name),
				      (r, o) => o._name = r.ReadString());

				base.RegisterProp(c_Text,
				      (w, o) => w.WriteIfNotNullOrEmpty(c_Text, o._text),
				      (r, o) => o._text = r.ReadString());

				base.RegisterProp(c_AttachMethod,
				      (w, o) => w.WriteEnum(c_AttachMethod, o._attachMethod, c_DefAttachMethod),
				      (r, o) => o._attachMethod = r.ReadEnum<ChartAttachMethod>());

				base.RegisterProp(c_Compass,
				      (w, o) => w.WriteEnum(c_Compass, o._compass, c_DefCompass),
				      (r, o) => o._compass = r.ReadEnum<ChartLabelCompass>());

				base.RegisterProp(c_Offset,
				      (w, o) => w.WriteDouble(c_Offset, o._offset, c_DefOffset),
				      (r, o) => o._offset = r.ReadDouble());

				base.RegisterProp(c_RotationOverride,
				      (w, o) => w.WriteInt(c_RotationOverride, o._rotationOverride, c_DefRotationOverride),
				      (r, o) => o._rotationOverride = r.ReadInt());

				base.RegisterProp(c_View3D,
				      (w, o) => w.WriteEnum(c_View3D, o._view3D, c_DefView3D),
				      (r, o) => o._view3D = r.ReadEnum<ChartLabelView3D>());

				base.RegisterProp(c_Style,
				      (w, o) => 
					  { 
					      // The style is written only when it is not default. The reader fills the
					      // existing style instead of replacing it, which keeps its base style and
					      // handler.
					      if (o.ShouldSerializeStyle()) w.WriteObject(c_Style, o._style); 
					  },
				      (r, o) => r.ReadObject(o._style));

				base.RegisterProp(c_AttachMethodData,
				      (w, o) =>
				      {
				          // Follows the same rule as Style: written only when not default, and
				          // read into the existing object.
				          if (o.ShouldSerializeAttachMethodData()) w.WriteObject(c_AttachMethodData, o._attachMethodData);
					  },
					  (r, o) => r.ReadObject(o._attachMethodData));

				base.RegisterProp(c_Image,
					(w, o) =>
					{
						// A null image writes nothing, so a missing Image key on load leaves
						// _image unchanged.
						if (o._image != null) w.WriteObject(c_Image, o._image);
					},
					(r, o) => 
					{
						// Builds a holder with no source value and no base path, lets the reader
						// fill it, then replaces any current image with it.
						var p = PictureHolder.FromObject(null, null);
						r.ReadObject(p);
						o._image = p;
					});
			}
		}
	}
}
