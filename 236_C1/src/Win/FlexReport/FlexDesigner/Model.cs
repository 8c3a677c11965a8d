using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;

using C1.Win.FlexReport;
using C1.Util.DX;
using C1.Win.C1DX;

namespace C1.Win.FlexReport.FlexDesigner
{
  /// <summary>
  /// Model for a Field object.
  /// </summary>
  class ModelField : ModelFieldBase
  {
      /// <summary>
      /// The wrapped FlexReport field is the source of truth. Bounds are always recomputed from its
      /// twip values, so the model shows whatever the field actually kept.
      /// </summary>
      private FieldBase _field;
      private string _text;
      //---------------------------------------------------------
      #region ** ctor
      /// <summary>
      /// Create a new Model field for a Field object.
      /// </summary>
      /// <param name="field">FlexReport Field object, FieldPicture or FieldBarCode.</param>
      /// <param name="ssec">ModelSubSection.</param>
      public ModelField(FieldBase field, ModelSubSection ssec)
          : base(ssec)
      {
          // The field is needed: it is the key used to register the designer, and every bounds
          // update reads from it.
          if (field == null)
              throw new ArgumentNullException("field");
          _field = field;
          // Only a plain Field has text. Picture and barcode fields use their ToString result as
          // the displayed text.
          if (field is Field)
              _text = ((Field)field).Text;
          else
              _text = field.ToString();
          // Set bounds before building the designer, so the model is consistent when the designer
          // is registered.
          this.UpdateBoundsFromField();
          //
          var designer = ssec.Owner.Owner.FlexDesigner;
          // Each field gets its own designer, registered under the field object so later lookups
          // by field find it.
          this.Designer = FieldBaseDesigner.MakeFieldDesigner(designer, field);
          designer.ObjectDesigners.Add(field, this.Designer);
      }
      #endregion
      //---------------------------------------------------------
      #region ** overrides
      public override bool IsDummy
      { get { return false; } }
      public override FieldBase Field
      {
          get { return _field; }
      }
      public override string Text
      {
          get { return _text; }
      }
      /// <summary>
      /// Each side is converted to twips and written to the field, then read back. The returned
      /// bounds may therefore differ slightly from the input because of unit rounding.
      /// </summary>
      public override RectF SetBounds(RectF bounds)
      {
          this.Field.Left = (double)DesignerUtil.DipsToTwips(bounds.Left);
          this.Field.Top = (double)DesignerUtil.DipsToTwips(bounds.Top);
          this.Field.Width = (double)DesignerUtil.DipsToTwips(bounds.Width);
          this.Field.Height = (double)DesignerUtil.DipsToTwips(bounds.Height);
          this.UpdateBoundsFromField();
          return this.Bounds;
      }
      //
      public override RectF SetSize(float width, float height)
      {
          this.Field.Width = (double)DesignerUtil.DipsToTwips(width);
          this.Field.Height = (double)DesignerUtil.DipsToTwips(height);
          this.UpdateBoundsFromField();
          return this.Bounds;
      }
      /// <summary>
      /// Moving does not touch width or height, so only Left and Top are written.
      /// </summary>
      public override RectF SetLocation(float x, float y)
      {
          this.Field.Left = DesignerUtil.DipsToTwips(x);
          this.Field.Top = DesignerUtil.DipsToTwips(y);
          // The re-read from twips can drift a fraction of a dip from x and y. The exact requested
          // location is restored below, and the size comes from the field.
          this.UpdateBoundsFromField();
          // paranoia
          this.Bounds = new RectF(x, y, this.Bounds.Width, this.Bounds.Height);
          return this.Bounds;
      }
      /// <summary>
      /// Converts the field's twip geometry to dips. This is the only place ModelField bounds are
      /// derived from the field.
      /// </summary>
      public override void UpdateBoundsFromField()
      {
          this.Bounds = new RectF(DesignerUtil.TwipsToDips(this.Field.Left),
              DesignerUtil.TwipsToDips(this.Field.Top), DesignerUtil.TwipsToDips(this.Field.Width), DesignerUtil.TwipsToDips(this.Field.Height));
      }
      #endregion overrides
      //---------------------------------------------------------
  }

