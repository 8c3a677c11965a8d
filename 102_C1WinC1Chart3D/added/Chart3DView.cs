// The 3D view engine of the chart (Chart3DView) and its preview enum, in no file: written from their callers
// (the area, the axes, the surface, bar and scatter drawers, the contour, labels, interaction and wizard).
//
// Spaces: data coordinates -> m_MatScale -> the unit cube [-1, 1]^3 -> m_MatText (x/y stretch, rotation,
// perspective) -> 2D view coordinates, y down as on the screen -> m_Mat2d -> pixels of the area. m_MatTotal = m_MatText * m_MatScale.
// Matrices act on column vectors: A.Multiply(B) makes A*B, which applies B first.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// What is drawn while the user rotates, moves or zooms the chart with the mouse.
	/// </summary>
	public enum PreviewMethodEnum
	{
		/// <summary>Only the cube and the axes are drawn while the mouse moves; data is drawn at the end.</summary>
		Virtual,
		/// <summary>The data is drawn at every step.</summary>
		PreviewFull
	}

	/// <summary>
	/// The 3D view of the chart area: rotation, perspective, the x/y stretch of the cube, the viewport
	/// (zoom and shift) and the transformations that project the chart data onto the area.
	/// </summary>
	[TypeConverter(typeof(Chart3DViewTypeConverter))]
	[Editor(typeof(Chart3DViewEditor), typeof(UITypeEditor))]
	public class Chart3DView
	{
		#region fields
		internal Chart3DArea m_area;
		private Chart3DInteraction m_interaction;
		private Chart3DProjection m_floor;
		private Chart3DProjection m_ceiling;

		private int m_rotX = 45;
		private int m_rotY = 0;
		private int m_rotZ = 135;
		private double m_perspective = 2.5;
		private double m_viewScale = 1.0;
		private double m_shiftX = 0;
		private double m_shiftY = 0;
		private double m_scaleX = 1.0;
		private double m_scaleY = 1.0;

		private bool m_isInteractive;
		private bool m_boxed;
		private PreviewMethodEnum m_previewMethod = PreviewMethodEnum.Virtual;
		private Color m_backColor = Color.White;
		private Color m_foreColor = Color.Black;
		private Font m_axisFont = new Font(FontFamily.GenericSansSerif, 8.25f);
		private Font m_axisTitleFont = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Bold);

		// data range of each axis (X, Y, Z) mapped onto [-1, 1]
		private double[] m_axisMin = new double[] { 0, 0, 0 };
		private double[] m_axisRange = new double[] { 1, 1, 1 };

		/// <summary>Data to unit cube, and back.</summary>
		internal c1Chart3DMatrix m_MatScale = new c1Chart3DMatrix();
		internal c1Chart3DMatrix m_MatScaleInv = new c1Chart3DMatrix();
		/// <summary>Rotation of the cube, and back.</summary>
		internal c1Chart3DMatrix m_MatRotation = new c1Chart3DMatrix();
		internal c1Chart3DMatrix m_MatRotationInv = new c1Chart3DMatrix();
		/// <summary>Perspective division of the rotated cube.</summary>
		internal c1Chart3DMatrix m_MatPerspective = new c1Chart3DMatrix();
		/// <summary>Unit cube to view coordinates.</summary>
		internal c1Chart3DMatrix m_MatText = new c1Chart3DMatrix();
		/// <summary>Data to view coordinates.</summary>
		internal c1Chart3DMatrix m_MatTotal = new c1Chart3DMatrix();
		/// <summary>View coordinates to pixels, and back.</summary>
		internal Matrix m_Mat2d = new Matrix();
		internal Matrix m_Mat2dInv = new Matrix();
		/// <summary>Pixels per view unit of m_Mat2d.</summary>
		internal double pixelScale = 1;
		/// <summary>
		/// The X and Y axis ranges (data units across the cube's two units): the bars divide a data cell by them to get
		/// half the cell in the cube units of their scaled positions, the half-width of a full-width bar.
		/// </summary>
		internal double sx = 1;
		internal double sy = 1;
		/// <summary>Points of a font size to view units.</summary>
		internal float fontScale = 0.01f;

		/// <summary>Eye in data coordinates, and in unit-cube coordinates.</summary>
		internal c1Chart3DVector m_vectorEye = new c1Chart3DVector(0, 0, 0);
		internal c1Chart3DVector m_vectorEyePosition = new c1Chart3DVector(0, 0, 0);

		/// <summary>
		/// The corners of the unit cube. Vertices 2k and 2k+1 differ in z only; the axes' edge
		/// tables pair them so: X edges 0-7, 3-4, 2-5, 1-6; Y edges 0-3, 1-2, 5-6, 4-7.
		/// </summary>
		internal c1Chart3DVector[] basecube = new c1Chart3DVector[]
		{
			new c1Chart3DVector(-1.0, -1.0, -1.0),
			new c1Chart3DVector(-1.0, -1.0,  1.0),
			new c1Chart3DVector(-1.0,  1.0,  1.0),
			new c1Chart3DVector(-1.0,  1.0, -1.0),
			new c1Chart3DVector( 1.0,  1.0, -1.0),
			new c1Chart3DVector( 1.0,  1.0,  1.0),
			new c1Chart3DVector( 1.0, -1.0,  1.0),
			new c1Chart3DVector( 1.0, -1.0, -1.0)
		};
		/// <summary>The corners of the cube in view coordinates.</summary>
		internal c1Chart3DVector[] basecubeT = new c1Chart3DVector[8];
		/// <summary>The corner nearest to the eye, and the one opposite to it.</summary>
		internal int ClosePoint;
		internal int FarPoint;

		/// <summary>
		/// The faces of the cube as corner indices, in drawing order around each face.
		/// </summary>
		private static readonly int[][] s_faces = new int[][]
		{
			new int[] { 0, 1, 2, 3 },	// x = -1
			new int[] { 7, 6, 5, 4 },	// x = +1
			new int[] { 0, 1, 6, 7 },	// y = -1
			new int[] { 3, 2, 5, 4 },	// y = +1
			new int[] { 0, 3, 4, 7 },	// z = -1
			new int[] { 1, 2, 5, 6 }	// z = +1
		};

		/// <summary>
		/// The view rectangle: the part of the view plane shown at scale 1 and no shift.
		/// Until it is set, it is fitted to the cube.
		/// </summary>
		internal RectangleF m_view2d = RectangleF.Empty;
		private RectangleF m_autoView2d = RectangleF.Empty;

		/// <summary>Set when the data points must be projected again.</summary>
		internal bool bRecalc = true;

		internal Pen forePen = new Pen(Color.Black, 0);
		#endregion

		#region constructors
		/// <summary>
		/// Creates a view not attached to an area (as a property bag holds it).
		/// </summary>
		public Chart3DView()
		{
			for (int i = 0; i < basecubeT.Length; i++)
				basecubeT[i] = new c1Chart3DVector(0, 0, 0);
			m_floor = new Chart3DProjection();
			m_ceiling = new Chart3DProjection();
			CalculateTransformation();
		}

		internal Chart3DView(baseChartStyle c1Style, Chart3DArea area) : this()
		{
			if (c1Style != null)
			{
				m_backColor = c1Style.BackColor;
				m_foreColor = c1Style.ForeColor;
			}
			init(area);
		}

		/// <summary>
		/// Attaches the view to an area: the projections report to it and the interaction works on it.
		/// </summary>
		internal void init(Chart3DArea area)
		{
			bool interactive = m_isInteractive;
			if (m_interaction != null && m_isInteractive)
				m_interaction.setHandlers(false);
			m_area = area;
			m_floor.SetOwner(area);
			m_ceiling.SetOwner(area);
			m_interaction = area == null ? null : new Chart3DInteraction(area, this);
			m_isInteractive = false;
			if (interactive)
				IsInteractive = true;
			bRecalc = true;
		}
		#endregion

		#region public properties
		/// <summary>Rotation about the X axis, in degrees.</summary>
		[DefaultValue(45), XmlAttribute, C1Description("Gets or sets the rotation angle about the X axis, in degrees.")]
		public int RotationX
		{
			get { return m_rotX; }
			set { m_rotX = normalize(value); changed(); }
		}

		/// <summary>Rotation about the Y axis, in degrees.</summary>
		[DefaultValue(0), XmlAttribute, C1Description("Gets or sets the rotation angle about the Y axis, in degrees.")]
		public int RotationY
		{
			get { return m_rotY; }
			set { m_rotY = normalize(value); changed(); }
		}

		/// <summary>Rotation about the Z axis, in degrees.</summary>
		[DefaultValue(135), XmlAttribute, C1Description("Gets or sets the rotation angle about the Z axis, in degrees.")]
		public int RotationZ
		{
			get { return m_rotZ; }
			set { m_rotZ = normalize(value); changed(); }
		}

		/// <summary>
		/// Distance of the eye in half cube sizes: the smaller, the stronger the perspective.
		/// </summary>
		[DefaultValue(2.5), XmlAttribute, C1Description("Gets or sets the perspective depth.")]
		public double Perspective
		{
			get { return m_perspective; }
			set
			{
				if (value <= 0)
					throw new ArgumentException(C1Localizer.GetString("Perspective must be positive."));
				m_perspective = value;
				changed();
			}
		}

		/// <summary>Zoom of the viewport: 2 shows half of the view rectangle.</summary>
		[DefaultValue(1.0), XmlAttribute, C1Description("Gets or sets the zoom of the viewport.")]
		public double ViewportScale
		{
			get { return m_viewScale; }
			set
			{
				if (value <= 0)
					throw new ArgumentException(C1Localizer.GetString("Scale must be positive."));
				m_viewScale = value;
				changed();
			}
		}

		/// <summary>Horizontal shift of the viewport, as a fraction of the view rectangle's width.</summary>
		[DefaultValue(0.0), XmlAttribute, C1Description("Gets or sets the horizontal shift of the viewport.")]
		public double ViewportHorizontalShift
		{
			get { return m_shiftX; }
			set { m_shiftX = value; changed(); }
		}

		/// <summary>Vertical shift of the viewport, as a fraction of the view rectangle's height.</summary>
		[DefaultValue(0.0), XmlAttribute, C1Description("Gets or sets the vertical shift of the viewport.")]
		public double ViewportVerticalShift
		{
			get { return m_shiftY; }
			set { m_shiftY = value; changed(); }
		}

		/// <summary>Stretch of the cube along the X axis.</summary>
		[DefaultValue(1.0), XmlAttribute, C1Description("Gets or sets the scale of the cube along the X axis.")]
		public double XScale
		{
			get { return m_scaleX; }
			set
			{
				if (value <= 0)
					throw new ArgumentException(C1Localizer.GetString("Scale must be positive."));
				m_scaleX = value;
				changed();
			}
		}

		/// <summary>Stretch of the cube along the Y axis.</summary>
		[DefaultValue(1.0), XmlAttribute, C1Description("Gets or sets the scale of the cube along the Y axis.")]
		public double YScale
		{
			get { return m_scaleY; }
			set
			{
				if (value <= 0)
					throw new ArgumentException(C1Localizer.GetString("Scale must be positive."));
				m_scaleY = value;
				changed();
			}
		}

		/// <summary>
		/// The predefined view the rotation and perspective match, or Custom. Setting a predefined
		/// view takes its rotation, perspective, viewport and scales.
		/// </summary>
		[XmlIgnore, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Gets or sets a predefined view.")]
		public View3DEnum View3D
		{
			get { return Chart3DViewState.getView(Save()); }
			set
			{
				int i = (int)value;
				if (value == View3DEnum.Custom || i < 0 || i >= Chart3DViewState.PredefinedViews.Length)
					return;
				Chart3DViewState state = Chart3DViewState.PredefinedViews[i];
				setState(state);
				changed();
			}
		}

		/// <summary>Whether the front edges of the cube are drawn over the data.</summary>
		[DefaultValue(false), XmlAttribute, C1Description("Gets or sets whether the box is drawn around the data.")]
		public bool Boxed
		{
			get { return m_boxed; }
			set { m_boxed = value; changed(); }
		}

		/// <summary>Whether the mouse and keyboard rotate, move and zoom the chart.</summary>
		[DefaultValue(false), XmlAttribute, C1Description("Gets or sets whether the chart is interactive.")]
		public bool IsInteractive
		{
			get { return m_isInteractive; }
			set
			{
				if (value == m_isInteractive)
					return;
				m_isInteractive = value;
				if (m_interaction != null && m_area != null && m_area.mChart != null)
					m_interaction.setHandlers(value);
			}
		}

		/// <summary>What is drawn while the chart is moved with the mouse.</summary>
		[DefaultValue(PreviewMethodEnum.Virtual), XmlAttribute, C1Description("Gets or sets what is drawn during interaction.")]
		public PreviewMethodEnum PreviewMethod
		{
			get { return m_previewMethod; }
			set { m_previewMethod = value; }
		}

		/// <summary>Colour of the cube's back walls and of the back side of the surface.</summary>
		[XmlIgnore, C1Description("Gets or sets the background colour of the view.")]
		public Color BackColor
		{
			get { return m_backColor; }
			set { m_backColor = value; changed(); }
		}

		/// <summary>Colour of the cube's edges and the axes.</summary>
		[XmlIgnore, C1Description("Gets or sets the foreground colour of the view.")]
		public Color ForeColor
		{
			get { return m_foreColor; }
			set { m_foreColor = value; changed(); }
		}

		/// <summary>Font of the axis annotation.</summary>
		[XmlIgnore, C1Description("Gets or sets the font of the axis annotation.")]
		public Font AxisFont
		{
			get { return m_axisFont; }
			set { if (value != null) { m_axisFont = value; changed(); } }
		}

		/// <summary>Font of the axis titles.</summary>
		[XmlIgnore, C1Description("Gets or sets the font of the axis titles.")]
		public Font AxisTitleFont
		{
			get { return m_axisTitleFont; }
			set { if (value != null) { m_axisTitleFont = value; changed(); } }
		}

		/// <summary>Contours and zones projected on the floor of the cube.</summary>
		[C1Description("Gets the projection on the floor of the cube.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Chart3DProjection Floor
		{
			get { return m_floor; }
		}

		/// <summary>Contours and zones projected on the ceiling of the cube.</summary>
		[C1Description("Gets the projection on the ceiling of the cube.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Chart3DProjection Ceiling
		{
			get { return m_ceiling; }
		}
		#endregion

		#region internal state
		internal Chart3DInteraction Interaction
		{
			get { return m_interaction; }
		}

		/// <summary>
		/// The floor is behind the data when the eye is above the middle of the cube, so it is drawn first.
		/// </summary>
		internal bool PlaneOrder
		{
			get { return m_vectorEyePosition.z >= 0; }
		}

		/// <summary>
		/// The eye is outside the slab between floor and ceiling, so the near plane covers the data
		/// and the surface goes before it.
		/// </summary>
		internal bool SurfaceOrder
		{
			get { return Math.Abs(m_vectorEyePosition.z) > 1; }
		}

		internal Chart3DViewState Save()
		{
			Chart3DViewState state = new Chart3DViewState(m_rotX, m_rotY, m_rotZ, m_perspective,
				m_viewScale, m_shiftX, m_shiftY, m_scaleX, m_scaleY);
			if (ShouldSerializeViewRect())
				state.m_rview = m_view2d;
			return state;
		}

		internal void Restore(Chart3DViewState state)
		{
			if (state == null)
				return;
			setState(state);
			if (!state.m_rview.IsEmpty)
				m_view2d = state.m_rview;
			changed();
		}

		private void setState(Chart3DViewState state)
		{
			m_rotX = normalize(state.RotationX);
			m_rotY = normalize(state.RotationY);
			m_rotZ = normalize(state.RotationZ);
			m_perspective = state.Perspective;
			m_viewScale = state.ViewportScale;
			m_shiftX = state.ViewportHorizontalShift;
			m_shiftY = state.ViewportVerticalShift;
			m_scaleX = state.XScale;
			m_scaleY = state.YScale;
		}

		/// <summary>
		/// The view rectangle is stored when it is no longer the one fitted to the cube.
		/// </summary>
		internal bool ShouldSerializeViewRect()
		{
			return !m_view2d.IsEmpty && m_view2d != m_autoView2d;
		}

		/// <summary>
		/// True for the predefined views that look straight along an axis.
		/// </summary>
		internal bool Is2DView()
		{
			View3DEnum v = View3D;
			return v != View3DEnum.Default && v != View3DEnum.Custom;
		}

		private static int normalize(int angle)
		{
			angle %= 360;
			return angle < 0 ? angle + 360 : angle;
		}

		private void changed()
		{
			bRecalc = true;
			CalculateTransformation();
			if (m_area != null)
				m_area.NotifyChanges();
		}
		#endregion

		#region transformations
		/// <summary>
		/// Sets the data range of an axis that is mapped onto the cube, and rebuilds the matrices.
		/// </summary>
		internal void SetScale(AxisTypeEnum axis, double min, double range)
		{
			int i = axisIndex(axis);
			if (i < 0)
				return;
			if (range == 0 || double.IsNaN(range) || double.IsInfinity(range))
				range = 1;
			if (double.IsNaN(min) || double.IsInfinity(min))
				min = 0;
			if (m_axisMin[i] != min || m_axisRange[i] != range)
			{
				m_axisMin[i] = min;
				m_axisRange[i] = range;
				bRecalc = true;
				// the axes set their scale just before drawing, so the matrices follow at once
				CalculateTransformation();
			}
		}

		/// <summary>
		/// Maps a data value of an axis onto the cube's [-1, 1].
		/// </summary>
		internal double ScaleValue(AxisTypeEnum axis, double value)
		{
			int i = axisIndex(axis);
			if (i < 0)
				return value;
			return 2 * (value - m_axisMin[i]) / m_axisRange[i] - 1;
		}

		private static int axisIndex(AxisTypeEnum axis)
		{
			switch (axis)
			{
				case AxisTypeEnum.AxisX: return 0;
				case AxisTypeEnum.AxisY: return 1;
				case AxisTypeEnum.AxisZ: return 2;
			}
			return -1;
		}

		/// <summary>
		/// Builds the 3D matrices, the eye, the projected cube and its nearest and farthest corners.
		/// </summary>
		internal void CalculateTransformation()
		{
			// data -> cube: x' = 2 (x - min) / range - 1
			m_MatScale.Reset();
			m_MatScale.Translate(-1.0, -1.0, -1.0);
			m_MatScale.Scale(2 / m_axisRange[0], 2 / m_axisRange[1], 2 / m_axisRange[2]);
			m_MatScale.Translate(-m_axisMin[0], -m_axisMin[1], -m_axisMin[2]);

			m_MatScaleInv.Reset();
			m_MatScaleInv.Translate(m_axisMin[0], m_axisMin[1], m_axisMin[2]);
			m_MatScaleInv.Scale(m_axisRange[0] / 2, m_axisRange[1] / 2, m_axisRange[2] / 2);
			m_MatScaleInv.Translate(1.0, 1.0, 1.0);
			sx = m_axisRange[0];
			sy = m_axisRange[1];

			// Rotation: first about Z (turning the floor), then Y, then X (tilting towards the eye).
			// RotationX 0 looks down on the floor, 90 looks at the cube from the side.
			double ax = -m_rotX * Math.PI / 180;
			double ay = m_rotY * Math.PI / 180;
			double az = m_rotZ * Math.PI / 180;
			// The view's y runs down, as on the screen (the drawers tell front faces from back faces by
			// the winding of their projected triangles), so the rotation ends with y turned over.
			m_MatRotation.Reset();
			m_MatRotation.Scale(1.0, -1.0, 1.0);
			m_MatRotation.Rotate(AxisTypeEnum.AxisX, ax);
			m_MatRotation.Rotate(AxisTypeEnum.AxisY, ay);
			m_MatRotation.Rotate(AxisTypeEnum.AxisZ, az);

			m_MatRotationInv.Reset();
			m_MatRotationInv.Rotate(AxisTypeEnum.AxisZ, -az);
			m_MatRotationInv.Rotate(AxisTypeEnum.AxisY, -ay);
			m_MatRotationInv.Rotate(AxisTypeEnum.AxisX, -ax);
			m_MatRotationInv.Scale(1.0, -1.0, 1.0);

			m_MatPerspective.Reset();
			m_MatPerspective.SetPerspective(m_perspective);

			// cube -> view
			m_MatText.Reset();
			m_MatText.Multiply(m_MatPerspective);
			m_MatText.Multiply(m_MatRotation);
			m_MatText.Scale(m_scaleX, m_scaleY, 1.0);

			// data -> view
			m_MatTotal.Reset();
			m_MatTotal.Multiply(m_MatText);
			m_MatTotal.Multiply(m_MatScale);

			// The perspective divides by 1 - z / (2 Perspective): the eye is on the view axis at that
			// distance. Back into the cube, then into data coordinates.
			m_vectorEyePosition = new c1Chart3DVector(0, 0, 2 * m_perspective);
			m_vectorEyePosition.Multiply(m_MatRotationInv);
			m_vectorEyePosition.x /= m_scaleX;
			m_vectorEyePosition.y /= m_scaleY;
			m_vectorEye = new c1Chart3DVector(m_vectorEyePosition);
			m_vectorEye.Multiply(m_MatScaleInv);

			double min = double.MaxValue;
			for (int i = 0; i < basecube.Length; i++)
			{
				c1Chart3DVector v = new c1Chart3DVector(basecube[i]);
				v.Multiply(m_MatText);
				basecubeT[i] = v;
				double d = basecube[i].Distance2(m_vectorEyePosition);
				if (d < min - 1e-9)
				{
					min = d;
					ClosePoint = i;
				}
			}
			// The far corner is the one opposite the near one, so each axis has one edge at each and
			// two edges left for annotation.
			for (int i = 0; i < basecube.Length; i++)
				if (basecube[i].x == -basecube[ClosePoint].x && basecube[i].y == -basecube[ClosePoint].y
					&& basecube[i].z == -basecube[ClosePoint].z)
					FarPoint = i;

			// The view rectangle fitted to the projected cube, with room for the annotation.
			float left = float.MaxValue, right = float.MinValue, bottom = float.MaxValue, top = float.MinValue;
			foreach (c1Chart3DVector v in basecubeT)
			{
				left = Math.Min(left, (float)v.x);
				right = Math.Max(right, (float)v.x);
				bottom = Math.Min(bottom, (float)v.y);
				top = Math.Max(top, (float)v.y);
			}
			float mx = (right - left) * 0.15f, my = (top - bottom) * 0.15f;
			RectangleF auto = new RectangleF(left - mx, bottom - my, right - left + 2 * mx, top - bottom + 2 * my);
			if (m_view2d.IsEmpty || m_view2d == m_autoView2d)
				m_view2d = auto;
			m_autoView2d = auto;
		}

		/// <summary>
		/// Maps the visible part of the view rectangle (after zoom and shift) onto the area rectangle,
		/// with one scale for both directions, centred.
		/// </summary>
		internal void CalculateScreenTransformation(Graphics g, Rectangle r)
		{
			RectangleF v = visibleRect();
			if (v.Width <= 0 || v.Height <= 0 || r.Width <= 0 || r.Height <= 0)
				return;
			double s = Math.Min(r.Width / v.Width, r.Height / v.Height);
			pixelScale = s;
			float cx = r.X + r.Width / 2f, cy = r.Y + r.Height / 2f;
			float vcx = v.X + v.Width / 2f, vcy = v.Y + v.Height / 2f;
			m_Mat2d = new Matrix((float)s, 0, 0, (float)s, (float)(cx - s * vcx), (float)(cy - s * vcy));
			m_Mat2dInv = m_Mat2d.Clone();
			m_Mat2dInv.Invert();
			fontScale = (float)(g.DpiY / 72.0 / s);
		}

		private RectangleF visibleRect()
		{
			RectangleF r = m_view2d;
			return new RectangleF((float)(r.X + r.Width * m_shiftX), (float)(r.Y + r.Height * m_shiftY),
				(float)(r.Width / m_viewScale), (float)(r.Height / m_viewScale));
		}

		/// <summary>
		/// Puts the rotation, perspective, viewport and scales back to the default view.
		/// </summary>
		internal void ResetTransformation()
		{
			setState(Chart3DViewState.PredefinedViews[0]);
			m_view2d = RectangleF.Empty;
			changed();
		}

		/// <summary>
		/// The rotation a mouse move asks for: sideways turns the floor (about Z), up and down tilts
		/// (about X); with an axis chosen the move turns about that axis only. Half a degree a pixel.
		/// </summary>
		internal void CalcRotation(float dx, float dy, AxisTypeEnum axis, ref float xrot, ref float yrot, ref float zrot)
		{
			const float degreesPerPixel = 0.5f;
			xrot = yrot = zrot = 0;
			switch (axis)
			{
				case AxisTypeEnum.AxisX:
					xrot = (dx + dy) * degreesPerPixel;
					break;
				case AxisTypeEnum.AxisY:
					yrot = (dx + dy) * degreesPerPixel;
					break;
				case AxisTypeEnum.AxisZ:
					zrot = (dx + dy) * degreesPerPixel;
					break;
				default:
					xrot = dy * degreesPerPixel;
					zrot = dx * degreesPerPixel;
					break;
			}
		}

		internal void OnRotate(RotateEventArgs e)
		{
			m_rotX = normalize(m_rotX + (int)Math.Round(e.RotationX));
			m_rotY = normalize(m_rotY + (int)Math.Round(e.RotationY));
			m_rotZ = normalize(m_rotZ + (int)Math.Round(e.RotationZ));
			changed();
		}

		internal void OnTransform(TransformEventArgs e)
		{
			if (e.Scale <= 0 || float.IsNaN(e.Scale) || float.IsInfinity(e.Scale))
				return;
			m_shiftX = e.ShiftX;
			m_shiftY = e.ShiftY;
			m_viewScale = e.Scale;
			changed();
		}
		#endregion

		#region drawing
		/// <summary>
		/// Fills the three walls of the cube that face away from the eye (those at the far corner).
		/// </summary>
		internal void DrawCube(Graphics g)
		{
			if (m_backColor.A == 0)
				return;
			using (SolidBrush brush = new SolidBrush(m_backColor))
			{
				foreach (int[] face in s_faces)
				{
					if (Array.IndexOf(face, FarPoint) < 0)
						continue;
					g.FillPolygon(brush, facePoints(face));
				}
			}
		}

		/// <summary>
		/// Draws the three edges at the corner nearest to the eye, closing the box over the data.
		/// </summary>
		internal void DrawBox(Graphics g)
		{
			forePen.Color = m_foreColor;
			forePen.Width = 0;
			for (int i = 0; i < basecube.Length; i++)
			{
				// neighbours of the near corner differ from it in exactly one coordinate
				int diff = 0;
				if (basecube[i].x != basecube[ClosePoint].x) diff++;
				if (basecube[i].y != basecube[ClosePoint].y) diff++;
				if (basecube[i].z != basecube[ClosePoint].z) diff++;
				if (diff == 1)
					g.DrawLine(forePen, (float)basecubeT[ClosePoint].x, (float)basecubeT[ClosePoint].y,
						(float)basecubeT[i].x, (float)basecubeT[i].y);
			}
		}

		private PointF[] facePoints(int[] face)
		{
			PointF[] pts = new PointF[face.Length];
			for (int i = 0; i < face.Length; i++)
				pts[i] = new PointF((float)basecubeT[face[i]].x, (float)basecubeT[face[i]].y);
			return pts;
		}

		/// <summary>
		/// Whether a point of the view plane falls on the projected cube.
		/// </summary>
		internal bool IsOnFace(float x, float y)
		{
			foreach (int[] face in s_faces)
			{
				PointF[] p = facePoints(face);
				int sign = 0;
				bool inside = true;
				for (int i = 0; i < p.Length && inside; i++)
				{
					PointF a = p[i], b = p[(i + 1) % p.Length];
					double cross = (b.X - a.X) * (y - a.Y) - (b.Y - a.Y) * (x - a.X);
					int s = Math.Sign(cross);
					if (s == 0)
						continue;
					if (sign == 0)
						sign = s;
					else if (s != sign)
						inside = false;
				}
				if (inside)
					return true;
			}
			return false;
		}

		/// <summary>
		/// The size of a text in view units.
		/// </summary>
		internal SizeF MeasureString(Graphics g, string text, Font font)
		{
			SizeF px = measurePixels(g, text, font);
			return new SizeF((float)(px.Width / pixelScale), (float)(px.Height / pixelScale));
		}

		private static SizeF measurePixels(Graphics g, string text, Font font)
		{
			GraphicsState state = g.Save();
			g.ResetTransform();
			SizeF px = g.MeasureString(text ?? string.Empty, font);
			g.Restore(state);
			return px;
		}

		/// <summary>
		/// How much a matrix stretches the unit lengths of its x and y directions on the view plane.
		/// </summary>
		internal void calcScale(c1Chart3DMatrix mat, out double sclx, out double scly)
		{
			c1Chart3DVector o = new c1Chart3DVector(0, 0, 0);
			c1Chart3DVector ux = new c1Chart3DVector(1, 0, 0);
			c1Chart3DVector uy = new c1Chart3DVector(0, 1, 0);
			o.Multiply(mat);
			ux.Multiply(mat);
			uy.Multiply(mat);
			sclx = Math.Sqrt((ux.x - o.x) * (ux.x - o.x) + (ux.y - o.y) * (ux.y - o.y));
			scly = Math.Sqrt((uy.x - o.x) * (uy.x - o.x) + (uy.y - o.y) * (uy.y - o.y));
			if (sclx == 0) sclx = 1;
			if (scly == 0) scly = 1;
		}

		/// <summary>
		/// Draws a text on a plane of the cube. The text's box starts at x (view units) along the
		/// plane's x and at y lines along its y; mat maps the plane into view coordinates.
		/// </summary>
		internal void DrawString3D(Graphics g, string text, Font font, Color color, c1Chart3DMatrix mat, float x, float y)
		{
			SizeF px = measurePixels(g, text, font);
			float w = (float)(px.Width / pixelScale), h = (float)(px.Height / pixelScale);
			PointF[] box = projectBox(mat, x, y * h, w, h);
			drawText(g, text, font, color, px, box, Color.Empty);
		}

		/// <summary>
		/// As the other overload, with matPers (the plane with the perspective) giving the position.
		/// </summary>
		internal void DrawString3D(Graphics g, string text, Font font, Color color, c1Chart3DMatrix mat,
			c1Chart3DMatrix matPers, float x, float y)
		{
			DrawString3D(g, text, font, color, matPers ?? mat, x, y);
		}

		/// <summary>
		/// Draws a label's text with its style on the plane mat, placed by compass around the point
		/// (x, y) of the plane, and returns the corners of its box in view coordinates.
		/// </summary>
		internal PointF[] DrawString3DEx(Graphics g, string text, baseChartStyle style, c1Chart3DMatrix mat,
			float x, float y, LabelCompassEnum compass)
		{
			if (string.IsNullOrEmpty(text))
				return null;
			Font font = style != null && style.Font != null ? style.Font : m_axisFont;
			Color fore = style != null ? style.ForeColor : m_foreColor;
			Color back = style != null ? style.BackColor : Color.Empty;
			SizeF px = measurePixels(g, text, font);
			float w = (float)(px.Width / pixelScale), h = (float)(px.Height / pixelScale);
			float left = x - w / 2, top = y - h / 2;
			switch (compass)
			{
				case LabelCompassEnum.North: top = y - h; break;
				case LabelCompassEnum.South: top = y; break;
				case LabelCompassEnum.East: left = x; break;
				case LabelCompassEnum.West: left = x - w; break;
				case LabelCompassEnum.NorthEast: left = x; top = y - h; break;
				case LabelCompassEnum.NorthWest: left = x - w; top = y - h; break;
				case LabelCompassEnum.SouthEast: left = x; top = y; break;
				case LabelCompassEnum.SouthWest: left = x - w; top = y; break;
			}
			PointF[] box = projectBox(mat, left, top, w, h);
			PointF[] corners = new PointF[] { box[0], box[1], new PointF(box[1].X + box[2].X - box[0].X, box[1].Y + box[2].Y - box[0].Y), box[2] };
			drawText(g, text, font, fore, px, box, back);
			return corners;
		}

		/// <summary>
		/// The top left, top right and bottom left corners of a text box on the plane mat.
		/// </summary>
		private static PointF[] projectBox(c1Chart3DMatrix mat, float x, float y, float w, float h)
		{
			c1Chart3DVector a = new c1Chart3DVector(x, y, 0f);
			c1Chart3DVector b = new c1Chart3DVector(x + w, y, 0f);
			c1Chart3DVector c = new c1Chart3DVector(x, y + h, 0f);
			a.Multiply(mat);
			b.Multiply(mat);
			c.Multiply(mat);
			return new PointF[] { new PointF((float)a.x, (float)a.y), new PointF((float)b.x, (float)b.y), new PointF((float)c.x, (float)c.y) };
		}

		/// <summary>
		/// Draws the text into the parallelogram (top left, top right, bottom left, in view
		/// coordinates); a box that would show the text mirrored is turned over so it reads.
		/// </summary>
		private static void drawText(Graphics g, string text, Font font, Color color, SizeF px, PointF[] box, Color back)
		{
			if (px.Width <= 0 || px.Height <= 0)
				return;
			PointF[] p = (PointF[])box.Clone();
			// world to page through the current transform (libgdiplus has no Graphics.TransformPoints)
			using (Matrix world = g.Transform)
				world.TransformPoints(p);
			double cross = (p[1].X - p[0].X) * (p[2].Y - p[0].Y) - (p[1].Y - p[0].Y) * (p[2].X - p[0].X);
			if (cross < 0)
			{
				PointF top = p[2];
				PointF right = new PointF(p[1].X + p[2].X - p[0].X, p[1].Y + p[2].Y - p[0].Y);
				p = new PointF[] { top, right, p[0] };
			}
			GraphicsState state = g.Save();
			try
			{
				g.ResetTransform();
				using (Matrix m = new Matrix(new RectangleF(0, 0, px.Width, px.Height), p))
					g.Transform = m;
				if (!back.IsEmpty && back.A != 0)
					using (SolidBrush bb = new SolidBrush(back))
						g.FillRectangle(bb, 0, 0, px.Width, px.Height);
				using (SolidBrush brush = new SolidBrush(color))
					g.DrawString(text, font, brush, 0, 0);
			}
			finally
			{
				g.Restore(state);
			}
		}
		#endregion
	}
}
