// The link collections of a bar and the bar's user-interface strings; no part holds them.
// Written from their callers: CalviNixLinks is the bar's own list of links (each link's CommandLinks
// points back to it), C1VisibleLinks the list a bar lays out and navigates, UIStrings the holder's
// and docking tab's localizable captions keyed by UIStringsEnum.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.Command
{
    /// <summary>
    /// The links shown by a bar, in display order.
    /// </summary>
    public class CalviNixLinks : ArrayList
    {
        private readonly IBarInternal _bar;
        internal int _suspended;
        private ArrayList _beforeMerge;
        private readonly List<CalviNixLinks> _mergedHandles = new List<CalviNixLinks>();

        internal CalviNixLinks(IBarInternal bar)
        {
            _bar = bar;
        }

        internal IBarInternal Bar
        {
            get { return _bar; }
        }

        public new CalviNixLink this[int index]
        {
            get { return (CalviNixLink)base[index]; }
            set
            {
                Detach(base[index] as CalviNixLink);
                base[index] = value;
                Attach(value);
                Changed();
            }
        }

        public override int Add(object value)
        {
            int i = base.Add(value);
            Attach(value as CalviNixLink);
            Changed();
            return i;
        }

        public override void AddRange(ICollection c)
        {
            base.AddRange(c);
            foreach (object o in c)
                Attach(o as CalviNixLink);
            Changed();
        }

        public override void Insert(int index, object value)
        {
            base.Insert(index, value);
            Attach(value as CalviNixLink);
            Changed();
        }

        public override void Remove(object obj)
        {
            int i = IndexOf(obj);
            if (i >= 0)
                RemoveAt(i);
        }

        public override void RemoveAt(int index)
        {
            CalviNixLink cl = base[index] as CalviNixLink;
            base.RemoveAt(index);
            Detach(cl);
            Changed();
        }

        public override void Clear()
        {
            ArrayList old = new ArrayList(this);
            base.Clear();
            foreach (object o in old)
                Detach(o as CalviNixLink);
            Changed();
        }

        /// <summary>
        /// Removes all links and disposes the ones this collection created for its own use
        /// (merge and overflow clones), which belong to no other collection.
        /// </summary>
        internal void ClearAll()
        {
            ArrayList old = new ArrayList(this);
            BeginUpdate();
            Clear();
            foreach (CalviNixLink cl in old)
                if (cl != null && cl.CommandLinks == null && cl.Site == null)
                    cl.Dispose();
            EndUpdate();
        }

        /// <summary>
        /// Moves a link of this collection to the given position (the end when index is negative).
        /// </summary>
        internal void BeforeTo(CalviNixLink cl, int index)
        {
            int old = IndexOf(cl);
            if (old < 0 || old == index)
                return;
            base.RemoveAt(old);
            if (index < 0 || index > Count)
                base.Add(cl);
            else
                base.Insert(old < index ? index - 1 : index, cl);
            Changed();
        }

        internal void BeginUpdate()
        {
            _suspended++;
        }

        internal void EndUpdate()
        {
            if (_suspended > 0 && --_suspended == 0)
                Changed();
        }

        internal void SetMeasureFlag(bool measured)
        {
            foreach (CalviNixLink cl in this)
                if (cl != null)
                    cl.Measured = measured;
        }

        internal bool MustLayout()
        {
            foreach (CalviNixLink cl in this)
                if (cl != null && !cl.Measured)
                    return true;
            return false;
        }

        /// <summary>
        /// Gives hosted controls of links that were moved out (to a merged or overflow menu) back to this bar.
        /// </summary>
        internal void RestoreOldCommands()
        {
            foreach (CalviNixLink cl in this)
                if (cl != null && cl.OldCommandHasControl())
                    cl.Bar = _bar;
        }

        internal void SortOnOrder()
        {
            ArrayList sorted = new ArrayList(this);
            // stable: equal SortOrder keeps the current order
            var keyed = new List<KeyValuePair<int, CalviNixLink>>();
            for (int i = 0; i < sorted.Count; i++)
                keyed.Add(new KeyValuePair<int, CalviNixLink>(i, (CalviNixLink)sorted[i]));
            keyed.Sort((a, b) => a.Value.SortOrder != b.Value.SortOrder ? a.Value.SortOrder.CompareTo(b.Value.SortOrder) : a.Key.CompareTo(b.Key));
            for (int i = 0; i < keyed.Count; i++)
                base[i] = keyed[i].Value;
            Changed();
        }

        /// <summary>
        /// Sets each link's percent of the highest rank (GetRank) and its place in the collection.
        /// </summary>
        internal void CalcRecentRank()
        {
            var links = new List<CalviNixLink>();
            foreach (CalviNixLink cl in this)
                if (cl != null)
                    links.Add(cl);
            int max = 0;
            foreach (CalviNixLink cl in links)
                max = Math.Max(max, cl.GetRank());
            for (int i = 0; i < links.Count; i++)
                links[i].SetPercentAndIndex(max == 0 ? 100 : links[i].GetRank() * 100 / max, i);
        }

        internal void SaveBeforeMerge()
        {
            if (_beforeMerge == null)
                _beforeMerge = new ArrayList(this);
        }

        /// <summary>
        /// Puts back the links saved before the first merge; with forget the saved state is dropped.
        /// </summary>
        internal void RestoreAfterMerge(bool forget)
        {
            if (_beforeMerge == null)
                return;
            Clear();
            AddRange(_beforeMerge);
            if (forget)
                _beforeMerge = null;
        }

        internal bool AddMergedHandle(CalviNixLinks links)
        {
            if (links == null || links == this || _mergedHandles.Contains(links))
                return false;
            _mergedHandles.Add(links);
            return true;
        }

        internal void RemoveMergedHandle(CalviNixLinks links)
        {
            _mergedHandles.Remove(links);
        }

        /// <summary>
        /// Merges again the collections still registered after one was unmerged.
        /// </summary>
        internal void ReMergeRest()
        {
            if (_mergedHandles.Count < 2)
            {
                _beforeMerge = null;
                _mergedHandles.Clear();
                return;
            }
            var rest = _mergedHandles.ToArray();
            _mergedHandles.Clear();
            CalviNixHolder.MergeCommandLinks(this, rest[0], rest[1], false);
        }

        private void Attach(CalviNixLink cl)
        {
            if (cl != null)
                cl.CommandLinks = this;
        }

        private void Detach(CalviNixLink cl)
        {
            if (cl != null && cl.CommandLinks == this && !Contains(cl))
                cl.CommandLinks = null;
        }

        private void Changed()
        {
            if (_suspended == 0 && _bar != null)
                _bar.Refresh();
        }
    }

    /// <summary>
    /// The links a bar currently shows, in layout order.
    /// </summary>
    internal class C1VisibleLinks : ArrayList
    {
        private readonly IBarInternal _bar;

        internal C1VisibleLinks(IBarInternal bar)
        {
            _bar = bar;
        }

        internal IBarInternal Bar
        {
            get { return _bar; }
        }

        public new CalviNixLink this[int index]
        {
            get { return (CalviNixLink)base[index]; }
            set { base[index] = value; }
        }

        internal void ClearBase()
        {
            base.Clear();
        }

        /// <summary>
        /// Adds the laid-out links. A link shown here that is in no collection (a toolbar's or main menu's overflow
        /// link, the customize link, a menu's scroll arrows) or in this bar's own takes this bar, which measuring and
        /// drawing read (CommandBar).
        /// </summary>
        public override void AddRange(ICollection c)
        {
            base.AddRange(c);
            foreach (object o in c)
                if (o is CalviNixLink cl && cl.Bar != _bar && (cl.CommandLinks == null || cl.CommandLinks.Bar == _bar))
                    cl.Bar = _bar;
        }

        /// <summary>Whether the list holds the same links in the same order.</summary>
        internal bool Compare(IList links)
        {
            if (links.Count != Count)
                return false;
            for (int i = 0; i < Count; i++)
                if (links[i] != base[i])
                    return false;
            return true;
        }

        internal CalviNixLink First()
        {
            return Next(null);
        }

        internal CalviNixLink Last()
        {
            return Prev(null);
        }

        /// <summary>The next link that can be selected after cl (the first when cl is null), wrapping round.</summary>
        internal CalviNixLink Next(CalviNixLink cl)
        {
            return Step(cl, 1, false);
        }

        internal CalviNixLink Prev(CalviNixLink cl)
        {
            return Step(cl, -1, false);
        }

        /// <summary>As Next, but in design mode every link can be selected.</summary>
        internal CalviNixLink DesignNext(CalviNixLink cl)
        {
            return Step(cl, 1, true);
        }

        internal CalviNixLink DesignPrev(CalviNixLink cl)
        {
            return Step(cl, -1, true);
        }

        private CalviNixLink Step(CalviNixLink cl, int dir, bool design)
        {
            int n = Count;
            if (n == 0)
                return null;
            int start = cl == null ? (dir > 0 ? -1 : n) : IndexOf(cl);
            if (start < 0 && cl != null)
                start = dir > 0 ? -1 : n;
            for (int k = 1; k <= n; k++)
            {
                int i = ((start + dir * k) % n + n) % n;
                CalviNixLink l = base[i] as CalviNixLink;
                if (l != null && (design || (!l.IsSeparator && !l.IsCaptionLink && l.Command != null && l.Command.Visible && l.Command.Enabled)))
                    return l;
            }
            return null;
        }

        internal void CommandControlsSetParent()
        {
            foreach (CalviNixLink cl in this)
                if (cl != null && cl.HasControl())
                    cl.Bar = _bar ?? cl.Bar;
        }

        /// <summary>
        /// Detaches the hosted controls of the shown links from the bar; with keep the controls are
        /// only hidden, so that they are not destroyed with the bar's window.
        /// </summary>
        internal void CommandControlsClearParent(bool keep)
        {
            _changingParent = true;
            foreach (CalviNixLink cl in this)
            {
                System.Windows.Forms.Control c = cl == null ? null : cl.NestedControl;
                if (c == null)
                    continue;
                if (keep)
                    c.Visible = false;
                else
                    c.Parent = null;
            }
        }

        private bool _changingParent;

        internal bool ChangingParent
        {
            get { return _changingParent; }
        }

        internal void EndChangingParent()
        {
            _changingParent = false;
        }
    }

    /// <summary>
    /// The localizable strings of the user interface (menu captions, tooltips, customizer texts).
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class UIStrings
    {
        private readonly List<UIStringsEnum> _keys = new List<UIStringsEnum>();
        private readonly List<string> _values = new List<string>();
        private readonly List<string> _defaults = new List<string>();
        private readonly List<string> _descriptions = new List<string>();

        /// <summary>Occurs when a string changes.</summary>
        public event EventHandler CollectionChanged;

        internal void AddInOrder(UIStringsEnum key, string value, string description)
        {
            _keys.Add(key);
            _values.Add(value);
            _defaults.Add(value);
            _descriptions.Add(description);
        }

        /// <summary>Gets or sets the string of the given key.</summary>
        public string this[UIStringsEnum key]
        {
            get
            {
                int i = _keys.IndexOf(key);
                return i < 0 ? string.Empty : _values[i];
            }
            set
            {
                int i = _keys.IndexOf(key);
                if (i >= 0)
                    SetValueAt(i, value);
            }
        }

        /// <summary>Gets the number of strings.</summary>
        public int Count
        {
            get { return _keys.Count; }
        }

        public string GetValueAt(int index)
        {
            return _values[index];
        }

        public void SetValueAt(int index, string value)
        {
            if (_values[index] != value)
            {
                _values[index] = value;
                if (CollectionChanged != null)
                    CollectionChanged(this, EventArgs.Empty);
            }
        }

        internal string GetDescriptionAt(int index)
        {
            return _descriptions[index];
        }

        internal bool ShouldSerialize()
        {
            for (int i = 0; i < _values.Count; i++)
                if (_values[i] != _defaults[i])
                    return true;
            return false;
        }

        internal void Reset()
        {
            for (int i = 0; i < _values.Count; i++)
                SetValueAt(i, _defaults[i]);
        }
    }

    public enum UIStringsEnum
    {
        More, CustomizeToolbarOptions, CustomizeAddRemoveItems, CustomizeReset, CustomizeCustomize, MoreMdiChildren,
        DockingTabCloseTooltip, DockingTabPinTooltip, DockingTabScrollNextTooltip, DockingTabScrollPrevTooltip, DockingTabListTooltip,
        NavBarShowButtonsMenuText, NavBarHideButtonsMenuText, NavBarOptionsMenuText, NavBarOptionsMenuLabelText,
        NavBarOptionsMenuMoveUpButtonText, NavBarOptionsMenuMoveDownButtonText, NavBarOptionsMenuResetButtonText,
        NavBarOptionsMenuOkButtonText, NavBarOptionsMenuCancelButtonText, NavBarAddRemoveMenuText, NavBarCustomizeButtonsToolTipText,
        NavBarCollapsedBarText, CustomizeDeleteToolbarFmt, CustomizeStatusSaving, CustomizeStatusRestoring, CustomizeStatusResetting,
        CustomizeRenameToolbarDlg, CustomizeDuplicateToolbarName, CustomizeStatusDone
    }

    /// <summary>Sizes and colour of the docking diamond of one docking style.</summary>
    internal class DiamondInfo
    {
        public int Horz1 { get; set; }
        public int Horz2 { get; set; }
        public int Vert1 { get; set; }
        public int Vert2 { get; set; }
        public int Padding { get; set; }
        public System.Drawing.Color Color { get; set; }
    }
}