    /// <summary>
    /// Dummy Model Field for testing during a user drag operation.
    /// </summary>
    class ModelFieldDummy : ModelFieldBase
  {
      // bounds are what we test
      //---------------------------------------------------------
      #region ** ctor
      /// <summary>
      /// Create a new dummy model field for testing
      /// </summary>
      public ModelFieldDummy(ModelSubSection ssec, RectF bounds, ModelField prototype)
          : base(ssec)
      {
          // A dummy holds only bounds. Nothing is written to a report field, so moving or resizing
          // it has no effect on the report.
          this.Bounds = bounds;
          this.Prototype = prototype;
      }
      public ModelField Prototype { get; private set; }
      #endregion
      //---------------------------------------------------------
      #region ** overrides
      public override bool IsDummy
      { get { return true; } }
      /// <summary>
      /// A dummy has no field, so lookups that match models by Field never select a dummy.
      /// </summary>
      public override FieldBase Field
      {
          get { return null; }
      }
      public override string Text
      {
          get { return string.Empty; }
      }
      public override RectF SetBounds(RectF bounds)
      {
          this.Bounds = bounds;
          return this.Bounds;
      }
      public override RectF SetSize(float width, float height)
      {
          this.Bounds = new RectF(this.Bounds.Left, this.Bounds.Top, width, height);
          return this.Bounds;
      }
      public override RectF SetLocation(float x, float y)
      {
          this.Bounds = new RectF(x, y, this.Bounds.Width, this.Bounds.Height);
          return this.Bounds;
      }
      #endregion overrides
      //---------------------------------------------------------
  }

  /// <summary>
  /// Model for a FlexReport SubSection object.
  /// </summary>
  class ModelSubSection
  {
      //---------------------------------------------------------
      // ** object model
      /// <summary>
      /// FlexReport SubSection object.
      /// </summary>
      public SubSection SubSection { get; private set; }
      /// <summary>
      /// Owner ModelSection.
      /// </summary>
      public ModelSection Owner { get; private set; }
      /// <summary>
      /// List of fields on the SubSection.
      /// </summary>
      public List<ModelFieldBase> Fields { get; private set; }
      /// <summary>
      /// Height of the subsection (in dips).
      /// </summary>
      public float Height { get; private set; }
      /// <summary>
      /// SubSectionDesigner.
      /// </summary>
      public SubSectionDesigner Designer { get; private set; }
      //---------------------------------------------------------
      #region ** ctor
      /// <summary>
      /// Create a new Model SubSection.
      /// </summary>
      /// <param name="subSection">FlexReport SubSection object.</param>
      /// <param name="sec">Owner ModelSection.</param>
      public ModelSubSection(
          SubSection subSection,
          ModelSection sec)
      {
          this.SubSection = subSection;
          this.Owner = sec;
          this.Fields = new List<ModelFieldBase>();
          // Height is kept in dips, converted from the subsection's twips.
          this.Height = DesignerUtil.TwipsToDips(subSection.Height);
          // One ModelField is made per report field, in the subsection's own order.
          foreach (var f in subSection.Fields)
              this.Fields.Add(new ModelField(f, this));
          //
          var designer = sec.Owner.FlexDesigner;
          // The designer is registered under the SubSection object, in the same way fields are
          // registered.
          this.Designer = new SubSectionDesigner(designer, subSection);
          designer.ObjectDesigners.Add(subSection, this.Designer);
      }
      #endregion
      //---------------------------------------------------------
      // ** public methods
      public void SetHeight(float height)
      {
          // The height is written in twips and then read back. The model stores the value the
          // subsection actually holds, not the raw input.
          this.SubSection.Height = DesignerUtil.DipsToTwips(height);
          this.Height = DesignerUtil.TwipsToDips(this.SubSection.Height);
      }
      /// <summary>
      /// Update the Height of the model from the subsection (after the UI changes the 
      /// height of the element).
      /// </summary>
      public void UpdateHeightFromSubSection()
      {
          // Call this after the SubSection height was changed outside the model. Otherwise Height
          // stays stale.
          this.Height = DesignerUtil.TwipsToDips(this.SubSection.Height);
      }
      //---------------------------------------------------------
  }

