/*
 * Holds the filter state for a theme tree: whether children are shown, a name search, and which
 * sections are visible. MatchAllRows reports whether the filter lets every row through. Same
 * compares two filters and treats a null filter and any match-all filter as equal.
 */
using System;
using System.Collections.Generic;
using GardeRel.Classes;

namespace GardeRel.Controls.ThemeTree
{
    public class FilterParams
    {
        private bool _showChildren;
        private FindParams _nameFilter = FindParams.Empty;
        /// <summary>
        /// The list has no setter, so callers change the visible sections by editing this list in
        /// place.
        /// </summary>
        private List<ThemeSectionBase> _visibleSections = new List<ThemeSectionBase>();

        public bool ShowChildren
        {
            get { return _showChildren; }
            set
            {
                _showChildren = value;
            }
        }

        public FindParams NameFilter
        {
            get { return _nameFilter; }
            set
            {
                _nameFilter = value;
            }
        }

        public List<ThemeSectionBase> VisibleSections
        {
            get { return _visibleSections; }
        }

        /// <summary>
        /// This is true only when the name filter is null or empty and the list holds the base
        /// theme properties and every product section. Extra entries and ShowChildren do not change
        /// the result.
        /// </summary>
        public bool MatchAllRows
        {
            get
            {
                if (_nameFilter != null && !_nameFilter.IsEmpty)
                {
                    return false;
                }
                if (!_visibleSections.Contains(DesignerData.BaseThemeProperties))
                {
                    return false;
                }
                foreach (ProductSection section in DesignerData.Products)
                {
                    if (!_visibleSections.Contains(section))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// A null filter and any match-all filter compare the same even if their ShowChildren
        /// differ. Sections are compared by count and containment, so [A, B] and [B, A] count as
        /// the same.
        /// </summary>
        public static bool Same(FilterParams v1, FilterParams v2)
        {
            if ((v1 == null || v1.MatchAllRows) && (v2 == null || v2.MatchAllRows))
            {
                return true;
            }
            if ((v1 == null) || (v2 == null))
            {
                return false;
            }
            if (v1.ShowChildren != v2.ShowChildren)
            {
                return false;
            }
            // object.Equals returns true when both are null and otherwise calls FindParams'
            // Equals.
            if (!object.Equals(v1.NameFilter, v2.NameFilter))
            {
                return false;
            }
            if (v1.VisibleSections.Count != v2.VisibleSections.Count)
            {
                return false;
            }
            foreach (ThemeSectionBase sectBase in v1.VisibleSections)
            {
                if (!v2.VisibleSections.Contains(sectBase))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
