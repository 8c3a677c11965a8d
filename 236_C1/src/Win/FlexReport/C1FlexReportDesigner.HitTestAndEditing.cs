namespace C1.Win.FlexReport
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using C1.Util.DX;
    using C1.Util.DX.Direct2D;
    using C1.Win.FlexReport.FlexDesigner;

    /// <summary>
    /// Provides UI for working with a report object model.
    /// </summary>
    public partial class C1FlexReportDesigner : DxControlBase, IRenderResourcesProvider
    {
        #region DrawRulers
        void DrawPrimSelectionTrackOnVRuler(DeviceContext dc, int bandIndex, float yOffset)
        {
            int primBandIdx, primBrickIdx;
            // The vertical track is drawn only for the band currently being painted, and only when
            // the primary selection resolves to a band or brick.
            if (!_selector.PrimarySelection.FindBandBrick(this, out primBandIdx, out primBrickIdx) ||
                primBandIdx != bandIndex)
            {
                return;
            }
            RectF trackRect;
            if (_selector.PrimarySelection.IsBrick)
            {
                trackRect = BrickToClient(primBandIdx, primBrickIdx);
            }
            else
            {
                // A selected band has no brick rectangle, so the track covers the band body below
                // its caption at the current zoom. Left and width are replaced just below.
                trackRect = new RectF(0, yOffset + _bands[bandIndex].CaptionHeight, 0, _bands[bandIndex].BodyHeight * _zoomFactor);
            }
            trackRect.Left = _geometry._leftRulerRect.Left;
            trackRect.Width = _geometry._leftRulerRect.Width;
            RectF bandRect = BandToClient(primBandIdx, false);
            // The track is clipped to the band's client rectangle, so a brick that extends past
            // its band does not spill onto the neighbouring band on the ruler.
            trackRect.Top = Math.Max(bandRect.Top, trackRect.Top);
            trackRect.Bottom = Math.Min(bandRect.Bottom, trackRect.Bottom);

            _solidBrush.SetColor(Theme.RulerMoveResizeHiliteFillColor);
            dc.FillRectangle(trackRect, _solidBrush);
            _solidBrush.SetColor(Theme.RulerMoveResizeHiliteBorderColor);
            dc.DrawRectangle(trackRect, _solidBrush);
        }

        void DrawPrimSelectionTrackOnHRuler(DeviceContext dc)
        {
            if (!_selector.PrimarySelection.IsBrick) return;      // only bricks are horizontally resizable
            RectF trackRect = BrickToClient(_selector.PrimarySelection);
            trackRect.Top = _geometry._topRulerRect.Top;
            trackRect.Height = _geometry._topRulerRect.Height;

            _solidBrush.SetColor(Theme.RulerMoveResizeHiliteFillColor);
            dc.FillRectangle(trackRect, _solidBrush);
            _solidBrush.SetColor(Theme.RulerMoveResizeHiliteBorderColor);
            dc.DrawRectangle(trackRect, _solidBrush);
        }
        #endregion

        #region Draw Band For Real
        void DrawControlBordersAndReportSelector(DeviceContext dc)
        {
            dc.Transform = Matrix3x2.Identity;
            RectF clientRect = RectF.FromLTRB(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Right, ClientRectangle.Bottom);
            // The identity transform and the clip together make the border drawing use raw client
            // pixels, whatever the band transforms were left at.
            dc.PushAxisAlignedClip(clientRect, AntialiasMode.Aliased);
            _solidBrush.SetColor(Koler.KoAlpha(ColorF.Black, 0.3f));
            dc.DrawRectangle(
                RectF.FromLTRB(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Right, ClientRectangle.Bottom),  
                _solidBrush); // control borders
            if (Focused || _fieldEditor.Focused || _paragraphFieldEditor.Focused)
            {
                _solidBrush.SetColor(Theme.ControlFocusedColor);
                dc.DrawRectangle(
                    RectF.FromLTRB(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Right, ClientRectangle.Bottom),  
                    _solidBrush, 3);     // thicker focused border
                _solidBrush.SetColor(Koler.KoAlpha(ColorF.Black, 0.4f));
                dc.DrawRectangle((ContentRect.ToRectF()), _solidBrush); // contentRectangle borders
            }
            else
            {
                _solidBrush.SetColor(Koler.KoAlpha(ColorF.Black, 0.35f));
                dc.DrawRectangle(ContentRect.ToRectF(), _solidBrush); // contentRectangle borders
            }

            _selector.DrawReportSelector(dc, _geometry._reportSelectorRect, this);
            dc.PopAxisAlignedClip();
        }

        void DrawBandLeftAdornments(DeviceContext dc, Matrix3x2 baseTransform, int bandIndex, float yOffset)
        {
            Band band = _bands[bandIndex];
            Matrix3x2 transform = baseTransform;
            transform.M31 = _geometry._leftIndicatorStrip.Left;
            transform.M32 = yOffset;
            dc.SetTransform(ref transform);
            RectF itemRect = new RectF(0, band.CaptionHeight, 8, band.BodyHeight * _zoomFactor);
            int subIdx = band.SubSection.SubSection.Index;

            // Integer division pairs section types, so consecutive type values (n, n+1) share one
            // hue step of 0.1. For example, types 4 and 5 both give (5 or 6) / 2 = 2 in integer
            // math, so the hue is 0.2.
            double hue = ((int)band.SubSection.SubSection.ParentSection.Type + 1) / 2 / 10.0;  // makes hue increment based on section type
            var normalColor = Koler.KoHue(Theme.IndicatorStripDetailColor, hue);
            // Each later subsection of a section gets a lighter shade of the section hue. Index 0
            // gives a factor of 1.0, and index 2 gives a factor of 1.5.
            var activeColor = Koler.KoLighten(normalColor, 1.0f + (subIdx / 4.0f));
            _solidBrush.SetColor(activeColor);
            dc.FillRectangle(itemRect, _solidBrush);
            RectF hopRect;
            if (band.Caption.Visibility != CaptionVisibility.Hidden)
            {
                hopRect = new RectF(0, 0, 8, band.CaptionHeight);
            }
            else
            {
                // A hidden caption still gets a 1-pixel separator line at the top of the strip.
                hopRect = new RectF(0, 0, 8, 1);
            }
            _solidBrush.SetColor(Koler.KoLighten(normalColor, 0.7f));
            dc.FillRectangle(hopRect, _solidBrush);

            // Only the last band draws the closing bottom line of the indicator strip.
            if (bandIndex + 1 == _bands.Count)  // bottom border of last band indicator strip
            {
                hopRect.Height = 1;
                hopRect.Offset(0, itemRect.Height + band.CaptionHeight);
                dc.FillRectangle(hopRect, _solidBrush);
            }
        }

        void DrawBandBody(DeviceContext dc, Matrix3x2 baseTransform, int bandIndex, float yOffset, Action<DeviceContext, int> drawer)
        {
            // A collapsed band has no body to draw, so the drawer is never called for it.
            if (_bands[bandIndex].Collapsed) return;

            Matrix3x2 transform = baseTransform;
            // The body is offset by the scroll position and scaled by the zoom, so the drawer
            // works in unzoomed band coordinates.
            transform.M31 = ContentRect.Left + _tlOffset.X;
            transform.M32 = yOffset + _bands[bandIndex].CaptionHeight;
            transform.M11 = _zoomFactor;
            transform.M22 = _zoomFactor;
            dc.SetTransform(ref transform);
            drawer(dc, bandIndex);
        }

        void DrawBandAdornments(DeviceContext dc, Matrix3x2 baseTransform, int bandIndex, float yOffset, IRenderResourcesProvider irrp)
        {
            Band band = _bands[bandIndex];
            Matrix3x2 transform = baseTransform;
            transform.M31 = ContentRect.Left;
            transform.M32 = yOffset;
            dc.SetTransform(ref transform);
            band.Caption.Draw(dc, this, band, _selector.IsSectionSelected(band.Id));
            if (!band.SubSection.SubSection.Visible || !band.SubSection.Owner.Section.Visible)
            {
                _solidBrush.SetColor(Theme.InvisibleBandVeilColor);
                dc.FillRectangle(new RectF(0, band.CaptionHeight, ContentRect.Width, band.BodyHeight * _zoomFactor), _solidBrush);
            }

            // right page edge line
            Matrix3x2 edgeTransform = baseTransform;
            edgeTransform.M31 = ContentRect.Left + _tlOffset.X;     // client coords of content rectangle left edge
            edgeTransform.M32 = yOffset + band.CaptionHeight;
            dc.SetTransform(ref edgeTransform);
            float width = band.SubSection.Owner.Width * _zoomFactor;
            float height = band.BodyHeight * _zoomFactor;
            _solidBrush.SetColor(Theme.RightPageEdgeColor);
            dc.DrawLine(new Point2F(width, 0), new Point2F(width, height), _solidBrush);
            //  bottom bands' bottom edge, visible through end report empty space
            if (bandIndex == _bands.Count - 1)
            {
                dc.DrawLine(new Point2F(0, band.BodyHeight * _zoomFactor), new Point2F(width, band.BodyHeight * _zoomFactor), _solidBrush);
            }

            if (bandIndex == _mouseHTI.BandIdx)
            {
                if (HightlightSectionUnderMouse)
                {
                    // The caption transform has no zoom scaling, because captions are drawn at a
                    // fixed size.
                    HighlightBandCaption(dc, transform, bandIndex);
                }
                if (_mouseHTI.BrickIdx >= 0)
                {
                    if (HighlightBrickUnderMouse)
                    {
                        Matrix3x2 bandBodyTransform = baseTransform;
                        bandBodyTransform.M31 = ContentRect.Left + _tlOffset.X;
                        bandBodyTransform.M32 = yOffset + band.CaptionHeight;
                        bandBodyTransform.M11 = _zoomFactor;
                        bandBodyTransform.M22 = _zoomFactor;
                        dc.SetTransform(ref bandBodyTransform);
                        _solidBrush.SetColor(Theme.BrickUnderMouseBorderColor);
                        dc.FillRectangle(band.Bricks[_mouseHTI.BrickIdx].Bounds, _solidBrush);
                        _solidBrush.SetColor(Theme.BrickUnderMouseFillColor);
                        // The stroke width is divided by the zoom factor, so the outline stays one
                        // device pixel wide under the scaling transform.
                        dc.DrawRectangle(band.Bricks[_mouseHTI.BrickIdx].Bounds, _solidBrush, 1 / _zoomFactor);
                    }
                }
                else if (HighlightBandUnderMouse)
                {
                    float y = band.GetTotalHeight(_zoomFactor);
                    _solidBrush.SetColor(Theme.BandUnderMouseBottomColor);
                    dc.DrawLine(new Point2F(0, y), new Point2F(ContentWidth, y), _solidBrush, 3f);
                }
            }
            else if (_mouseHTI.BandIdx >= 0 && HightlightSectionUnderMouse &&
                _captionsVisibility == CaptionsVisibility.Hover &&
                _bands[_mouseHTI.BandIdx].SubSection.Owner==band.SubSection.Owner)
            {
                HighlightBandCaption(dc, transform, bandIndex);
            }
        }

        void HighlightBandCaption(DeviceContext dc, Matrix3x2 bandCaptionTransform, int bandIndex)
        {
            dc.SetTransform(ref bandCaptionTransform);
            _solidBrush.SetColor(Theme.BandCaptionUnderMouseFill);
            RectF bcrt = new RectF(ContentRect.Width, _bands[bandIndex].CaptionHeight);
            dc.FillRectangle(bcrt, _solidBrush);
        }
        #endregion

        #region UpdateFromReport

        /// <summary>
        /// Use this method to force the <see cref="C1FlexReportDesigner"/>
        /// to reparse the <see cref="Report"/> object model. The updates are
        /// typically automatic, but you must call this method if you are modifying 
        /// the object model at the code level without suspending and resuming updates
        /// to the <see cref="C1FlexReportDesigner"/> using the <see cref="ReportObject.BeginInit"/>
        /// and <see cref="ReportObject.EndInit"/> methods (error prone, not recommended).
        /// </summary>
        public void UpdateFromReport()
        {
            RebuildModel(Report);
        }
        #endregion UpdateFromReport

        #region ShuttingDown
        /// <summary>
        /// When called, tells the control to release resources (such as threads)
        /// It can no longer be used (DO NOT do this if you are using the designer).
        /// </summary>
        public void ShuttingDown()
        {
            ShutDown();
        }
        #endregion ShuttingDown

        #region Hit Testing
        /// <summary>
        /// Hit tests the point given in client coordinates and returns the section, subsection, field
        /// and location at that point. The locations are returned in twips, considering the current zoom factor.
        /// </summary>
        /// <param name="clientX">x coordinate in client pixels.</param>
        /// <param name="clientY">Y coordinate in client pixels.</param>
        /// <param name="section">Section that was hit.</param>
        /// <param name="subSection">SubSection that was hit.</param>
        /// <param name="field">Field within that subsection, if any.</param>
        /// <param name="x">X coordinate within the subsection, in twips.</param>
        /// <param name="y">Y coordinate within the subsection, in twips.</param>
        /// <returns>True when the hit test has found something,</returns>
        public bool HitTest(int clientX, int clientY, out Section section, out SubSection subSection, out FieldBase field, out double x, out double y)
        {
            section = null;
            subSection = null;
            field = null;
            x = y = 0;
            // This is the private overload, which works in client pixels. Its dips results are
            // divided by the zoom before being converted to twips.
            HitTestInfo hti = HitTest(clientX, clientY, false);
            switch (hti.Area)
            {
                case HitTestArea.BandCaption:
                    subSection = _bands[hti.BandIdx].SubSection.SubSection;
                    section = _bands[hti.BandIdx].GetSectionBand(this).SubSection.Owner.Section;
                    // A caption hit has no meaningful body Y, so y stays 0.
                    x = DesignerUtil.DipsToTwips(hti.PointInCaption.Value.X / ZoomFactor);
                    return true;

                case HitTestArea.BandFilling:
                case HitTestArea.BrickFilling:
                    subSection = _bands[hti.BandIdx].SubSection.SubSection;
                    section = _bands[hti.BandIdx].GetSectionBand(this).SubSection.Owner.Section;
                    if (hti.BrickIdx >= 0)
                    {
                        field = _bands[hti.BandIdx].Bricks[hti.BrickIdx].Field.Field;
                    }
                    x = DesignerUtil.DipsToTwips(hti.PointInBody.Value.X / ZoomFactor);
                    y = DesignerUtil.DipsToTwips(hti.PointInBody.Value.Y / ZoomFactor);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the client rectangle for the primary selection object.  If there's no primary selection
        /// this will be the bounding rectangle that includes all selected sections.
        /// </summary>
        public Rectangle PrimarySelectionToClient()
        {
            BBId prim = _selector.PrimarySelection;
            if (!prim.IsZero)
            {
                if (prim.IsBrick)
                {
                    return BrickToClient(prim).ToRect().ToRectangle();
                }
                return BandToClient(prim).ToRect().ToRectangle();
            }
            if (_selector.SelectedSectionsCount > 0)
            {
                RectF rc = RectF.Empty;
                // With no primary selection, the rectangle is the union of all selected section
                // bands.
                _selector.SelectedSections.ToList().ForEach(s_ => rc = RectF.Union(rc, BandToClient(s_)));
                return rc.ToRect().ToRectangle();
            }
            return Rectangle.Empty;
        }
        #endregion

        #region InplaceParagraphEditing
        /// <summary>
        /// Gets a value that indicates whether a paragraph field is currently being edited in place.
        /// </summary>
        [Browsable(false)]
        public bool IsInplaceParagraphEditing
        {
            get { return _paragraphFieldEditor.IsEditing; }
        }

        /// <summary>
        /// Ends the current inplace editing of a paragraph.
        /// </summary>
        /// <param name="cancel">A flag to cancel the inplace editing.</param>
        public void EndInplaceParagraphEditing(bool cancel)
        {
            if (_paragraphFieldEditor.IsEditing)
            {
                _paragraphFieldEditor.EndEditing(cancel);
            }
        }
        #endregion

        #region InplaceEditing
        /// <summary>
        /// Gets a value that indicates whether the control is currently performing inplace editing,
        /// for example to change the content of a text field or table.
        /// </summary>
        [Browsable(false)]
        public bool IsInplaceEditing
        {
            get { return _fieldEditor.IsEditing || _paragraphFieldEditor.IsEditing; }
        }

        /// <summary>
        /// Ends the current inplace editing.
        /// </summary>
        /// <param name="cancel">A flag to cancel the inplace editing.</param>
        public void EndInplaceEditing(bool cancel)
        {
            if (_fieldEditor.IsEditing)
            {
                _fieldEditor.EndEditing(cancel);
            }
            else if (_paragraphFieldEditor.IsEditing)
            {
                _paragraphFieldEditor.EndEditing(cancel);
            }
        }

        /// <summary>
        /// Returns the control that is currently used for inplace editing - either the field editor
        /// or the paragraph field editor - or null if no inplace editing is in progress.
        /// </summary>
        [Browsable(false)]
        public Control ActiveInplaceEditor
        {
            get
            {
                return _fieldEditor.IsEditing ? (Control)_fieldEditor
                    : _paragraphFieldEditor.IsEditing ? _paragraphFieldEditor
                    : null;
            }
        }
        #endregion

        #region UI
        /// <summary>
        /// Validates the report to ensure all objects within visible bounds of the sections.
        /// </summary>
        public void ValidateReportGeometry()
        {
            C1FlexReport report = Report;
            if (report == null)
            {
                return;
            }
            // Geometry is not corrected while a mouse drag or resize is under way, so the field
            // being moved is not clamped mid-operation.
            if(_currentMouseOp != null)
            {
                return;
            }

            Layout layout = report.Layout;
            double reportW = layout.Width;
            foreach (Section section in report.Sections)
            {
                double maxWidth = reportW;
                if (DesignerUtil.IsColumnSpanningSection(section))
                {
                    // A column-spanning section may be as wide as all the columns together. So its
                    // fields are measured against the layout width times the column count, and the
                    // result is divided back below. For example, a width of 3000 with 2 columns
                    // gives a 6000 limit, and a field ending at 7000 widens the report to 3500.
                    maxWidth *= layout.Columns;
                }
                foreach (SubSection subsection in section.SubSections)
                {
                    double maxHeight = subsection.Height;
                    foreach (FieldBase field in subsection.Fields)
                    {
                        // Fields with a negative position are pulled back to the section origin.
                        // The designer model is kept in step only while a model update is in
                        // progress.
                        if (field.Left < 0 || field.Top < 0)
                        {
                            field.Left = System.Math.Max(0, field.Left);
                            field.Top = System.Math.Max(0, field.Top);
                            if (_updatingModel > 0) _model.UpdateFieldBounds(section, subsection, field);
                        }

                        // A subsection only grows here, never shrinks, so that it holds its lowest
                        // field. With no fields its height is left as it is.
                        maxHeight = System.Math.Max(maxHeight, field.Bottom);
                        maxWidth = System.Math.Max(maxWidth, field.Right);
                    }
                    if (subsection.Height != maxHeight)
                    {
                        subsection.Height = maxHeight;
                        if (_updatingModel > 0) _model.UpdateSubSectionHeight(section, subsection);
                    }
                }
                if (DesignerUtil.IsColumnSpanningSection(section))
                {
                    // This turns the spanning width back into a per-column report width before it
                    // is compared with layout.Width.
                    maxWidth /= layout.Columns;
                }
                reportW = System.Math.Max(reportW, maxWidth);
            }
            // The report width is only ever widened here, never narrowed.
            if (reportW > layout.Width)
            {
                layout.Width = reportW;
            }
        }

        /// <summary>
        /// Enumerates sections in the order they will appear in the designer. Doesn't enumerate "pseudo-sections"
        /// used for groups& footers in label layout.
        /// </summary>
        public static IEnumerable<Section> GetSectionsInDesignerOrder(C1FlexReport report)
        {
            bool labels = report.Layout.ColumnLayout == ColumnLayoutEnum.Labels;

            if (!labels)
            {
                yield return report.Sections.FindSection(SectionTypeEnum.Header);
                yield return report.Sections.FindSection(SectionTypeEnum.PageHeader);
                for (int igrp = 0; igrp < report.Groups.Count; igrp++)
                {
                    yield return report.Groups[igrp].SectionHeader;
                }
            }

            yield return report.Sections.FindSection(SectionTypeEnum.Detail);

            if (!labels)
            {
                for (int igrp = report.Groups.Count - 1; igrp >= 0; igrp--)
                {
                    yield return report.Groups[igrp].SectionFooter;
                }
                yield return report.Sections.FindSection(SectionTypeEnum.PageFooter);
                yield return report.Sections.FindSection(SectionTypeEnum.Footer);
            }
        }

        /// <summary>
        /// Gets some unique text that refers to the subsection within the report, for adding to spots
        /// where the end user needs to make a choice about which subsection they are working with.
        /// For example: Detail section subsection A, PageHeader section subsection B, etc.
        /// </summary>
        public static string GetSubSectionDisplayName(SubSection subSection)
        {
            string subSectionName = subSection.Name;
            if (string.IsNullOrEmpty(subSectionName))
            {
                // An unnamed subsection is labelled with a letter from its index, so index 0 gives
                // 'A' and index 1 gives 'B'.
                subSectionName = string.Format(FlexDesigner.Strings.UnnamedSubSectionFmt, (char)(subSection.Index + 'A'));
            }
            return string.Format(FlexDesigner.Strings.SectionSubSectionCaptionFmt, subSection.ParentSection.Name, subSectionName);
        }

        /// <summary>
        /// Gets the index of section's group in the Report.Groups collection. Returns -1 if the section
        /// is not a group header or footer, or if the section hasn't been added to a report yet.
        /// </summary>
        public static int GetGroupIdx(Section section)
        {
            C1FlexReport report = section.ParentReport;
            if (report == null)
            {
                return -1;
            }
            // Group headers and footers are taken to alternate from GroupHeader1 onward, so
            // dividing the offset by 2 maps each header and its footer to the same group index.
            // For example, GroupHeader1+3 gives 3 / 2 = 1. An index outside Report.Groups is
            // reported as -1.
            int initIdx = section.Type >= SectionTypeEnum.GroupHeader1 ? ((int)section.Type - (int)SectionTypeEnum.GroupHeader1) / 2 : -1;
            if (initIdx < 0 || initIdx >= report.Groups.Count)
            {
                return -1;
            }
            return initIdx;
        }

        /// <summary>
        /// Gets the description of the given visual report object, or an empty string
        /// if the object is null or has no designer.
        /// </summary>
        public string GetReportObjectDescription(VisualReportObject vro)
        {
            if (vro == null)
            {
                return string.Empty;
            }
            VisualObjectDesigner vod;
            if (_objectDesigners.TryGetValue(vro, out vod))
            {
                return vod.Description;
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the script editor expression info of the given field, or null if no field is given.
        /// </summary>
        public ScriptEditorExpressionInfo GetScriptEditorExpressionInfo(FieldBase field)
        {
            if (field == null) return null;
            // Every field passed in is expected to have a designer. A field without one makes the
            // dictionary lookup throw.
            return ((FieldBaseDesigner)_objectDesigners[field]).GetScriptEditorExpressionInfo();
        }

        /// <summary>
        /// Gets whether the given field is data-bound.
        /// </summary>
        public bool IsFieldDataBound(FieldBase field)
        {
            if (field == null) return false;
            return ((FieldBaseDesigner)_objectDesigners[field]).IsDataBound;
        }

        /// <summary>
        /// Prepares the designer to create a new field with the mouse, as described by
        /// <paramref name="createFieldInfo"/>, and shows the cross cursor.
        /// </summary>
        public void DoCreateFieldWithMouse(object createFieldInfo)
        {
            _createFieldInfo = createFieldInfo;
            _pendingMouseAction = MouseMoveAction.CreateField;
            Cursor = Cursors.Cross;
        }

        /// <summary>
        /// Gets the context actions of the paragraph being edited in place, or else of the single
        /// selected object. Returns null when not exactly one object is selected.
        /// </summary>
        public ContextActionCollection GetContextActions()
        {
            if (_paragraphFieldEditor.IsEditing)
            {
                return _paragraphFieldEditor.GetContextActions();
            }
            var vdList = GetSelectedVisualDesigners();
            if (vdList.Count != 1) return null;
            return vdList[0].GetContextActions();
        }

        /// <summary>
        /// Expands all bands in the designer.
        /// </summary>
        public void ExpandAllBands()
        {
            _bands.ForEach(b_ => b_.Collapsed = false);
            InvalidateRT(true);
        }

        /// <summary>
        /// Collapses all bands in the designer.
        /// </summary>
        public void CollapseAllBands()
        {
            _bands.ForEach(b_ => b_.Collapsed = true);
            InvalidateRT(true);
        }

        /// <summary>
        /// Returns whether the <see cref="DoAddSubSection(double)"/> method
        /// can be called, i.e. a section is selected.
        /// </summary>
        [Browsable(false)]
        public bool CanAddSubSection
        {
            get
            {
                if (Locked) return false;
                if (IsInplaceEditing) return false;
                return (GetCurrentSection() != null);
            }
        }

        /// <summary>
        /// Returns the section that holds the current selection, or null if the selection spans several sections.
        /// </summary>
        public Section GetCurrentSection()
        {
            if (_selector.SelectedSectionsCount == 1)
            {
                // A section selection counts only when no individual items are also selected.
                return (_selector.SelectedItemsCount == 0) ? SelectedSections.First() : null;
            }
            else if (_selector.SelectedSectionsCount > 1)
            {
                return null;
            }
            if (_selector.SelectedItemsCount == 0)
            {
                return null;
            }
            BBId firstBB = _selector.PrimarySelection;
            int bandIdx, brickIdx;
            if (!firstBB.FindBandBrick(this, out bandIdx, out brickIdx))
            {
                return null;
            }
            // All selected items must lie in bands of the same section as the primary selection,
            // or else null is returned.
            IEnumerable<BBId> bandsBBIds = (from b_ in _bands[bandIdx].GetBandsInSection(this) select b_.Id);
            if (firstBB.IsBand)
            {
                foreach (BBId bb in _selector.SelectedItems)
                {
                    if (!bandsBBIds.Contains(bb))
                    {
                        return null;
                    }
                }
            }
            else
            {
                foreach (BBId bb in _selector.SelectedItems)
                {
                    int lBandIdx, lBrickIdx;
                    if (!bb.FindBandBrick(this, out lBandIdx, out lBrickIdx))
                    {
                        return null;
                    }
                    if (!bandsBBIds.Contains(_bands[lBandIdx].Id))
                    {
                        return null;
                    }
                }
            }
            return _bands[bandIdx].SubSection.Owner.Section;
        }

        /// <summary>
        /// Adds a sub-section in the current section if any.
        /// </summary>
        /// <param name="height">The height of the new sub-section.</param>
        public void DoAddSubSection(double height = 1440)
        {
            if (Locked)
            {
                return;
            }
            Section sec = GetCurrentSection();
            if (sec != null)
            {
                DoAddSubSection(sec, height);
            }
        }

        /// <summary>
        /// Returns whether the <see cref="DoDeleteSubSection"/> 
        /// method can be called, i.e. a subsection is selected.
        /// </summary>
        [Browsable(false)]
        public bool CanDeleteSubSection
        {
            get
            {
                if (Locked) return false;
                if (IsInplaceEditing) return false;

                if (!_selector.PrimarySelection.IsBand) return false;

                SubSection subsection = SelectedSubSections.FirstOrDefault();
                if (subsection == null) return false;
                // The last remaining subsection of a section can never be deleted.
                return subsection.ParentSection.SubSections.Count > 1;
            }
        }

        /// <summary>
        /// Deletes the selected sub-section.
        /// </summary>
        public void DoDeleteSubSection()
        {
            if (!CanDeleteSubSection)
            {
                return;
            }
            DoDeleteSelection();
        }

        /// <summary>
        /// Test whether subsection containing the selected band can be moved, 
        /// down of up depending on "down" argument.
        /// </summary>
        [Browsable(false)]
        public bool CanMoveSubSection(bool down)
        {
            if (Locked) return false;
            if (IsInplaceEditing) return false;

            if (!_selector.PrimarySelection.IsBand) return false;
            SubSection subsection = SelectedSubSections.FirstOrDefault();
            if (subsection == null) return false;
            return down ? subsection.Index + 1 < subsection.ParentSection.SubSections.Count
                : subsection.Index > 0;
        }

        /// <summary>
        /// Moves the selected subsection one step earlier or later within the same section.
        /// </summary>
        /// <param name="down">If true, the subsection will be moved one step later (down).</param>
        public void DoMoveSubSection(bool down)
        {
            if (!CanMoveSubSection(down))
            {
                return;
            }
            UndoSaveState();
            SubSection subsection = SelectedSubSections.FirstOrDefault();
            int subsectionIdx = subsection.Index;
            // The subsection is moved first and the model rebuilt afterwards. The rebuild drops
            // the selection, so it is restored on the next lines.
            subsection.ParentSection.SubSections.Move(subsectionIdx, subsectionIdx + (down ? 1 : -1));

            UpdateFromReport();
            SelectSubSection(subsection, true, true); // was lost in updating from report

            InvalidateRT(true);
        }

        /// <summary>
        /// Adds a sub-section at the current location.
        /// </summary>
        /// <param name="section">The section that will contain the new subsection</param>
        /// <param name="height">The height of the new subsection.</param>
        public void DoAddSubSection(Section section, double height)
        {
            UndoSaveState();

            // The counter marks a model update in progress, which ValidateReportGeometry checks.
            // The finally block keeps it balanced even if adding fails.
            _updatingModel++;
            try
            {
                SubSection subsection = section.SubSections.Add();
                subsection.Height = height;
                Band newBand = AddSubSection(subsection);
                _selector.SelectBb(newBand.Id, true, true);
            }
            finally
            {
                _updatingModel--;
            }

            OnValuesChanged(ValuesChangedEventArgs.Default);
            InvalidateRT(true);
        }

        /// <summary>
        /// Called e.g. by the designer window when the "escape" key is pressed.
        /// </summary>
        public void DoEscape()
        {
            if (IsInplaceEditing)
            {
                EndInplaceEditing(true);
                return;
            }
            // This is captured before cancelling, because cancelling would reset the state. Escape
            // that ends a mouse operation leaves the selection unchanged.
            bool noMouseOp = (_currentMouseOp == null && _pendingMouseAction == MouseMoveAction.None);
            CancelMouseOperation();
            if (noMouseOp)
            {
                if (_selector.PrimarySelection.IsBrick)
                {
                    if (_selector.SelectedItemsCount > 1)
                    {
                        _selector.SelectBb(_selector.PrimarySelection, true, true);
                    }
                    else
                    {
                        // With a single brick selected, Escape moves the selection up to the
                        // brick's band.
                        Band band = _bands.Find(b_ => b_.Bricks.Any(brick_ => brick_.Id == _selector.PrimarySelection));
                        _selector.SelectBb(band.Id, true, true);
                    }
                }
                else if (_selector.PrimarySelection.IsBand)
                {
                    if (_selector.SelectedItemsCount > 1)
                    {
                        _selector.SelectBb(_selector.PrimarySelection, true, true);
                    }
                    else if (_selector.SelectedItemsCount == 1)
                    {
                        // With a single band selected, Escape widens the selection to its whole
                        // section. Otherwise it clears the selection.
                        _selector.SelectSection(_selector.PrimarySelection, true, true);
                    }
                    else if (_selector.SelectedSectionsCount > 1)
                    {
                        _selector.SelectSection(_selector.PrimarySelection, true, true);
                    }
                    else
                    {
                        _selector.Clear();
                    }
                }
                else
                {
                    _selector.Clear();
                }
            }
        }

        /// <summary>
        /// Cancels a mouse operation, such as dragging a new field, resizing an existing
        /// field, choosing the position of a field to be pasted, or inserted from an
        /// external component's (field factory's) mouse down event.
        /// </summary>
        public void CancelMouseOperation()
        {
            EndMouseOperation(true);
        }

        /// <summary>
        /// Selects the supplied field object within the designer. If <c>clear</c> is true, 
        /// the current selection is cleared first. If <c>primary</c> is true, the selected 
        /// field is considered the primary selection (has sizing handles &amp; keyboard focus).
        /// Returns whether the selection change succeeded.
        /// </summary>
        public bool SelectField(FieldBase field, bool clear, bool primary, bool toggle = true)
        {
            Brick brick = FindBrick(field);
            if (brick != null)
            {
                // When neither clearing nor toggling, a brick that is already selected is left as
                // it is rather than being deselected.
                if (!clear && !toggle)
                {
                    if (_selector.IsBbSelected(brick.Id))
                    {
                        return true;
                    }
                }
                _selector.SelectBb(brick.Id, clear, primary);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Selects the supplied subsection within the designer. If <c>clear</c> is true, the
        /// existing selection is cleared first, otherwise the subsection is added to the existing selection.
        /// If <c>primary</c> is true, the selected subsection is considered the primary selection 
        /// (displays sizing handles &amp; capable of accepting keyboard focus.
        /// Returns whether the selection change succeeded.
        /// </summary>
        public bool SelectSubSection(SubSection subSection, bool clear, bool primary)
        {
            Band band = _bands.Find(b_ => b_.SubSection.SubSection == subSection);
            if (band != null)
            {
                _selector.SelectBb(band.Id, clear, primary);
                return true;
            }
            return false;
        }
        #endregion
    }
}