  /// <summary>
  /// Model for a FlexReport Section object.
  /// </summary>
  class ModelSection
  {
      //---------------------------------------------------------
      // ** object model
      /// <summary>
      /// Owner ModelReport.
      /// </summary>
      public ModelReport Owner { get; private set; }
      /// <summary>
      /// Width of the section (in dips).
      /// </summary>
      public float Width 
      {
          get
          {
              // A column-spanning section covers all columns. For example, a layout width of 1000
              // twips with 3 columns gives a span of 3000 twips before conversion to dips.
              var layout = this.Owner.Report.Layout;
              if (DesignerUtil.IsColumnSpanningSection(this.Section))
                  return DesignerUtil.TwipsToDips(layout.Width * layout.Columns);
              else
                  return DesignerUtil.TwipsToDips(layout.Width);
          }
      }
      /// <summary>
      /// Set the width of the section (from the value in the UI).
      /// </summary>
      /// <param name="width">Width of the section in dips.</param>
      public void SetWidth(float width)
      {
          // This is the inverse of Width. For a spanning section the given total is split back
          // into a per-column width, so 3000 twips over 3 columns stores 1000.
          double w = DesignerUtil.DipsToTwips(width);
          var layout = this.Owner.Report.Layout;
          if (DesignerUtil.IsColumnSpanningSection(this.Section))
              layout.Width = w / layout.Columns;
          else
              layout.Width = w;
      }
      /// <summary>
      /// FlexReport.Section object.
      /// </summary>
      public Section Section { get; private set; }
      /// <summary>
      /// List of contained ModelSubsection objects.
      /// </summary>
      public List<ModelSubSection> SubSections { get; private set; }
      /// <summary>
      /// SectionDesigner.
      /// </summary>
      public SectionDesigner Designer { get; private set; }
      //---------------------------------------------------------
      #region ** ctor
      /// <summary>
      /// Create a new ModelSection.
      /// </summary>
      /// <param name="section">FlexReport Section object.</param>
      /// <param name="rep">Owner ModelReport.</param>
      public ModelSection(Section section, ModelReport rep)
      {
          this.Section = section;
          this.Owner = rep;
          this.SubSections = new List<ModelSubSection>();
          // SubSections keep the section's order. Each one builds its own fields and designers.
          foreach (var ssec in section.SubSections)
              this.SubSections.Add(new ModelSubSection(ssec, this));
          //
          var designer = rep.FlexDesigner;
          // The section designer is registered after its subsections, under the Section object.
          this.Designer = new SectionDesigner(designer, section);
          designer.ObjectDesigners.Add(section, this.Designer);
      }
      #endregion
      //---------------------------------------------------------
  }

