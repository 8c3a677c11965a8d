using System;
using System.Drawing;
using System.Windows.Forms;

namespace GardeRel.Utils
{
	/// <summary>
	/// Stores the key and the index of an image.
	/// </summary>
	public class ImageInfo
	{
		/// <summary>
		/// Key that is used for image in internal <see cref="ImageList"/> without namespace for standard images.
		/// </summary>
		public string Key;

		/// <summary>
		/// Icon index from resource.
		/// </summary>
		public int Index;
	}
}
