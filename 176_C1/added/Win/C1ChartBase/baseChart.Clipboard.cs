// baseChart.SaveImage(ImageFormat, Size): called by SaveImage(ImageFormat) and C1Chart.SaveImage and
// held by no file. Saves the image of the chart to the clipboard, where no stream or file is given.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace C1.Win.C1ChartBase
{
	public abstract partial class baseChart
	{
		internal void SaveImage(ImageFormat imgfmt, Size sz)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				SaveImage(ms, imgfmt, sz);
				ms.Position = 0;
				using (Image img = Image.FromStream(ms))
					Clipboard.SetImage(img);
			}
		}
	}
}