  /// <summary>
  /// Model for a FlexReport object.
  /// </summary>
  class ModelReport
  {
      //---------------------------------------------------------
      // ** object model
      /// <summary>
      /// FlexReport C1FlexReport object.
      /// </summary>
      public C1FlexReport Report { get; private set; }
      /// <summary>
      /// List of ModelSection objects
      /// </summary>
      public List<ModelSection> Sections { get; private set; }
      //---------------------------------------------------------
      #region ** ctor
      /// <summary>
      /// Create a new Model for a FlexReport C1FlexReport object.
      /// </summary>
      /// <param name="flexDesigner">C1FlexReportDesigner.</param>
      /// <param name="report">The model is created for this C1FlexReport control.</param>
      public ModelReport(C1FlexReportDesigner flexDesigner, C1FlexReport report)
      {
          // FlexDesigner must be set before sections are built, because each section reads it
          // through Owner.
          this.FlexDesigner = flexDesigner;
          this.Report = report;
          // For debugging clarity this.Sections is created and built separately 
          // before the constructor continues.
          this.Sections = new List<ModelSection>();
          // With no report the model has an empty section list, not a null one.
          if (report == null)
              return;
          // Sections follow the designer's display order, not necessarily the report's storage
          // order.
          foreach (var sec in C1FlexReportDesigner.GetSectionsInDesignerOrder(report))
              this.Sections.Add(new ModelSection(sec, this));
      }
      #endregion
      //---------------------------------------------------------
      // ** public methods
      /// <summary>
      /// Update the bounds of the model field (from the UI).
      /// </summary>
      /// <param name="section">C1FlexReport Section object.</param>
      public void UpdateFieldBounds(Section section, SubSection subSection, FieldBase field)
      {
          // The section, subsection and field must all already be in the model. Each Find result
          // is dereferenced directly.
          this.Sections.Find(s_ => s_.Section == section)
              .SubSections.Find(subs_ => subs_.SubSection == subSection)
              .Fields.Find(f_ => f_.Field == field)
              .UpdateBoundsFromField();
      }
      /// <summary>
      /// Update the height of a SubSection model
      /// </summary>
      /// <param name="section">C1FlexReport Section object.</param>
      /// <param name="subSection">C1FlexReport SubSection object.</param>
      public void UpdateSubSectionHeight(Section section, SubSection subSection)
      {
          // The section and subsection must both already exist in the model, as in
          // UpdateFieldBounds.
          this.Sections.Find(s_ => s_.Section == section)
              .SubSections.Find(subs_ => subs_.SubSection == subSection)
              .UpdateHeightFromSubSection();
      }
      /// <summary>
      /// C1FlexReportDesigner control.
      /// </summary>
      public C1FlexReportDesigner FlexDesigner { get; private set; }
      //
      public ModelSection GetModelSection(Section section)
      {
          // Returns null when the section is not in the model.
          return this.Sections.Find(ms_ => ms_.Section == section);
      }
      //---------------------------------------------------------
  }

  #region ** interaction operations

  /// <summary>
  /// Base type for a mouse interaction operation.
  /// </summary>
  abstract class MouseOp
  {
      protected C1FlexReportDesigner _owner;

      public BandPoint _opStart = BandPoint.Empty;
      public BandPoint _opCursor = BandPoint.Empty;

      /// <summary>
      /// The mouse is captured for the whole operation, so moves and the release are delivered here
      /// even outside the control. Stop releases the capture.
      /// </summary>
      protected MouseOp(C1FlexReportDesigner owner)
      {
          _owner = owner;
          _owner.Capture = true;
      }
      //
      private void Stop()
      {
          // Resetting both points to Empty makes start and cursor compare equal after Stop. Any
          // change test must therefore run before this.
          _opStart = _opCursor = BandPoint.Empty;
          _owner.Capture = false;
          _owner.Cursor = Cursors.Default;
      }
      public virtual void End()
      {
          Stop();
      }
      public virtual void Cancel()
      {
          Stop();
      }
      public abstract bool IsEdit { get; }

      /// <summary>
      /// Returns false when the mouse is over no band. In that case _opCursor keeps its last band
      /// position.
      /// </summary>
      public virtual bool OnMouseMove(MouseEventArgs e, HitTestInfo mouseHTI, bool snap)
      {
          // last mouse pos in band coordinate
          if (mouseHTI.BandIdx != -1)
          {
              Point2F pt;
              // Body points are in zoomed screen units. Dividing by ZoomFactor gives unzoomed band
              // coordinates.
              if (mouseHTI.PointInBody != null)
              {
                  pt = mouseHTI.PointInBody.Value;
                  pt.Scale(1f / _owner.ZoomFactor);
              }
              else if (mouseHTI.PointInCaption != null)
              {
                  float x = mouseHTI.PointInCaption.Value.X / _owner.ZoomFactor;
                  // The point is made relative to the body top. A point in the caption therefore
                  // gets a negative y.
                  float y = mouseHTI.PointInCaption.Value.Y - _owner.Bands[mouseHTI.BandIdx].CaptionHeight;
                  pt = new Point2F(x, y);
              }
              else
              {
                  // A band hit that is in neither the body nor the caption maps to the band
                  // origin.
                  pt = Point2F.Empty;
              }
              _opCursor = new BandPoint()
              {
                  BandIndex = mouseHTI.BandIdx,
                  Point = pt
              };
              return true;
          }
          return false;
      }
  }

