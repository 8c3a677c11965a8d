/*
 * Keeps the designer's current selection as two ordered lists of BBId values: one for bands or
 * bricks and one for whole sections. The first entry of each list is the primary one. The Select,
 * Deselect, Clear and rubber-band methods edit those lists and then notify the owner through
 * OnSelectionChanged. While a BeginUpdate/EndUpdate pair is open, that notification is held until
 * the outermost EndUpdate. The Draw methods read the same lists to paint handles, in-place edit
 * frames and section highlights in Theme colors. SaveState and RestoreState capture the selection
 * as section types, subsection indexes and field names, then replay it through the designer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.Direct2D;
using C1.Win.C1Report.Design;

namespace C1.Win.FlexReport.FlexDesigner
{
	class SelectionHelper
	{
		C1FlexReportDesigner _owner;

		/// <summary>
		/// Nesting depth of BeginUpdate calls; change notifications go out only while it is zero.
		/// </summary>
		int _selectionChanging;

		/// <summary>
		/// Selected bands or bricks, primary first; adding to a non-empty list without clear drops
		/// the old entries when the band/brick kind differs from the primary's.
		/// </summary>
		List<BBId> _selectedItems = new List<BBId>();
		/// <summary>
		/// Ids of section bands as returned by GetSectionBand, primary first; emptied whenever a
		/// brick is selected.
		/// </summary>
		List<BBId> _selectedSections = new List<BBId>();

		public SelectionHelper(C1FlexReportDesigner owner)
		{
			_owner = owner;
		}

		public void BeginUpdate()
		{
			_selectionChanging ++;
		}

		/// <summary>
		/// Must pair with an earlier BeginUpdate; the call that brings the counter to zero notifies
		/// the owner once, whether or not anything changed.
		/// </summary>
		public void EndUpdate()
		{
			_selectionChanging --;
			FireSelectionChanged();
		}

		void FireSelectionChanged()
		{
			if (_selectionChanging == 0)
			{
				_owner.OnSelectionChanged(EventArgs.Empty);
			}
		}

		public object SaveState()
		{
			return new State(this);
		}

		public void RestoreState(object state)
		{
			((State)state).Restore(this);
		}

		#region Select(+Clear) or Deselect

		/// <summary>
		/// With clear, the selection becomes just id. Without clear, an already selected id is
		/// toggled: it is removed if it is primary, otherwise moved to the front to become primary.
		/// A new id is inserted first when primary is true and appended otherwise; if it is a band
		/// inside a selected section, that section is deselected.
		/// </summary>
		public void SelectBb(BBId id, bool clear, bool primary)
		{
			// Bricks and section selections are not kept together, so selecting any brick drops
			// the sections.
			if (id.IsBrick)
				_selectedSections.Clear();
			if (clear)
			{
				_selectedItems.Clear();
				_selectedSections.Clear();
				_selectedItems.Add(id);
			}
			else
			{
				if (_selectedItems.Contains(id))
				{
					if (id == PrimarySelection)
						_selectedItems.Remove(id);
					else
					{
						_selectedItems.Remove(id);
						_selectedItems.Insert(0, id);
					}
				}
				else
				{
					if (id.IsBand != PrimarySelection.IsBand)
						_selectedItems.Clear();
					if (id.IsBand && IsSectionSelected(id))
						DeselectSectionInternal(id);

					if (primary)
						_selectedItems.Insert(0, id);
					else
						_selectedItems.Add(id);
				}
			}
			FireSelectionChanged();
		}

		/// <summary>
		/// Returns false and sends no notification when id is not selected.
		/// </summary>
		public bool DeselectBb(BBId id)
		{
			int index = _selectedItems.IndexOf(id);
			if (index < 0)
				return false;
			_selectedItems.RemoveAt(index);
			FireSelectionChanged();
			return true;
		}

		/// <summary>
		/// bandId may be any band of the section; the stored id is that section's GetSectionBand
		/// id. Returns false with no changes when bandId is not in the owner's Bands.
		/// </summary>
		public bool SelectSection(BBId bandId, bool clear, bool primary)
		{
			int index = _owner.Bands.FindIndex(band_ => band_.Id == bandId);
			if (index < 0)
				return false;

			// Sections may coexist with selected bands but not with bricks, so bricks are dropped
			// even without clear.
			if (clear || _selectedItems.Count > 0 && _selectedItems[0].IsBrick)
				_selectedItems.Clear();

			if (clear)
				_selectedSections.Clear();

			// Bands of this section are unselected individually, since the section selection
			// covers them.
			foreach (var band in _owner.Bands[index].GetBandsInSection(_owner))
			{
				_selectedItems.Remove(band.Id);
			}
			var sectionBand = _owner.Bands[index].GetSectionBand(_owner);
			// Removing first keeps the id from appearing twice when it is re-added at the front or
			// end.
			_selectedSections.Remove(sectionBand.Id);
			if (primary)
				_selectedSections.Insert(0, sectionBand.Id);
			else
				_selectedSections.Add(sectionBand.Id);

			FireSelectionChanged();
			return true;
		}

		public bool DeselectSection(BBId bandId)
		{
			if (DeselectSectionInternal(bandId))
			{
				FireSelectionChanged();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes a section without notifying, for callers such as SelectBb that notify
		/// themselves; accepts either a stored section id or any band id of that section, resolved
		/// through GetSectionBand.
		/// </summary>
		internal bool DeselectSectionInternal(BBId bandId)
		{
			if (_selectedSections.Count == 0)
				return false;

			if (_selectedSections.Contains(bandId))
			{
				_selectedSections.Remove(bandId);
				return true;
			}
			int index = _owner.Bands.FindIndex(band_ => band_.Id == bandId);
			if (index < 0)
				return false;

			var sectionBand = _owner.Bands[index].GetSectionBand(_owner);
			_selectedSections.Remove(sectionBand.Id);
			return true;
		}
		#endregion

		/// <summary>
		/// Returns whether anything was selected; a notification is sent only in that case.
		/// </summary>
		public bool Clear()
		{
			bool changed = _selectedItems.Count > 0 || _selectedSections.Count > 0;
			_selectedItems.Clear();
			_selectedSections.Clear();
			if (changed)
				FireSelectionChanged();
			return changed;
		}

		#region Properties

		public bool IsBbSelected(BBId id)
		{
			return _selectedItems.Contains(id);
		}

		public bool IsSectionSelected(BBId bandId)
		{
			if (_selectedSections.Count == 0)
				return false;
			if (_selectedSections.Contains(bandId))
				return true;

			int index = _owner.Bands.FindIndex(band_ => band_.Id == bandId);
			if (index < 0)
				return false;

			var sectionBand = _owner.Bands[index].GetSectionBand(_owner);
			return _selectedSections.Contains(sectionBand.Id);
		}

		/// <summary>
		/// Counts only bands and bricks, so it is still true when only sections are selected.
		/// </summary>
		public bool IsEmpty
		{
			get
			{ return _selectedItems.Count == 0; }
		}


		public BBId PrimarySelection
		{
			get
			{ return IsEmpty ? BBId.Zero : _selectedItems[0]; }
		}

		public int SelectedItemsCount
		{
			get { return _selectedItems.Count; }
		}

		public IEnumerable<BBId> SelectedItems
		{
			get { return _selectedItems; }
		}

		public IEnumerable<BBId> SelectedSections
		{
			get { return _selectedSections; }
		}
		public int SelectedSectionsCount
		{
			get { return _selectedSections.Count; }
		}
		#endregion

		#region Rubber band selection
		/// <summary>
		/// Replaces the band/brick selection with the bricks whose bounds intersect the rectangle
		/// spanned by bp1 and bp2, which may lie in different bands. The old primary stays primary
		/// if it is hit again. Returns true when something was selected before or after, meaning
		/// the selection may have changed.
		/// </summary>
		public bool SelectInRectangle(List<Band> bands, BandPoint bp1, BandPoint bp2)
		{
			var oldPrimary = _selectedItems.Count > 0 ? _selectedItems[0] : BBId.Zero;
			_selectedItems.Clear();

			// The point in the earlier band, or the upper point within one band, becomes topLeft.
			BandPoint topLeft, bottomRight;
			if (bp1.BandIndex < bp2.BandIndex)
			{
				topLeft = bp1;
				bottomRight = bp2;
			}
			else if (bp1.BandIndex > bp2.BandIndex)
			{
				topLeft = bp2;
				bottomRight = bp1;
			}
			else if (bp1.Point.Y <= bp2.Point.Y)
			{
				topLeft = bp1;
				bottomRight = bp2;
			}
			else
			{
				topLeft = bp2;
				bottomRight = bp1;
			}

			int iBandFirst = Math.Max(0, topLeft.BandIndex);
			int iBandLast = Math.Min(bands.Count - 1, bottomRight.BandIndex);
			float x1 = Math.Min(topLeft.Point.X, bottomRight.Point.X);
			float x2 = Math.Max(topLeft.Point.X, bottomRight.Point.X);
			for (int iBand = iBandFirst; iBand <= iBandLast; iBand++)
			{
				Band band = bands[iBand];
				// Example: dragging from band 2 at Y 30 to band 0 at Y 50 makes the band 0 point
				// topLeft; band 0 is tested from Y 50 to its BodyHeight, band 1 over its full
				// height and band 2 from Y 0 to 30.
				float y1 = iBand == iBandFirst ? topLeft.Point.Y : 0;
				float y2 = iBand == iBandLast ? bottomRight.Point.Y : band.BodyHeight;

				RectF allowed = new RectF(x1, y1, x2 - x1, y2 - y1);
				foreach (var brick in band.Bricks)
				{
					if (brick.Bounds.IntersectsWith(allowed))
					{
						// Each hit goes through SelectBb without clear, which also drops section
						// selections and notifies once per brick unless an update is open.
						SelectBb(brick.Id, false, brick.Id == oldPrimary);
					}
				}
			}

			return !oldPrimary.IsZero || _selectedItems.Count > 0;
		}
		#endregion

		#region Draw selection state
		/// <summary>
		/// The selector is shrunk by one unit on every side, then painted in handle colors when
		/// nothing is selected and in band caption colors otherwise.
		/// </summary>
		public void DrawReportSelector(DeviceContext dc, RectF selectorRect, IRenderResourcesProvider irrp)
		{
			selectorRect.Inflate(-1, -1);
			if (_selectedItems.Count == 0 && _selectedSections.Count == 0)
			{
				irrp.SolidBrush.SetColor(Theme.SelectHandleSquareBackColor);
				dc.FillRectangle(selectorRect, irrp.SolidBrush);
				irrp.SolidBrush.SetColor(Theme.SelectHandleSquareBorderColor);
				dc.DrawRectangle(selectorRect, irrp.SolidBrush, 1);
			}
			else
			{
				irrp.SolidBrush.SetColor(Theme.BandCaptionBackground);
				dc.FillRectangle(selectorRect, irrp.SolidBrush);
				irrp.SolidBrush.SetColor(Theme.BandCaptionBorder);
				dc.DrawRectangle(selectorRect, irrp.SolidBrush, 1);
			}
		}

		/// <summary>
		/// Handle positions as fractions of the bounds: four corners and four edge midpoints,
		/// clockwise from the top-left.
		/// </summary>
		static readonly Point2F[] s_brickHandlePts = new Point2F[]
		{
			new Point2F(0, 0), new Point2F(0.5f, 0), new Point2F(1, 0),
			new Point2F(1, 0.5f),
			new Point2F(1, 1), new Point2F(0.5f, 1), new Point2F(0, 1),
			new Point2F(0, 0.5f)
		};

		/// <summary>
		/// Band handles sit only along the bottom edge: right, middle and left.
		/// </summary>
		static readonly Point2F[] s_bandHandlePts = new Point2F[]
		{
			new Point2F(1, 1), new Point2F(0.5f, 1), new Point2F(0, 1)
		};

		/// <summary>
		/// Draws only the marks that fall in band bandIndex, in that band's own coordinates (origin
		/// at its top-left, width equal to the report width), so the caller invokes it once per
		/// band.
		/// </summary>
		public void DrawBandSelection(DeviceContext dc, int bandIndex, List<Band> bands, IRenderResourcesProvider irrp)
		{
			if (_selectedItems.Count == 0 && _selectedSections.Count == 0)
				return;

			Band band = bands[bandIndex];

			var primaryId = PrimarySelection;

			var bandOnly = false;
			float reportWidth = band.SubSection.Owner.Width;
			float zoomFactor = irrp.ZoomFactor;
			var solidBrush = irrp.SolidBrush;

			foreach (var id in _selectedItems)
			{
				int bandIndex_, brickIndex;
				id.FindBandBrick(_owner, out bandIndex_, out brickIndex);
				if (bandIndex_ != bandIndex)
					continue;

				if (id.IsBrick)
				{
					var brickBounds = band.Bricks[brickIndex].Bounds;

					// The brick being edited in place gets three nested strokes instead of
					// handles; dividing by zoomFactor keeps them 8, 4 and 1.6 screen units wide at
					// any zoom.
					if (_owner.IsInplaceEditing && id == primaryId)
					{
						solidBrush.SetColor(Theme.InplaceEditorShadowOuterColor);
						dc.DrawRectangle(brickBounds, solidBrush, 8/zoomFactor);
						solidBrush.SetColor(Theme.InplaceEditorShadowInnerColor);
						dc.DrawRectangle(brickBounds, solidBrush, 4/zoomFactor);
						solidBrush.SetColor(Theme.InplaceEditorBorderColor);
						dc.DrawRectangle(brickBounds, solidBrush, 1.6f/zoomFactor);
					}
					else
					{
						DrawSelectionHandles(dc, brickBounds, s_brickHandlePts, id == primaryId, irrp);
						if (id == primaryId && !_owner.Locked)
						{
							var icon = irrp.ImageStore.GetIcon(ImageStore.Icons.MoveHandle);
							var drawRect = new RectF(brickBounds.X + 5 / zoomFactor, brickBounds.Y + -6 / zoomFactor, icon.Width / zoomFactor, icon.Height / zoomFactor);
							dc.DrawBitmap(icon.Bitmap, drawRect, 1, BitmapInterpolationMode.Linear);
						}
					}
				}
				else
					bandOnly = true;
			}

			if (bandOnly)
			{
				var bandBounds = new RectF(reportWidth, band.BodyHeight);

				solidBrush.SetColor(Theme.SelectHandleSquareBackColor);
				solidBrush.SetOpacity(0.3f);
				dc.DrawLine(new Point2F(bandBounds.Left, bandBounds.Bottom), new Point2F(bandBounds.Right, bandBounds.Bottom), solidBrush, 5 / zoomFactor);
				solidBrush.SetOpacity(1);

				solidBrush.SetColor(Theme.SelectHandleBorderColor);
				dc.DrawRectangle(bandBounds, solidBrush, 1 / zoomFactor);

				DrawSelectionHandles(dc, bandBounds, s_bandHandlePts, band.Id == primaryId, irrp);
			}

			if (_selectedSections.Count > 0)
			{
				// A selected section is drawn across all its bands: each gets the faint fill and
				// side lines, only the first band gets the top line, and only the last band (the
				// final one, or one followed by another section's band) gets the bottom line.
				int sectionFirstBandIdx = band.GetSectionBandIdx(_owner);
				if (_selectedSections.Contains(bands[sectionFirstBandIdx].Id))
				{
					solidBrush.SetColor(Theme.SelectHandleBorderColor);

					var bandBounds = new RectF(reportWidth, band.BodyHeight);
					solidBrush.SetOpacity(0.1f);
					dc.FillRectangle(bandBounds, solidBrush);
					solidBrush.SetOpacity(1f);

					if (bandIndex == sectionFirstBandIdx)
					{
						dc.DrawLine(new Point2F(0, 0), new Point2F(reportWidth, 0), solidBrush, 2 / zoomFactor);
					}
					dc.DrawLine(new Point2F(0, 0), new Point2F(0, band.BodyHeight), solidBrush, 5 / zoomFactor);
					dc.DrawLine(new Point2F(reportWidth, 0), new Point2F(reportWidth, band.BodyHeight), solidBrush, 2 / zoomFactor);
					if (bandIndex == bands.Count - 1 || !band.IsSameSection(bands[bandIndex + 1]))
						dc.DrawLine(new Point2F(0, band.BodyHeight), new Point2F(reportWidth, band.BodyHeight), solidBrush, 2 / zoomFactor);
				}
			}
		}

		/// <summary>
		/// Draws a 2-unit border; when the designer is locked, the lock icon replaces the handles
		/// at the bottom-right corner, shifted 3 right and 4 down.
		/// </summary>
		void DrawSelectionHandles(DeviceContext dc, RectF bounds, Point2F[] handlePts, bool primary, IRenderResourcesProvider irrp)
		{
			float zoomFactor = irrp.ZoomFactor;
			var solidBrush = irrp.SolidBrush;
			solidBrush.SetColor(Theme.SelectHandleBorderColor);
			dc.DrawRectangle(bounds, solidBrush, 2 / zoomFactor);

			if (_owner.Locked)
			{
				var icon = _owner.ImageStore.GetIcon(ImageStore.Icons.ItemLocked);
				RectF lockIconRect = new RectF(bounds.Right - icon.Width / zoomFactor, bounds.Bottom - icon.Height / zoomFactor, icon.Width / zoomFactor, icon.Height / zoomFactor);
				lockIconRect.Offset(3 / zoomFactor, 4 / zoomFactor);
				dc.DrawBitmap(icon.Bitmap, lockIconRect, Theme.LockIconOpacity, BitmapInterpolationMode.Linear);
			}
			else
			{
				float delta = 5 / zoomFactor;
				for (int i = 0; i < handlePts.Length; i ++)
				{
					Point2F hp = handlePts[i];
					// Each handle is a square 5 screen units wide centered on its fractional
					// point; for bounds at (10,20) sized 100x40 at zoom 1, point (0.5,1) gives a
					// square at (57.5,57.5), centered on the bottom midpoint (60,60).
					RectF rect = new RectF(bounds.Width * hp.X, bounds.Height * hp.Y, delta, delta);
					rect.Offset(bounds.Location.X - delta/2, bounds.Location.Y - delta/2);
					if (primary)
					{
						solidBrush.SetColor(Theme.SelectHandleSquareBackColor);
						dc.FillRectangle(rect, solidBrush);
						solidBrush.SetColor(Theme.SelectHandleSquareBorderColor);
						dc.DrawRectangle(rect, solidBrush, 1 / zoomFactor);
					}
					else
					{
						solidBrush.SetColor(Theme.SelectHandleSquareBorderColor);
						dc.FillRectangle(rect, solidBrush);
					}
				}
			}
		}
		#endregion

		#region State
		/// <summary>
		/// Records sections, then bands, then field names, and Restore reselects them in that
		/// order.
		/// </summary>
		class State
		{
			/// <summary>
			/// Item2 is -1 for a whole section, otherwise the subsection index of a selected band.
			/// </summary>
			List<Tuple<SectionTypeEnum, int>> _bands = new List<Tuple<SectionTypeEnum, int>>();
			List<string> _fields = new List<string>();

			public State(SelectionHelper owner)
			{
				var report = owner._owner;

				foreach (var id in owner._selectedSections)
				{
					var band = id.FindBand(report);
					if (band != null)
					{ _bands.Add(Tuple.Create(band.SubSection.Owner.Section.Type, -1)); }
				}

				foreach (var id in owner._selectedItems)
				{
					int bandIndex, brickIndex;
					if (id.FindBandBrick(owner._owner, out bandIndex, out brickIndex))
					{
						var band = report.Bands[bandIndex];
						if (id.IsBand)
							_bands.Add(Tuple.Create(band.SubSection.Owner.Section.Type, band.SubSection.SubSection.Index));
						else if (!band.Bricks[brickIndex].Field.IsDummy)
							_fields.Add(band.Bricks[brickIndex].Field.Field.Name);
					}
				}
			}

			/// <summary>
			/// Clears and reselects inside BeginUpdate/EndUpdate. Only the first restored entry is
			/// passed as primary. Missing sections and subsection indexes past the current count
			/// are skipped. A field name that is not found still uses up the primary turn.
			/// </summary>
			public void Restore(SelectionHelper owner)
			{
				owner.BeginUpdate();

				owner.Clear();

				var report = owner._owner;

				var sections = report.Report.Sections;

				bool primary = true;

				foreach (var tuple in _bands)
				{
					var section = sections.FindSection(tuple.Item1);
					if (section != null)
					{
						int index = tuple.Item2;
						if (index == -1)
							report.SelectSection(section, false, primary);
						else if (index < section.SubSections.Count)
							report.SelectSubSection(section.SubSections[index], false, primary);
						primary = false;
					}
				}

				foreach (var name in _fields)
				{
					var field = report.Report.Fields.FindByName(name);
					if (field != null)
						report.SelectField(field, false, primary, false);
					primary = false;
				}

				owner.EndUpdate();
			}
		}
		#endregion
	}
}
