/*
 * Maps a fragment's character range onto the text-bearing objects of a RenderParagraph. The range
 * is given by FirstCharIndex and Length, where Length -1 means the range runs to the end of the
 * paragraph text. GetParagraphObjectByCharIndex turns a paragraph-wide character index into an
 * object index plus an offset inside that object. The layout builder, text getter, hit test and
 * HasText all rely on that lookup, so they share one index scheme.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Document.Util;
using System.Text;

namespace C1.Win.Document
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderParagraphFragment : RenderTextFragment
	{
		public RenderParagraphFragment(RenderParagraph renderObject) : base(renderObject)
		{
		}

		// get RenderParagraphObject and char index within the object by char index in the paragraph text 
		private void GetParagraphObjectByCharIndex(int charIndex, out int objectIndex, out int charIndexInObject)
		{
			// Sums object text lengths until charIndex falls inside one. Zero-length objects are
			// passed over. For example, with lengths 3 and 5, charIndex 4 stops at object 1 with
			// charsCounter 3, which gives offset 1.
			int charsCounter = 0;
			objectIndex = 0;
			while (objectIndex < RenderObject.Content.Count)
			{
				int objectLength = RenderObject.Content[objectIndex].TextContentLength;
				if (charIndex < charsCounter + objectLength)
					break;
				charsCounter += objectLength;
				objectIndex++;
			}

			// The loop ran off the end, so charIndex lies beyond the paragraph text or Content is
			// empty. Both outputs are set to -1 as a not-found marker.
			if (objectIndex >= RenderObject.Content.Count)
			{
				objectIndex = -1;
				charIndexInObject = -1;
			} else
				charIndexInObject = charIndex - charsCounter;
		}

		protected override void CalcHitTest(HitTestInfo hti, C1TextLayout.HitTestInfo tlht)
		{
			// TextPosition is used as a paragraph-wide index. The object's own hyperlink and
			// tooltip take priority, and the paragraph's values are used only when those are null
			// or empty.
			GetParagraphObjectByCharIndex(tlht.TextPosition, out int objectIndex, out int charIndexInObject);
			if (objectIndex >= 0)
			{
				RenderParagraphObject paragraphObject = RenderObject.Content[objectIndex];
				hti.Hyperlink = paragraphObject.Hyperlink;
				if (hti.Hyperlink == null)
					hti.Hyperlink = RenderObject.Hyperlink;
				hti.ToolTip = paragraphObject.ToolTip;
				if (string.IsNullOrEmpty(hti.ToolTip))
					hti.ToolTip = RenderObject.ToolTip;
			}
		}

		protected override void InternalBuildTextLayout(C1TextLayout tl)
		{
			// A Length of 0 marks an empty fragment, so nothing is added to the layout.
			if (Length == 0)
				return;
			if (!RenderObject.HasContent)
				return;

			GetParagraphObjectByCharIndex(FirstCharIndex, out int objectIndex1, out int objectCharIndex1);
			if (objectIndex1 == -1 || objectCharIndex1 == -1)
				return;

			int objectIndex2, objectCharIndex2;
			if (Length == -1)
			{
				// find last object with text
				objectIndex2 = RenderObject.Content.Count - 1;
				// Trailing objects with no text are skipped, moving backward but never past the
				// start object. For example, lengths 4, 0 and 0 give objectIndex2 0 and
				// objectCharIndex2 3.
				while (objectIndex2 > objectIndex1 && RenderObject.Content[objectIndex2].TextContentLength <= 0)
					objectIndex2--;
				
				objectCharIndex2 = RenderObject.Content[objectIndex2].TextContentLength - 1;
			} else
				GetParagraphObjectByCharIndex(FirstCharIndex + Length - 1, out objectIndex2, out objectCharIndex2);
			if (objectIndex2 == -1 || objectCharIndex2 == -1)
				return;
			
			// Both end offsets are inclusive, so an end that resolves before the start means there
			// is no text to add.
			if (objectIndex1 > objectIndex2)
				return;

			RenderParagraphObject ro;
			if (objectIndex1 == objectIndex2)
			{
				if (objectCharIndex1 > objectCharIndex2)
					return;

				ro = RenderObject.Content[objectIndex1];
				// The substring length is end minus start plus one. For example, offsets 2 through
				// 5 add Substring(2, 4).
				tl.AddText(ro.TextContent.Substring(objectCharIndex1, objectCharIndex2 - objectCharIndex1 + 1), ro.Style);
			} else {
				// first object:
				ro = RenderObject.Content[objectIndex1];
				// The first object contributes everything from the start offset to its end.
				tl.AddText(ro.TextContent.Substring(objectCharIndex1), ro.Style);
			
				// middle (full) objects
				for (int i = objectIndex1 + 1; i < objectIndex2; i++)
				{
					ro = RenderObject.Content[i];
					// Middle objects with null or empty text are skipped.
					if (!string.IsNullOrEmpty(ro.TextContent))
						tl.AddText(ro.TextContent, ro.Style);
				}
				
				// last object
				ro = RenderObject.Content[objectIndex2];
				// The last object contributes its text up to and including the end offset.
				tl.AddText(ro.TextContent.Substring(0, objectCharIndex2 + 1), ro.Style);
			}
		}

		public override bool HasText()
		{
			// Only the start character is resolved here, so the end of the range is not checked.
			if (!RenderObject.HasContent || Length == 0)
				return false;

			GetParagraphObjectByCharIndex(FirstCharIndex, out int objectIndex1, out int objectCharIndex1);
			return objectIndex1 != -1 && objectCharIndex1 != -1;
		}
		
		public override RenderFragment CreateSame()
		{
			return new RenderParagraphFragment(RenderObject);
		}

		/// <summary>
		/// Applies the same range resolution as InternalBuildTextLayout and returns the plain
		/// concatenated text. Any range that does not resolve yields an empty string.
		/// </summary>
		public override string GetText()
		{
			if (Length == 0)
				return "";
			if (!RenderObject.HasContent)
				return "";

			GetParagraphObjectByCharIndex(FirstCharIndex, out int objectIndex1, out int objectCharIndex1);
			if (objectIndex1 == -1 || objectCharIndex1 == -1)
				return "";

			int objectIndex2, objectCharIndex2;
			if (Length == -1)
			{
				// find last object with text
				objectIndex2 = RenderObject.Content.Count - 1;
				while (objectIndex2 > objectIndex1 && RenderObject.Content[objectIndex2].TextContentLength <= 0)
					objectIndex2--;
				
				objectCharIndex2 = RenderObject.Content[objectIndex2].TextContentLength - 1;
			} else
				GetParagraphObjectByCharIndex(FirstCharIndex + Length - 1, out objectIndex2, out objectCharIndex2);
			if (objectIndex2 == -1 || objectCharIndex2 == -1)
				return "";
			
			if (objectIndex1 > objectIndex2)
				return "";
			if (objectIndex1 == objectIndex2 && objectCharIndex1 > objectCharIndex2)
				return "";

			string result;
			if (objectIndex1 == objectIndex2)
			{
				result = RenderObject.Content[objectIndex1].TextContent.Substring(objectCharIndex1, objectCharIndex2 - objectCharIndex1 + 1);
			} else {
				// first object:
				StringBuilder sb = new StringBuilder(RenderObject.Content[objectIndex1].TextContent.Substring(objectCharIndex1));
			
				// middle (full) objects
				for (int i = objectIndex1 + 1; i < objectIndex2; i++)
				{
					sb.Append(RenderObject.Content[i].TextContent);
				}
				
				// last object
				sb.Append(RenderObject.Content[objectIndex2].TextContent.Substring(0, objectCharIndex2 + 1));

				result = sb.ToString();
			}

			return result;
		}


		/// <summary>
		/// Narrows the base RenderObject to RenderParagraph. The constructor accepts only a
		/// RenderParagraph.
		/// </summary>
		public RenderParagraph RenderObject
		{
			get { return (RenderParagraph)base.RenderObject; }
		}
	}
}
