using System;
using System.Collections.Generic;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using _C1 = C1.Win;

namespace C1.Win.FlexReport.FlexDesigner
{
	/// <summary>
	/// Provides utility methods for the FlexDesigner classes.
	/// </summary>
	public static class DesignerUtil
	{
		/// <summary>
		/// The enumeration of text horizontal alignment 
		/// </summary>
		public enum TextAlignHorz
		{
			/// <summary>
			/// Align to general
			/// </summary>
			General,
			/// <summary>
			/// Align to left
			/// </summary>
			Left,
			/// <summary>
			/// Align to center
			/// </summary>
			Center,
			/// <summary>
			/// Align to right
			/// </summary>
			Right,
			/// <summary>
			/// Align to justify
			/// </summary>
			Justify
		}
		/// <summary>
		/// The enumeration of text vertical alignment
		/// </summary>
		public enum TextAlignVert
		{
			/// <summary>
			/// Align to top
			/// </summary>
			Top,
			/// <summary>
			/// Align to middle
			/// </summary>
			Middle,
			/// <summary>
			/// Align to bottom
			/// </summary>
			Bottom
		}

		/// <summary>
		/// Maps every FieldAlignEnum value to its horizontal part. A value missing from this table
		/// makes the lookups below throw KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary<FieldAlignEnum, TextAlignHorz> s_alignField2Horz = new Dictionary<FieldAlignEnum, TextAlignHorz>
		{
			{FieldAlignEnum.General, TextAlignHorz.General},
			{FieldAlignEnum.TopLeft, TextAlignHorz.Left},
			{FieldAlignEnum.MiddleLeft, TextAlignHorz.Left},
			{FieldAlignEnum.BottomLeft, TextAlignHorz.Left},
			{FieldAlignEnum.TopCenter, TextAlignHorz.Center},
			{FieldAlignEnum.MiddleCenter, TextAlignHorz.Center},
			{FieldAlignEnum.BottomCenter, TextAlignHorz.Center},
			{FieldAlignEnum.TopRight, TextAlignHorz.Right},
			{FieldAlignEnum.MiddleRight, TextAlignHorz.Right},
			{FieldAlignEnum.BottomRight, TextAlignHorz.Right},
			{FieldAlignEnum.TopFull, TextAlignHorz.Justify},
			{FieldAlignEnum.MiddleFull, TextAlignHorz.Justify},
			{FieldAlignEnum.BottomFull, TextAlignHorz.Justify},
		};

		/// <summary>
		/// General has no vertical part of its own, so it reads as Top here.
		/// </summary>
		private static readonly Dictionary<FieldAlignEnum, TextAlignVert> s_alignField2Vert = new Dictionary<FieldAlignEnum, TextAlignVert>
		{
			{FieldAlignEnum.General, TextAlignVert.Top},
			{FieldAlignEnum.TopLeft, TextAlignVert.Top},
			{FieldAlignEnum.MiddleLeft, TextAlignVert.Middle},
			{FieldAlignEnum.BottomLeft, TextAlignVert.Bottom},
			{FieldAlignEnum.TopCenter, TextAlignVert.Top},
			{FieldAlignEnum.MiddleCenter, TextAlignVert.Middle},
			{FieldAlignEnum.BottomCenter, TextAlignVert.Bottom},
			{FieldAlignEnum.TopRight, TextAlignVert.Top},
			{FieldAlignEnum.MiddleRight, TextAlignVert.Middle},
			{FieldAlignEnum.BottomRight, TextAlignVert.Bottom},
			{FieldAlignEnum.TopFull, TextAlignVert.Top},
			{FieldAlignEnum.MiddleFull, TextAlignVert.Middle},
			{FieldAlignEnum.BottomFull, TextAlignVert.Bottom},
		};

