/*
 * Splits a horizontal band of report fields when it does not fit on a page, either across its
 * height or across its width. FindSplitPosition picks where to cut. It asks every field crossed by
 * the requested edge to split itself, and if a field refuses, it moves the cut. SplitInt then
 * takes the SplitPosition it returned and builds a new brick, rest, holding everything before the
 * cut, while this brick keeps the remainder shifted to start at zero. The fields' render fragments
 * are moved together with the fields, so the brick tree and the fragment tree stay matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BELVIVAN.Document;

using C1.Report.Rendering;
using C1.Framework;

namespace BELVIVAN.Report.Rendering
{
  /// <summary>
  /// Represents a horizontal subset of the report that is a part of a section in a sectioned report.
  /// Contains report fields.
  /// </summary>
  internal class SubSectionBrick : ContainerBrickBase
  {
    /// <summary>
    /// Bit in the base class flag set, read and written only through PrintAtPageBottom.
    /// </summary>
    private const int c_flgPrintAtPageBottom    = 0x0004;

    /// <summary>
    /// Passed to the constructor and handed unchanged to every part created by a split or
    /// CreateSame.
    /// </summary>
    public SubSection SubSection;
    /// <summary>
    /// Created lazily by the Fields getter; HasFields reads it without creating it.
    /// </summary>
    private BrickCollection<FieldBrickBase> _fields;
    public SplitBehavior SplitBehavior;
    public GrowShrinkModeEnum GrowShrinkMode;

    /// <summary>
    /// Result of FindSplitPosition; SplitInt casts its argument back to this type, so it must come
    /// from the same brick kind.
    /// </summary>
    public class SplitPosition : SplitPositionBase
    {
      /// <summary>
      /// Holds, for each field the cut crosses, the split position that field returned; fields that
      /// refused are not in it.
      /// </summary>
      public Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase> FieldSplitPositions;
      /// <summary>
      /// True when the cut passes through at least one field; SplitInt then rebuilds the
      /// remainder's size from saved gaps instead of cutting it directly.
      /// </summary>
      public bool SplitPositionIntersectsWithFields;
    }

    /// <summary>
    /// A gap measured before a split, from Brick's far edge to a field, or from a field to the
    /// client far edge, so spacing can be restored afterwards.
    /// </summary>
    private struct Distance
    {
      public FieldBrickBase Brick;
      public Double Value;
    }

    public SubSectionBrick(SubSection subSection)
    {
      SubSection = subSection;
    }

    /// <summary>
    /// Works in client coordinates (nearOffset removed) and adds nearOffset back to the Position it
    /// returns.
    /// </summary>
    private SplitPositionBase FindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext, Direction dir)
    {
      double newPartSize, newBrickSize;
      if (!PrepareSplit(rsp, splitContext, dir.GetSplitBehavior(this), dir.GetBordersSplitMode(this), dir.GetSize(this),
                        dir.GetNearOffset(this), dir.GetFarOffset(this), out newPartSize, out newBrickSize))
      {
        return null;
      }

      double nearOffset = dir.GetNearOffset(this);
      double farOffset = dir.GetFarOffset(this);
      BordersSplitMode borderSplit = dir.GetBordersSplitMode(this);

      bool splitPosIntersectsWithFields = false;
      Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase> fieldSplitPositions = null;
      double inc = 0;
      // dy and serverSplit track the field edge closest above the requested cut; that edge is the
      // fallback cut when no field can split.
      double dy = newBrickSize;
      if (HasFields)
      {
        var adjustSplitPos = false;
        fieldSplitPositions = new Dictionary<FieldBrickBase, FieldBrickBase.FieldSplitPositionBase>();
        adjustSplitPos = false;
        fieldSplitPositions.Clear();
        Double? serverSplit = newBrickSize;
        Double? overRange = null;
        dy = newBrickSize;
        splitPosIntersectsWithFields = false;
        // Example: cut at 100, field A spans 20–60 and field B spans 80–130. A gives serverSplit
        // 60 and sets adjustSplitPos. B's near edge, 80, is closer, so serverSplit becomes 80, and
        // B is crossed, so it gets a request at 100−80=20.
        foreach (FieldBrickBase field in Fields)
        {
          double nc = dir.GetNearCoord(field);
          double fc = dir.GetFarCoord(field);
          double d = newBrickSize - fc;
          if (d > 0 && d < dy)
          {
            dy = d;
            serverSplit = fc;
          }
          d = newBrickSize - nc;
          if (d > 0 && d < dy)
          {
            dy = d;
            serverSplit = nc;
          }

          if (FC.GEQ(newBrickSize, fc))
          {
            // bottom edge is bellow the field
            adjustSplitPos = true;
          }
          else if (!FC.LEQ(newBrickSize, nc)) // bottom edge doesn't lie directly above the field
          {
            splitPosIntersectsWithFields = true;

            RequestedSplitPosition fieldRsp;
            fieldRsp = default(RequestedSplitPosition);
            // The field's request is relative to its own near edge.
            fieldRsp.Position = newBrickSize - nc;
            fieldRsp.Break = rsp.Break;
            fieldRsp.AfterPosition = rsp.AfterPosition;
            // Unless outer borders are split, the room left after the cut excludes this brick's
            // far offset.
            if (RenderObject.BordersSplitVertMode != BordersSplitMode.SplitOuterBorders) 
              fieldRsp.AfterPosition -= farOffset;

            FieldBrickBase.FieldSplitPositionBase fieldSplitPosition = (FieldBrickBase.FieldSplitPositionBase)dir.FindSplitPosition(field, fieldRsp, splitContext);

            if (fieldSplitPosition != null)
            {
              adjustSplitPos = true;
              fieldSplitPositions.Add(field, fieldSplitPosition);

              // overRange keeps the farthest end of any crossed field's first fragment: in the
              // example, a 15-unit fragment of B gives 80+15=95.
              if (overRange.HasValue)
                overRange = Math.Max(overRange.Value, nc + fieldSplitPosition.NewFragmentSize);
              else
                overRange = nc + fieldSplitPosition.NewFragmentSize;

            }
            else if (serverSplit.HasValue)
            {
              // This field cannot split, so the cut may go no lower than its near edge.
              serverSplit = Math.Min(serverSplit.Value, nc);
            }
            else
            {
              serverSplit = nc;
            }

          }
        }

        // No crossed field could split, so the cut falls back to serverSplit: in the example, 80,
        // just above B.
        if (fieldSplitPositions.Count == 0 && serverSplit.HasValue)
        {
          if (rsp.Break != null)
          {
            // An explicit break keeps the requested position as is.
            return new SubSectionBrick.SplitPosition() { Position = rsp.Position, FieldSplitPositions = fieldSplitPositions, SplitPositionIntersectsWithFields = splitPosIntersectsWithFields };
          }
          else
          {
            // A cut at or before zero would leave an empty first part, so no split is offered.
            if (FC.LEQ(serverSplit.Value, 0))
              return null;

            if (borderSplit != BordersSplitMode.SplitOuterBorders && FC.LEQ(serverSplit.Value, farOffset))
              return null;

            newBrickSize = serverSplit.Value;
          }
        }

        // A horizontal split is offered only when some field ends before the cut or can be split
        // by it.
        if (dir == Direction.H && !adjustSplitPos)
        {
          return null;
        }
        // Pulls the cut back to overRange, unless a field ends between overRange and the cut: then
        // the cut moves to that field's far edge. In the example the cut becomes 95.
        if (overRange.HasValue && FC.L(overRange.Value, newBrickSize))
        {
          foreach (FieldBrickBase field in Fields)
          {
            double ec = dir.GetFarCoord(field);
            if (FC.GEQ(newBrickSize, ec) && FC.L(overRange.Value, ec))
            {
              // Moving the cut would change where an explicit break falls.
              if (rsp.Break != null)
                return null; // external split not allowed inside field

              overRange = ec;
            }
          }
          newBrickSize = overRange.Value;
        }
      }

      if (splitPosIntersectsWithFields)
      {
        bool firstColAdjusted = false;
        foreach (FieldBrickBase field in Fields)
        {
          double nc = dir.GetNearCoord(field);
          double fc = dir.GetFarCoord(field);
          if (FC.LEQ(newBrickSize, fc))
          {
            if (field.SplitVertBehavior != SplitBehavior.KeepTogether || splitContext.IsKeepTogetherIgnored(field.RenderObject))
              field.Y += inc; // move fields which fall into new part
          }
        }

        if (firstColAdjusted)
          Height += inc;
      }
      return new SubSectionBrick.SplitPosition() { Position = newBrickSize + nearOffset, FieldSplitPositions = fieldSplitPositions, SplitPositionIntersectsWithFields = splitPosIntersectsWithFields };
    }

    /// <summary>
    /// Re-places fields anchored to the far edge once the parent's client size is known. For
    /// example, with client size 200, anchor offset 10 and field size 30, a Bottom field moves to
    /// 160; a TopAndBottom field keeps its near edge and stretches instead.
    /// </summary>
    private void AdjustAnchoredFields(List<FieldBrickBase> fields, Direction dir)
    {
      foreach (FieldBrickBase field in fields)
      {
        AnchorEnum anchor = dir.GetAnchor(field);

        if (anchor == AnchorEnum.Bottom)
        {
          dir.SetNearCoord(field, dir.GetClientSize(field.Parent) - dir.GetMaxAnchorOffset(field) - dir.GetSize(field));
        }
        else if (anchor == AnchorEnum.TopAndBottom)
        {
          dir.SetSize(field, dir.GetClientSize(field.Parent) - dir.GetMaxAnchorOffset(field) - dir.GetNearCoord(field));
        }
      }
    }

    /// <summary>
    /// rest receives the content before the cut; this keeps what follows.
    /// </summary>
    private BrickBase SplitInt(SplitPositionBase sp, Direction dir)
    {
      var ssp = (SubSectionBrick.SplitPosition)sp;

      // Copies settings so that both parts behave alike in later splits.
      var rest = new SubSectionBrick(SubSection);

      rest.RenderObject = this.RenderObject;
      rest.RenderFragment = new RenderAreaFragment(rest.RenderObject);

      rest.GrowShrinkMode = this.GrowShrinkMode;
      rest.SplitBehavior = this.SplitBehavior;
      rest.PrintAtPageBottom = this.PrintAtPageBottom;
      rest.ForcePageBreak = this.ForcePageBreak;

      dir.SetIsNearEdge(rest, dir.GetIsNearEdge(this));
      dir.SetIsFarEdge(rest, dir.GetIsFarEdge(this));

      // Bounds of rest come from the split position through dir.
      rest.Bounds = dir.GetNewBrickBounds(this, sp);

      // When no field is crossed, this brick's size can be set at once; otherwise it is rebuilt
      // from saved gaps below.
      if (!ssp.SplitPositionIntersectsWithFields)
        dir.SetSize(this, dir.GetThisBrickSize(this, sp));

      if (HasFields)
      {
        var fixedAnchoredFields = new List<FieldBrickBase>();

        Dictionary<FieldBrickBase, List<Distance>> oldDistanceFromField = null;
        List<Distance> oldFarDistance = null;

        // Saves gaps before any field moves. It records each field's gap to every other field
        // ending above it (only fields overlapping in the other direction when GrowShrinkMode is
        // None) and to the client far edge.
        if (ssp.SplitPositionIntersectsWithFields)
        {
          double oldSize = dir.GetClientSize(this);
          oldDistanceFromField = new Dictionary<FieldBrickBase, List<Distance>>();
          oldFarDistance = new List<Distance>();

          for (int i = 0; i < Fields.Count; i++)
          {
            FieldBrickBase field1 = Fields[i];
            List<Distance> list = new List<Distance>();
            oldDistanceFromField.Add(field1, list);

            for (int j = 0; j < Fields.Count; j++)
            {
              FieldBrickBase field2 = Fields[j];
              if (field1 == field2)
                continue;

              double f2fc = dir.GetFarCoord(field2);
              double f1nc = dir.GetNearCoord(field1);

              if (FC.G(f2fc, f1nc))
                continue;

              if (GrowShrinkMode != GrowShrinkModeEnum.None || dir.Opposite.AreIntersect(field1, field2))
                list.Add(new Distance() { Brick = field2, Value = f1nc - f2fc });
            }

            double f1fc = dir.GetFarCoord(field1);
            oldFarDistance.Add(new Distance() { Brick = field1, Value = oldSize - f1fc });
          }
        }

        // Removes the near offset that FindSplitPosition added.
        double newBrickSize = ssp.Position - dir.GetNearOffset(this);
        int i2 = 0;
        // Index moves forward only when a field stays, because RemoveAt shifts the remaining
        // fields down.
        while (i2 < _fields.Count)
        {
          FieldBrickBase field = _fields[i2];
          double fc = dir.GetFarCoord(field);
          double nc = dir.GetNearCoord(field);

          // Fields ending at or before the cut move wholly into rest; their fragments move from
          // the old parent fragment to rest's fragment.
          if (FC.LEQ(fc, newBrickSize))
          {
            _fields.RemoveAt(i2);
            (field.RenderFragment.ParentFragment.ChildFragments as System.Collections.ObjectModel.Collection<RenderFragment>).Remove(field.RenderFragment);           
            rest.Fields.Add(field);
            field.Parent = rest;
            (((RenderFragment)rest.RenderFragment).ChildFragments as System.Collections.ObjectModel.Collection<RenderFragment>).Add(field.RenderFragment);

          }
          else if (FC.GEQ(nc, newBrickSize))
          {
            // Fields wholly after the cut stay and are shifted up by the cut size.
            dir.SetNearCoord(field, nc - newBrickSize);
            ++i2;
          }
          else
          {
            FieldBrickBase.FieldSplitPositionBase fieldSplitPosition = null;
            if (ssp.FieldSplitPositions != null && ssp.FieldSplitPositions.TryGetValue(field, out fieldSplitPosition))
            {
              // dir.Split returns the field's first fragment, which goes to rest at the old near
              // coordinate; the field itself keeps its remainder at 0.
              var rest2 = (FieldBrickBase)dir.Split(field, fieldSplitPosition);
              rest.Fields.Add(rest2);
              rest2.Parent = rest;
              (((RenderFragment)rest.RenderFragment).ChildFragments as System.Collections.ObjectModel.Collection<RenderFragment>).Add(rest2.RenderFragment);
              dir.SetNearCoord(rest2, nc);
              dir.SetNearCoord(field, 0);

              // handle fields with negative anchor
              if (dir.GetAnchor(field) != AnchorEnum.General)
              {
                // Both pieces are re-placed after this brick's size is final.
                fixedAnchoredFields.Add(field);
                fixedAnchoredFields.Add(rest2);
              }
              ++i2;
            }
            else
            {
              // A crossed field that had no split position moves whole to the start of the
              // remainder.
              dir.SetNearCoord(field, 0);
              ++i2;
            }
          }
        }


        if (ssp.SplitPositionIntersectsWithFields)
        {
          // Each remaining field is placed at the largest value of remaining far edge plus saved
          // gap. For example, if a field was 5 below B and B's remainder now ends at 20, the field
          // moves to 25; a field with no remaining predecessor keeps its coordinate.
          foreach (FieldBrickBase field in Fields)
          {
            List<Distance> distances;
            if (oldDistanceFromField.TryGetValue(field, out distances))
            {
              double? nearCoord = null;
              foreach (Distance d in distances)
              {
                if (d.Brick.Parent == this)
                {
                  double val = dir.GetFarCoord(d.Brick) + d.Value;
                  if (nearCoord.HasValue)
                    nearCoord = Math.Max(nearCoord.Value, val);
                  else
                    nearCoord = val;
                }
              }
              if (nearCoord.HasValue)
                dir.SetNearCoord(field, nearCoord.Value);
            }
          }
          double? size = null;
          foreach (Distance d in oldFarDistance)
          {
            if (d.Brick.Parent == this)
            {
              double val = dir.GetFarCoord(d.Brick) + d.Value;
              if (size.HasValue)
                size = Math.Max(size.Value, val);
              else
                size = val;
            }
          }
          // Size is the largest remaining far edge plus its saved gap, plus the far offset, and
          // the near offset too unless borders are DoNotSplit.
          dir.SetSize(this, size.Value + (dir.GetBordersSplitMode(this) != BordersSplitMode.DoNotSplit ? dir.GetNearOffset(this) : 0) + dir.GetFarOffset(this));

          // Must run after SetSize, because anchored positions read the new client size.
          AdjustAnchoredFields(fixedAnchoredFields, dir);
        }

        // The cut is an inner boundary, so neither part has an outer edge there.
        dir.SetIsFarEdge(rest, false);
        dir.SetIsNearEdge(this, false);
      }

      return rest;
    }

    /// <inheritdoc />
    protected override BrickBase VSplitInt(SplitPositionBase sp)
    {
      return SplitInt(sp, Direction.V);
    }

    /// <inheritdoc />
    protected override BrickBase HSplitInt(SplitPositionBase sp)
    {
      return SplitInt(sp, Direction.H);
    }

    /// <inheritdoc />
    public override BrickBase CreateSame()
    {
      return new SubSectionBrick(SubSection);
    }

    /// <inheritdoc />
    public override void AssignFrom(BrickBase source)
    {
      base.AssignFrom(source);
      var b = source as SubSectionBrick;
      if (b != null)
      {
        // Gives this brick its own collection from Clone, or null when the source had none.
        _fields = (b._fields == null) ? null : b._fields.Clone(this);
        this.SplitBehavior = b.SplitBehavior;
        this.GrowShrinkMode = b.GrowShrinkMode;
      }
    }

    /// <inheritdoc />
    public override void VBuildBreaks(FlexReport report, Breaks breaks, double topParentHeight, double offset,
                                      double parentTopBound, double parentBottomBound)
    {
      // A forced break is registered with this brick's height before the fields add theirs.
      if (ForcePageBreak != ForcePageBreakEnum.None)
        breaks.AddForcePageBreak(ForcePageBreak, topParentHeight, offset, parentTopBound, parentBottomBound, Height);
      if (HasFields)
      {
        foreach (FieldBrickBase brick in Fields)
          brick.VBuildBreaks(report, breaks, topParentHeight, offset + TopOffset + brick.Y, parentTopBound + TopOffset, parentBottomBound - BottomOffset);
      }
    }

    /// <inheritdoc />
    public override SplitPositionBase VFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
    {
      return FindSplitPosition(rsp, splitContext, Direction.V);
    }

    /// <inheritdoc />
    public override SplitPositionBase HFindSplitPosition(RequestedSplitPosition rsp, SplitContext splitContext)
    {
      return FindSplitPosition(rsp, splitContext, Direction.H);
    }

    /// <summary>
    /// Indicates whether the brick has any fields.
    /// </summary>
    public bool HasFields
    {
      // Unlike Fields, it never creates the collection.
      get { return _fields != null && _fields.Count > 0; }
    }

    /// <summary>
    /// Returns the collection of the fields contained in the brick.
    /// </summary>
    public BrickCollection<FieldBrickBase> Fields
    {
      get
      {
        if (_fields == null)
        {
          _fields = new BrickCollection<FieldBrickBase>();
        }
        return _fields;
      }
    }

    /// <inheritdoc />
    public override bool HasChildren
    {
      get { return HasFields; }
    }

    /// <inheritdoc />
    public override IList<BrickBase> Children
    {
      get { return Fields; }
    }


    /// <summary>
    /// Gets or sets a value indicating whether SubSection should be printed at the very bottom of the page, 
    /// i.e. moved to bottom if free space allows. 
    /// </summary>
    public bool PrintAtPageBottom
    {
      get { return GetFlag(c_flgPrintAtPageBottom); }
      set { SetFlag(c_flgPrintAtPageBottom, value); }
    }
  }
}
