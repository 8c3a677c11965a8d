// What lies under a point of the designer, written from how the mouse handler reads it: the rulers, a section's
// header or body, the bottom edge of a section body (resizes the section) or the right edge of the report (resizes
// its width), a field and, for a selected field, which of its sizing handles.
using System;
using System.Drawing;
using C1.C1Report;

namespace C1.Win.C1ReportDesigner
{
    /// <summary>The result of <see cref="C1ReportDesigner.HitTest"/>.</summary>
    public class HitTestInfo
    {
        const int c_EdgeTolerance = 2;
        readonly C1ReportDesigner _owner;

        internal HitTestInfo(C1ReportDesigner owner, int x, int y)
        {
            _owner = owner;
            X = x;
            Y = y;
            SectionIndex = -1;
            SectionType = -1;
            Compute();
        }

        /// <summary>Gets the x coordinate tested (client pixels).</summary>
        public int X { get; private set; }
        /// <summary>Gets the y coordinate tested (client pixels).</summary>
        public int Y { get; private set; }
        /// <summary>Gets what is under the point.</summary>
        public HitCodeEnum Code { get; private set; }
        /// <summary>Gets the index of the section (in the designer's order) under the point, or -1.</summary>
        public int SectionIndex { get; private set; }
        /// <summary>Gets the type (number) of the section under the point, or -1.</summary>
        public int SectionType { get; private set; }
        /// <summary>Gets the section under the point (null when none).</summary>
        public Section Section { get; private set; }
        /// <summary>Gets the field under the point (null when none).</summary>
        public Field Field { get; private set; }
        /// <summary>Gets the sizing handle of a selected field under the point.</summary>
        public HitHandleFlags HitHandleFlags { get; private set; }

        /// <summary>Moves the tested point.</summary>
        public void Offset(int dx, int dy)
        {
            X += dx;
            Y += dy;
        }

        /// <summary>Moves the point onto the nearest grid tick of its section when the grid snaps.</summary>
        public void SnapToGrid()
        {
            Grid grid = _owner.Grid;
            if (!grid.SnapToGrid || !grid.Visible)
                return;
            Point tick = grid._pixPerTick;
            int stepX = Math.Max(1, _owner.ZoomValue(tick.X)), stepY = Math.Max(1, _owner.ZoomValue(tick.Y));
            Point origin = Point.Empty;
            if (SectionIndex >= 0 && SectionIndex < _owner._sectionCache.Count)
            {
                Rectangle body = _owner.SI(SectionIndex).RcBody;
                body.Offset(_owner.ScrollPosition);
                origin = body.Location;
            }
            X = origin.X + (int)Math.Round((X - origin.X) / (double)stepX) * stepX;
            Y = origin.Y + (int)Math.Round((Y - origin.Y) / (double)stepY) * stepY;
        }

        void Compute()
        {
            Code = HitCodeEnum.Nowhere;
            if (_owner._report == null)
                return;
            bool inHorzRuler = Y < _owner.CyRuler, inVertRuler = X < _owner.CxRuler;
            if (inHorzRuler && inVertRuler)
                return;
            if (inHorzRuler)
            {
                Code = HitCodeEnum.RulerHorz;
                return;
            }
            if (inVertRuler)
            {
                Code = HitCodeEnum.RulerVert;
                return;
            }
            Point scroll = _owner.ScrollPosition;
            Code = HitCodeEnum.Empty;
            for (int i = 0; i < _owner._sectionCache.Count; i++)
            {
                SectionInfo si = _owner.SI(i);
                Rectangle header = si.RcHeader;
                header.Offset(0, scroll.Y);
                if (Y >= header.Top && Y < header.Bottom)
                {
                    SetSection(i, si);
                    Code = HitCodeEnum.SectionHdr;
                    return;
                }
                Rectangle body = si.RcBody;
                body.Offset(scroll);
                if (Y < body.Top || Y > body.Bottom + c_EdgeTolerance)
                    continue;
                SetSection(i, si);
                if (Math.Abs(Y - body.Bottom) <= c_EdgeTolerance)
                    Code = HitCodeEnum.EdgeBottom;
                else if (Math.Abs(X - body.Right) <= c_EdgeTolerance)
                    Code = HitCodeEnum.EdgeRight;
                else if (X < body.Right)
                {
                    Code = HitCodeEnum.Section;
                    HitField();
                }
                return;
            }
        }

        void SetSection(int index, SectionInfo si)
        {
            SectionIndex = index;
            Section = si.Section;
            SectionType = (int)si.Section.Type;
        }

        // the topmost field under the point; a selected field's handles reach a little outside it
        void HitField()
        {
            int handle = _owner.SZ_SELHANDLE;
            Field hit = null;
            foreach (Field f in _owner._report.Fields)
            {
                if (f.Section != Section.Type) continue;
                Rectangle rc = _owner.GetFieldRect(f, true);
                bool selected = _owner.IsFieldSelected(f);
                if (selected) rc.Inflate(handle, handle);
                if (!rc.Contains(X, Y)) continue;
                if (hit == null || f.ZOrder >= hit.ZOrder || selected)
                    hit = f;
            }
            if (hit == null)
                return;
            Code = HitCodeEnum.Field;
            Field = hit;
            if (!_owner.IsFieldSelected(hit) || _owner.Locked || hit.Locked)
                return;
            Rectangle r = _owner.GetFieldRect(hit, true);
            HitHandleFlags h = HitHandleFlags.None, v = HitHandleFlags.None;
            if (Math.Abs(X - r.Left) <= handle) h = HitHandleFlags.Left;
            else if (Math.Abs(X - r.Right) <= handle) h = HitHandleFlags.Right;
            else if (Math.Abs(X - (r.Left + r.Width / 2)) <= handle) h = HitHandleFlags.Center;
            if (Math.Abs(Y - r.Top) <= handle) v = HitHandleFlags.Top;
            else if (Math.Abs(Y - r.Bottom) <= handle) v = HitHandleFlags.Bottom;
            else if (Math.Abs(Y - (r.Top + r.Height / 2)) <= handle) v = HitHandleFlags.CenterV;
            // a handle is a corner or the middle of a side; the centre of the field is no handle
            if (h != HitHandleFlags.None && v != HitHandleFlags.None && !(h == HitHandleFlags.Center && v == HitHandleFlags.CenterV))
                HitHandleFlags = h | v;
        }
    }
}
