// Names the library's own exporters (src/FenleVel/Export: Exporter, ExportUtil, the providers and options forms) call
// and no part holds, written from those callers: the document information fields a format keeps, the
// parameters a page is drawn with, the information read from a page's drawing, the document kinds a page export reads.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace C1.FenleVel.Export
{
	/// <summary>The fields of a document's information (title, author...) an export format keeps.</summary>
	[Flags]
	public enum DocumentInfoFields
	{
		/// <summary>No fields.</summary>
		None = 0,
		/// <summary>Title.</summary>
		Title = 1,
		/// <summary>Author.</summary>
		Author = 2,
		/// <summary>Operator.</summary>
		Operator = 4,
		/// <summary>Manager.</summary>
		Manager = 8,
		/// <summary>Company.</summary>
		Company = 16,
		/// <summary>Subject.</summary>
		Subject = 32,
		/// <summary>Comment.</summary>
		Comment = 64,
		/// <summary>Creation time.</summary>
		CreationTime = 128,
		/// <summary>Revision time.</summary>
		RevisionTime = 256,
		/// <summary>Creator.</summary>
		Creator = 512,
		/// <summary>Keywords.</summary>
		Keywords = 1024,
		/// <summary>Producer.</summary>
		Producer = 2048,
		/// <summary>Every field.</summary>
		All = Title | Author | Operator | Manager | Company | Subject | Comment | CreationTime | RevisionTime | Creator | Keywords | Producer,
	}
}

namespace C1.Win.C1Document
{
	// The namespace the image and RTF provider files import (their classes are in C1.FenleVel.Export).
}

namespace C1.FenleVel
{
	/// <summary>How a page is drawn into a metafile for an export (Exporter.PreparePageDrawParams sets them).</summary>
	public struct PageDrawParams
	{
		/// <summary>The kind of metafile recorded (null: the device's default, EMF+ dual).</summary>
		public EmfType? EmfType;
		/// <summary>Whether input controls are drawn.</summary>
		public bool RenderInputControls;
		/// <summary>The smoothing of the lines and shapes drawn.</summary>
		public SmoothingMode SmoothingMode;
		/// <summary>Whether lines are drawn through GDI where they can be.</summary>
		public bool UseGdiToDrawLinesWhenPossible;
		/// <summary>Whether the page is filled white before it is drawn.</summary>
		public bool Whiten;
		/// <summary>Whether the metafile gets comment records (links, outlines) for the exporters.</summary>
		public bool WriteMetafileComments;
	}

	/// <summary>
	/// What an exporter reads from a page's metafile besides its drawing (the comment record the engine writes): the
	/// size of the page and the resolution of the device it was drawn against.
	/// </summary>
	public class C1MetafileInfo
	{
		/// <summary>The information of a page <paramref name="widthMm"/> by <paramref name="heightMm"/> millimetres drawn
		/// against a device of <paramref name="dpiX"/> by <paramref name="dpiY"/> dots per inch.</summary>
		public C1MetafileInfo(float widthMm, float heightMm, float dpiX, float dpiY)
		{
			WidthMm = widthMm;
			HeightMm = heightMm;
			DpiX = dpiX;
			DpiY = dpiY;
		}

		public float WidthMm { get; private set; }
		public float HeightMm { get; private set; }
		public float DpiX { get; private set; }
		public float DpiY { get; private set; }
		/// <summary>The page's width in points (72 to the inch).</summary>
		public float WidthPoints { get { return (float)(WidthMm / 25.4 * 72); } }
		/// <summary>The page's height in points (72 to the inch).</summary>
		public float HeightPoints { get { return (float)(HeightMm / 25.4 * 72); } }
		/// <summary>Whether the page was drawn against a printer (else the screen).</summary>
		public bool IsPrinter { get; set; }
	}

	/// <summary>Reads the information of a page's metafile.</summary>
	public class C1MetafileInfoReader : IDisposable
	{
		/// <summary>
		/// The information of <paramref name="metafile"/>, or null where it holds none: this engine writes no comment
		/// records into its page metafiles, so no metafile is read as the engine's.
		/// </summary>
		public C1MetafileInfo ReadMetafileInfo(Metafile metafile)
		{
			if (metafile == null)
				throw new ArgumentNullException("metafile");
			return null;
		}

		public void Dispose()
		{
		}
	}

	/// <summary>A document of pages the exporters read one by one.</summary>
	public interface IC1Document
	{
		/// <summary>The number of pages.</summary>
		int PageCount { get; }

		/// <summary>The number of the page at <paramref name="pageIndex"/> (from 0).</summary>
		int GetPageNo(int pageIndex);

		/// <summary>The page at <paramref name="pageIndex"/> (from 0) drawn into a new metafile.</summary>
		Metafile PageAsMetafile(int pageIndex, PageDrawParams pdp);
	}

	public partial class C1PrintDocument : IC1Document
	{
		int IC1Document.PageCount
		{
			get { return Pages.Count; }
		}

		int IC1Document.GetPageNo(int pageIndex)
		{
			return Pages[pageIndex].PageNo;
		}

		/// <summary>The page drawn into a new metafile.</summary>
		Metafile IC1Document.PageAsMetafile(int pageIndex, PageDrawParams pdp)
		{
			return Pages[pageIndex].AsMetafile(pdp);
		}
	}

	public static partial class Utils
	{
		/// <summary>Whether <paramref name="obj"/> is a document the exporters read page by page.</summary>
		public static bool IsC1Document(object obj)
		{
			return obj is IC1Document;
		}

		/// <summary><paramref name="obj"/> as such a document (null when it is none).</summary>
		public static IC1Document AsC1Document(object obj)
		{
			return obj as IC1Document;
		}

		/// <summary>Whether documents of <paramref name="type"/> are read page by page.</summary>
		public static bool IsC1DocumentType(Type type)
		{
			return type != null && typeof(IC1Document).IsAssignableFrom(type);
		}

		/// <summary>
		/// Whether <paramref name="obj"/> is a list of page metafiles (all its items metafiles; an empty list counts only when
		/// <paramref name="allowEmpty"/>).
		/// </summary>
		public static bool ObjectIsMetafileList(object obj, bool allowEmpty)
		{
			System.Collections.IEnumerable list = obj as System.Collections.IEnumerable;
			if (list == null || obj is string)
				return false;
			bool any = false;
			foreach (object item in list)
			{
				if (!(item is Metafile))
					return false;
				any = true;
			}
			return any || allowEmpty;
		}
	}
}