  /// <summary>
  /// Interaction operation for rubber band selction.
  /// </summary>
  class MouseOpRubberBandSelect : MouseOp
  {
      //---------------------------------------------------------
      #region ** ctor
      public MouseOpRubberBandSelect(
          C1FlexReportDesigner owner,
          HitTestInfo mouseHTI)
          : base(owner)
      {
          // Rubber band selection only starts from a point in a band body. PointInBody must have a
          // value here.
          var start = mouseHTI.PointInBody.Value;
          start.Scale(1f / _owner.ZoomFactor);
          // Start and cursor begin equal, so no selection happens until the mouse actually moves.
          _opStart = _opCursor = new BandPoint()
          {
              BandIndex = mouseHTI.BandIdx,
              Point = start
          };
      }
      #endregion

      public override void End()
      {
          base.End();
          // The selection may have changed during the drag, so listeners are told whether the band
          // was accepted or cancelled.
          _owner.OnSelectionChanged(EventArgs.Empty);
      }
      public override void Cancel()
      {
          base.Cancel();
          _owner.OnSelectionChanged(EventArgs.Empty);
      }
      public override bool IsEdit
      {
          get { return false; }
      }
      #region ** private or internal methods
      public override bool OnMouseMove(MouseEventArgs e, HitTestInfo mouseHTI, bool snap)
      {
          bool rc = base.OnMouseMove(e, mouseHTI, snap);
          // The selection is only recomputed once the cursor has left the start point. A click
          // without a drag leaves the selection alone.
          if (!_opCursor.Equals(_opStart))
          {
              _owner.Selector.SelectInRectangle(_owner.Bands, _opStart, _opCursor);
              // Auto-scroll lets the band be dragged past the visible area.
              _owner.ScrollIfNearEdge(e.X, e.Y);
          }
          return rc;
      }
      #endregion
      //---------------------------------------------------------
  }

  /// <summary>
  /// Base class for a interaction operation that entails moving or resizing 
  /// one or more objects.
  /// </summary>
  abstract class MouseOpSelectionMoveOrResize : MouseOp
  {
      /// <summary>
      /// Kind of snap to the object that was hit: to the fixed grid, to the side of another object,
      /// at a fixed padding from the side of another object.
      /// </summary>
      public enum SnapKind : byte { Side, Grid, Pad };
      /// <summary>
      /// Information about snapping to a side of an object.
      /// </summary>
      public struct SnapInfo
      {
          /// <summary>
          /// Coord is in whole twips. It is rounded so that targets at the same position compare
          /// equal despite float noise.
          /// </summary>
          public int Coord;
          public SnapKind Kind;
          public SidesEnum TargetSide;
          public int BandIdx;
          /// <summary>
          /// BrickIdx is -1 for grid and band-edge targets, which have no brick.
          /// </summary>
          public int BrickIdx;
          //
          public SnapInfo(int coord, SnapKind kind, SidesEnum targetSide, int bandIdx, int brickIdx = -1)
          {
              Coord = coord;
              Kind = kind;
              TargetSide = targetSide;
              BandIdx = bandIdx;
              BrickIdx = brickIdx;
          }
      }
      /// <summary>
      /// Information about snapping (if any) for an object that is moved or resized.
      /// </summary>
      public class SnapInfos
      {
          public bool HasLeft;
          public bool HasTop;
          public bool HasRight;
          public bool HasBottom;
          public List<SnapInfo> Lefts = new List<SnapInfo>();
          public List<SnapInfo> Tops = new List<SnapInfo>();
          public List<SnapInfo> Rights = new List<SnapInfo>();
          public List<SnapInfo> Bottoms = new List<SnapInfo>();
          //
          //
          public void Clear()
          {
              Lefts.Clear(); Tops.Clear(); Rights.Clear(); Bottoms.Clear();
              HasLeft = HasTop = HasRight = HasBottom = false;
          }
          //
          public void UpdateLeft(float coord, SnapKind kind, SidesEnum targetSide, int bandIdx, int brickIdx = -1)
          {
              // note: do not compare floats...
              int iCoord = (int)Math.Round(DesignerUtil.DipsToTwips(coord));
              // Entries at a different rounded coordinate are dropped before adding. A new, closer
              // winner replaces the old ones, while an equal one joins them.
              Lefts.RemoveAll(si_ => si_.Coord != iCoord);
              Lefts.Add(new SnapInfo(iCoord, kind, targetSide, bandIdx, brickIdx));
          }
          public void UpdateTop(float coord, SnapKind kind, SidesEnum targetSide, int bandIdx, int brickIdx = -1)
          {
              // note: do not compare floats...
              int iCoord = (int)Math.Round(DesignerUtil.DipsToTwips(coord));
              Tops.RemoveAll(si_ => si_.Coord != iCoord);
              Tops.Add(new SnapInfo(iCoord, kind, targetSide, bandIdx, brickIdx));
          }
          public void UpdateRight(float coord, SnapKind kind, SidesEnum targetSide, int bandIdx, int brickIdx = -1)
          {
              // note: do not compare floats...
              int iCoord = (int)Math.Round(DesignerUtil.DipsToTwips(coord));
              Rights.RemoveAll(si_ => si_.Coord != iCoord);
              Rights.Add(new SnapInfo(iCoord, kind, targetSide, bandIdx, brickIdx));
          }
          public void UpdateBottom(float coord, SnapKind kind, SidesEnum targetSide, int bandIdx, int brickIdx = -1)
          {
              // note: do not compare floats...
              int iCoord = (int)Math.Round(DesignerUtil.DipsToTwips(coord));
              Bottoms.RemoveAll(si_ => si_.Coord != iCoord);
              Bottoms.Add(new SnapInfo(iCoord, kind, targetSide, bandIdx, brickIdx));
          }
      }
      //
      public SnapInfos _snapInfos = new SnapInfos();
      //---------------------------------------------------------
      #region ** ctor
      
