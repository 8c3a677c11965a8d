/*
 * Turns metafile records seen during PDF export into PDF links, font mappings and form fields. A
 * hyperlink-begin GDI comment pushes a PendingHyperlink onto a stack that callers keep through ref
 * parameters. Each later ellipse, rectangle, text or bitmap record adds its transformed bounds to
 * the top link, and that area is cut out of the other pending links. The matching end comment pops
 * the link, builds its URL and adds one PDF link per collected rectangle. Font-creation records
 * map the logical font to one of the document's fonts, and form-field comments become PDF fields
 * whose area the converter is told to skip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.ComponentModel;
using C1.Util.Win;

using C1.Pdf;

namespace C1.FenleVel
{
	internal static class PdfExportUtils
	{
		/// <summary>
		/// Identifiers compared with the value read after the first 32-bit field of a GDI comment
		/// record; comments carrying any other value are ignored.
		/// </summary>
		const uint PdfTagHyperlinkBegin = 0x88880002;
		const uint PdfTagHyperlinkEnd = 0x88880003;
		const uint PdfTagFormsField = 0x88880005;

		/// <summary>
		/// Pending Pdf Link Address.
		/// </summary>
		internal class PendingHyperlink
		{
			internal C1Hyperlink Hyperlink;
			/// <summary>
			/// True when the begin tag carried a non-zero area; otherwise the link's area comes
			/// only from drawing records that follow the tag.
			/// </summary>
			internal bool AreaSpecified;
			/// <summary>
			/// Link areas in PDF coordinates; one link is added per rectangle when the end tag pops
			/// this entry, and AddHyperlinkRect may replace entries here with smaller strips.
			/// </summary>
			internal List<RectangleF> Rects;

			internal PendingHyperlink()
			{
				Rects = new List<RectangleF>();
			}
		}

		/// <summary>
		/// <see cref="AddHyperlinkRect"/> static routine.
		/// </summary>
		/// <param name="rect">Rectangle</param>
		/// <param name="pendingLinks">Pending links.</param>
		static void AddHyperlinkRect(RectangleF rect, Stack<PendingHyperlink> pendingLinks)
		{
			// Drawing that happens outside any begin/end pair belongs to no link.
			if (pendingLinks == null || pendingLinks.Count <= 0)
				return;

			// Only the innermost, most recently begun link receives the new rectangle.
			PendingHyperlink curLink = pendingLinks.Peek();

			// already contained, ignore
			bool found = false;
			// A rectangle already covered by one of this link's rectangles adds nothing, so
			// drawing the same area again does not produce duplicate links.
			foreach(RectangleF r in curLink.Rects)
			{
				if (r.Contains(rect))
				{
					found = true;
					break;
				}
			}
			if (found)
				return;

			// go through all inner links to check for overlapping areas
			// excluding overlapping areas from inner existing rects
			foreach(PendingHyperlink link in pendingLinks.ToArray())
			{
				// Every other pending link loses the part that overlaps the new rectangle, so the
				// innermost link alone covers that area.
				if (link == curLink)
					continue;
				// An overlapped rectangle is replaced by up to four strips around the overlap:
				// left and right strips keep the full height, top and bottom strips keep the full
				// width, so the strips overlap at the corners. For r = (0,0,100,50) and an overlap
				// of (40,10,20,20), the strips are (0,0,40,50), (0,0,100,10), (60,0,40,50) and
				// (0,30,100,20).
				foreach( RectangleF r in link.Rects )
				{
					// check if overlapping
					RectangleF unionRect = RectangleF.Intersect(r, rect);
					if (unionRect.IsEmpty)
						continue;
					// From here the loop always breaks, so only the first overlapping rectangle of
					// each link is split, and the list just changed is not enumerated any further.
					link.Rects.Remove(r);
					// clip units
					RectangleF clip;
					clip = new RectangleF(r.Left, r.Top, unionRect.Left - r.Left, r.Height);
					// A strip whose width or height is zero or negative, because the overlap
					// touches that edge, is dropped, as RectangleF.IsEmpty reports.
					if (!clip.IsEmpty)
						link.Rects.Add(clip);
					clip = new RectangleF(r.Left, r.Top, r.Width, unionRect.Top - r.Top);
					if (!clip.IsEmpty)
						link.Rects.Add(clip);
					clip = new RectangleF(unionRect.Right, r.Top, r.Right - unionRect.Right, r.Height);
					if (!clip.IsEmpty)
						link.Rects.Add(clip);
					clip = new RectangleF(r.Left, unionRect.Bottom, r.Width, r.Bottom - unionRect.Bottom);
					if (clip.IsEmpty)
						break;
					link.Rects.Add(clip);
					break;
				}
			}
			// add rect to the stack top
			curLink.Rects.Add(rect);
		}

		/// <summary>
		/// Adds push button actions decoded from encoded input actions.
		/// </summary>
		/// <param name="button">Pdf PushButton.</param>
		/// <param name="actions">Encoded GaldaZo actions.</param>
		/// <param name="doc">Destination Pdf document.</param>
		/// <param name="pendingPdfPushButtonActions">Collected pending actions.</param>
		static void AddPushButtonActions(PdfPushButton button, string actions, C1PdfDocument doc, ref List<PdfPushButton.Action> pendingPdfPushButtonActions)
		{
			// skip if empty
			if (string.IsNullOrEmpty(actions))
				return;

			InputActionCollection converted;

			// try decode
			try
			{
				// Input that cannot be decoded is ignored: the exception is swallowed and the
				// button gets no actions.
				converted = InputActionCollection.DecodeFromString(actions);
			}
			catch
			{
				return;
			}

			// skip if failed
			if (converted == null || converted.Count <= 0)
				return;

			// scan converted actions
			foreach (InputAction converterItem in converted)
			{
				// skip null
				if (converterItem.ActionHandler == null)
					continue;

				// recognized pdf button state change action
				ButtonStateChange buttonStateChange;

				// convert event to button state change
				switch (converterItem.UserAction)
				{
					// Click and MouseUp both map to Released; user actions not listed here are
					// skipped.
					case UserActionEnum.Click:		buttonStateChange = ButtonStateChange.Released;	break;
					case UserActionEnum.Enter:		buttonStateChange = ButtonStateChange.GotFocus;	break;
					case UserActionEnum.Leave:		buttonStateChange = ButtonStateChange.LostFocus; break;
					case UserActionEnum.MouseDown:	buttonStateChange = ButtonStateChange.Pressed; break;
					case UserActionEnum.MouseUp:	buttonStateChange = ButtonStateChange.Released; break;
					case UserActionEnum.MouseEnter: buttonStateChange = ButtonStateChange.MouseEnter; break;
					case UserActionEnum.MouseLeave: buttonStateChange = ButtonStateChange.MouseLeave; break;
					default: continue;
				}
				
				// enshure pdc action could be created
				PdfPushButton.Action stateAction = 
					converterItem.ActionHandler.ToPdfAction((int)(doc.CurrentPage + 1), int.MaxValue);
					
				// skip null
				if (stateAction == null)
					continue;
				
				// instantiate collection
				if (pendingPdfPushButtonActions == null)
					pendingPdfPushButtonActions = new List<PdfPushButton.Action>();

				// add to pending collection
				pendingPdfPushButtonActions.Add(stateAction);
				
				// add button action handler
				button.Actions[buttonStateChange].Add(stateAction);
			}
		}

    /// <summary>
    /// Builds the PDF link target. Page targets become "#pageN", document locations resolve to the
    /// page that holds them, and anything else falls back to the trimmed PdfURL. A pageNo outside
    /// 1..pageCount is replaced by the PDF document's current page, counted from 1.
    /// </summary>
    static string BuildLinkURL(C1Hyperlink hlink, int pageNo, int pageCount, C1PdfDocument doc, C1PrintDocument c1doc)
    {
      int first = 1;
      int last = pageCount;
      if (pageNo < first || pageNo > last)
      {
        // relative target link must be within current document
        pageNo = doc.CurrentPage + 1;
      }
      if (hlink.LinkTarget is C1LinkTargetPage)
      {
        // intrinsic targets
        C1LinkTargetPage curPageTarget = (C1LinkTargetPage)hlink.LinkTarget;
        // Next and Previous are offsets from pageNo clamped to the page range, while Absolute is
        // used as given. With pageNo 5, offset 3 and 6 pages, Next gives "#page6" and Previous
        // gives "#page2". A jump type not listed here falls through to PdfURL.
        switch (curPageTarget.PageJumpType)
        {
          case PageJumpTypeEnum.First: return "#page" + first.ToString();
          case PageJumpTypeEnum.Last: return "#page" + last.ToString();
          case PageJumpTypeEnum.Next: return "#page" + Math.Min(pageNo + curPageTarget.PageNo, last).ToString();
          case PageJumpTypeEnum.Previous: return "#page" + Math.Max(pageNo - curPageTarget.PageNo, first).ToString();
          case PageJumpTypeEnum.Absolute: return "#page" + curPageTarget.PageNo.ToString();
        }
      }
      else if (hlink.LinkTarget is C1LinkTargetDocumentLocation)
      {
        // bookmark target
        C1LinkTargetDocumentLocation locationTarget = (C1LinkTargetDocumentLocation)hlink.LinkTarget;
        if (locationTarget != null)
        {
          int docPageIndex = locationTarget.Location.PageIndex;
          // The location's page index maps through the print document's page list when c1doc is
          // given, and to index + 1 otherwise.
          pageNo = c1doc != null ? c1doc.Pages[docPageIndex].PageNo : docPageIndex + 1;
          return "#page" + pageNo.ToString();
        }
      }
      // fallback from old versions
      return hlink.PdfURL.Trim();
    }

		/// <summary>
		/// <see cref="CheckHyperlink"/> static routine.
		/// </summary>
		/// <param name="rect">Current rectangle.</param>
		/// <param name="pendingLinks">Link stack.</param>
		static void CheckHyperlink(RectangleF rect, Stack<PendingHyperlink> pendingLinks)
		{
			if (pendingLinks != null && pendingLinks.Count > 0)
				AddHyperlinkRect(rect, pendingLinks);
		}

		/// <summary>
		/// Processes a metafile record during Pdf export: tracks hyperlink areas, fonts and form fields.
		/// </summary>
		/// <param name="doc">Destination Pdf document.</param>
		/// <param name="meta">Source document's wrapping metafile converter.</param>
		/// <param name="recordType">Metafile record type.</param>
		/// <param name="flags">Record flags.</param>
		/// <param name="br">Binary reader to access record data.</param>
		/// <param name="formFields">Whether form fields are exported.</param>
		/// <param name="metafileHorizontalResolution">Metafile's horizontal resolution.</param>
		/// <param name="metafileVerticalResolution">Metafile's vertical resolution.</param>
		/// <param name="metafileInfo">Metafile metrics wrapper.</param>
		/// <param name="c1doc">This instance of <see cref="C1PrintDocument"/>.</param>
		/// <param name="allowCopyContent">Pdf content copy permission.</param>
		/// <param name="pageCount">Number of pages.</param>
		/// <param name="pageNo">Current page number.</param>
		/// <param name="pendingLinks">Pending hyperlinks stack.</param>
		/// <param name="pendingPdfPushButtonActions">Collected pending push button actions.</param>
		/// <param name="fonts">Unique fonts of the document.</param>
		internal static void PdfExportProcessGdiComment(C1PdfDocument doc, PdfMetafileConverter meta, EmfPlusRecordType recordType, int flags,
			BinaryReader br, bool formFields, 
			float metafileHorizontalResolution, float metafileVerticalResolution,
			C1MetafileInfo metafileInfo, C1PrintDocument c1doc, bool allowCopyContent, 
      int pageCount, int pageNo, ref Stack<PendingHyperlink> pendingLinks, ref List<PdfPushButton.Action> pendingPdfPushButtonActions, 
			ref C1PrintDocument.UniqueFonts fonts)
		{
			// Each case reads only the fields it needs from br, in record layout order, because
			// every read advances the stream.
			switch (recordType)
			{
				case EmfPlusRecordType.EmfEllipse:
				case EmfPlusRecordType.EmfRectangle:
				case EmfPlusRecordType.EmfRoundRect:
				case EmfPlusRecordType.EmfExtTextOutA:
				case EmfPlusRecordType.EmfExtTextOutW:
				{
					// The record's bounds, mapped through the converter's current transform,
					// become link area for the innermost pending link.
					RectangleF bounds = meta.ReadDeviceRect(br);
					bounds = meta.ApplyTransform(bounds);
					CheckHyperlink(bounds, pendingLinks);
					break;
				}
				case EmfPlusRecordType.EmfBitBlt:
				case EmfPlusRecordType.EmfStretchBlt:
				{
					// The bounds rectangle is read only to advance the stream; the destination
					// point and size that follow it replace it.
					RectangleF destRect = meta.ReadDeviceRect(br);
					PointF destPoint = meta.ReadPoint(br);
					SizeF destSize = meta.ReadSize(br);
					destRect = new RectangleF(destPoint, destSize);
					destRect = meta.ApplyTransform(destRect);
					CheckHyperlink(destRect, pendingLinks);
					break;
				}
				case EmfPlusRecordType.EmfStretchDIBits:
				{
					RectangleF destRect, destFRect = meta.ReadDeviceRect(br);
					PointF destPoint = meta.ReadPoint(br);
					// The source point and source size are read and discarded, and the six 32-bit
					// fields after them are skipped, to reach the destination size.
					meta.ReadPoint(br);
					SizeF srcSize = meta.ReadSize(br);
					br.ReadInt32();
					br.ReadInt32();
					br.ReadInt32();
					br.ReadInt32();
					br.ReadInt32();
					br.ReadInt32();
					SizeF destFSize = meta.ReadSize(br);
					destRect = new RectangleF(destPoint, destFSize);
					destRect = meta.ApplyTransform(destRect);
					CheckHyperlink(destRect, pendingLinks);
					break;
				}
				case EmfPlusRecordType.EmfExtCreateFontIndirect:
				{
					// Skips the 32-bit value ahead of the LOGFONT structure; the fields after it
					// are read in LOGFONT order.
					br.ReadInt32();
					Win32.LOGFONT lf = new Win32.LOGFONT();
					lf.lfHeight					= br.ReadInt32();
					lf.lfWidth				    = br.ReadInt32();
					lf.lfEscapement				= br.ReadInt32();
					lf.lfOrientation			= br.ReadInt32();
					lf.lfWeight					= br.ReadInt32();
					lf.lfItalic					= br.ReadByte();
					lf.lfUnderline				= br.ReadByte();
					lf.lfStrikeOut				= br.ReadByte();
					lf.lfCharSet				= br.ReadByte();
					lf.lfOutPrecision			= br.ReadByte();
					lf.lfClipPrecision			= br.ReadByte();
					lf.lfQuality				= br.ReadByte();
					lf.lfPitchAndFamily         = br.ReadByte();
					// The face name is 64 bytes, that is 32 UTF-16 characters padded with NULs.
					byte[] faceNameB = br.ReadBytes(64);
					lf.lfFaceName				= Encoding.Unicode.GetString(faceNameB, 0, faceNameB.Length);
					string newFontName = lf.lfFaceName.TrimEnd(new char[]{'\0', ' '});
					// Cutting at the first NUL also drops any leftover characters after the
					// terminator; a name that begins with NUL keeps the trimmed full string.
					int nameEnding = lf.lfFaceName.IndexOf('\0');
					if (nameEnding > 0)
						newFontName = lf.lfFaceName.Substring(0, nameEnding);
					if (newFontName != "System")
					{
						// The unique-font list is fetched from the print document when first
						// needed and kept through the ref parameter for later records.
						if (fonts == null && c1doc != null)
							fonts = c1doc.GetUniqueFonts();
						if (fonts != null)
						{
							float newFontSize;
							try
							{
                // When the font built from the LOGFONT already has the requested name, the method
                // returns without calling SetKnownFont; only a differing name leads to a lookup
                // among the document's fonts.
                using (Font logFont = Font.FromLogFont(lf, meta.HdcXform))
                {
                  if (logFont.Name == newFontName)
                    return;
									newFontSize = meta.ConvertSize(logFont.Size);
                } // using logFont
              }
							catch
							{
								// If the LOGFONT cannot be turned into a Font, the absolute value
								// of lfHeight is converted as the size instead.
								newFontSize = meta.ConvertSize((float)Math.Abs(lf.lfHeight));
							}
							bool isBold = (lf.lfWeight >= 500); // bold at least medium
							bool isItalic = (lf.lfItalic != 0);
							bool isUnderline = (lf.lfUnderline != 0);
							bool isStrikeOut = (lf.lfStrikeOut != 0);
							Font usFont = fonts.FindFont(newFontName, newFontSize, isBold, isItalic, isUnderline, isStrikeOut);
							meta.SetKnownFont(usFont);
						}
					}
					break;
				}
				case EmfPlusRecordType.EmfGdiComment:		// GDI extentions
				{
					// The first 32-bit value is skipped; the next one tells which tag, if any,
					// this comment carries.
					br.ReadInt32();
					uint ident = br.ReadUInt32();
					bool pdfExportGdiCommentEventArgsRecognized = (ident == PdfTagHyperlinkBegin);
					bool pdfExportGdiCommentEventArgsRecognized_HyperlinkEnd = (ident == PdfTagHyperlinkEnd);
					bool pdfExportGdiCommentEventArgsRecognized_PdfFormsField = (ident == PdfTagFormsField);

						if (pdfExportGdiCommentEventArgsRecognized)
						{
							// The four integers of the link area are peeked and the stream is
							// rewound, so the same bytes are read again as a device rectangle; the
							// raw values only decide whether an area was given.
							long position = br.BaseStream.Position;
							float destX = br.ReadInt32();
							float destY = br.ReadInt32();
							float destW = br.ReadInt32();
							float destH = br.ReadInt32();
							br.BaseStream.Position = position;

							RectangleF r = meta.ReadDeviceRect(br);
							// The tag text is prefixed by its count of UTF-16 characters, so twice
							// that many bytes are read.
							string txt = Encoding.Unicode.GetString(br.ReadBytes(2*br.ReadInt32()));

							C1Hyperlink hlink = null;
							try
							{
								// A tag that FromMetafileTag cannot parse pushes nothing onto the
								// stack.
								hlink = C1Hyperlink.FromMetafileTag(txt);
							}
							catch
							{
								hlink = null;
							}

							if (hlink != null)
							{
								if(pendingLinks == null)
									pendingLinks = new Stack<PendingHyperlink>();

								PendingHyperlink pending_hyperlink = new PendingHyperlink();
								pending_hyperlink.Hyperlink = hlink;
								// An all-zero area means none was given, and the link then
								// collects only rectangles from drawing records until its end tag.
								pending_hyperlink.AreaSpecified = (destX == 0f && destY == 0f && destW == 0f && destH == 0f)?false:true;
                pendingLinks.Push(pending_hyperlink);

								if (pending_hyperlink.AreaSpecified)
								{
									// The rectangle is scaled by resolution over DPI on each axis;
									// for example, X = 300 with a horizontal resolution of 96 and
									// DpiX of 300 becomes 96.
									r.X = r.X * metafileHorizontalResolution/metafileInfo.DpiX;
									r.Y = r.Y * metafileVerticalResolution/metafileInfo.DpiY;
									r.Width = r.Width * metafileHorizontalResolution/metafileInfo.DpiX;
									r.Height = r.Height * metafileVerticalResolution/metafileInfo.DpiY;
									AddHyperlinkRect(r, pendingLinks);
								}
							}
						}

                          if (pdfExportGdiCommentEventArgsRecognized_HyperlinkEnd)
                          {
                              // An end tag with an empty stack is ignored.
                              if (pendingLinks != null && pendingLinks.Count > 0)
                              {
                                  var curLink = pendingLinks.Pop();
                                  string linkURL = BuildLinkURL(curLink.Hyperlink, pageNo, pageCount, doc, c1doc);

                                  // An empty URL drops the link's rectangles; otherwise every
                                  // collected rectangle becomes a separate PDF link to the same
                                  // target.
                                  if (linkURL != null && linkURL.Length > 0)
                                  {
                                    foreach (RectangleF rect in curLink.Rects)
                                    {
                                      doc.AddLink(linkURL, rect);
                                    } // foreach
                                  }

                              }
                          }
                          else if (pdfExportGdiCommentEventArgsRecognized_PdfFormsField)
                          {
                              // With form-field export off, the rest of the record is left unread
                              // and SkipImageRect is not changed.
                              if (!formFields)
                                  return;

                              var area = meta.ReadDeviceRect(br);
                              // fullArea keeps the unscaled rectangle for SkipImageRect and for
                              // placing check-box and radio labels, while area is converted for
                              // the field itself.
                              var fullArea = area;

                              // The horizontal ratio alone scales both axes.
                              var scale = metafileHorizontalResolution / metafileInfo.DpiX;
                              area.X *= scale;
                              area.Y *= scale;
                              area.Width *= scale;
                              area.Height *= scale;

                              // Field data follows in fixed order: type, two skipped integers, a
                              // color read and discarded, text color, font name, size and style,
                              // one skipped integer, border flag and group number. Then come
                              // value, tooltip, item strings, name and encoded actions, each
                              // string prefixed by its character count.
                              var type = (PdfFieldType)br.ReadInt32(); // field type
                              br.ReadInt32();
                              br.ReadInt32();
                              Color.FromArgb(br.ReadInt32());
                              var foreClr = Color.FromArgb(br.ReadInt32());     // text color
                              var text = Encoding.Unicode.GetString(br.ReadBytes(2 * br.ReadInt32()));  // font name
                              var fSize = br.ReadSingle();                       // font size
                              var fStyle = (FontStyle)br.ReadInt32();           // font style
                              br.ReadInt32();
                              var border = br.ReadInt32();                      // border
                              var group = br.ReadInt32();                       // radio button fieldgoup
                              var valueX = Encoding.Unicode.GetString(br.ReadBytes(2 * br.ReadInt32()));
                              // Without copy permission the value is blanked, so the field's
                              // contents are not exported.
                              if (!allowCopyContent)
                                  valueX = string.Empty;
                              var tooltip = Encoding.Unicode.GetString(br.ReadBytes(2 * br.ReadInt32()));
                              var strings = Encoding.Unicode.GetString(br.ReadBytes(2 * br.ReadInt32()));
                              var name = Encoding.Unicode.GetString(br.ReadBytes(2 * br.ReadInt32()));
                              var actions = Encoding.Unicode.GetString(br.ReadBytes(2 * br.ReadInt32()));

							// Field types not handled below add no field and leave SkipImageRect
							// unchanged.
							switch (type)
							{
								case PdfFieldType.Button:
                    PdfPushButton btn = new PdfPushButton();

                    // Actions are attached before the button is added, and each decoded action is
                    // also collected in pendingPdfPushButtonActions.
                    AddPushButtonActions(btn, actions, doc, ref pendingPdfPushButtonActions);
                    if (border != 0)
									{
										btn.BorderWidth = FieldBorderWidth.Thin;
										btn.BorderStyle = FieldBorderStyle.Solid;
										btn.BorderColor = SystemColors.ControlDarkDark;
									}
									btn.Font = new Font(text, fSize, fStyle);
									btn.ToolTip = tooltip;
									if (name != string.Empty)
										btn.Name = name;
                    btn.Value = valueX;
                    doc.AddField(btn, area);

                    // prevent background being copied into split page
                    meta.SkipImageRect = fullArea;
									break;

								case PdfFieldType.CheckBox:

									PdfCheckBox chk = new PdfCheckBox();
									if (border != 0)
									{
										chk.BorderWidth = FieldBorderWidth.Thin;
										chk.BorderStyle = FieldBorderStyle.Solid;
										chk.BorderColor = SystemColors.ControlDarkDark;
									}
									chk.ToolTip = tooltip;
									if (name != string.Empty)
										chk.Name = name;
									// The stored value is compared with "true" case-insensitively;
									// any other value, including an empty one, leaves the box
									// unchecked.
									if (valueX.ToLower().Equals("true"))
									{
										chk.DefaultValue = true;
										chk.Value = true;
									}
									else
									{
										chk.DefaultValue = false;
										chk.Value = false;
									}
									// The check box is a square whose side equals the font size,
									// centred vertically in the area; for example, Top 100, Height
									// 20 and size 10 give a box whose top is at 105.
									float rSize = (float)fSize;
									float rT = area.Top + (area.Height - rSize)/2;
									doc.AddField(chk, new RectangleF(area.Left, rT, rSize, rSize));

                  using (SolidBrush clrBr = new SolidBrush(foreClr))
                  {
                    // The label is placed in fullArea's units: the box side and the font size are
                    // divided by scale, the text starts one unit right of the box, and its top
                    // lines up with the box's top.
                    float tbConvSize = rSize / scale;
                    float tbLeft = fullArea.Left + tbConvSize + 1;
                    float tbTop = fullArea.Top + (fullArea.Height - tbConvSize) / 2;
                    doc.DrawString(strings, new Font(text, (float)(fSize / scale), fStyle), clrBr, new PointF(tbLeft, tbTop));
                  }

									// prevent background being copied into split page
                  meta.SkipImageRect = fullArea; // skip the whole area being drawn
					
									break;

								case PdfFieldType.RadioButton:

									// Radio buttons get no border and no custom name; a
									// non-negative group number gives them the name "RadioGroupN",
									// so radios with the same number share one field name.
									PdfRadioButton radio = new PdfRadioButton();
									radio.ToolTip = tooltip;
									if (group >= 0)
										radio.Name = string.Format("RadioGroup{0}", group);
									if (valueX.ToLower().Equals("true"))
									{
										radio.DefaultValue = true;
										radio.Value = true;
									}
									else
									{
										radio.DefaultValue = false;
										radio.Value = false;
									}
									float rdSize = (float)fSize;
									float rdT = area.Top + (area.Height - rdSize)/2;
									doc.AddField(radio, new RectangleF(area.Left, rdT, rdSize, rdSize));

                  using (SolidBrush clrBr = new SolidBrush(foreClr))
                  {
                    float tbConvSize = rdSize / scale;
                    float tbLeft = fullArea.Left + tbConvSize + 1;
                    float tbTop = fullArea.Top + (fullArea.Height - tbConvSize) / 2;
                    doc.DrawString(strings, new Font(text, (float)(fSize / scale), fStyle), clrBr, new PointF(tbLeft, tbTop));
                  }

									// prevent background being copied into split page
                  meta.SkipImageRect = fullArea; // skip the whole area being drawn
									break;

								case PdfFieldType.TextBox:

									PdfTextBox txt = new PdfTextBox();
									if (border != 0)
									{
										// Text boxes and combo boxes use a thick border, where
										// buttons and check boxes use a thin one.
										txt.BorderWidth = FieldBorderWidth.Thick;
										txt.BorderStyle = FieldBorderStyle.Solid;
										txt.BorderColor = SystemColors.ControlDarkDark;
									}
									txt.Font = new Font(text, fSize, fStyle);
                    txt.ToolTip = tooltip;
									if (name != string.Empty)
										txt.Name = name;
                    txt.DefaultText = valueX;
									txt.Text = valueX;
									doc.AddField(txt, area);

									// prevent background being copied into split page
                  meta.SkipImageRect = fullArea; // skip the whole area being drawn
									break;

								case PdfFieldType.ComboBox:

									PdfComboBox cmbx = new PdfComboBox();
									if (border != 0)
									{
										cmbx.BorderWidth = FieldBorderWidth.Thick;
										cmbx.BorderStyle = FieldBorderStyle.Solid;
										cmbx.BorderColor = SystemColors.ControlDarkDark;
									}
									cmbx.Font = new Font(text, fSize, fStyle);
									cmbx.DefaultValue = string.Empty;
									// Items are separated by the \x01 character, and empty entries
									// are skipped. Item values are 1-based positions among the
									// kept items; for example, "\x01A\x01B" with value "B" yields
									// items A and B, with B selected as 2.
									string[] separators = strings.Split('\x01');
									List<string> lst = new List<string>();
									for (int index = 0; index < separators.Length; index++)
									{
										string value = separators[index];
										if (value == string.Empty)
											continue;
										int valueToSave = lst.Count + 1;
										if (value.Equals(valueX))
										{
											cmbx.DefaultValue = valueToSave;
											cmbx.Value = valueToSave;
										}
										lst.Add(value);
									}
									// A value with no item list becomes the only item and is
									// selected as 1.
									if (valueX != string.Empty && lst.Count == 0)
									{
										lst.Add(valueX);
										cmbx.DefaultValue = 1;
										cmbx.Value = 1;
									}
									
									cmbx.Items.AddRange(lst);
                  cmbx.ToolTip = tooltip;
									if (name != string.Empty)
										cmbx.Name = name;
									cmbx.Text = valueX;
									doc.AddField(cmbx, area);

									// prevent background being copied into split page
                  meta.SkipImageRect = fullArea; // skip the whole area being drawn
									break;
							}
						}

						break;
					}
				default:
					break;
			}
		}
	}
}
