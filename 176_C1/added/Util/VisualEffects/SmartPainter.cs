// SmartPainter: the public face of a SmartPainterEngine (base of the chart's VisualEffects) and the
// editor control SmartPainterEditorCtrl; used by VisualEffects, SmartPainterForm and Preset, held by
// no file. Written from those callers. Each named style keeps its parameters as an engine preset in
// the engine's SaveToArray layout; a style without a preset reads the engine's own settings.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Util.VisualEffects
{
	internal delegate void FilterPropertiesEventHandler(object sender, FilterPropertiesEventArgs e);
	internal delegate void SampleInfoEventHandler(object sender, SampleInfoEventArgs e);

	public class SmartPainter
	{
		// Parameter names in SmartPainterEngine.SaveToArray order.
		static readonly string[] s_names = { "Angle", "Scale", "Size", "Focus", "Shift", "Intensity", "Shape", "Gradient", "Width",
			"Enabled", "GroupElements", "Scalable", "ScaleEffect", "Brightness", "Saturation", "HueShift", "Soft", "Offset", "Transparency", "Rounding" };

		internal SmartPainterEngine _sp;

		internal SmartPainter(SmartPainterEngine spe)
		{
			_sp = spe;
		}

		internal event FilterPropertiesEventHandler FilterProperties;

		/// <summary>The preset being edited; null when the engine's own settings are edited.</summary>
		internal string PresetName { get; set; }

		/// <summary>True when the edited preset paints text.</summary>
		internal bool IsText { get; set; }

		internal static int NameToIndex(string name)
		{
			return Array.IndexOf(s_names, name);
		}

		internal float GetProperty(string styleName, string propName)
		{
			return GetParams(styleName)[NameToIndex(propName)];
		}

		internal void SetProperty(string styleName, string propName, float value)
		{
			float[] ps = (float[])GetParams(styleName).Clone();
			ps[NameToIndex(propName)] = value;
			_sp.SetPreset(styleName, ps);
			_sp.NotifyChanges();
		}

		private float[] GetParams(string styleName)
		{
			Preset p = _sp.GetPreset(styleName);
			return p != null && p.Params != null && p.Params.Length == s_names.Length ? p.Params : _sp.SaveToArray();
		}

		internal string[] OnFilterProperties()
		{
			FilterPropertiesEventArgs e = new FilterPropertiesEventArgs();
			if (FilterProperties != null)
				FilterProperties(this, e);
			return e.Unused;
		}

		internal string SaveToString()
		{
			return _sp.SaveToString();
		}

		internal void LoadFromString(string s)
		{
			_sp.LoadFromString(s);
		}
	}

	/// <summary>
	/// The visual-effects editor shown by SmartPainterForm: a property grid over the engine.
	/// </summary>
	internal class SmartPainterEditorCtrl : UserControl
	{
		PropertyGrid _grid = new PropertyGrid();
		SmartPainter _painter;

		public SmartPainterEditorCtrl()
		{
			_grid.Dock = DockStyle.Fill;
			Controls.Add(_grid);
			Size = new Size(360, 420);
		}

		internal event SampleInfoEventHandler SampleInfo;
		internal event EventHandler ElementInfo;

		internal Color[] SampleColors { get; set; }

		internal SmartPainterEngine SmartPainterEngine
		{
			get { return _painter == null ? null : _painter._sp; }
			set
			{
				_painter = value == null ? null : new SmartPainter(value);
				Reread();
			}
		}

		internal SmartPainter SmartPainter { get { return _painter; } }

		internal void Reread()
		{
			_grid.SelectedObject = SmartPainterEngine;
		}
	}
}
