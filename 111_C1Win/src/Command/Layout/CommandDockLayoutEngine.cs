/*
 * Arranges an owner's child controls (toolbars and docking tabs) into bands stacked along the
 * docked edge. On each Layout call it first rearranges the existing bands if the owner is resizing
 * or a child was resized. Then it picks a moved control, either from the owner or from the layout
 * cache. Layout_UpdateLayout rebuilds a snapshot of the visible controls, groups them into bands
 * by order kind, and stacks the bands end to end from zero. It then commits each band and, under
 * AutoSize, grows or collapses the owner to the furthest band edge. The rect list, band stack and
 * child-size flag are shared state that each pass rebuilds or clears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using C1.Win.Command.Docking;

namespace C1.Win.Command.Layout
{
    internal class CommandDockLayoutEngine : LayoutEngine
    {
        /// <summary>
        /// Every private property below reads or writes through this owner, so setting Dock, Size
        /// or ClientSize here changes the owner itself.
        /// </summary>
        private readonly ILayoutable _owner;
        /// <summary>
        /// Set by InitLayout when a child is resized without being moved, and cleared at the end of
        /// Layout. Together with the owner's Resizing flag it drives Rearrange.
        /// </summary>
        private bool _childSizeChanged;
        /// <summary>
        /// Saved after each completed pass. Its GetMovedControl supplies the control to place when
        /// the owner reports none.
        /// </summary>
        private readonly LayoutCache _layoutCache;
        /// <summary>
        /// Rebuilt from scratch by AddAllToBands. It is sorted, then positioned by ShiftBands so
        /// that each band starts where the previous one ends.
        /// </summary>
        private readonly C1Stack _bands = new C1Stack();
        /// <summary>
        /// Snapshot of the visible controls and their bounds, rebuilt and sorted by FillCtrlRects.
        /// Band building and SaveBandInfo read from it.
        /// </summary>
        private readonly List<CtrlRect> _ctrlRects = new List<CtrlRect>();

        public CommandDockLayoutEngine(ILayoutable owner)
        {
            _owner = owner;
            _layoutCache = new LayoutCache(owner);
        }

        /// <summary>
        /// Top, Bottom and Fill count as horizontal, and Left and Right as vertical. An undocked
        /// owner compares its client sides, with ties counting as horizontal: 300x40 gives true,
        /// 40x300 gives false.
        /// </summary>
        internal bool Horizontal
        {
            get
            {
                if (Dock == DockStyle.Top || Dock == DockStyle.Bottom || Dock == DockStyle.Fill)
                    return true;
                if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                    return false;
                return Width >= Height;
            }
        }

        private bool AutoSize
        {
            get { return _owner.AutoSize; }
        }

        private Rectangle ClientRectangle
        {
            get { return _owner.ClientRectangle; }
        }

        private Size ClientSize
        {
            get { return _owner.ClientSize; }
            set { _owner.ClientSize = value; }
        }

        private Control.ControlCollection Controls
        {
            get { return _owner.Controls; }
        }

        private bool DesignMode
        {
            get { return _owner.DesignMode; }
        }

        private DockStyle Dock
        {
            get { return _owner.Dock; }
            set { _owner.Dock = value; }
        }

        private DockingStyle DockingStyle
        {
            get { return _owner.DockingStyle;}
        }

        private int Height
        {
            get { return ClientSize.Height; }
        }

        private bool Resizing
        {
            get { return _owner.Resizing; }
        }

        /// <summary>
        /// True while the owner is resizing, or after a child was resized since the last Layout
        /// call.
        /// </summary>
        private bool Rearrange
        {
            get { return Resizing || _childSizeChanged; }
        }

        private Size Size
        {
            get { return _owner.Size; }
            set { _owner.Size = value; }
        }

        private int Width
        {
            get { return ClientSize.Width; }
        }

        /// <summary>
        /// Only a pure size change counts. Width or Height without Location on a non-docking-tab
        /// child sets the flag. BoundsSpecified.All includes Location and leaves it false, and a
        /// C1DockingTab child never sets it.
        /// </summary>
        public override void InitLayout(Object child, BoundsSpecified specified)
        {
            _childSizeChanged = ((specified & (BoundsSpecified.Height | BoundsSpecified.Width)) != 0) &&
                                ((specified & (BoundsSpecified.Location)) == 0) &&
                                (!(child is C1DockingTab));
            base.InitLayout(child, specified);
        }

        /// <summary>
        /// Rearranging runs before the update so that it works on the bands from the previous pass.
        /// It is skipped while the client area has no width or height.
        /// </summary>
        public override bool Layout(Object container, LayoutEventArgs layoutEventArgs)
        {
            if (Rearrange)
            {
                if (ClientRectangle.Height > 0 & ClientRectangle.Width > 0) Layout_Rearrange();
            }

            Control movedControl = _owner.MovedControl;
            Point newLocation =_owner.MovedControlLocation;

            // When the owner reported no moved control and no rearrange is due, the layout cache
            // may supply a newly added control, placed at its current location.
            if (movedControl == null && !Rearrange)
            {
                movedControl = FindNewControl();
                newLocation = (movedControl == null) ? Point.Empty : movedControl.Location;
            }

            // The returned flag is true when the owner's size was changed, and it becomes this
            // method's result.
            bool result = Layout_UpdateLayout(movedControl, newLocation);

            // The moved control is cleared so the next pass does not place it again. BandWidth is
            // taken from the bands just rebuilt.
            _owner.MovedControl = null;
            _owner.BandWidth = StaticBandsWidth(); 

            base.Layout(container, layoutEventArgs);
            // The child-size flag is reset only after the whole pass, so Rearrange stays true
            // throughout it.
            _childSizeChanged = false;
            return result;
        }

        /// <summary>
        /// Scans the bands that are not locked tabs. The last rect of each band is remembered
        /// unless it belongs to c, and later bands overwrite earlier ones. The point returned lies
        /// just past that rect: its right edge when horizontal, its bottom when vertical. For
        /// example, a last rect at (0,0,120,25) gives (120,0) when horizontal. If nothing is found,
        /// the result is the origin.
        /// </summary>
        public Point NewControlLocation(Control c)
        {
            Rectangle result = Rectangle.Empty;
            foreach (Band b in _bands)
            {
                if ((b.Order != BandOrder.TabsLocked) && (b.CtrlRects.Count > 0))
                {
                    CtrlRect lastControl = b.CtrlRects[b.CtrlRects.Count - 1];
                    if (lastControl.Control != c) result = lastControl.Bounds;
                }
            }
            
            if (result.IsEmpty) return new Point(0, 0);
            return Horizontal
                       ? new Point(result.Right, result.Top)
                       : new Point(result.Left, result.Bottom);
        }

        /// <summary>
        /// Pulls non-autohiding docking tabs that are in no band into the locked band and stretches
        /// that band to its boundary. It then hides or re-lays the tabs of hidden bands, and
        /// finally sorts, stacks and commits all bands and saves the cache.
        /// </summary>
        internal void Layout_Rearrange()
        {
            Form form;

            // no rearrange if form is minimized
            form = _owner.FindForm();
            if(form!=null && form.WindowState == FormWindowState.Minimized)
                return;

            // no rearrange if MDI child is minimized
            if(form!=null && form.MdiParent!=null && 
                form.MdiParent.WindowState == FormWindowState.Minimized)
                return;

            if(_bands.Count > 0)
            {
                // The locked band is looked for at the end of the stack when docked Top, Left or
                // Fill, and at the start otherwise. Nothing is changed unless that band really
                // holds locked tabs.
                Band lockedBand = _bands[0] as Band;
                if(_owner.Dock==DockStyle.Top || _owner.Dock==DockStyle.Left ||
                    _owner.Dock == DockStyle.Fill)
                    lockedBand = _bands[_bands.Count-1] as Band;
                if (lockedBand != null && lockedBand.Order == BandOrder.TabsLocked)
                {

                    // AutoSize is switched off while the locked band is rebuilt and restored
                    // afterwards, before the Z-order is updated.
                    bool temp = _owner.AutoSize;
                    _owner.AutoSize = false;

                    List<Control> dctout = new List<Control>();

                    // list of docktabout
                    foreach (Control c in _owner.Controls)
                    {
                        if (c is C1DockingTab)
                        {
                            C1DockingTab ct = c as C1DockingTab;
                            if(ct!=null && !ct.AutoHiding)
                                dctout.Add(c);
                        }
                    }

                    // remove from the list docktabs present on Bars
                    foreach (Band  b in _bands)
                    {
                        foreach (CtrlRect cr in b.CtrlRects )
                        {
                            if (dctout.Contains(cr.Control))
                                dctout.Remove(cr.Control);
                        }
                    }

                    // move all controls in the band CtrlRects
                    if (dctout.Count > 0)
                    {
                        // When new tabs join, each existing entry takes its control's current
                        // bounds and loses KeepPosition, so old and new entries are resized
                        // together.
                        foreach (CtrlRect cr in lockedBand.CtrlRects)
                        {
                            cr.Bounds = cr.Control.Bounds;
                            cr.KeepPosition = false;
                        }
                    }

                    // convert controls from dctout to control rectangles
                    // and insert them to the locked band
                    foreach (Control c in dctout )
                    {
                        CtrlRect cr = new CtrlRect(c, c.Bounds, false);
                        lockedBand.CtrlRects.Add(cr);
                    }

                    lockedBand.UpdateCapacity(ClientSize);

                    // calculate band limits
                    int boundary = lockedBand.Z1;
                    switch(_owner.Dock)
                    {
                        case DockStyle.Left:
                            boundary = ClientRectangle.Right;
                            break;
                        case DockStyle.Top:
                        case DockStyle.Fill:
                            boundary = ClientRectangle.Bottom;
                            break;
                        case DockStyle.Right:
                           boundary = ClientRectangle.Right - BandsWidth();
                            break;
                         case DockStyle.Bottom:
                            boundary = ClientRectangle.Bottom - BandsWidth();
                            break;
                    }

                    // resize locked band
                    if (Dock != DockStyle.Fill)
                    {
                        lockedBand.Z2 = boundary;
                        lockedBand.ResizeControls();
                        lockedBand.Commit();
                    }
                    else if(boundary > lockedBand.Z1)
                    {
                        lockedBand.ResizeControls();
                        lockedBand.Commit();                      
                    }
 
                    _owner.AutoSize = temp;
                    _owner.UpdateZOrder();

                 }

            }

            foreach (Band b in _bands)
            {
                // In hidden-tab bands, a docking tab whose slide is showing is slid away, and any
                // other tab is simply laid out again.
                if (b.Order == BandOrder.TabsHidden)
                {
                    foreach (CtrlRect cr in b.CtrlRects)
                    {
                        C1DockingTab t = cr.Control as C1DockingTab;
                        if (t != null)
                        {
                            if (t.Slide.IsVisible) t.SlideHide(false, true);
                            else t.PerformLayout();
                        }
                    }

                }                
            }

            // Sorting must come before ShiftBands, which stacks bands in list order. Committing
            // after the shift applies the final offsets.
            _bands.Sort();            
            ShiftBands();
            foreach(Band b in _bands)
            {
                b.Commit();
            }
            _layoutCache.SaveLayout();
        }

        /// <summary>
        /// Skipped while the owner is moving to its proper dock, and also when any rect is a hidden
        /// tab or a toolbar. Otherwise the list is cleared and refilled only when there are at
        /// least two rects. It then gets each locked tab lying further along than the first rect:
        /// below it when horizontal, to its right when vertical. With the first rect at top 0, a
        /// locked tab at top 150 is added.
        /// </summary>
        private void SaveBandInfo()
        {
            if (_owner.MovingToProperDock) return;

            foreach (CtrlRect cr in _ctrlRects)
            {
                if (cr.BandOrder == BandOrder.TabsHidden || cr.BandOrder == BandOrder.Toolbar)  return;
            }

            _owner.Band1Controls.Clear();
            if (_ctrlRects.Count < 2) return;

            int tab1Coord = Horizontal ? _ctrlRects[0].Bounds.Top : _ctrlRects[0].Bounds.Left;
            foreach (CtrlRect cr in _ctrlRects)
            {
                if (cr.BandOrder == BandOrder.TabsLocked)
                {
                    if ((Horizontal && (cr.Bounds.Top > tab1Coord)) || 
                        (!Horizontal && (cr.Bounds.Left > tab1Coord))) _owner.Band1Controls.Add(cr.Control);
                }
            }
        }

        /// <summary>
        /// The moved control is left out of the first snapshot because AddAllToBands adds it
        /// separately at newLocation.
        /// </summary>
        internal bool Layout_UpdateLayout(Control movedControl, Point newLocation)
        {
            FillCtrlRects(movedControl);

            // At run time, a layout whose controls already tile the client area exactly only
            // rebuilds bands from the current bounds and saves ratios. It returns false without
            // moving or resizing anything.
            if (!_owner.DesignMode && LayoutIsWell())
            {
                _layoutCache.SaveLayout();
                FillCtrlRects(null);
                SaveBandInfo();
                AddAllToBands(null, Point.Empty);
                ShiftBands();
                  SaveRatios(); 
                return false;
            }

            // do no layout while initializing
            if (_owner.Initializing) return false;

            Form form;

            // no rearrange if form is minimized
            form = _owner.FindForm();
            if(form!=null && form.WindowState == FormWindowState.Minimized)
                return false;

            // no rearrange if MDI child is minimized
            if(form!=null && form.MdiParent!=null && 
                form.MdiParent.WindowState == FormWindowState.Minimized)
                return false;

            // Bands are built with the moved control at its new location and stacked from zero.
            // Under Fill they are first scaled to the client length.
            AddAllToBands(movedControl, newLocation);
            ShiftBands();

            // zmax becomes the furthest band edge. hiddenBand1 marks a hidden-tab band not
            // starting at zero, which is ignored under Fill.
            int zmax = 0;
            bool sizeChanged = false;
            bool hiddenBand1 = false;

            if (Dock == DockStyle.Fill) FitBands();

            foreach (Band b in _bands)
            {
                PlaceBand(b);
                
                zmax = Math.Max(zmax, b.Z2);
                if (b.Z1 > 0 && b.Order == BandOrder.TabsHidden) hiddenBand1 = true;
            }
            hiddenBand1 = hiddenBand1 && (Dock!=DockStyle.Fill);

            // The owner's size is adjusted unless it is a docking-tab dock being resized. A
            // displaced hidden-tab band forces the adjustment anyway.
            if ((!Resizing || (!_owner.IsDockingTabDock))|| hiddenBand1)
            {
                if (Horizontal)
                {
                    // design-time, empty, no-autosize, docking TabDock panel
                    if (zmax == 0 && DesignMode)
                        zmax = ClientSize.Height;

                    // At run time z is 0, so any growth beyond the client height counts. For
                    // example, zmax 52 with height 40 sets the client height to 52 and returns
                    // true. zmax 0 collapses the whole control height to 0. In design mode an
                    // empty layout has zmax set to the client height, so the size is kept.
                    if (AutoSize)
                    {
                        if (zmax != ClientSize.Height)
                        {
                            int z = DesignMode ? ClientSize.Height : 0;
                            sizeChanged |= (zmax > z || zmax == 0);
                            // A Fill-docked owner that is not a docking-tab dock, with Built_in
                            // style, is redocked to Top before its height is set.
                            if (!_owner.IsDockingTabDock && Dock == DockStyle.Fill &&
                                this.DockingStyle == DockingStyle.Built_in)
                            {
                                // dock to top
                                Dock = DockStyle.Top;
                            }
                            if (Dock != DockStyle.Fill)
                            {
                                if (zmax > z)
                                {
                                    ClientSize = new Size(ClientSize.Width, zmax);
                                }
                                else if (zmax == 0)
                                {
                                    Size = new Size(Size.Width, zmax);
                                }
                            }
                        }
                    }
                }

                else
                {
                    // design-time, empty, no-autosize, docking TabDock panel
                    if (zmax == 0 && DesignMode)
                        zmax = ClientSize.Width;

                    // Mirrors the horizontal case with widths. Here, though, a Fill-docked owner
                    // is never collapsed to zero width and is never redocked.
                    if (AutoSize)
                    {
                        if (zmax != ClientSize.Width)
                        {
                            int z = DesignMode ? ClientSize.Width : 0;
                            sizeChanged |= (zmax > z || zmax == 0);
                            if (zmax > z)
                            {
                                ClientSize = new Size(zmax, ClientSize.Height);
                            }
                            else if (zmax == 0)
                            {
                                if (Dock != DockStyle.Fill)
                                {
                                    Size = new Size(zmax, Size.Height);
                                }
                            }
                        }
                    }
                }
            }

            // The snapshot is rebuilt from the final bounds before the cache and band info are
            // saved. This way the next pass compares against what was actually laid out.
            FillCtrlRects(null);
            _layoutCache.SaveLayout();
            SaveBandInfo();

            return sizeChanged;
        }

        /// <summary>
        /// Returns the splitter width of the first control in the first locked band, if that
        /// control is a docking tab, and 0 otherwise.
        /// </summary>
        internal int ResizableBandsFrame()
        {
            foreach (Band b in _bands)
            {
                if (b.Order == BandOrder.TabsLocked)
                {
                    if (b.CtrlRects.Count > 0)
                    {
                        C1DockingTab tb = b.CtrlRects[0].Control as C1DockingTab;
                        if(tb!=null)
                            return tb.SplitterWidth;
                    }
                }
            }
            return 0;
        }

        // protection from controls move when they shouldn't move
        internal void ResolveTabPositions(Control c)
        {
            // Only c keeps its position. Every other rect may be moved by the band logic.
            foreach (CtrlRect cr in _ctrlRects)
            {
                cr.KeepPosition = (cr.Control == c);
            }
            // despite the protection, there are frequent cases when controls
            // move themselves to wrong places => fix it here
            // this happens when locked tabs unlock but have no time to move themselves 
            // where they belong to
            if(c is C1DockingTab && this.DockingStyle == DockingStyle.Built_in)
            {
                foreach(Control ctrl in Controls)
                {
                    if(ctrl == c) continue;

                    // control to the right of vertical tab
                    if(ctrl.Location.Equals(c.Location))
                    {
                        switch(Dock)
                        {
                            case DockStyle.Top:
                            case DockStyle.Bottom:
                                ctrl.Location = new Point(ctrl.Left + c.Width, ctrl.Top);
                                ctrl.Size = new Size(ctrl.Width - c.Width, ctrl.Height);
                                break;
                            case DockStyle.Left:
                            case DockStyle.Right:
                                ctrl.Location = new Point(ctrl.Left, ctrl.Top + c.Height);
                                ctrl.Size = new Size(ctrl.Width, ctrl.Height - c.Height);
                                break;
                        }
                    }

                    // control to the left of top tab
                    if(ctrl.Bounds.Right.Equals(c.Bounds.Right) &&
                        ctrl.Bounds.Top.Equals(c.Bounds.Top) )
                    {
                        switch(Dock)
                        {
                            case DockStyle.Top:
                            case DockStyle.Bottom:
                                ctrl.Size = new Size(ctrl.Width-c.Width, ctrl.Height);
                                break;
                        }
                    }

                    // control to the left of bottom tab
                    if(ctrl.Bounds.Bottom.Equals(c.Bounds.Bottom) &&
                        ctrl.Bounds.Left.Equals(c.Bounds.Left) )
                    {
                       switch(Dock)
                        {
                            case DockStyle.Left:
                            case DockStyle.Right:
                                ctrl.Size = new Size(ctrl.Width, ctrl.Height - c.Height);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scales each band's Z2 by the client length over the largest Z2, then restacks. For
        /// example, a height of 300 and a largest Z2 of 200 give a factor of 1.5, so a Z2 of 100
        /// becomes 150. Bands are sorted even when no scaling is needed.
        /// </summary>
        private void FitBands()
        {
            int boundary = Horizontal ? ClientRectangle.Height : ClientRectangle.Width;
            int z2MaxBeforeResize = 0;

            foreach (Band b in _bands)
            {
                z2MaxBeforeResize = Math.Max(z2MaxBeforeResize, b.Z2);
            }
 
            if (z2MaxBeforeResize != boundary)
            {
                float scaleFactor = (float)boundary / z2MaxBeforeResize;
                foreach (Band b in _bands)
                {
                    b.Z2 = (int)(b.Z2 * scaleFactor);
                }
                ShiftBands();
            }
            _bands.Sort();
        }

        /// <summary>
        /// Under Fill the last band is stretched to the client bottom. Locked bands are resized,
        /// compacted and have their ratios saved, in that order. Hidden bands are only compacted,
        /// and every band is committed.
        /// </summary>
        private void PlaceBand(Band b)
        {
            if ((object)b == (object)_bands[_bands.Count - 1]
                && _owner.Dock == DockStyle.Fill)
            {
                b.Z2 = ClientRectangle.Bottom;
            }

            if (b.Order == BandOrder.TabsLocked) b.ResizeControls();
            if (b.Order == BandOrder.TabsHidden || b.Order == BandOrder.TabsLocked) b.Compact();
            if (b.Order == BandOrder.TabsLocked) b.SaveRatios();
            b.Commit();
        }

        /// <summary>
        /// Each band is shifted by the gap between the running offset and its Z1. The offset then
        /// becomes that band's Z2 after the shift. A first band with Z1 5 is therefore shifted by
        /// -5 so that it starts at 0.
        /// </summary>
        private void ShiftBands()
        {
            int first = 0;
            foreach (Band b in _bands)
            {
                int shift = first - b.Z1;
                b.Shift(shift);
                first = b.Z2;
            }
        }

        private void SaveRatios()
        {
            foreach (Band b in _bands)
            {
                b.SaveRatios();
            }
        }

        /// <summary>
        /// Bands are filled in a fixed order: toolbars, hidden tabs, the moved control if it is not
        /// a locked tab, and then locked tabs. A moved locked tab comes last so that the existing
        /// locked tabs are placed first. The result is sorted.
        /// </summary>
        private void AddAllToBands(Control movedControl, Point newLocation)
        {
            _bands.Clear();
            foreach (CtrlRect r in _ctrlRects)
            {
                if (r.BandOrder == BandOrder.Toolbar)
                    AddToBandToolbar(r);
            }
            foreach (CtrlRect r in _ctrlRects)
            {
                if (r.BandOrder == BandOrder.TabsHidden)
                    AddToBandTabsHidden(r);
            }

            CtrlRect moved = null;
            if (movedControl != null && IsControlVisible(movedControl))
            {
                // A moved toolbar is measured at its largest possible size rather than its current
                // one.
                var tb = movedControl as C1ToolBar;
                if (tb != null)
                {
                    moved = new CtrlRect(movedControl, new Rectangle(newLocation, tb.MaxPossibleSize()), true);
                }
                else
                {
                    moved = new CtrlRect(movedControl, new Rectangle(newLocation, movedControl.Size), true);
                }
                if (moved.BandOrder != BandOrder.TabsLocked)
                {
                    if (movedControl is C1MainMenu && moved.Bounds.Y == 0)
                    {
                        moved.Bounds.Offset(0, -1); // the C1MainMenu can dock side-by-side with the C1ToolStrip
                    }
                    if (moved.BandOrder == BandOrder.TabsHidden) AddToBandTabsHidden(moved);
                    if (moved.BandOrder == BandOrder.Toolbar) AddToBandToolbar(moved);
                }
            }

            foreach (CtrlRect r in _ctrlRects)
            {
                if (r.BandOrder == BandOrder.TabsLocked)
                    AddToBandTabLocked(r);
            }

            if (moved != null  && moved.BandOrder == BandOrder.TabsLocked)
                AddToBand(moved, false);

            _bands.Sort();
        }

        /// <summary>
        /// The rect goes into the first band of the same order that accepts it. If none does, a new
        /// band sized to the client is created for it.
        /// </summary>
        private void AddToBandTabsHidden(CtrlRect cr)
        {
            bool added = false;
            foreach (Band b in _bands)
            {
                if (b.Order == cr.BandOrder)
                    added = b.TryToAdd(cr);
                if (added) break;
            }
            if (!added)
            {
                Band band = new Band(Dock, ClientSize);
                _bands.Add(band);
                band.TryToAdd(cr);
            }
        }

        /// <summary>
        /// When newc is true, existing bands are not searched and a new band is always created.
        /// </summary>
        private void AddToBand(CtrlRect cr, bool newc)
        {
            bool added = false;
            if (!newc)
            {
                foreach (Band b in _bands)
                {
                    if (b.Order == cr.BandOrder)
                        added = b.TryToAdd(cr);
                    if (added) break;
                }
            }
            if (!added)
            {
                Band band = new Band(Dock, ClientSize);
                _bands.Add(band);
                band.TryToAdd(cr);
            }
        }

        private void AddToBandToolbar(CtrlRect cr)
        {
            bool added = false;
            foreach (Band b in _bands)
            {
                if (b.Order == cr.BandOrder)
                    added = b.TryToAdd(cr);
                if (added) break;
            }
            if (!added)
            {
                Band band = new Band(Dock, ClientSize);
                _bands.Add(band);
                band.TryToAdd(cr);
            }
        }

        /// <summary>
        /// Same search as for toolbars, but locked tabs use the band's dedicated add routine.
        /// </summary>
        private void AddToBandTabLocked(CtrlRect cr)
        {
            bool added = false;
            foreach (Band b in _bands)
            {
                if (b.Order == cr.BandOrder)
                    added = b.TryToAddTabLocked(cr);
                if (added) break;
            }
            if (!added)
            {
                Band band = new Band(Dock, ClientSize);
                _bands.Add(band);
                band.TryToAddTabLocked(cr);
            }
        }

        /// <summary>
        /// Spans from the second band's Z1 to the last band's Z2, so the first band is excluded.
        /// With fewer than two bands the result is 0. For example, bands (0,25), (25,60) and
        /// (60,90) give 90 minus 25, which is 65.
        /// </summary>
        private int BandsWidth()
        {
            int result = 0;
            if(_bands.Count > 1)
                result = ((Band)_bands[_bands.Count-1]).Z2 - ((Band)_bands[1]).Z1;
            return result;
        }

        /// <summary>
        /// Only a control whose parent is a CalviNixDock, and which has an entry in that dock's
        /// ratio table, has a ratio.
        /// </summary>
        private bool HasRatio(Control c)
        {
            if (c == null || !(c.Parent is CalviNixDock)) 
                return false;
            return ((CalviNixDock)c.Parent).RatioHash.ContainsKey(c);
        }

        /// <summary>
        /// Locked tabs are counted within c's own group, where the group is whether c is in
        /// Band1Controls. With no ratio or fewer than two tabs, the current size is kept. Otherwise
        /// the length along the axis is client length times ratio divided by the count, with 1
        /// subtracted when horizontal. For example, width 600, ratio 1 and two tabs give 299.
        /// </summary>
        private Size GetSizeByRatio(Control c)
        {
            bool band1 = _owner.Band1Controls.Contains(c);
            int counter = GetLockedDockingTabsCount(band1);
            if (!HasRatio(c) || counter < 2)
            {
                return c.Bounds.Size;
            }
            float ratio = ((CalviNixDock)c.Parent).RatioHash[c];
            if (Horizontal)
            {
                return new Size((int)((float)(ClientRectangle.Width) * ratio / counter - 1f), c.Bounds.Height);
            }
            else
            {
                return new Size(c.Bounds.Width, (int)((float)(ClientRectangle.Height) * ratio / counter));
            }
        }

        private int GetLockedDockingTabsCount(bool band1)
        {
            int counter = 0;
            foreach (Control i in Controls)
            {
                C1DockingTab tb = i as C1DockingTab;
                if (tb != null && tb.Locked && band1 == _owner.Band1Controls.Contains(tb))
                {
                    counter++;
                }
            }
            return counter;
        }

        private bool AnyUsesRatio()
        {
            foreach (Control c in Controls)
            {
                C1DockingTab tab = c as C1DockingTab;
                if (tab != null && tab.UseRatio && HasRatio(tab))
                    return true;
            }
            return false;
        }

        private bool IsControlIsLockedDockingTab(Control c)
        {
            C1DockingTab tab = c as C1DockingTab;
            if (tab != null && tab.Locked) return true;
            return false;
        }
        
        /// <summary>
        /// Rebuilds the snapshot from visible controls, skipping movedControl, and sorts it. When
        /// any tab uses ratios, locked tabs are measured by ratio and their real size is kept as
        /// OriginalSize.
        /// </summary>
        private void FillCtrlRects(Control movedControl)
        {
            _ctrlRects.Clear();

            // just in case
            if (Rearrange) movedControl = null;
            bool anyUsesRatio = AnyUsesRatio();

            for (int i = 0; i < Controls.Count; i++)
            {
                Control control = Controls[i];
                if (IsControlVisible(control))
                {
                    if (control != movedControl)
                    {
                        Rectangle rc = control.Bounds;
                        Size originalSize = Size.Empty;

                        if (anyUsesRatio && IsControlIsLockedDockingTab(control))
                        {
                            Size sizeByRatio = GetSizeByRatio(control);
                            originalSize = rc.Size;
                            rc.Size = sizeByRatio;
                        }

                        // set coordinates of toolbar, that is going to be moved
                        if (movedControl == null && control is C1ToolBar)
                        {
                            C1ToolBar tb = control as C1ToolBar;
                            Size ps = tb.MaxPossibleSize();
                            if (tb.Size.Height > ps.Height)
                            {
                                ps = tb.Size;
                            }
                            if (tb.ManualLocation == null && tb.CommandHolder != null && !tb.CommandHolder.Initializing)
                            {
                                if (tb.ManualLocation != null)
                                {
                                    rc = new Rectangle(tb.ManualLocation.Value, ps);
                                }
                            }
                        }

                        // While rearranging at run time, a toolbar is placed at its old location.
                        // It uses its largest possible size, or its actual size if that is taller.
                        if (control is C1ToolBar && Rearrange && !_owner.DesignMode )
                        {
                            C1ToolBar tb = control as C1ToolBar;
                            Size ps = tb.MaxPossibleSize();
                            if (tb.Size.Height > ps.Height)
                            {
                                ps = tb.Size;
                            }
                            rc = new Rectangle(tb.OldLocation, ps);                            
                        }

                        // The keep-position flag is set for the moved control. When nothing was
                        // moved, it is set instead for a toolbar that is the last child.
                        CtrlRect cr = new CtrlRect(control, rc,
                                                   control == movedControl ||
                                                   (control is C1ToolBar && i == Controls.Count - 1
                                                    && movedControl == null));
                        cr.OriginalSize = originalSize;
                        _ctrlRects.Add(cr);
                    }
                }
            }
            _ctrlRects.Sort();
        }

        /// <summary>
        /// Controls on a form that exists but is not shown count as visible, so they are laid out
        /// before the form appears. A hidden control with no form is not.
        /// </summary>
        protected virtual bool IsControlVisible(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control");
            if (control.Visible)
                return true;
            Form form = control.FindForm();
            if (form != null && !(form.Visible))
                return true;
            return control.Visible;
        }

        private Control FindNewControl()
        {
            return _layoutCache.GetMovedControl();
        }

        /// <summary>
        /// True only when every visible control lies inside the client rectangle, no two of them
        /// overlap, and their areas sum to the client area. For example, a 200x100 client with
        /// disjoint 200x40 and 200x60 controls gives 8000 + 12000 = 20000, so it returns true. The
        /// scan stops at the first overlap.
        /// </summary>
        private bool LayoutIsWell()
        {
            int doc = ClientSize.Height * ClientSize.Width;
            bool intersects = false;
            int ctrl = 0;
            for (int i = 0; i < Controls.Count; i++)
            {
                Control c1 = Controls[i];
                if (IsControlVisible(c1))
                {
                    if (!ClientRectangle.Contains(c1.Bounds))
                        return false;
                    ctrl += c1.Bounds.Width * c1.Bounds.Height;

                    for (int j = i + 1; j < Controls.Count; j++)
                    {
                        if (IsControlVisible(Controls[j]))
                        {
                            intersects = (intersects || (c1.Bounds.IntersectsWith(Controls[j].Bounds)));
                        }
                    }

                    if (intersects)
                        break;
                }
            }
            return !intersects && ctrl == doc;
        }

        /// <summary>
        /// For Left, Top and Fill, returns the Z2 of the last band before the first locked band.
        /// For example, toolbars at (0,25) and (25,50) followed by locked tabs give 50. For Right
        /// and Bottom, it measures from the first non-locked band's Z1 to the last band's Z2.
        /// </summary>
        private int StaticBandsWidth()
        {
            int first = 0;
            foreach (Band b in _bands)
            {
                if (Dock == DockStyle.Left || Dock == DockStyle.Top || Dock == DockStyle.Fill)
                {
                    if (b.Order == BandOrder.TabsLocked)
                        break;
                    first = b.Z2;
                }
                else
                {
                    if (b.Order != BandOrder.TabsLocked)
                    {
                        first = ((Band)_bands[_bands.Count - 1]).Z2 - b.Z1;
                        break;
                    }
                 }
             }
            return first;
        }

    }
}
