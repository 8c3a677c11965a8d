/*
 * Helpers for tracking touch pointers. TouchHelper decides whether two points are near enough to
 * count as one spot. ActivePointerCollection holds active PointerEventArgs in a list, found by ID
 * through a linear scan or by list position.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace C1.Win.TouchToolKit
{
    static class TouchHelper
    {
        public static bool AreClose(Point p1, Point p2)
        {
            // The limits are 10 and 12 pixels divided by the DPI scale. At a scale of 1.5, each
            // axis must differ by less than about 6.67, and the rounded-up distance must be under
            // 8. For a delta of (3,4), both axes pass and the distance is 5, so the points count
            // as close.
            float min = 10 / User32.GetDPIScale(null).X;
            float min1 = 10 / User32.GetDPIScale(null).Y;
            float min2 = 12 / User32.GetDPIScale(null).Y;
            float min3 = 12 / User32.GetDPIScale(null).Y;

            int deltaX = p1.X - p2.X;
            int deltaY = p1.Y - p2.Y;


            return((Math.Abs(deltaX) < min) && (Math.Abs(deltaY) < min1) && ((Math.Ceiling(Math.Sqrt(deltaX * deltaX + deltaY * deltaY)) < Math.Min(min2, min3))));
        }
    }

    class ActivePointerCollection
    {
        List<PointerEventArgs> _activePointers = new List<PointerEventArgs>();

        public PointerEventArgs this[uint id]
        {
            get
            {
                for (int i = 0; i < _activePointers.Count; i++)
                {
                    if (_activePointers[i].ID == id)
                        return _activePointers[i];
                }
                return null;
            }
            set
            {
                // The setter replaces the first entry whose ID matches and otherwise appends, so
                // an existing ID is not added twice this way; null is rejected.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                for (int i = 0; i < _activePointers.Count; i++)
                {
                    if (_activePointers[i].ID == id)
                    {
                        _activePointers[i] = value;
                        return;
                    }
                }
                _activePointers.Add(value);
            }
        }

        /// <summary>
        /// Position order is insertion order, and Remove shifts later entries down one place.
        /// </summary>
        public PointerEventArgs this[int index]
        {
            get
            {
                return _activePointers[index];
            }
        }

        public void Remove(uint id)
        {
            for (int i = 0; i < _activePointers.Count; i++)
            {
                if (_activePointers[i].ID == id)
                {
                    _activePointers.RemoveAt(i);
                    return;
                }
            }
        }

        public void Clear()
        {
            _activePointers.Clear();
        }
        
        public int Count
        {
            get
            {
                return _activePointers.Count;
            }
        }
    }
}
