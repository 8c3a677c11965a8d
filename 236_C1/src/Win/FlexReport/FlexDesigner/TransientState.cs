/*
 * Records the designer's zoom, scroll position and collapsed bands as plain values and can restore
 * them. The getters read the current values from the owner, while the setters only store pending
 * values, which take effect when Apply runs. A pending value that was never set restores its
 * default: zoom 1, scroll (0, 0) and no bands collapsed.
 */
using System;
using System.Linq;
using System.Text;
using C1.Util.DX;
using System.Windows.Forms;

namespace C1.Win.FlexReport.FlexDesigner
{
    public class TransientState
    {
        public TransientState(C1FlexReportDesigner owner)
        {
            _owner = owner;
        }

        C1FlexReportDesigner _owner;
        Point2F _scrollPos = Point2F.Empty;
        float _zoomFactor = 1;
        /// <summary>
        /// Null means no collapse list was given, so Apply leaves every band's Collapsed flag
        /// untouched.
        /// </summary>
        string _collapsedBands;

        /// <summary>
        /// Zoom and collapsing run before ScrollTo so that the scroll is applied to the layout they
        /// produce, and Invalidate then requests a repaint.
        /// </summary>
        public void Apply()
        {
            _owner.ZoomFactor = _zoomFactor;

            if (_collapsedBands != null)
            {
                // Entries that don't parse or fall outside the band range are skipped, including
                // the empty entry after the trailing comma that the getter writes; bands not
                // listed are not expanded.
                foreach(var part in _collapsedBands.Split(','))
                {
                    int idx;
                    if (int.TryParse(part, out idx) && idx >= 0 && idx < _owner.Bands.Count)
                    {
                        _owner.Bands[idx].Collapsed = true;
                    }
                }
            }

            _owner.ScrollTo(_scrollPos.X, _scrollPos.Y);

            _owner.Invalidate();
        }

        public float ScrollPosX
        {
            get
            {
                // With no owner, the getters return neutral values: 0 for scroll, 1 for zoom and
                // null for the band list.
                if (_owner == null)
                    return 0;

                return _owner.TopLeftOffset.X;
            }
            set
            {
                _scrollPos.X = value;
            }
        }

        public float ScrollPosY
        {
            get
            {
                if (_owner == null)
                    return 0;

                return _owner.TopLeftOffset.Y;
            }
            set
            {
                _scrollPos.Y = value;
            }
        }

        public float ZoomFactor
        {
            get
            {
                if (_owner == null)
                    return 1;

                return _owner.ZoomFactor;
            }
            set
            {
                _zoomFactor = value;
            }
        }

        public string CollapsedBands
        {
            get
            {
                if (_owner == null)
                    return null;

                var sb = new StringBuilder();

                for (int i = 0; i < _owner.Bands.Count; i ++)
                {
                    if (_owner.Bands[i].Collapsed)
                    {
                        // Each collapsed index is followed by a comma, so bands 0 and 3 give
                        // "0,3," and no collapsed bands give an empty string.
                        sb.AppendFormat("{0},", i);
                    }
                }

                return sb.ToString();
            }
            set
            {
                _collapsedBands = value;
            }
        }
    }
}
