using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.Drawing.Design;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Allows setting some parameters for 3D elevation.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DElevation
	{
		/// <summary>
		/// These pens and brushes are null until init runs. The default constructor does not call
		/// it; setting Owner does.
		/// </summary>
		internal System.Drawing.Pen m_penTop;
		internal System.Drawing.Pen m_penBottom;
		internal System.Drawing.SolidBrush m_brushTop;
		internal System.Drawing.SolidBrush m_brushBottom;
		internal System.Drawing.SolidBrush m_brushStyleBack;

		private INotifyChanges m_owner;
		/// <summary>
		/// Sets the owner and recreates the drawing objects.
		/// </summary>
		internal INotifyChanges Owner
		{
			// Setting the owner rebuilds every pen and brush from the stored colours and
			// transparency. Values set before an owner exists therefore take effect at this point.
			set
			{
				this.m_owner = value;
				this.init();
			}
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		internal Chart3DElevation()
		{
		}

		/// <summary>
		/// Creates new aggregate the specified owner.
		/// </summary>
		/// <param name="owner"></param>
		internal Chart3DElevation(INotifyChanges owner)
		{
			// The owner is stored before init. The drawing objects exist from construction, so
			// later setters update them and raise change notices.
			this.m_owner = owner;
			this.init();	
		}
	
		/// <summary>
		///  Creates new aggregate using the specified parameters.
		/// </summary>
		/// <param name="isMeshed"></param>
		/// <param name="isShaded"></param>
		/// <param name="dropLines"></param>
		/// <param name="depthCue"></param>
		/// <param name="alfa"></param>
		/// <param name="meshTop"></param>
		/// <param name="meshBottom"></param>
		/// <param name="surfaceTop"></param>
		/// <param name="surfaceBottom"></param>
		internal Chart3DElevation(bool isMeshed, bool isShaded, bool dropLines, bool depthCue, byte alfa, Color meshTop, Color meshBottom, Color surfaceTop, Color surfaceBottom)
		{
			// The fields are filled before init so that the pens and brushes are built from these
			// values. No owner is set, so no change notice is raised until Owner is assigned.
			this.m_isMeshed = isMeshed;
			this.m_isShaded = isShaded;
			this.m_dropLines = dropLines;
			this.m_depthCue = depthCue;
			this.m_alfa = alfa;
			this.m_meshTopColor = meshTop;
			this.m_meshBottomColor = meshBottom;
			this.m_surfaceTopColor = surfaceTop;
			this.m_surfaceBottomColor = surfaceBottom;
			init();
		}

		internal void init()
		{
			// A pen width of 0 makes GDI+ draw the thinnest line, one device pixel wide, whatever
			// the transform.
			this.m_penTop = new System.Drawing.Pen(this.m_meshTopColor, 0.0f);
			this.m_penBottom = new System.Drawing.Pen(this.m_meshBottomColor, 0.0f);
			// Color.FromArgb(alpha, color) keeps the colour's RGB and replaces its alpha. For
			// example, m_alfa 128 with White gives (128, 255, 255, 255).
			this.m_brushTop = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(m_alfa, m_surfaceTopColor));
			this.m_brushBottom = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(m_alfa, m_surfaceBottomColor));
			// The style background is always gray, with the current transparency as its alpha.
			this.m_brushStyleBack = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(m_alfa, System.Drawing.Color.Gray));
		}

		bool m_dropLines = false;
		/// <summary>
		/// If true, plots lines from each point on the surface through the XY plane. 
		/// </summary>
    [C1Description("Points drop lines"), DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public bool DropLines
		{
			get {return this.m_dropLines;}
			set 
			{
				this.m_dropLines = value;
				this.NotifyChanges();
			}
		}

		bool m_depthCue = false;
		/// <summary>
		/// If true, plots point markers so that symbol size depends on the z value of the point.
		/// </summary>
    [C1Description("Size of point symbols depends on distance"), DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public bool DepthCue
		{
			get {return this.m_depthCue;}
			set 
			{
				this.m_depthCue = value;
				this.NotifyChanges();
			}
		}

		/// <summary>
		/// This value is used as the alpha channel. 255, the default, draws opaque, and 0 draws
		/// invisible. The mesh pens never use it.
		/// </summary>
		byte m_alfa = System.Byte.MaxValue;
		/// <summary>
		/// This applies the current alpha to each existing brush and keeps its RGB. Brushes that
		/// are still null are skipped, because init reads m_alfa when it creates them.
		/// </summary>
		private void updateTransparency()
		{
			if(this.m_brushTop != null)
			{
				this.m_brushTop.Color = System.Drawing.Color.FromArgb(m_alfa, this.m_brushTop.Color);
			}
			if(this.m_brushBottom != null)
			{
				this.m_brushBottom.Color = System.Drawing.Color.FromArgb(m_alfa, this.m_brushBottom.Color);
			}
			if(this.m_brushStyleBack != null)
			{
				this.m_brushStyleBack.Color = System.Drawing.Color.FromArgb(m_alfa, this.m_brushStyleBack.Color);
			}
		}
		/// <summary>
		/// Gets or sets transparency of data plotting
		/// </summary>
		[DefaultValue(System.Byte.MaxValue)]
		[C1Description("Gets or sets transparency of data plotting")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public byte Transparency
		{
			get {return this.m_alfa;}
			set 
			{ 
				// The field must be stored before updateTransparency runs, since that method reads
				// m_alfa.
				this.m_alfa = value;
				this.updateTransparency();
				NotifyChanges();
			}
		}

		private Color m_meshTopColor = Color.Black;
		/// <summary>
		/// Gets or sets mesh top color
		/// </summary>
		[DefaultValue(typeof(Color), "Black")]
    [C1Description("Mesh top color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public Color MeshTopColor
		{
			get { return this.m_meshTopColor; }
			set 
			{
				this.m_meshTopColor = value;
				// The colour is always stored. The pen is updated and a redraw requested only
				// after init has created the pen. Before that, init picks up the stored field.
				if(this.m_penTop != null)
				{
					this.m_penTop.Color = value;
					NotifyChanges();
				}
			}
		}

		Color m_meshBottomColor = Color.Black;
		/// <summary>
		/// Gets or sets mesh bottom color.
		/// </summary>
		[DefaultValue(typeof(Color), "Black")]
    [C1Description("Mesh bottom color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public Color MeshBottomColor
		{
			get {return this.m_meshBottomColor;}
			set 
			{
				this.m_meshBottomColor = value;
				if(this.m_penBottom != null)
				{
					this.m_penBottom.Color = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets surface top color
		/// </summary>
		 [Browsable(false)]
		 [EditorBrowsable(EditorBrowsableState.Never)]
		 [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color SurfaceTopColor
		{
			// This alias is hidden from the designer and from serialization. It shares
			// ShadedTopColor's field, so only one value is saved.
			get {return this.ShadedTopColor;}
			set {this.ShadedTopColor = value;}
		}


		Color m_surfaceTopColor = Color.White;
		/// <summary>
		/// Gets or sets shaded top color
		/// </summary>
		[DefaultValue(typeof(Color), "White")]
    [C1Description("Shaded top color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public Color ShadedTopColor
		{
			get {return this.m_surfaceTopColor;}
			set 
			{
				this.m_surfaceTopColor = value;
				if(this.m_brushTop != null)
				{
					// The brush uses m_alfa instead of the alpha of the given colour. For example,
					// FromArgb(50, Red) with transparency 255 paints opaque red, while the field
					// keeps the alpha 50.
					this.m_brushTop.Color = System.Drawing.Color.FromArgb(m_alfa, value);
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets surface bottom color
		/// </summary>
		 [Browsable(false)]
		 [EditorBrowsable(EditorBrowsableState.Never)]
		 [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color SurfaceBottomColor
		{
			// This alias is hidden from the designer and from serialization, and it forwards to
			// ShadedBottomColor.
			get {return this.ShadedBottomColor;}
			set {this.ShadedBottomColor = value;}
		}

		Color m_surfaceBottomColor = Color.DarkGray;
		/// <summary>
		/// Gets or sets shaded bottom color
		/// </summary>
		[DefaultValue(typeof(Color), "DarkGray")]
    [C1Description("Shaded bottom color")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public Color ShadedBottomColor 
		{
			get {return this.m_surfaceBottomColor;}
			set 
			{
				this.m_surfaceBottomColor = value;
				if(this.m_brushBottom != null)
				{
					// As for the top colour, the brush takes m_alfa, and a redraw is requested
					// only once the brush exists.
					this.m_brushBottom.Color = System.Drawing.Color.FromArgb(m_alfa, value);
					NotifyChanges();
				}
			}
		}

		/// <summary>
		///  Gets or sets mesh flag.
		/// </summary>
		private bool m_isMeshed = true;
    [C1Description("Is plotting meshed"), DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public bool IsMeshed
		{
			get{return this.m_isMeshed;}
			set {this.m_isMeshed = value; this.NotifyChanges();}
		}

		/// <summary>
		///  Gets or sets shade flag.
		/// </summary>
		private bool m_isShaded = true;
    [C1Description("Is plotting shaded"), DefaultValue(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public bool IsShaded
		{
			get{return this.m_isShaded;}
			set {this.m_isShaded = value; this.NotifyChanges();}
		}

		/// <summary>
		/// This does nothing while no owner is set.
		/// </summary>
		private void NotifyChanges()
		{
			if (this.m_owner != null)
			{
				this.m_owner.NotifyChanges();
			}
		}

		/// <summary>
		/// Returns a value indicating whether the class instance has default state.
		///</summary>
		/// <returns>true if instance is default, otherwise, returns false.</returns>
		internal bool IsDefault()
		{
			// This must match the field initializers and the DefaultValue attributes.
			// ShouldSerializeElevation uses it to skip saving a default elevation, so a default
			// changed in one place must be changed in all three.
			return (!this.m_dropLines) && 
				(!this.m_depthCue) && 
				(this.m_alfa == Byte.MaxValue) && 
				(this.m_meshTopColor.Equals(Color.Black)) && 
				(this.m_meshBottomColor.Equals(Color.Black)) && 
				(this.m_surfaceTopColor.Equals(Color.White)) && 
				(this.m_surfaceBottomColor.Equals(Color.DarkGray)) && 
				(this.m_isMeshed) && 
				(this.m_isShaded);
		}
	}
}
