/*
 * Holds a 3D view as rotations about three axes, a perspective distance, and viewport scale, shift
 * and per-axis scale values. A fixed table of predefined states is indexed in the same order as
 * View3DEnum. getView compares a state against each entry to name it, and falls back to Custom.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Represents the state of a 3D chart in terms of rotations,
	/// perspective distance and view scaling.
	/// </summary>
	public class Chart3DViewState
	{
		/// <summary>
		/// The array index is cast to View3DEnum, so the order of entries is part of the contract.
		/// Entry 0 uses the field defaults (45, 0, 135, 2.5). The others use the four-argument
		/// constructor, so their scale and shift values stay at their defaults.
		/// </summary>
		internal static Chart3DViewState[] PredefinedViews = 
		{ 
		  new Chart3DViewState(),
		  new Chart3DViewState(0,		0,	180,	10000	 ),
		  new Chart3DViewState(180,		0,	180,	10000	 ),
		  new Chart3DViewState(90,		0,	0,		10000	 ),
		  new Chart3DViewState(90,		0,	180,	10000	 ),
		  new Chart3DViewState(90,		0,	90,		10000	 ),
		  new Chart3DViewState(90,		0,	270,	10000	 ),
		  new Chart3DViewState(60,		0,	60,		  1.5 )
		};

		internal int m_rotX = 45;
		internal int m_rotY;
		internal int m_rotZ = 135;
		internal double m_perspective = 2.5;
		internal double m_scale = 1.0;
		internal double m_shiftX = 0;
		internal double m_shiftY = 0;
		internal double m_scaleX = 1.0;
		internal double m_scaleY = 1.0;
		/// <summary>
		/// Not compared by Equals, so it never affects which predefined view matches.
		/// </summary>
		internal RectangleF m_rview = RectangleF.Empty;

		internal Chart3DViewState()
		{
		}

		internal Chart3DViewState(
			int rotX, 
			int rotY, 
			int rotZ, 
			double perspective, 
			double viewScale,
			double viewHorShift,
			double viewVertShift,
			double scaleX, 
			double scaleY )
		{
			m_rotX = rotX;
			m_rotY = rotY;
			m_rotZ = rotZ;
			m_perspective = perspective;
			m_scale = viewScale;
			m_shiftX = viewHorShift;
			m_shiftY = viewVertShift;
			m_scaleX = scaleX;
			m_scaleY = scaleY;
		}

		internal Chart3DViewState(
			int rotX, 
			int rotY, 
			int rotZ, 
			double perspective )
		{
			m_rotX = rotX;
			m_rotY = rotY;
			m_rotZ = rotZ;
			m_perspective = perspective;
		}


		/// <summary>
		/// The rotation about the X-axis in degrees.
		/// </summary>
		internal int RotationX
		{
			get{ return m_rotX; }
			set{ m_rotX = value; }
		}

		/// <summary>
		/// The rotation about the Y-axis in degrees.
		/// </summary>
		internal int RotationY
		{
			get{ return m_rotY; }
			set{ m_rotY = value; }
		}

		/// <summary>
		/// The rotation about the Z-axis in degrees.
		/// </summary>
		internal int RotationZ
		{
			get{ return m_rotZ; }
			set{ m_rotZ = value; }
		}

		/// <summary>
		/// The perspective distance in inches.
		/// </summary>
		internal double Perspective
		{
			get{ return m_perspective; }
			set{ m_perspective = value; }
		}

		/// <summary>
		/// The scale with which the chart's viewport is scaled.
		/// </summary>
		internal double ViewportScale 
		{
			get { return m_scale; }

			set { m_scale = value;}
		}

		internal double ViewportHorizontalShift
		{
			get { return m_shiftX; }

			set { m_shiftX = value;}
		}

		internal double ViewportVerticalShift
		{
			get { return m_shiftY; }

			set { m_shiftY = value;}
		}
		

		internal double XScale
		{
			get{ return m_scaleX; }
			set { m_scaleX = value; }
		}

		internal double YScale
		{
			get{ return m_scaleY; }
			set { m_scaleY = value; }
		}


		/// <summary>
		/// All nine values must match exactly, doubles included, so a scale of 1.0000001 counts as
		/// different. A null argument throws.
		/// </summary>
		internal bool Equals( Chart3DViewState p )
		{
			return
				p.RotationX == RotationX &&
				p.RotationY == RotationY &&
				p.RotationZ == RotationZ &&
				p.Perspective == Perspective &&
				p.ViewportScale == ViewportScale &&
				p.ViewportHorizontalShift == ViewportHorizontalShift &&
				p.ViewportVerticalShift == ViewportVerticalShift &&
				p.XScale == XScale &&
				p.YScale == YScale;
		}

		/// <summary>
		/// Linear search that returns the first matching index. For example, (90, 0, 0, 10000) with
		/// default scales and shifts gives index 3, while the same rotations with ViewportScale 1.5
		/// give Custom.
		/// </summary>
		internal static View3DEnum getView(Chart3DViewState viewParams)
		{
			for(int i=0; i<PredefinedViews.Length; i++)
				if(viewParams.Equals(PredefinedViews[i]))
					return (View3DEnum)i;

			return View3DEnum.Custom;
		}
	}
}
