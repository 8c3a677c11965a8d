/*
 * Caches the designer's images in static arrays, loading each set from the assembly's embedded
 * resources the first time its property is read. Most sets come from Utils.LoadImages with a
 * resource name prefix and a fixed image count. For example, Stock reads Stock-0.png through
 * Stock-2.png. If LoadImages returns null, the field stays null and the next read tries to load
 * again. CtxToolbar instead cuts one strip image into tiles through an ImageList.
 */
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	internal class ImageStore
	{
		/// <summary>
		/// Cached executing assembly; every image set is read from its manifest resources.
		/// </summary>
		static Assembly _asm = null;

		private static Assembly	Assembly
		{
			get	
			{
				if ( _asm == null ) 
					_asm = Assembly.GetExecutingAssembly();
				return _asm; 
			}
		}

		//---------------------------------------------------------------------------
		#region ** props tree

		static Image[] _imgs_PropertiesTreeView = null;

		/// <summary>
		/// Fifteen tree images, Tree-0.png through Tree-14.png.
		/// </summary>
		public static Image[] PropertiesTreeView
		{
			get
			{
				if (_imgs_PropertiesTreeView == null)
				{
					_imgs_PropertiesTreeView = Utils.LoadImages(Assembly, "Tree", 15);
				}
				return _imgs_PropertiesTreeView;
			}
		}
		#endregion

		//---------------------------------------------------------------------------
		#region ** chart types

		static Image[] _imgs_ChartTypes32x32 = null;
		/// <summary>
		/// Fourteen chart type icons under the ChartTypes prefix.
		/// </summary>
		public static Image[] ChartTypes32x32
		{
			get
			{
				if (_imgs_ChartTypes32x32 == null)
				{
					_imgs_ChartTypes32x32 = Utils.LoadImages(Assembly, "ChartTypes", 14);
				}
				return _imgs_ChartTypes32x32;
			}
		}

		static Image[] _imgs_Line64x64 = null;
		/// <summary>
		/// Each subtype gallery below passes its own count. That count must match the number of
		/// embedded resources, because one missing resource makes LoadImages return null for the
		/// whole set.
		/// </summary>
		public static Image[] Line64x64
		{
			get
			{
				if (_imgs_Line64x64 == null)
				{
					_imgs_Line64x64 = Utils.LoadImages(Assembly, "Line", 6);
				}
				return _imgs_Line64x64;
			}
		}

		static Image[] _imgs_XY64x64 = null;
		public static Image[] XY64x64
		{
			get
			{
				if (_imgs_XY64x64 == null)
				{
					_imgs_XY64x64 = Utils.LoadImages(Assembly, "XY", 7);
				}
				return _imgs_XY64x64;
			}
		}

		static Image[] _imgs_Bar64x64 = null;
		public static Image[] Bar64x64
		{
			get
			{
				if (_imgs_Bar64x64 == null)
				{
					_imgs_Bar64x64 = Utils.LoadImages(Assembly, "Bar", 6);
				}
				return _imgs_Bar64x64;
			}
		}

		static Image[] _imgs_Area64x64 = null;
		public static Image[] Area64x64
		{
			get
			{
				if (_imgs_Area64x64 == null)
				{
					_imgs_Area64x64 = Utils.LoadImages(Assembly, "Area", 6);
				}
				return _imgs_Area64x64;
			}
		}

		static Image[] _imgs_Stock64x64 = null;
		/// <summary>
		/// Three images, Stock-0.png to Stock-2.png.
		/// </summary>
		public static Image[] Stock64x64
		{
			get
			{
				if (_imgs_Stock64x64 == null)
				{
					_imgs_Stock64x64 = Utils.LoadImages(Assembly, "Stock", 3);
				}
				return _imgs_Stock64x64;
			}
		}

		static Image[] _imgs_Pie64x64 = null;
		public static Image[] Pie64x64
		{
			get
			{
				if (_imgs_Pie64x64 == null)
				{
					_imgs_Pie64x64 = Utils.LoadImages(Assembly, "Pie", 6);
				}
				return _imgs_Pie64x64;
			}
		}

		static Image[] _imgs_Polar64x64 = null;
		public static Image[] Polar64x64
		{
			get
			{
				if (_imgs_Polar64x64 == null)
				{
					_imgs_Polar64x64 = Utils.LoadImages(Assembly, "Polar", 6);
				}
				return _imgs_Polar64x64;
			}
		}

		static Image[] _imgs_Gantt64x64 = null;
		/// <summary>
		/// Only two images, Gantt-0.png and Gantt-1.png.
		/// </summary>
		public static Image[] Gantt64x64
		{
			get
			{
				if (_imgs_Gantt64x64 == null)
				{
					_imgs_Gantt64x64 = Utils.LoadImages(Assembly, "Gantt", 2);
				}
				return _imgs_Gantt64x64;
			}
		}

		static Image[] _imgs_Step64x64 = null;
		/// <summary>
		/// Three images under the Step prefix.
		/// </summary>
		public static Image[] Step64x64
		{
			get
			{
				if (_imgs_Step64x64 == null)
				{
					_imgs_Step64x64 = Utils.LoadImages(Assembly, "Step", 3);
				}
				return _imgs_Step64x64;
			}
		}

		static Image[] _imgs_Col64x64 = null;
		public static Image[] Col64x64
		{
			get
			{
				if (_imgs_Col64x64 == null)
				{
					_imgs_Col64x64 = Utils.LoadImages(Assembly, "Col", 6);
				}
				return _imgs_Col64x64;
			}
		}

		static Image[] _imgs_Doughnut64x64 = null;
		/// <summary>
		/// Five images, one fewer than most galleries.
		/// </summary>
		public static Image[] Doughnut64x64
		{
			get
			{
				if (_imgs_Doughnut64x64 == null)
				{
					_imgs_Doughnut64x64 = Utils.LoadImages(Assembly, "Doughnut", 5);
				}
				return _imgs_Doughnut64x64;
			}
		}

		static Image[] _imgs_Cyl64x64 = null;
		public static Image[] Cyl64x64
		{
			get
			{
				if (_imgs_Cyl64x64 == null)
				{
					_imgs_Cyl64x64 = Utils.LoadImages(Assembly, "Cyl", 6);
				}
				return _imgs_Cyl64x64;
			}
		}

		static Image[] _imgs_Con64x64 = null;
		public static Image[] Con64x64
		{
			get
			{
				if (_imgs_Con64x64 == null)
				{
					_imgs_Con64x64 = Utils.LoadImages(Assembly, "Con", 6);
				}
				return _imgs_Con64x64;
			}
		}

		static Image[] _imgs_Pyr64x64 = null;
		public static Image[] Pyr64x64
		{
			get
			{
				if (_imgs_Pyr64x64 == null)
				{
					_imgs_Pyr64x64 = Utils.LoadImages(Assembly, "Pyr", 6);
				}
				return _imgs_Pyr64x64;
			}
		}
		#endregion
		
		//---------------------------------------------------------------------------
		#region ** images (16x16)

		static Image[] _imgs_ctxToolbar = null;
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
		public static Image[] CtxToolbar
		{
			get
			{
				// Unlike the other sets, the toolbar comes from a single strip image that the
				// ImageList slices.
				if (_imgs_ctxToolbar == null)
				{
					ImageList list = new ImageList();
					Stream stream = Assembly.GetManifestResourceStream("C1.Win.C1Chart.Designer2.Images.toolbar.png");
					// The stream-backed bitmap is copied into a second Bitmap, so the copy no
					// longer depends on the stream that is closed next.
					Bitmap img = new Bitmap(new Bitmap(stream));
					stream.Close();
					list.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
					// The strip's top-left pixel becomes the transparent color for every tile.
					list.TransparentColor = img.GetPixel(0, 0);
					if (img != null)
					{
                        // AddStrip cuts the strip into tiles as wide as the list's ImageSize,
                        // which is 16 by 16 when not set; a 160-pixel-wide strip yields 10 images.
                        list.Images.AddStrip(img);
						// Images are copied out of the list into a plain array so callers get the
						// same Image[] form as the other sets.
						_imgs_ctxToolbar = new Image[list.Images.Count];
						for (int i = 0; i < _imgs_ctxToolbar.Length; i++)
						{
							_imgs_ctxToolbar[i] = list.Images[i];
						}
					}
				}
				return _imgs_ctxToolbar;
			}
		}

		static Image[] _imgs_toolbar_btn = null;
		public static Image[] ToolbarButton
		{
			get
			{
				if (_imgs_toolbar_btn == null)
				{
					// Two button images, ToolbarButton-0.png and ToolbarButton-1.png.
					_imgs_toolbar_btn = Utils.LoadImages(Assembly, "ToolbarButton", 2);
				}
				return _imgs_toolbar_btn;
			}
		}
		#endregion

		//---------------------------------------------------------------------------
	}
}
