/*
 * Holds how a 3D contour is drawn: a fill color, transparent by default, and a line style that
 * starts black and solid. Edits made inside the line style are forwarded as a LineStyle change of
 * this object. A nested props table saves and loads both settings, and it writes the line style
 * only when it differs from black, solid, thickness 1. IsDefault uses the same two checks that the
 * serialization uses.
 */
using System.ComponentModel;
using System.Drawing;
using SB = System.Text.StringBuilder;
using SW = System.IO.StringWriter;
using ST = System.Text;
using C1.Win.Interop;
using C1.Chart;
using C1.Win.FlexChart;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;
using SmartAssembly.Attributes;
using System.Linq;

namespace C1.Win.FlexReport.Chart
{
	internal class Chart3DContourStyle : ChartObject
	{
		private static readonly Color c_DefFillColor = C1Colors.Transparent;
		private const string c_FillColor = "FillColor";
		private const string c_LineStyle = "LineStyle";
		private Color _fillColor = c_DefFillColor;
		private ChartLineStyle _lineStyle = null;

		public Chart3DContourStyle()
		{
			Init();
		}

		private void Init()
		{
			_lineStyle = new ChartLineStyle();
			_lineStyle.Color = C1Colors.Black;
			_lineStyle.Pattern = ChartLinePattern.Solid;
			// The LineStyle property has no setter and this instance is never replaced, so changes
			// inside it can only be seen through this forwarded notification.
			_lineStyle.PropertyChanged += (s, e) =>
			{
				OnPropertyChanged(c_LineStyle);
			};
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();

		private sealed class PropsTable : C1PropsTable<Chart3DContourStyle>
		{
			public PropsTable()
			{
				RegisterProp(c_FillColor, (w, o) =>
				{
					w.WriteColor(c_FillColor, o._fillColor, c_DefFillColor);
				},
				(r, o) =>
				{
					o._fillColor = r.ReadColor();
				});
				RegisterProp(c_LineStyle, (w, o) =>
				{
					if (o.ShouldSerializeLineStyle())
						w.WriteObject(c_LineStyle, o._lineStyle, false, false, true);
				},
				(r, o) =>
				{
					// Fills the existing line style in place, so the handler attached in Init
					// keeps working after load.
					r.ReadObject(o._lineStyle);
				});
			}
		}

		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public Color FillColor
		{
			get { return _fillColor; }
			set
			{
				if (C1Colors.AreColorsEqual(_fillColor, value))
					return;
				_fillColor = value;
				OnPropertyChanged(c_FillColor);
			}
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeFillColor()
		{
			return !C1Colors.AreColorsEqual(_fillColor, c_DefFillColor);
		}

		/// <summary>
		/// Restores the default straight into the field, without a FillColor change notification.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate]
		private void ResetFillColor()
		{
			_fillColor = c_DefFillColor;
		}

		[NotifyParentProperty(true), RefreshProperties(RefreshProperties.All)]
		public ChartLineStyle LineStyle { get { return _lineStyle; } }

		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeLineStyle()
		{
			// Thickness 1 is treated as the baseline here, together with the black color and solid
			// pattern that Init sets; any other value makes the line style count as non-default.
			return _lineStyle.Pattern != ChartLinePattern.Solid
				|| _lineStyle.Thickness != 1
				|| !C1Colors.AreColorsEqual(_lineStyle.Color, C1Colors.Black);
		}

		internal override bool IsDefault
		{
			get { return base.IsDefault && !ShouldSerializeFillColor() && !ShouldSerializeLineStyle() ; }
		}

		public override void AssignFrom(ChartObject source)
		{
			base.AssignFrom(source);
			Chart3DContourStyle src = source as Chart3DContourStyle;
			if (src == null)
				return;
			_fillColor = src._fillColor;
			// Contents are copied into this object's own line style, so the two styles never share
			// one instance.
			_lineStyle.AssignFrom(src._lineStyle);
		}

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
	}
}
