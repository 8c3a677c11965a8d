/*
 * Declares internal contracts shared by gauge parts. IGaugeElementOwner gives access to the owning
 * gauge and container plus a Redraw call, and the brush, custom-shape and face-cover owner
 * contracts extend it. IFaceCoverOwner adds drawing, region and shape lookup by name, and relays
 * item click, mouse and state events. Hit-testable items hand out such an owner through GetOwner.
 * Separate contracts cover the host's font, colors and invalidation, items that render with or
 * without a shadow, and a property's name and type.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.Gauge
{
	internal interface ICustomShapeOwner : IGaugeElementOwner
	{
		bool IsCustomShape
		{
			get;
			set;
		}
		bool FlipShape
		{
			get;
		}
	}

	internal interface IFaceCoverOwner : IGaugeElementOwner
	{
		bool IsEnabled();
		void DrawFaceCover(Graphics g, ShapeCollection shapes);
		Region GetRegion(C1GaugeFilledShape shape, double scaleFactor);
		C1GaugeFilledShape GetShape(string shapeName);
		// events
		void RaiseItemClick(object item);
		void RaiseItemDoubleClick(object item);
		void RaiseItemMouseEnter(object item);
		void RaiseItemMouseLeave(object item);
		void RaiseItemMouseMove(object item, MouseEventArgs e);
		void RaiseItemMouseDown(object item, MouseEventArgs e);
		void RaiseItemMouseUp(object item, MouseEventArgs e);
		void RaiseItemStateChanged(object item);
	}

	internal interface IGaugeBrushOwner : IGaugeElementOwner
	{
		C1GaugeFilling Filling
		{
			get;
		}
		C1GaugeGradient Gradient
		{
			get;
		}
	}

	internal interface IGaugeElementOwner
	{
		C1GaugeBase Gauge
		{
			get;
		}
		GaugeContainer GaugeContainer
		{
			get;
		}
        // Drawing
		void Redraw(bool invalidateCache);
	}
	#region Hotspots
	internal interface IGaugeHitTestableItem
	{
		bool HitTestable
		{
			get;
			set;
		}
		bool IsHitTestable();
		IFaceCoverOwner GetOwner();
	}
    #endregion
    #region Host + Layout
    internal interface IGaugeHost
	{
		Font Font
		{
			get;
		}
		Color ForeColor
		{
			get;
		}
		Color BackColor
		{
			get;
		}
        void Invalidate();
    }
	#endregion

	internal interface  IRenderableItem
	{
		void Render(Graphics g, bool shadow);
		bool HasShadow();
	}

	internal interface IStyledPropertyInfo
	{
		Type PropertyType
		{
			get;
		}
		string Name
		{
			get;
		}
	}
}
