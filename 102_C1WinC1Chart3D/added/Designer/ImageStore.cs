// Images of the 3D chart's designer toolbar (chart types and the Bar, Scatter and Surface sub-types), in no
// file: written from DesignerUI's calls. The toolbar button and context toolbar images are the chart
// designer's own (176's ImageStore); the 3D sets are loaded like its sets, from this assembly's
// "Images.<name>-<i>.png" resources (null when the assembly holds none, as 176's sets are).
using System.Drawing;
using System.Reflection;

namespace C1.Win.C1Chart3D.Designer
{
	internal class ImageStore
	{
		static Assembly _asm;
		static Image[] _chartTypes, _chartTypes32, _bar32, _bar64, _scatter32, _scatter64, _surface32, _surface64;

		private static Assembly Assembly
		{
			get
			{
				if (_asm == null)
					_asm = typeof(ImageStore).Assembly;
				return _asm;
			}
		}

		private static Image[] load(ref Image[] cache, string name, int count)
		{
			if (cache == null)
				cache = C1.Win.C1Chart.Designer.Utils.LoadImages(Assembly, name, count);
			return cache;
		}

		public static Image[] ToolbarButton
		{
			get { return C1.Win.C1Chart.Designer.ImageStore.ToolbarButton; }
		}

		public static Image[] CtxToolbar
		{
			get { return C1.Win.C1Chart.Designer.ImageStore.CtxToolbar; }
		}

		/// <summary>Bar, Scatter, Surface (64x64).</summary>
		public static Image[] ChartTypes
		{
			get { return load(ref _chartTypes, "Chart3DTypes", 3); }
		}

		/// <summary>Bar, Scatter, Surface (32x32).</summary>
		public static Image[] ChartTypes32x32
		{
			get { return load(ref _chartTypes32, "Chart3DTypes32", 3); }
		}

		public static Image[] Bar32x32 { get { return load(ref _bar32, "Bar3D32", 6); } }
		public static Image[] Bar64x64 { get { return load(ref _bar64, "Bar3D", 6); } }
		public static Image[] Scatter32x32 { get { return load(ref _scatter32, "Scatter3D32", 4); } }
		public static Image[] Scatter64x64 { get { return load(ref _scatter64, "Scatter3D", 4); } }
		public static Image[] Surface32x32 { get { return load(ref _surface32, "Surface3D32", 9); } }
		public static Image[] Surface64x64 { get { return load(ref _surface64, "Surface3D", 9); } }
	}
}