      public MouseOpSelectionMoveOrResize(C1FlexReportDesigner owner)
          : base(owner)
      {
      }
      #endregion
      //---------------------------------------------------------
      #region ** overriddes
      public override bool IsEdit
      {
          get { return true; }
      }
      //
      public override void End()
      {
          // Compare before base.End resets both points to Empty, which would always make them look
          // unchanged.
          var changed = !_opCursor.Equals(_opStart);
          base.End();
          if (changed)
              _owner.OnValuesChanged(ValuesChangedEventArgs.Default);
      }
      //
      public override void Cancel()
      {
          // As in End, the change test must precede the reset in base.Cancel.
          var changed = !_opCursor.Equals(_opStart);
          base.Cancel();
          if (changed)
              _owner.OnValuesChanged(ValuesChangedEventArgs.Default);
      }

      public override bool OnMouseMove(MouseEventArgs e, HitTestInfo mouseHTI, bool snap)
      {
          // Snap results are rebuilt from scratch on every move, so stale targets from the
          // previous position never remain.
          _snapInfos.Clear();
          return base.OnMouseMove(e, mouseHTI, snap);
      }
      #endregion
      //---------------------------------------------------------
      #region ** utilities
      /// <summary>
      /// Update the snap rectangle per the horizontal coords of a particular side of an object
      /// (that may be snapping).
      /// </summary>
      /// <param name="snap">The snap rectangle to update.</param>
      /// <param name="testBounds">The test bounds of the object moving or resizing.</param>
      /// <param name="left">Left edge of another object (or fixed grid line).</param>
      /// <param name="right">Right edge of another object (or fixed grid line).</param>
      /// <param name="kind">Kind of snap (for an object or fixed grid).</param>
      private void UpdateHorzSnap(ref RectF snap, RectF testBounds, float left, float right,
          SnapKind kind, int bandIdx = -1, int brickIdx = -1)
    {
        // Pad snapping never aligns same sides. The padding applies only between opposite sides,
        // for example a left edge placed pad units right of another item's right edge.
        if (kind != SnapKind.Pad && Math.Abs(left - testBounds.Left) <= Math.Abs(snap.Left - testBounds.Left))
        {
            snap.Left = left;
            _snapInfos.UpdateLeft(left, kind, SidesEnum.Left, bandIdx, brickIdx);
        }
        // The comparison uses <=, so a later candidate at equal distance replaces the current one
        // and is recorded as a tie.
        if (Math.Abs(right - testBounds.Left) <= Math.Abs(snap.Left - testBounds.Left))
        {
            snap.Left = right;
            _snapInfos.UpdateLeft(right, kind, SidesEnum.Right, bandIdx, brickIdx);
        }

        if (Math.Abs(left - testBounds.Right) <= Math.Abs(snap.Right - testBounds.Right))
        {
            snap.Right = left;
            _snapInfos.UpdateRight(left, kind, SidesEnum.Left, bandIdx, brickIdx);
        }
        if (kind != SnapKind.Pad && 
            Math.Abs(right - testBounds.Right) <= Math.Abs(snap.Right - testBounds.Right))
        {
            snap.Right = right;
            _snapInfos.UpdateRight(right, kind, SidesEnum.Right, bandIdx, brickIdx);
        }
    }
    /// <summary>
      /// Update the snap rectangle per the vertical coords of a particular side of an object
      /// (that may be snapping).
      /// </summary>
      /// <param name="snap">The snap rectangle to update.</param>
      /// <param name="testBounds">The test bounds of the object moving or resizing.</param>
      /// <param name="top">Top edge of another object (or fixed grid line).</param>
      /// <param name="bottom">Bottom edge of another object (or fixed grid line).</param>
      /// <param name="kind">Kind of snap (for an object or fixed grid).</param>
    private void UpdateVertSnap(ref RectF snap, RectF testBounds, float top, float bottom,
          SnapKind kind, int bandIdx = -1, int brickIdx = -1)
      {
          // This mirrors UpdateHorzSnap. Pad targets only pair top with bottom or bottom with top.
          if (kind != SnapKind.Pad && Math.Abs(top - testBounds.Top) <= Math.Abs(snap.Top - testBounds.Top))
          {
              snap.Top = top;
              _snapInfos.UpdateTop(top, kind, SidesEnum.Top, bandIdx, brickIdx);
          }
          if (Math.Abs(bottom - testBounds.Top) <= Math.Abs(snap.Top - testBounds.Top))
          {
              snap.Top = bottom;
              _snapInfos.UpdateTop(bottom, kind, SidesEnum.Bottom, bandIdx, brickIdx);
          }
          if (Math.Abs(top - testBounds.Bottom) <= Math.Abs(snap.Bottom - testBounds.Bottom))
          {
              snap.Bottom = top;
              _snapInfos.UpdateBottom(top, kind, SidesEnum.Top, bandIdx, brickIdx);
          }
          if (kind != SnapKind.Pad && 
              Math.Abs(bottom - testBounds.Bottom) <= Math.Abs(snap.Bottom - testBounds.Bottom))
          {
              snap.Bottom = bottom;
              _snapInfos.UpdateBottom(bottom, kind, SidesEnum.Bottom, bandIdx, brickIdx);
          }
      }