		/// <summary>
		/// Inverse of the two tables above. Every vertical under General gives General, so
		/// General's vertical part is dropped on the way back.
		/// </summary>
		private static readonly Dictionary<TextAlignHorz, Dictionary<TextAlignVert, FieldAlignEnum>> s_alignHorzVert2Field =
			new Dictionary<TextAlignHorz, Dictionary<TextAlignVert, FieldAlignEnum>>
			{
				{
					TextAlignHorz.General, new Dictionary<TextAlignVert, FieldAlignEnum>
					{
						{TextAlignVert.Top, FieldAlignEnum.General},
						{TextAlignVert.Middle, FieldAlignEnum.General},
						{TextAlignVert.Bottom, FieldAlignEnum.General}
					}
				},
				{
					TextAlignHorz.Left, new Dictionary<TextAlignVert, FieldAlignEnum>
					{
						{TextAlignVert.Top, FieldAlignEnum.TopLeft},
						{TextAlignVert.Middle, FieldAlignEnum.MiddleLeft},
						{TextAlignVert.Bottom, FieldAlignEnum.BottomLeft}
					}
				},
				{
					TextAlignHorz.Center, new Dictionary<TextAlignVert, FieldAlignEnum>
					{
						{TextAlignVert.Top, FieldAlignEnum.TopCenter},
						{TextAlignVert.Middle, FieldAlignEnum.MiddleCenter},
						{TextAlignVert.Bottom, FieldAlignEnum.BottomCenter}
					}
				},
				{
					TextAlignHorz.Right, new Dictionary<TextAlignVert, FieldAlignEnum>
					{
						{TextAlignVert.Top, FieldAlignEnum.TopRight},
						{TextAlignVert.Middle, FieldAlignEnum.MiddleRight},
						{TextAlignVert.Bottom, FieldAlignEnum.BottomRight}
					}
				},
				{
					TextAlignHorz.Justify, new Dictionary<TextAlignVert, FieldAlignEnum>
					{
						{TextAlignVert.Top, FieldAlignEnum.TopFull},
						{TextAlignVert.Middle, FieldAlignEnum.MiddleFull},
						{TextAlignVert.Bottom, FieldAlignEnum.BottomFull}
					}
				}
			};

		/// <summary>
		/// Merge two field alignments.
		/// </summary>
		/// <param name="target">The target alignment to merge.</param>
		/// <param name="align">The align alignment to merge.</param>
		/// <param name="horizontal">The flag of horizontal indicating whether to merge the horizontal alignment.</param>
		/// <param name="vertical">The flag of vertical indicating whether to merge the vertical alignment.</param>
		public static FieldAlignEnum MergeFieldAlign(FieldAlignEnum target, FieldAlignEnum align, bool horizontal, bool vertical)
		{
			// Both flags set means the incoming alignment replaces the target whole.
			if (horizontal && vertical)
				return align;
			if (horizontal)
			{
				// Horizontal comes from align and vertical stays from target. For example, target
				// BottomLeft with align TopCenter gives BottomCenter. If align is General, the
				// result is General whatever the target's vertical was.
				return s_alignHorzVert2Field[s_alignField2Horz[align]][s_alignField2Vert[target]];
			}
			if (vertical)
			{
				// Vertical comes from align and horizontal stays from target. For example, target
				// TopRight with align MiddleLeft gives MiddleRight.
				return s_alignHorzVert2Field[s_alignField2Horz[target]][s_alignField2Vert[align]];
			}
			// With neither flag set, the target is returned unchanged.
			return target;
		}

		/// <summary>
		/// Return <see cref="TextAlignHorz"/>  for given FieldAlignEnum value.
		/// </summary>
		/// <param name="align"></param>
		/// <returns></returns>
		public static TextAlignHorz GetHorzAlign(FieldAlignEnum align)
		{
			return s_alignField2Horz[align];
		}

		/// <summary>
		/// Return <see cref="TextAlignVert"/>  for given FieldAlignEnum value.
		/// </summary>
		/// <param name="align"></param>
		/// <returns></returns>
		public static TextAlignVert GetVertAlign(FieldAlignEnum align)
		{
			return s_alignField2Vert[align];
		}

		/// <summary>
		/// Convert dips to twips.
		/// </summary>
		/// <param name="dip"></param>
		/// <returns></returns>
		public static double DipsToTwips(float dip)
		{
			// There are 1440 twips and 96 dips per inch, a factor of 15, so 10 dips gives 150
			// twips. The result is rounded to whole twips, and Math.Round sends .5 to the even
			// neighbour.
			return Math.Round(dip * 1440f / 96);
		}
		/// <summary>
		/// Convert twips to dips.
		/// </summary>
		/// <param name="twip"></param>
		/// <returns></returns>
		public static float TwipsToDips(double twip)
		{
			// No rounding is done here, so 150 twips gives exactly 10 dips. A fractional dip value
			// that goes through DipsToTwips and back loses its fraction.
			return (float)(twip * 96 / 1440);
		}

		/// <summary>
		/// Makes an unique name for a element in the given named list.
		/// </summary>
		/// <typeparam name="TItem"></typeparam>
		/// <param name="list"></param>
		/// <returns></returns>
		public static string MakeUniqueName<TItem>(ReportObjectNamedList<TItem> list) where TItem : StrongNamedReportObject
		{
			return list.GetUniqueName();
		}

