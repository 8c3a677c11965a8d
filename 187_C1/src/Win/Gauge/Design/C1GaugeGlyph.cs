/*
 * Draws a move handle next to the gauge on the designer adorner and reports a move cursor over it.
 * The static constructor loads the handle image and looks up a non-public designer behavior by
 * reflection. The glyph uses that behavior when it exists and falls back to C1GaugeBehavior when
 * it does not. Paint and GetHitTest share the same visibility conditions.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;


namespace C1.Win.Gauge.Design
{
	internal class C1GaugeGlyph : Glyph
	{
		private static Image _moverGlyph;
		private static ConstructorInfo _ci;

		private ServiceHolder _sh;

		static C1GaugeGlyph()
		{
			Assembly a = Assembly.GetExecutingAssembly();
			String[] resNames = a.GetManifestResourceNames();
			// loading custom images from resources
			for (int i = 0; i < resNames.Length; i++)
			{
				if (resNames[i].EndsWith("MoverGlyph.png"))
				{
					_moverGlyph = Image.FromStream(a.GetManifestResourceStream(resNames[i]));
					break;
				}
			}
			Assembly am = typeof(BehaviorService).Assembly;
			// Looked up by name because the type is not public; if it is absent, _ci stays null
			// and the fallback behavior is used.
			Type ct = am.GetType("System.Windows.Forms.Design.Behavior.ContainerSelectorBehavior");
			if (ct != null)
			{
				_ci = ct.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(Control), typeof(IServiceProvider) }, null);
			}
		}

		public C1GaugeGlyph(ServiceHolder sh)
			: base(_ci != null ? (Behavior)_ci.Invoke(new object[] { sh.C1Gauge, sh.DesignerHost }) : new C1GaugeBehavior(sh))
		{
			_sh = sh;
		}

		public override void Paint(PaintEventArgs pe)
		{
			// With the reflected behavior the handle may show while the gauge is selected; without
			// it the handle shows only while the gauge itself is unselected.
			if (_ci != null || !_sh.ControlSelected)
			{
				if (_sh.ControlSelected || _sh.Selection.Count > 0)
					pe.Graphics.DrawImage(_moverGlyph, GetHotRect(), 0, 0, _moverGlyph.Width, _moverGlyph.Height, GraphicsUnit.Pixel);
			}
		}

		public override Cursor GetHitTest(Point p)
		{
			Cursor ret = null;
			if (_ci != null || !_sh.ControlSelected)
			{
				if (_sh.ControlSelected || _sh.Selection.Count > 0)
				{
					if (GetHotRect().Contains(p))
					{
						// The cursor is returned only when the point also belongs to the gauge, so
						// other hit-testing keeps the point otherwise.
						if (_sh.BelongsToGauge(p))
							ret = Cursors.SizeAll;
					}
				}
			}
			return ret;
		}

		private Rectangle GetHotRect()
		{
			Point location = _sh.ControlToAdornerOffset;
			// A 15x15 square right of and above the adorner offset, e.g. offset (100, 50) gives
			// (107, 43, 15, 15).
			return new Rectangle(location.X + 7, location.Y - 7, 15, 15);
		}
	}
}