      /// <summary>
      /// Collects snap targets from one band's bricks into snap. Selected bricks are skipped,
      /// because they move with the primary selection.
      /// </summary>
      private void TestPrimSelBand(ref RectF snap,
          int bandIndex, RectF testBounds,
          bool leftRight, bool upDown)
      {
          var band = _owner.Bands[bandIndex];
          // Items in a collapsed band are not visible, so they give no targets.
          if (band.Collapsed)
              return;
          SelectionHelper selHelp = _owner.Selector;
          BBId primSel = selHelp.PrimarySelection;
          int primBand;
          int primBrick;
          primSel.FindBandBrick(_owner, out primBand, out primBrick);
          for (int i = 0; i < band.Bricks.Count; i++)
          {
              var brick = band.Bricks[i];
              if (brick.Id == primSel)
                  continue;
              // don't snap to the primary selection or any other
              // selected target
              if (selHelp.IsBbSelected(brick.Id))
                  continue;
              var b = brick.Bounds;
              // Sides
              if (leftRight)
              {
                  if (UserPrefs._snapToSides)
                  {
                      UpdateHorzSnap(ref snap, testBounds, b.Left, b.Right, 
                          SnapKind.Side, bandIndex, i);
                  }
                  // Padding targets are only used inside the primary selection's band. Side
                  // alignment across bands still applies.
                  if (UserPrefs._snapToPadding && bandIndex == primBand)
                  {
                      UpdateHorzSnap(ref snap, testBounds,
                          b.Left - UserPrefs._snapPaddingX, b.Right + UserPrefs._snapPaddingX, 
                          SnapKind.Pad, bandIndex, i);
                  }
              }
              // Vertical coordinates are per band, so vertical snapping only looks at the primary
              // selection's own band.
              if (upDown && bandIndex == primBand)
              {
                  if (UserPrefs._snapToSides)
                  {
                      UpdateVertSnap(ref snap, testBounds, b.Top, b.Bottom, 
                          SnapKind.Side, bandIndex, i);
                  }
                  if (UserPrefs._snapToPadding)
                  {
                      UpdateVertSnap(ref snap, testBounds,
                          b.Top - UserPrefs._snapPaddingY, b.Bottom + UserPrefs._snapPaddingY, 
                          SnapKind.Pad, bandIndex, i);
                  }
              }
          }
      }
      //
      protected float Sensitivity
      {
          // Eight screen pixels in unzoomed units. For example, at zoom 2 this is 4 units.
          get { return 8 / _owner.ZoomFactor; }
      }
      /// <summary>
      /// Get the snapping location of the primary selection (if snapping is enabled).
      /// </summary>
      /// <param name="testBounds">The "test" bounds of the object to be moved or resized.</param>
      /// <param name="leftRight">Snap horizontally.</param>
      /// <param name="upDown">Snap vertically.</param>
      /// <returns>The new snap rectangle to move or resize to.</returns>
      protected RectF TestPrimSelSnap(RectF testBounds, bool leftRight, bool upDown)
      {
          // See if we need to snap.
          if (!leftRight && !upDown)
              return testBounds;
          BBId primSel = _owner.Selector.PrimarySelection;
          // If it is not a brick, no snapping
          if (!primSel.IsBrick)
              return testBounds;
          int primBand, primBrick;
          // get band and brick indexes
          primSel.FindBandBrick(_owner, out primBand, out primBrick);
          // We use "infinite" values instead of the sensitivity.
          RectF snap = RectF.Infinite;
          // Snap to side or pad?
          if (!leftRight)
          {
              // Only top-bottom snapping, no left-right:
              // snap only within the same "column".
              TestPrimSelBand(ref snap, primBand, testBounds, leftRight, upDown);
          }
          else
          {
              // Involves left-right snapping, so test all bands
              for (int i = 0; i < _owner.Bands.Count; i++)
              {
                  TestPrimSelBand(ref snap, i, testBounds, leftRight, upDown);
              }
          }
          // snap to the grid
          if (_owner.Grid.Snap)
          {
              // The grid is evaluated in the primary selection's band.
              RectF grSnap = _owner.Grid.SnapToGrid(testBounds, primBand);
              if (leftRight)
                  UpdateHorzSnap(ref snap, testBounds, grSnap.Left, grSnap.Right, SnapKind.Grid);
              if (upDown)
                  UpdateVertSnap(ref snap, testBounds, grSnap.Top, grSnap.Bottom, SnapKind.Grid);
          }
          // snap to the edge
          var band = _owner.Bands[primBand];
          if (leftRight)
          {
              // The band edges at 0 and the section width are always side targets for horizontal
              // moves.
              float w = band.SubSection.Owner.Width;
              UpdateHorzSnap(ref snap, testBounds, 0, w, SnapKind.Side, primBand);
              if (UserPrefs._snapToPadding)
              {
                  UpdateHorzSnap(ref snap, testBounds,
                      w - UserPrefs._snapPaddingX, UserPrefs._snapPaddingX, SnapKind.Pad, primBand);
              }
          }
          if (upDown)
          {
              // Vertical edge targets are the top and bottom of the band body.
              float h = band.BodyHeight;
              UpdateVertSnap(ref snap, testBounds, 0, h, SnapKind.Side, primBand);
              if (UserPrefs._snapToPadding)
              {
                  UpdateVertSnap(ref snap, testBounds,
                      h - UserPrefs._snapPaddingY, UserPrefs._snapPaddingY, SnapKind.Pad, primBand);
              }
          }
          return snap;
      }
      
      #endregion
      //---------------------------------------------------------
  }

  #endregion
}