		/// <summary>
		/// Makes an unique name for a element in the given named list.
		/// </summary>
		/// <typeparam name="TItem"></typeparam>
		/// <param name="list"></param>
		/// <param name="baseName"></param>
		/// <returns></returns>
		public static string MakeUniqueName<TItem>(_C1.C1Document.NamedCollection<TItem> list, string baseName)
			where TItem : _C1.C1Document.INamedObject, _C1.C1Document.IOwnedObject, _C1.C1Document.ICloneableObject
		{
			// Numbering starts at 0 and a suffix is always appended, so baseName alone is never
			// returned; the first candidate is baseName followed by 0.
			string testName = baseName + "{0}";
			for(int i = 0; i < int.MaxValue; i++)
			{
				string checkName = string.Format(testName, i);
				if(list.FindByName(checkName) == null) return checkName;
			}
			throw new InvalidOperationException(Strings.Exception_MakeUniqueFieldName);
		}

		/// <summary>
		/// Makes an unique name for a field in the given report.
		/// </summary>
		/// <param name="report"></param>
		/// <param name="baseName"></param>
		/// <param name="checkBase"></param>
		/// <returns></returns>
		public static string MakeUniqueFieldName(C1FlexReport report, string baseName, bool checkBase)
		{
			var fcl = report.Fields;
			// With checkBase set, a free baseName is used as it is, without a number.
			if(checkBase && fcl.FindByName(baseName) == null) return baseName;

			// Trailing digits are stripped so that "Field3" leads to "Field1", "Field2" and so on
			// rather than "Field31". Numbering starts at 1. A baseName made only of digits becomes
			// empty, giving bare numbers.
			baseName = baseName.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
			string testName = baseName + "{0}";
			for(int i = 1; i < int.MaxValue; i++)
			{
				string checkName = string.Format(testName, i);
				if(fcl.FindByName(checkName) == null) return checkName;
			}
			throw new InvalidOperationException(Strings.Exception_MakeUniqueFieldName);
		}

		/// <summary>
		/// Report and page headers and footers always span all columns. Any other section spans
		/// them only when it does not use column layout.
		/// </summary>
		internal static bool IsColumnSpanningSection(Section section)
		{
			var type = section.Type;
			if(type == SectionTypeEnum.Header ||
				type == SectionTypeEnum.Footer ||
				type == SectionTypeEnum.PageHeader ||
				type == SectionTypeEnum.PageFooter) return true;

			return !section.UseColumnLayout;
		}

		/// <summary>
		/// Draws one edge of rect. A side value other than the four edges draws a zero-length line
		/// at Point2F.Empty.
		/// </summary>
		internal static void DrawRectSide(this DeviceContext dc, ref RectF rect, SidesEnum side, SolidColorBrush brush, float strokeWidth = 1)
		{
			Point2F startPoint, endPoint;
			switch(side)
			{
				case SidesEnum.Left:
					startPoint = rect.Location;
					endPoint = new Point2F(rect.Left, rect.Bottom);
					break;
				case SidesEnum.Top:
					startPoint = rect.Location;
					endPoint = new Point2F(rect.Right, rect.Top);
					break;
				case SidesEnum.Right:
					startPoint = new Point2F(rect.Right, rect.Top);
					endPoint = new Point2F(rect.Right, rect.Bottom);
					break;
				case SidesEnum.Bottom:
					startPoint = new Point2F(rect.Left, rect.Bottom);
					endPoint = new Point2F(rect.Right, rect.Bottom);
					break;
				default:
					startPoint = endPoint = Point2F.Empty;
					break;
			}
			dc.DrawLine(startPoint, endPoint, brush, strokeWidth, null);
		}

		/// <summary>
		/// Opposite corners share a diagonal cursor and opposite edges share a straight one. Move
		/// gets the four-way cursor, and None or any unlisted action gets the default.
		/// </summary>
		internal static System.Windows.Forms.Cursor CursorFromSizeHandle(MouseMoveAction sh)
		{
			switch(sh)
			{
				case MouseMoveAction.None: return System.Windows.Forms.Cursors.Default;
				case MouseMoveAction.ResizeTopLeft: return System.Windows.Forms.Cursors.SizeNWSE;
				case MouseMoveAction.ResizeTop: return System.Windows.Forms.Cursors.SizeNS;
				case MouseMoveAction.ResizeTopRight: return System.Windows.Forms.Cursors.SizeNESW;
				case MouseMoveAction.ResizeRight: return System.Windows.Forms.Cursors.SizeWE;
				case MouseMoveAction.ResizeBottomRight: return System.Windows.Forms.Cursors.SizeNWSE;
				case MouseMoveAction.ResizeBottom: return System.Windows.Forms.Cursors.SizeNS;
				case MouseMoveAction.ResizeBottomLeft: return System.Windows.Forms.Cursors.SizeNESW;
				case MouseMoveAction.ResizeLeft: return System.Windows.Forms.Cursors.SizeWE;
				case MouseMoveAction.Move: return System.Windows.Forms.Cursors.SizeAll;
				default: return System.Windows.Forms.Cursors.Default;
			}
		}
	}
}
