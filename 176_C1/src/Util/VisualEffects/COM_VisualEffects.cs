/*
 * Defines drawable shape records (rectangles, pies, doughnuts and paths) that carry a color, a
 * clip rectangle and an optional clip region, plus a typed list that frees their GDI+ objects.
 * Each record's constructor sets Type, so code that draws them can switch on that enum. Preset
 * holds a parameter array whose "Enabled" slot is kept in step with the Enabled flag. A lazily
 * built static table of presets can be searched by exact value match.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Collections;

namespace C1.Util.VisualEffects
{
	// main nuts and bolts
	internal enum SpObjectType { Special, Rect, Path, PathSolid, Pie, Doughnut };

	// plain object to hold various data. Could easily be a struct but uncomfortable to use
	// like that.
	internal abstract class SpObject
	{
		/// <summary>
		/// Each constructor assigns this value, so the enum can differ from the runtime class.
		/// SpDoughnut derives from SpPie but reports Doughnut, and SpPathSolid derives from SpPath
		/// but reports PathSolid.
		/// </summary>
		public SpObjectType Type;
		public Region ClipRegion;

		/// <summary>
		/// The field is cleared before the region is disposed, so a second call finds null and does
		/// nothing.
		/// </summary>
		public void Dispose()
		{
			if (ClipRegion != null)
			{
				Region r = ClipRegion;
				ClipRegion = null;
				r.Dispose();
			}
		}
		public Color Color = Color.Empty;
		public RectangleF ClipRect = RectangleF.Empty;
	}

	// rectangular object without border to draw
	internal class SpRect : SpObject
	{
		public RectangleF Rect = RectangleF.Empty;

		public SpRect(Color clr, RectangleF r)
		{
			Type = SpObjectType.Rect;
			Color = clr;
			Rect = r;
		}
	}

	// pie object to draw. Angle & Sweep are in degrees; 0 is at the right
	internal class SpPie : SpObject
	{
		public RectangleF Rect = RectangleF.Empty;
		public float Angle;
		public float Sweep;
		/// <summary>
		/// This constructor leaves Type at its default, the first enum member, Special, rather than
		/// Pie.
		/// </summary>
		public SpPie() { }

		public SpPie(Color clr, RectangleF r, float angle, float sweep)
		{
			Type = SpObjectType.Pie;
			Color = clr;
			Rect = r;
			Angle = angle;
			Sweep = sweep;
		}
	}

	internal class SpDoughnut : SpPie
	{
		/// <summary>
		/// Holds the inner bounds of the doughnut, while the inherited Rect holds the outer bounds.
		/// </summary>
		public RectangleF RectI = RectangleF.Empty;

		public SpDoughnut(Color clr, RectangleF r, RectangleF ri,
						float angle, float sweep)
		{
			Type = SpObjectType.Doughnut;
			Color = clr;
			Rect = r;
			RectI = ri;
			Angle = angle;
			Sweep = sweep;
		}
	}

	// arbitrary path object
	internal class SpPath : SpObject
	{
		// don't shorten too much. It's needed in the reflection.
		public GraphicsPath Path;
		// show as solid shape or as an outline shape
		public bool CreateOutline = false;

		public SpPath(Color clr)
		{
			Type = SpObjectType.Path;
			Color = clr;
		}

		public SpPath(Color clr, GraphicsPath path)
		{
			Type = SpObjectType.Path;
			Color = clr;
			Path = path;
		}

		/// <summary>
		/// This hides SpObject.Dispose rather than overriding it, so a call made through an
		/// SpObject reference frees only ClipRegion. Called on an SpPath, it frees the path first
		/// and then the clip region.
		/// </summary>
		new public void Dispose()
		{
			if (Path != null)
			{
				GraphicsPath p = Path;
				Path = null;
				p.Dispose();
			}
			base.Dispose();
		}

	}

	// path that is meant to be always drawn solid
	internal class SpPathSolid : SpPath
	{
		public SpPathSolid(Color clr) : base(clr)
		{
			Type = SpObjectType.PathSolid;
		}

		public SpPathSolid(Color clr, GraphicsPath path) : base(clr, path)
		{
			Type = SpObjectType.PathSolid;
		}
	}


	internal class SpObjectCollection : CollectionBase, IDisposable
	{
		public SpObject this[int i]
		{
			get
			{
				return (SpObject)List[i];
			}
			set
			{
				List[i] = value;
			}
		}

		public int Add(SpObject obj)
		{
			return List.Add(obj);
		}

		/// <summary>
		/// Only entries that are SpPath, including SpPathSolid, are disposed here; rectangles and
		/// pies are skipped. The entries stay in the list after this call.
		/// </summary>
		new public void Dispose()
		{
			for (int i = 0; i < Count; ++i)
			{
				SpPath pobj = this[i] as SpPath;

				if (pobj != null)
				{
					pobj.Dispose();
				}
			}
		}
	}

	//---------------------------------------------------------------------------
	// "helper" classes

	internal class Preset
	{
		float[] _params;
		bool _enabled;
		string _info = "";
		string _desc = "";

		public Preset(string info, float[] ps)
		{
			_info = info;
			Params = ps;
		}

		public string Info
		{
			get { return _info; }
			set { _info = value; }
		}

		public string Description
		{
			get { return _desc; }
			set { _desc = value; }
		}

		/// <summary>
		/// The getter writes the current Enabled flag into the "Enabled" slot (1 or 0) and returns
		/// the stored array itself, not a copy. The setter does the reverse, treating any value
		/// above zero as enabled. Both sides skip the sync when the array is null or too short to
		/// hold that slot.
		/// </summary>
		public float[] Params
		{
			get
			{
				int ienable = SmartPainter.NameToIndex("Enabled");
				if (_params != null && ienable < _params.Length)
				{
					_params[ienable] = Enabled ? 1f : 0f;
				}
				return _params;
			}
			set
			{
				_params = value;
				int ienable = SmartPainter.NameToIndex("Enabled");
				if (_params != null && ienable < _params.Length)
				{
					Enabled = (_params[ienable] > 0f); // for internal handling
				}
			}
		}

		// for internal handling and serialization
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}
		public bool UseDefaults { get; set; }


		static Preset[] _presets;

		/// <summary>
		/// The table is built on first access and then shared by every caller. Each entry holds
		/// nine values.
		/// </summary>
		public static Preset[] Presets
		{
			get
			{
				if (_presets == null)
				{
					_presets = new Preset[]
			{
				new Preset("default", new float[]{45, 1, 0.6f, 0.1f, 0.5f, 0.9f, 0, 0, 0.15f}),
				new Preset("default", new float[]{0, 1, 0.6f, 0.2f,	0.5f, 0.9f, 0, 1, 0.15f}),
				new Preset("default", new float[]{45, 0.33f, 0.6f, 0.3f, 0.5f, 0.9f, 0, 2, 0.15f}),
				new Preset("default", new float[]{90, 1, 0.6f, 0.2f, 0.5f, 0.9f, 0, 0, 0.15f}),
				new Preset("default", new float[]{90, 1, 0.6f, 0.9f, 0.5f, 0.9f, 0, 1, 0.15f}),
				new Preset("default", new float[]{0, 1, 0.6f, 0.2f, 0.5f, 0.8f, 0, 1, 0f}),
				new Preset("default", new float[]{90, 0.2f, 0.6f, 0.5f, 0.5f, 0.9f, 0, 1, 0.15f}),
				new Preset("default", new float[]{80, 1, 0.6f, 0.3f, 0.5f, 0.9f, 0, 2, 0.15f}),
				new Preset("default", new float[]{45, 1, 0.6f, 0.9f, 0.5f, 0.9f, 2, 1, 0.15f}),
				new Preset("default", new float[]{45, 1, 0.6f, 0.9f, 0.2f, 0.9f, 1, 0, 0.15f}),
				new Preset("default", new float[]{45, 1, 0, 0.9f, 0.05f, 0.9f, 1, 0, 0.15f}),
				new Preset("default", new float[]{180, 0.3f, 0.6f, 0.49f, 0.5f, 0.3f, 0, 1, 0.10f}),
				new Preset("default", new float[]{45, 1, 0, 0.28f, 0.16f, 0.55f, 1, 2, 0.15f}),
				new Preset("default", new float[]{45, 1, 0.6f, 0.1f, 0.5f, 0.9f, 1, 2, 0.15f}),
				new Preset("default", new float[]{45, 1, 0, 0.67f, 0.59f, 0.9f, 1, 2, 0.15f}),
				new Preset("default", new float[]{45, 1, 1, 0.67f, 1, 0.7f, 1, 1, 0.15f}),
				new Preset("default", new float[]{0, 1, 0.6f, 0.9f, 0.5f, 0.9f, 2, 1, 0.15f}),
				new Preset("default", new float[]{88.13232f, 0.5f, 0.6f, 0.5f, 0.5f, 0.66f, 0, 1, 0.15f}),
				new Preset("default", new float[]{45, 0.74f, 0.6f, 0.5f, 0.5f, 0.5f, 0, 2, 0.15f}),
				new Preset("default", new float[]{45, 1, 0.33f, 0.44f, 1, 0.71f, 1, 1, 0.15f}),
			};
				}
				return _presets;
			}
		}

		// find the proper preset index, given a complete parameter array. 
		// used for putting the proper name in the preset list box.
		public static int FindPresetIndex(float[] valuesToMatch)
		{
			Preset[] thePresets = Presets;
			// Matching runs only when the input is at least as long as the first preset's array.
			// Values are compared with exact float equality, and any extra trailing input values
			// are ignored. Presets are scanned in order, so the first match wins and -1 means none
			// matched. For example, {0, 1, 0.6, 0.2, 0.5, 0.9, 0, 1, 0.15} returns 1. The
			// comparison reads _params directly, so the Enabled sync done by the Params getter
			// does not take part.
			if (valuesToMatch.Length >= thePresets[0]._params.Length)
			{
				for (int ii = 0; ii < thePresets.Length; ii++)
				{
					float[] presetParams = thePresets[ii]._params;

					bool isItThisPreset = true;
					for (int jj = 0; jj < presetParams.Length && isItThisPreset; jj++)
					{
						isItThisPreset = (presetParams[jj] == valuesToMatch[jj]);
					}

					if (isItThisPreset) { return ii; }
				}
			}

			return -1;
		}

	}
}
