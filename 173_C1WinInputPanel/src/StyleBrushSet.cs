/*
 * Keeps one slot per StyleBrush value, and each slot holds a plain color, a theme brush or a
 * cached GDI+ brush. Setting a slot through a setter empties the other kinds in that slot,
 * disposes any cached brush and notifies the owning InputStyle. The public and internal setters
 * skip index 0, and Clear starts at 1. BrushProvider resolves a brush lazily: first the cached
 * brush, then a SolidBrush made from the color and cached, then the theme brush.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Framework;
using C1.Win.Themes.Shared;

namespace C1.Win.InputPanel
{
	/// <summary>
	/// Defines indexed access collection to style brushes (<see cref="InputStyle.Brushes"/>).
	/// </summary>
	public class StyleBrushSet
	{
		private static string[] _brushNames;
		private static int _count;
		static StyleBrushSet()
		{
			// Every per-instance array is sized to this name count and indexed by the enum value
			// cast to int.
			_brushNames = Enum.GetNames(typeof(StyleBrush));
			_count = _brushNames.Length;
		}
		private static bool TryParseBrushName(string brushName, out int styleBrushIndex)
		{
			if (!string.IsNullOrEmpty(brushName))
			{
				// The search starts at 1, so the first enum name never matches; any miss yields
				// index 0 and false.
				for (int i = 1; i < _count; i++)
				{
					if (brushName.Equals(_brushNames[i], StringComparison.OrdinalIgnoreCase))
					{
						styleBrushIndex = i;
						return true;
					}
				}
			}
			styleBrushIndex = 0;
			return false;
		}

		// -------------------------------------------------------------------
		// instance

		private InputStyle _inputStyle;
		private Color[] _colors;
		private ThemeBrushBase[] _themeBrushes;
		private Brush[] _brushes;

		internal StyleBrushSet(InputStyle inputStyle)
		{
			_inputStyle = inputStyle;
			_colors = new Color[_count];
			_themeBrushes = new ThemeBrushBase[_count];
			_brushes = new Brush[_count];
		}

		internal IBrushProvider GetBrushProvider(StyleBrush styleBrush)
		{
			return new BrushProvider(this, styleBrush);
		}

		internal IBrushProvider GetBrushProvider(StyleBrush styleBrush, Rectangle fixedBrushRect)
		{
			return new BrushProvider(this, styleBrush, fixedBrushRect);
		}

		class BrushProvider : IBrushProvider
		{
			private StyleBrushSet _brushSet;
			private Rectangle _fixedBrushRect;
			private int _brushIndex;

			internal BrushProvider(StyleBrushSet brushSet, StyleBrush styleBrush)
			{
				_brushSet = brushSet;
				_brushIndex = (int)styleBrush;
			}

			internal BrushProvider(StyleBrushSet brushSet, StyleBrush styleBrush, Rectangle fixedBrushRect)
			{
				_brushSet = brushSet;
				_brushIndex = (int)styleBrush;
				_fixedBrushRect = fixedBrushRect;
			}

			/// <summary>
			/// The caller should dispose only rect-dependent theme brushes, because those are built
			/// fresh on every call; all other brushes stay owned by the set.
			/// </summary>
			public bool DisposeBrushAfterUse
			{
				get
				{
					ThemeBrushBase themeBrush = _brushSet.GetThemeBrush(_brushIndex);
					return themeBrush != null && themeBrush.DependOnRect();
				}
			}

			public Brush GetBrush(Rectangle brushRect)
			{
				// A cached brush wins even over a later rect, so color and rect-independent theme
				// brushes are built once per slot.
				Brush brush = _brushSet.GetCachedBrush(_brushIndex);
				if (brush != null)
				{
					return brush;
				}
				Color color = _brushSet.GetColor(_brushIndex);
				if (!color.IsEmpty)
				{
					brush = new SolidBrush(color);
					_brushSet.SetCachedBrush(_brushIndex, brush);
					return brush;
				}
				ThemeBrushBase themeBrush = _brushSet.GetThemeBrush(_brushIndex);
				if (themeBrush != null)
				{
					// A brush that ignores its rect is built once with Rectangle.Empty and reused
					// for every later rect.
					if (!themeBrush.DependOnRect())
					{
						// does not depend in rect, cache it
						brush = themeBrush.GetBrush(Rectangle.Empty);
						Debug.Assert(brush != null, "ThemeBrushBase should return not null brush");
						_brushSet.SetCachedBrush(_brushIndex, brush);
						return brush;
					}
					else
					{
						// A fixed rect with positive width overrides the caller's rect; for
						// example, fixed (10,10,20,5) becomes (9,9,22,7) after inflating.
						if (_fixedBrushRect.Width > 0)
						{
							// always use fixed rect in this case
							brushRect = _fixedBrushRect;
						}
						// for non-cached brush slightly inflate the brushRect.
						brushRect.Inflate(1, 1);
						return themeBrush.GetBrush(brushRect);
					}
				}
				return null;
			}

			public Color GetBrushColor()
			{
				Color color = _brushSet.GetColor(_brushIndex);
				if (!color.IsEmpty)
				{
					return color;
				}
				// Only solid theme brushes have one color; other theme brushes give Color.Empty.
				ThemeSolidBrush solidThemeBrush = _brushSet.GetThemeBrush(_brushIndex) as ThemeSolidBrush;
				if (solidThemeBrush != null)
				{
					return solidThemeBrush.Color;
				}
				return Color.Empty;
			}
		}

		/// <summary>
		/// Sets color for one given style brush index.
		/// </summary>
		/// <param name="styleBrush">A well-known value of brush whose color is to be altered.</param>
		/// <param name="color">The new <see cref="Color"/> of the corresponding brush.</param>
		public void SetColor(StyleBrush styleBrush, Color color)
		{
			int index = (int)styleBrush;
			// A change happens only when the color differs and the index is not 0. It drops the
			// theme brush and disposes the cached brush so the next GetBrush rebuilds it.
			if (_colors[index] != color && index > 0)
			{
				_colors[index] = color;
				_themeBrushes[index] = null;
				Brush brush = _brushes[index];
				if (brush != null)
				{
					_brushes[index] = null;
					brush.Dispose();
				}

				_inputStyle.NotifyStyleChanged();
			}
		}

		/// <summary>
		/// Sets one given style brush given by the index.
		/// </summary>
		/// <param name="styleBrush">A well-known value of brush to be altered.</param>
		/// <param name="brush">The new <see cref="Brush"/> instance of the corresponding style brush.</param>
		public void SetBrush(StyleBrush styleBrush, Brush brush)
		{
			int index = (int)styleBrush;
			Brush currentBrush = _brushes[index];
			if (currentBrush != brush && index > 0)
			{
				// The given brush becomes the cached brush and is disposed when it is later
				// replaced or cleared. Its color is kept only for a SolidBrush so GetBrushColor
				// can report it.
				if (brush is SolidBrush) 
					_colors[index] = ((SolidBrush)brush).Color;
				else
					_colors[index] = Color.Empty;
				_themeBrushes[index] = null;
				_brushes[index] = brush;
				if (currentBrush != null)
				{
					currentBrush.Dispose();
				}
				_inputStyle.NotifyStyleChanged();
			}
		}

		internal void SetThemeBrush(StyleBrush styleBrush, ThemeBrushBase themeBrush)
		{
			int index = (int)styleBrush;
			// Equality is decided by ThemeBrushBase.IsBrushesEqual, so an equal theme brush leaves
			// the cache and color untouched.
			if (!ThemeBrushBase.IsBrushesEqual(_themeBrushes[index], themeBrush))
			{
				// clear all other cache info
				_colors[index] = Color.Empty;
				Brush cachedBrush = _brushes[index];
				if (cachedBrush != null)
				{
					_brushes[index] = null;
					cachedBrush.Dispose();
				}

				_themeBrushes[index] = themeBrush;
				_inputStyle.NotifyStyleChanged();
			}
		}

		internal Color GetColor(int index)
		{
			return _colors[index];
		}

		internal ThemeBrushBase GetThemeBrush(int index)
		{
			return _themeBrushes[index];
		}

		internal Brush GetCachedBrush(int index)
		{
			return _brushes[index];
		}

		internal void SetCachedBrush(int index, Brush brush)
		{
			// The old value is not disposed here; GetBrush calls this only after finding the slot
			// empty.
			_brushes[index] = brush;
		}

		internal void Clear()
		{
			// Clear resets slots without raising NotifyStyleChanged.
			for (int i = 1; i < _count; i++)
			{
				_colors[i] = Color.Empty;
				_themeBrushes[i] = null;
				Brush brush = _brushes[i];
				if (brush != null)
				{
					_brushes[i] = null;
					brush.Dispose();
				}
			}
		}
	}
}
