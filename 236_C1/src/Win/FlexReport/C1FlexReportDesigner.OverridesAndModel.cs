/*
 * Keeps the designer's band and brick view in step with the report and maps it to the screen.
 * RebuildModel builds one Band per model subsection and one Brick per field, in display order.
 * Edit methods change three parallel lists together: the report's fields, the model's fields and
 * the band's bricks. Each edit raises _updatingModel, then redraws and updates the scroll range.
 * The geometry and hit-test methods turn band and brick positions into client coordinates using
 * _tlOffset and ZoomFactor. The selection helpers walk sections, bands and bricks in the same
 * top-to-bottom order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport
{
	public partial class C1FlexReportDesigner: DxControlBase, IRenderResourcesProvider
	{
		#region Overrides

		protected override void OnMouseCaptureChanged(EventArgs e)
		{
			// When the control loses mouse capture, any running mouse operation is ended and kept
			// (cancel is false), not rolled back.
			if (!Capture) EndMouseOperation(false);
			base.OnMouseCaptureChanged(e);
		}

		void EndMouseOperation(bool cancel)
		{
			// The current operation is cleared from the field before End or Cancel runs, so a
			// nested call made during them finds nothing and does not end it twice.
			_pendingMouseAction = MouseMoveAction.None;
			if (_currentMouseOp != null)
			{
				var mo = _currentMouseOp;
				_currentMouseOp = null;
				if (cancel) mo.Cancel();
				else mo.End();
				_createFieldInfo = null;
				// Geometry is checked once, after the operation has ended or been rolled back,
				// with _updatingModel raised for the call, as in the model edits below.
				_updatingModel++;
				ValidateReportGeometry();
				_updatingModel--;
			}
			// The cursor is reset even when no operation was running.
			Cursor = Cursors.Default;
		}

		/// <remarks>
		/// The default IsInputKey implementation blocks Escape, Up, Down, Left, Right, Tab.
		/// We don't want Escape for mouse operations cancellation, but want most others.
		/// This is exactly the same list of handled keys, except for Escape.
		/// </remarks>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Tab:
				case Keys.Return:

				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:

				case Keys.Shift | Keys.Back | Keys.LButton:
				case Keys.Shift | Keys.Space | Keys.MButton | Keys.LButton:
				case Keys.Shift | Keys.Space | Keys.MButton | Keys.RButton:
				case Keys.Shift | Keys.Space | Keys.MButton | Keys.RButton | Keys.LButton:
				case Keys.Shift | Keys.Space | Keys.Back:

				case Keys.Control | Keys.Space | Keys.MButton | Keys.LButton:
				case Keys.Control | Keys.Space | Keys.MButton | Keys.RButton:
				case Keys.Control | Keys.Space | Keys.MButton | Keys.RButton | Keys.LButton:
				case Keys.Control | Keys.Space | Keys.Back:
				case Keys.Control | Keys.Y:
				case Keys.Control | Keys.Z:
				case Keys.Control | Keys.Add:
				case Keys.Control | Keys.Subtract:

				case Keys.Alt | Keys.Space | Keys.MButton | Keys.LButton:
				case Keys.Alt | Keys.Space | Keys.MButton | Keys.RButton:
				case Keys.Alt | Keys.Space | Keys.MButton | Keys.RButton | Keys.LButton:
				case Keys.Alt | Keys.Space | Keys.Back:

				case Keys.Shift | Keys.Space | Keys.MButton | Keys.Alt | Keys.LButton:
				case Keys.Shift | Keys.Space | Keys.MButton | Keys.Alt | Keys.RButton:
				case Keys.Shift | Keys.Space | Keys.MButton | Keys.Alt | Keys.RButton | Keys.LButton:
				case Keys.Shift | Keys.Space | Keys.Back | Keys.Alt:
					// Returning true sends these keys to OnKeyDown instead of letting the form use
					// them for dialog navigation.
					return true;
				default:
					// Any other key, including Escape, is left to the base rules.
					return base.IsInputKey(keyData);
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
				// F2 starts in-place editing and is consumed, so base.OnKeyDown and the KeyDown
				// event never see it.
				if (e.KeyCode == Keys.F2)
				{
					StartEditingField();
					return;
				}
			base.OnKeyDown(e);
		}

		protected override void CreateDeviceResources()
		{
			base.CreateDeviceResources();

			_solidBrush = SolidColorBrush.Create(D2DDeviceContext, ColorF.Black);

			_strokeStyleProperties = new StrokeStyleProperties();
			_strokeStyleProperties.LineJoin = LineJoin.Miter;
			// With the miter limit at MaxValue, sharp corners always stay mitered and are never
			// beveled.
			_strokeStyleProperties.MiterLimit = float.MaxValue;
			_strokeStyleProperties.DashCap = CapStyle.Square;
			_strokeStyleProperties.DashStyle = DashStyle.Custom;
			float penWidth = 0.5f;
			float penDashLen = 6;
			// Direct2D custom dash lengths are multiples of the stroke width. With width 0.5 and
			// length 6, dash = 6*0.55/0.5 = 6.6 widths and gap = 6*0.51/0.5 = 6.12 widths, which
			// is 3.3 and 3.06 units.
			var strokeStyleDashes = new float[2] { penDashLen * 0.55f / penWidth, penDashLen * 0.51f / penWidth };	// In units of stroke's width
			_strokeStyle = StrokeStyle.Create(D2DFactory, ref _strokeStyleProperties, strokeStyleDashes);

			// The image store is created with the other device resources and disposed with them in
			// DiscardDeviceResources.
			_imageStore = new ImageStore(this);
		}

		protected override void DiscardDeviceResources()
		{
			DXUtil.Dispose(ref _solidBrush);
			DXUtil.Dispose(ref _strokeStyle);

			// There is no null check, so this assumes CreateDeviceResources has run.
			_imageStore.Dispose();
			_imageStore = null;

			base.DiscardDeviceResources();
		}

		protected override void ContentRectChanged()
		{
			base.ContentRectChanged();
		}


		protected override void PrepareContentForRender()
		{
			base.PrepareContentForRender();
		}

		#endregion

		#region Model operations

		/// <summary>
		/// Rebuilds the model and the bands from the specified report.
		/// </summary>
		void RebuildModel(C1FlexReport report)
		{
			// Cached hit-test results point at bands that are about to be replaced, so they are
			// dropped first.
			_mouseHTI.Clear();
			_mouseDownHTI = null;

			// Bands are recreated, so collapsed state is stored by section type and subsection
			// index. A new band that matches a stored pair is collapsed again.
			var collapsedSections = new List<Tuple<SectionTypeEnum, int>>();
			foreach (var b in _bands.Where(b_ => b_.Collapsed))
				collapsedSections.Add(Tuple.Create(b.SubSection.Owner.Section.Type, b.SubSection.SubSection.Index));

			// The selection is saved before the selector is cleared and restored only when a
			// report is present.
			var savedSelection = _selector.SaveState();

			_bands.Clear();

			_selector.BeginUpdate();
			_selector.Clear();

			_objectDesigners.Clear();
			_model = new ModelReport(this, report);
			if (_model != null)
			{
				for (int si = 0; si < _model.Sections.Count; si++)
				{
					ModelSection section = _model.Sections[si];

					for (int sisi = 0; sisi < section.SubSections.Count; sisi++)
					{
						ModelSubSection mss = section.SubSections[sisi];

						// Bands are added section by section, then subsection by subsection, so a
						// band's index in _bands matches its vertical position.
						var b = new Band(this, mss);

						if (collapsedSections.Contains(Tuple.Create(section.Section.Type, mss.SubSection.Index)))
							b.Collapsed = true;

						SetBandCaption(b, section, mss, sisi);

						for (int fi = 0; fi < mss.Fields.Count; fi++)
						{
							// Bricks keep the order of the subsection's fields.
							b.Bricks.Add(new Brick(mss.Fields[fi]));
						}

						_bands.Add(b);
					}
				}
			}

			if (report != null) _selector.RestoreState(savedSelection);
			_selector.EndUpdate();

			InvalidateRT(true);
			UpdateScrollRange();
		}

		void SetBandCaption(Band band, ModelSection sec, ModelSubSection ssec, int issec)
		{
			var tc = band.Caption;
			// gi is -1 when the section belongs to no group. Otherwise the group's name and
			// GroupBy go into the second caption text.
			var gi = GetGroupIdx(sec.Section);
			var gr = gi == -1 ? null : Report.Groups[gi];
			switch (_captionsVisibility)
			{
				case CaptionsVisibility.All:
					tc.Visibility = TopCaptionVisibility.Visible;
					// In All mode, a section with one subsection shows the section name. When a
					// section has several subsections, each shows its own display name and only
					// the first carries the group text, such as "Name (GroupBy)".
					if (sec.SubSections.Count == 1)
						tc.Text1 = sec.Section.Name ?? string.Empty;
					else
						tc.Text1 = GetSubSectionDisplayName(ssec.SubSection);
					if (issec == 0 && gr != null)
						tc.Text2 = $"{gr.Name} ({gr.GroupBy})";
					else
						tc.Text2 = string.Empty;
					break;
				case CaptionsVisibility.Section:
					// In Section mode, only the first subsection gets a full caption. The others
					// become hairlines with empty texts.
					if (issec == 0)
					{
						tc.Visibility = TopCaptionVisibility.Visible;
						tc.Text1 = sec.Section.Name ?? string.Empty;
						if (gr != null)
							tc.Text2 = $"{gr.Name} ({gr.GroupBy})";
						else
							tc.Text2 = string.Empty;
					}
					else
					{
						tc.Visibility = TopCaptionVisibility.Hairline;
						tc.Text1 = string.Empty;
						tc.Text2 = string.Empty;
					}
					break;
				case CaptionsVisibility.Hairline:
					// Hairline and Hidden modes change only the visibility and leave Text1 and
					// Text2 as they were.
					tc.Visibility = TopCaptionVisibility.Hairline;
					break;
				case CaptionsVisibility.Hidden:
					tc.Visibility = TopCaptionVisibility.Hidden;
					break;
			}
		}

		void RemoveBrick(int bandIdx, int brickIdx)
		{
			_updatingModel++;
			var bd = _bands[bandIdx];
			var b = _bands[bandIdx].Bricks[brickIdx];
			// The field is removed from the report subsection, the model subsection and the band,
			// in that order. The indices are not checked, so an invalid index throws.
			bd.SubSection.SubSection.Fields.Remove(b.Field.Field);
			bd.SubSection.Fields.Remove(b.Field);
			bd.Bricks.RemoveAt(brickIdx);
			_updatingModel--;
			InvalidateRT(true);
			UpdateScrollRange();
		}

		void MoveBrick(int bandIdx, int brickIdx, int newBandIdx)
		{
			_updatingModel++;
			// The brick, its model field and its report field are captured before RemoveBrick
			// detaches them, so they can be attached to the target band.
			var b = _bands[bandIdx].Bricks[brickIdx];
			var f = b.Field;
			var ff = f.Field;
			// _updatingModel is a counter, so the increment inside RemoveBrick nests and the count
			// stays above zero until the end of this method.
			RemoveBrick(bandIdx, brickIdx);
			var nb = _bands[newBandIdx];
			f.ChangeOwner(nb.SubSection);
			nb.SubSection.Fields.Add(f);
			nb.Bricks.Add(b);
			// The report field is added only when the model field wraps one.
			if (ff != null)
				nb.SubSection.SubSection.Fields.Add(ff);
			_updatingModel--;
		}

		bool RemoveBand(int bandIdx)
		{
			var b = _bands[bandIdx];
			// A section's last subsection cannot be removed. The method returns false and changes
			// nothing.
			if (b.SubSection.SubSection.ParentSection.SubSections.Count == 1)
				return false;
			_updatingModel++;
			// Bricks are removed from last to first, so the indices still to be removed stay
			// valid.
			for (int i = b.Bricks.Count - 1; i >= 0; i--)
				RemoveBrick(bandIdx, i);
			b.SubSection.SubSection.ParentSection.SubSections.Remove(b.SubSection.SubSection);
			b.SubSection.Owner.SubSections.Remove(b.SubSection);
			_bands.RemoveAt(bandIdx);
			int idx = 0;
			// The bands still in the section get their captions rebuilt with new positions, so
			// whichever band is now first gets the full section caption.
			foreach (var sb in b.GetBandsInSection(this))
				SetBandCaption(sb, b.SubSection.Owner, sb.SubSection, idx++);
			_updatingModel--;
			InvalidateRT(true);
			UpdateScrollRange();
			return true;
		}

		Band AddSubSection(SubSection subSection)
		{
			_updatingModel++;
			var parent = _model.GetModelSection(subSection.ParentSection);
			var mss = new ModelSubSection(subSection, parent);
			parent.SubSections.Add(mss);
			// The new band goes right after the last band of the same section. If the section has
			// no band, FindLastIndex gives -1 and the band goes in at index 0.
			var lastInSecIdx = _bands.FindLastIndex(band_ => band_.SubSection.Owner == parent);
			var b = new Band(this, mss);
			_bands.Insert(lastInSecIdx + 1, b);
			int idx = 0;
			foreach (var sb in b.GetBandsInSection(this))
				SetBandCaption(sb, parent, sb.SubSection, idx++);
			_updatingModel--;
			InvalidateRT(true);
			UpdateScrollRange();
			return b;
		}

		#endregion

		#region Geometry

		private void ReportDefinitionChanged(object sender, EventArgs e)
		{
			// In design mode, undo history, selection, collapsed state and scroll offset are
			// reset, then the model is rebuilt from the new definition.
			if (DesignMode)
			{
				_undo.Clear();
				_selector.Clear();
				// Bands are expanded before RebuildModel reads their collapsed state, so none of
				// it carries into the new model.
				_bands.ForEach(b_ => b_.Collapsed = false);
				UpdateTlOffset(0, 0);
				RebuildModel(Report);
			}
			// Listeners are told of the change in both modes.
			OnValuesChanged(ValuesChangedEventArgs.Default);
		}


		bool UpdateTlOffset(float newOffsetX, float newOffsetY)
		{
			// In-place editing ends before scrolling, and cached hit results are cleared once the
			// offset changes.
			EndInplaceEditing(false);
			// The offsets are never positive. Y is clamped between c_maxZoomFactor − total band
			// height and 0, so a positive request becomes 0 and a request past the end stops at
			// the lower limit. Returning false tells the caller nothing moved.
			newOffsetX = Math.Min(Math.Max(newOffsetX, c_maxZoomFactor - GetMaxWidth()), 0);
			newOffsetY = Math.Min(Math.Max(newOffsetY, c_maxZoomFactor - GetBandsHeight(-1)), 0);
			if (newOffsetX == _tlOffset.X && newOffsetY == _tlOffset.Y)
				return false;
			_tlOffset.X = newOffsetX;
			_tlOffset.Y = newOffsetY;
			_mouseHTI.Clear();
			return true;
		}


		RectF BandToClient(BBId id)
		{
			if (!id.IsBand) return RectF.Empty;
			if (id.FindBandBrick(this, out int bi, out _)) return BandToClient(bi);
			return RectF.Empty;
		}

		RectF BandToClient(int bandIndex, bool caption = true)
		{
			if (bandIndex < 0 || bandIndex >= _bands.Count) return RectF.Empty;
			float dx = ContentRect.X;
			// GetBandsHeight(bandIndex) is the band's vertical offset from the top of the content.
			// GetBandsHeight(-1) is used elsewhere as the total height.
			float h = GetBandsHeight(bandIndex);
			float dy = ContentRect.Y + _tlOffset.Y + h;
			var b = _bands[bandIndex];
			// Width is the section width at the current zoom. The height covers both caption and
			// body.
			var width = b.SubSection.Owner.Width * ZoomFactor;
			var r = new RectF(ContentRect.X + _tlOffset.X, dy, width, b.GetTotalHeight(ZoomFactor));
			if (!caption)
				r.Top += b.CaptionHeight;
			return r;
		}

		RectF BrickToClient(BBId id)
		{
			if (id.FindBandBrick(this, out int bid, out int bkid))
				return BrickToClient(bid, bkid);
			return RectF.Empty;
		}

		RectF BrickToClient(int bandIndex, int brickIndex)
		{
			if (bandIndex < 0 || bandIndex >= _bands.Count) return RectF.Empty;
			var band = _bands[bandIndex];
			if (brickIndex < 0 || brickIndex >= band.Bricks.Count) return RectF.Empty;
			var b = band.Bricks[brickIndex];
			float dx = ContentRect.X + _tlOffset.X + b.Bounds.Left * ZoomFactor;
			float h = GetBandsHeight(bandIndex);
			// Brick bounds are stored unzoomed and scaled here, but the caption height is added
			// unscaled. For example, with zoom 2, ContentRect.Y 0, _tlOffset.Y -30, band offset
			// 100, caption 20 and brick Top 10: dy = 0 − 30 + 100 + 20 + 20 = 110.
			float dy = ContentRect.Y + _tlOffset.Y + h + band.CaptionHeight + b.Bounds.Top * ZoomFactor;
			return new RectF(dx, dy, b.Bounds.Width * ZoomFactor, b.Bounds.Height * ZoomFactor);
		}

		int TopVisibleBand()
		{
			for (int bi = 0; bi < _bands.Count; bi++)
				if (IsBandVisible(bi))
					return bi;
			// Returns -1 when no band is visible.
			return -1;
		}

		#endregion


		#region Hit test

		// Hit-tests current content and returns a value that describes the element under point.
		HitTestInfo HitTest(int clientX, int clientY, bool forceContentHit, int brickHitSensitivity)
		{
			int hitBand;
			int hitBrick = -1;
			Point2F? ptInCaption, ptInBand;
			bool inContent = BandHitTest(clientX, clientY, forceContentHit, out hitBand, out ptInCaption, out ptInBand);

			var rArea = HitTestArea.None;
			BBId id = BBId.Zero;

			if (inContent)
			{
				// Bricks are tested only when the point is in a band body, never in its caption.
				if (ptInBand.HasValue)
					hitBrick = BrickHitTest(hitBand, ptInBand.Value, brickHitSensitivity);
				if (hitBrick >= 0)
				{
					rArea = HitTestArea.Brick;
					id = _bands[hitBand].Bricks[hitBrick].Id;
				}
				else if (hitBand >= 0)
				{
					id = _bands[hitBand].Id;
					if (ptInCaption.HasValue)
					{
						// Adding _tlOffset.X back gives the distance from the content's left edge,
						// so the buttons ignore horizontal scrolling. The first 20 px are the
						// section button, shown on section-header bands only, and up to 36 px is
						// the band button. For example, x = 10 on a non-header band gives
						// BandCollapseButton.
						if (ptInCaption.Value.X + _tlOffset.X < 20 && _bands[hitBand].IsSectionHeader)
						{
							rArea = HitTestArea.SectionCollapseButton;
						}
						else if (ptInCaption.Value.X + _tlOffset.X < 36)
						{
							rArea = HitTestArea.BandCollapseButton;

						}
						else
						{
							rArea = HitTestArea.BandCaption;
						}
					}
					else
					{
						rArea = HitTestArea.BandBody;
					}
				}
				else
				{
					rArea = HitTestArea.EmptyArea;
				}
			}
			else
			{
				// Outside the bands, the point is sorted into areas by rectangles from _geometry.
				// hitBand stays -1.
				if (ContentRect.Contains(clientX, clientY))
					rArea = HitTestArea.EmptyArea;
				else if (ClientRectangle.Contains(clientX, clientY))
				{
					if (_geometry._reportSelectorRect.Contains(clientX, clientY))
						rArea = HitTestArea.ReportSelector;
					else if (_geometry._topRulerRect.Contains(clientX, clientY))
						rArea = HitTestArea.RulerHorz;
					else if (_geometry._leftRulerRect.Contains(clientX, clientY))
						rArea = HitTestArea.RulerVert;
					else if (_geometry._leftIndicatorVisible && _geometry._leftIndicatorStrip.Contains(clientX, clientY))
						rArea = HitTestArea.LeftIndicatorMargin;
				}
			}

			return new HitTestInfo(rArea, hitBand, hitBrick, id, ptInCaption, ptInBand);
		}

		bool BandHitTest(int clientX, int clientY, bool forceContentHit, out int bandIndex, out Point2F? ptInCaption, out Point2F? ptInBody)
		{
			bandIndex = -1;
			ptInCaption = ptInBody = null;
			// forceContentHit skips the ContentRect check, so points outside it still map to a
			// band.
			if (!forceContentHit)
			{
				if (!ContentRect.Contains(clientX, clientY)) return false;
			}

			float h = 0;
			for (int i = 0; i < _bands.Count; i++)
			{
				var b = _bands[i];
				float top = h + _tlOffset.Y + ContentRect.Top;
				// The caption comes before the body, and GetTotalHeight covers both. A point above
				// the first band also counts as its caption, with a negative Y.
				if (clientY < top + b.CaptionHeight)
				{
					bandIndex = i;
					ptInCaption = new Point2F(clientX - _tlOffset.X - ContentRect.Left, clientY - top);
					return true;
				}
				if (clientY < top + b.GetTotalHeight(ZoomFactor))
				{
					bandIndex = i;
					ptInBody = new Point2F(clientX - _tlOffset.X - ContentRect.Left, clientY - top - b.CaptionHeight);
					return true;
				}
				// Last band check...
				if (i == _bands.Count - 1)
				{
					bandIndex = i;
					ptInBody = new Point2F(clientX - _tlOffset.X - ContentRect.Left, clientY - top - b.CaptionHeight);
					return true;
				}
				h += b.GetTotalHeight(ZoomFactor);
			}

			return false;
		}

		int BrickHitTest(int bandIndex, Point2F ptInBandBody, int sensitivity)
		{
			if (bandIndex < 0 || bandIndex >= _bands.Count) return -1;
			// The point is converted to unzoomed units, so sensitivity applies in report units and
			// not in pixels.
			ptInBandBody.Scale(1.0f / ZoomFactor);
			var band = _bands[bandIndex];

			var selectedId = _selector.PrimarySelection;

			// Selected brick may hide other bricks fully, so it will always be checked at first

			var hitBricks = new List<Tuple<int, RectF>>();
			for (int bi = 0; bi < band.Bricks.Count; bi++)
			{
				var brick = band.Bricks[bi];
				var rect = brick.Bounds;
				rect.Inflate(sensitivity, sensitivity);
				if (rect.Contains(ptInBandBody.X, ptInBandBody.Y))
				{
					hitBricks.Add(Tuple.Create(bi, rect));
					if (selectedId == brick.Id)
					{
						// If selected brick is deflated brick rectangle by sensitivity * 2, and the point is inside it,
						// the hit can only be for the selected brick
						var rectInflated = rect;
						// The inner rectangle is the brick's bounds shrunk by sensitivity. For
						// bounds 0..100 and sensitivity 3, the outer band is -3..103 and the inner
						// is 3..97, so x = 1 counts as the selected brick's edge and returns at
						// once.
						rectInflated.Inflate(-sensitivity * 2, -sensitivity * 2);
						if (!rectInflated.Contains(ptInBandBody.X, ptInBandBody.Y)) return bi;
					}
				}
				
				if (selectedId == brick.Id)
				{
					// Check move handle
					var brectInflated = new RectF(rect.X + 5, rect.Y - 6, 14, 14);
					if (brectInflated.Contains(ptInBandBody.X, ptInBandBody.Y)) return bi;
				}
			}


			switch (hitBricks.Count)
			{
				case 0:
					return -1;
				case 1:
					return hitBricks[0].Item1;
				default:
					// Find smallest area
					double minArea = double.MaxValue;
					int selIdx = 0;
					foreach (var br in hitBricks)
					{
						float area = br.Item2.Width * br.Item2.Height;
						if (area < minArea)
						{
							minArea = area;
							selIdx = br.Item1;
						}
					}
					return selIdx;
			}
		}

		#endregion

		#region Selection and Keyboard

		/// <summary>
		/// Returns non-null, unique selected indeces.
		/// </summary>
		List<Tuple<int, int>> GetSelectedNonDummyBricks()
		{
			var res = new List<Tuple<int, int>>();
			bool first = true;
			foreach (var id in _selector.SelectedItems.Where(id_ => id_.IsBrick))
			{
				if (id.FindBandBrick(this, out int bi, out int bki) && bki >= 0)
				{
					var b = _bands[bi].Bricks[bki];
					// If the first resolved brick is a dummy, the result is empty. Later dummies
					// are just skipped.
					if (first && b.Field.IsDummy) return res;
					first = false;
					if (!b.Field.IsDummy)
						res.Add(Tuple.Create(bi, bki));
				}
			}
			return res;
		}

		List<FieldBaseDesigner> GetSelectedFieldDesigners()
		{
			var res = new List<FieldBaseDesigner>();
			var ids = GetSelectedNonDummyBricks();
			foreach (var idx in ids)
			{
				// Returns one designer per selected non-dummy brick, in selection order.
				var designer = _bands[idx.Item1].Bricks[idx.Item2].Field.Designer;
				res.Add(designer);
			}
			return res;
		}

		List<VisualObjectDesigner> GetSelectedVisualDesigners()
		{
			var res = new List<VisualObjectDesigner>();

			// Section designers come first, then subsection designers for selected bands and field
			// designers for non-dummy bricks.
			foreach (var id in _selector.SelectedSections)
			{
				var band = id.FindBand(this);
				if (band != null) res.Add(band.SubSection.Owner.Designer);
			}

			foreach (var id in _selector.SelectedItems)
			{
				if (id.IsBand)
				{
					var band = id.FindBand(this);
					if (band != null) res.Add(band.SubSection.Designer);
				}
				else if (id.IsBrick)
				{
					var brick = id.FindBrick(this);
					if (brick != null && !brick.Field.IsDummy) res.Add(brick.Field.Designer);
				}
			}

			return res;
		}

		/// <summary>
		/// Forward order: a section stop (isSection true), then the band itself (brickIdx -1), then
		/// its bricks from 0, then the next band. For example, with A (a section start, 2 bricks)
		/// then B (same section): start → (0,-1,section) → (0,-1) → (0,0) → (0,1) → (1,-1) →
		/// (-1,-1), the end.
		/// </summary>
		void MoveForward(ref int bandIdx, ref int brickIdx, ref bool isSection)
		{
			if (_bands.Count == 0)
			{
				bandIdx = brickIdx = -1;
				isSection = false;
				return;
			}
			if (isSection)
			{
				isSection = false;
				return;
			}
			if (bandIdx < 0 || bandIdx >= _bands.Count)
			{
				bandIdx = 0;
				brickIdx = -1;
				isSection = true;
				return;
			}
			if (brickIdx + 1 < _bands[bandIdx].Bricks.Count)
			{
				brickIdx++;
				isSection = false;
				return;
			}
			if (bandIdx + 1 < _bands.Count)
			{
				bandIdx++;
				brickIdx = -1;
				// The section stop is entered only when the new band's index equals its
				// GetSectionBandIdx result.
				isSection = bandIdx == _bands[bandIdx].GetSectionBandIdx(this);
				return;
			}
			bandIdx = brickIdx = -1;
			isSection = false;
		}

		void MoveBack(ref int bandIdx, ref int brickIdx, ref bool isSection)
		{
			if (_bands.Count == 0)
			{
				bandIdx = brickIdx = -1;
				isSection = false;
				return;
			}
			if (bandIdx < 0 || bandIdx >= _bands.Count)
			{
				// Going back from outside the range starts at the last band's last brick. When
				// that band has no bricks, this is -1, the band itself.
				bandIdx = _bands.Count - 1;
				brickIdx = _bands[_bands.Count - 1].Bricks.Count - 1;
				isSection = false;
				return;
			}
			if (brickIdx >= 0)
			{
				brickIdx--;
				isSection = false;
				return;
			}
			// From the band itself, the step goes to its section stop when the band starts a
			// section. Otherwise it goes to the previous band's last brick.
			if (!isSection && bandIdx == _bands[bandIdx].GetSectionBandIdx(this))
			{
				isSection = true;
				return;
			}
			if (bandIdx - 1 >= 0)
			{
				bandIdx--;
				brickIdx = _bands[bandIdx].Bricks.Count - 1;
				isSection = false;
				return;
			}
			bandIdx = brickIdx = -1;
			isSection = false;
		}

		bool SelectNextInternal(bool forward, bool skipCollapsed)
		{
			_selector.BeginUpdate();
			try
			{
				// Steps until a brick or band is reached. With skipCollapsed set, every section
				// stop is passed over. Without it, the band at a section stop is expanded and the
				// step ends there.
				while (SelectNextInternal(forward, out int ipb, out bool iss))
				{
					if (!iss) return true;
					if (!skipCollapsed)
					{
						_bands[ipb].Collapsed = false;
						return true;
					}
				}
				return false;
			}
			finally
			{
				// The selector update ends in finally, so it resumes even if stepping throws.
				_selector.EndUpdate();
			}
		}
		#endregion
	}
}
