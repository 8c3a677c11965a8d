/*
 * Maps a preview control to the theme area it stands for: a handler returns a PreviewArea holding
 * screen bounds, a theme item path and a tooltip. The concrete handler ignores the point and
 * reports the whole control under a fixed path, with the tooltip formatted from the control's type
 * name. Non-control input gives PreviewArea.Empty. PreviewArea compares by value, so areas can be
 * matched and used as hash keys.
 */
#region Using directives

using C1.Util.Win;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Themes;
using GardeRel.Models;
using GardeRel.Classes;
using GardeRel.ComponentModel;

#endregion

namespace GardeRel.Controls.PreviewControls
{
	public abstract class PreviewControlHandlerBase
	{
		public abstract PreviewArea GetPreviewArea(object control, int x, int y);
	}

	public class PreviewControlHandler : PreviewControlHandlerBase
	{
		string _path;
		public PreviewControlHandler(string path)
		{
			_path = path;
		}
		public override PreviewArea GetPreviewArea(object control, int x, int y)
		{
			var c = control as Control;
			if (c == null)
				return PreviewArea.Empty;
			return new PreviewArea(c, _path, c.GetType().Name);
		}
	}

	public class PreviewArea
	{
		Rectangle _bounds;
		string _path;
		string _tooltip;

		/// <summary>
		/// Shared instance with zero bounds and null path and tooltip; GetHashCode treats the null
		/// strings as 0.
		/// </summary>
		public static readonly PreviewArea Empty = new PreviewArea();

		private PreviewArea()
		{
		}

		/// <summary>
		/// GetWindowRect yields screen coordinates, and reading Handle creates the window handle if
		/// it does not exist yet.
		/// </summary>
		public PreviewArea(Control control, string path, string tooltip)
		{
			Win32.RECT rect = new Win32.RECT();
			Win32.GetWindowRect(control.Handle, ref rect);
			_bounds = rect.ToRectangle();
			_path = path;
			_tooltip = string.Format(Strings.PreviewArea.TooltipFmt, tooltip);
		}

		public PreviewArea(Rectangle bounds, string path, string tooltip)
		{
			_bounds = bounds;
			_path = path;
			_tooltip = string.Format(Strings.PreviewArea.TooltipFmt, tooltip);
		}

		public override bool Equals(object obj)
		{
            PreviewArea pa = obj as PreviewArea;
            if (pa == null)
                return false;
            return _bounds == pa._bounds && _tooltip == pa._tooltip && _path == pa._path;
        }
		public override int GetHashCode()
		{
            return _bounds.GetHashCode()
                ^ (_path == null ? 0 : _path.GetHashCode())
                ^ (_tooltip == null ? 0 : _tooltip.GetHashCode());
        }
		public Rectangle Bounds { get { return _bounds; } }
		public string Path { get { return _path; } }
		public string Tooltip { get { return _tooltip; } }
	}
}
