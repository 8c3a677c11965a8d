// The image and metafile names 217's own GraphicsUtils (src/FenleVel/GraphicsUtils.cs, the GDI layer) declares its
// members with and no part holds, written from its callers: what is known of a metafile (its resolution,
// size, the device it was drawn against and who made it), the alignment an image is drawn with, and the painter of
// metafiles drawn into an aligned image's place.
using System.Drawing;
using System.Drawing.Imaging;

namespace C1.FenleVel
{
	/// <summary>Who made a metafile.</summary>
	public enum C1MetafileCreator
	{
		/// <summary>Not known (the metafile holds no engine comment record).</summary>
		Unknown,
		/// <summary>This engine's document (the metafile holds its comment record).</summary>
		C1PrintDocument,
	}

	/// <summary>What GraphicsUtils.GetMetafileInfo finds of a metafile.</summary>
	public struct MetafileInfo
	{
		/// <summary>The metafile's own resolution.</summary>
		public PointF MetafileDpi;
		/// <summary>The metafile's size in points.</summary>
		public SizeF MetafileSizePoints;
		/// <summary>Whether it was drawn against a printer (else the screen).</summary>
		public bool IsPrinter;
		/// <summary>Who made it.</summary>
		public C1MetafileCreator Creator;
		/// <summary>The resolution of the device it was drawn against.</summary>
		public PointF ReferenceGraphicsDpi;
		/// <summary>Its size in points on the device it was drawn against.</summary>
		public SizeF ReferenceGraphicsSizePoints;
	}

	/// <summary>How an image is placed in its area.</summary>
	public interface IImageAlign
	{
		ImageAlignHorzEnum AlignHorz { get; }
		ImageAlignVertEnum AlignVert { get; }
		bool StretchHorz { get; }
		bool StretchVert { get; }
		bool KeepAspectRatio { get; }
		bool TileHorz { get; }
		bool TileVert { get; }
	}

	/// <summary>Draws a metafile at a place (GraphicsUtils.DrawImage hands aligned metafiles to it).</summary>
	public interface IMetafilePainter
	{
		void DrawMetafile(Graphics graphics, Metafile metafile, float x, float y, float width, float height);
	}
}
