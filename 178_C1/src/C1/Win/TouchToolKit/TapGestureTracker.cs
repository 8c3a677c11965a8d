/*
 * Recognizes tap, double-tap and right-tap gestures from press and release positions and times,
 * raising them through the EventDispatcher. CountPress and ReleasePress are meant to be called in
 * pairs, and a press counter makes only the first press and the last release of overlapping
 * pointers count. Single and right taps are stored as pending arguments until FlushPendingTap
 * raises them, while a double tap is raised at once.
 */
using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class TapGestureTracker
    {
        /// <summary>
        /// DateTime ticks are 100 ns, so presses less than 0.4 s apart can form a double tap, and a
        /// release more than 1 s after the press becomes a right tap.
        /// </summary>
        private const long DoubleTapTicks = 4000000L;
        private const long RightTapTicks = 10000000L;

        private EventDispatcher _parent;

        private long _firstTapTicks;                                            // time of the last press
        private Point? _firstTapPosition;                                       // first tap location
        private Point _lastDownPosition;                                        // location of the last press
        // tap = down and up at the roughly same position as the prev down. 
        // DoubleTap: two taps.
        // RightTap(Secondary tap): down + up with long delay.
        private int _tapCount;
        /// <summary>
        /// Presses minus releases, so a value above 1 means further pointers are down and their
        /// presses and releases are ignored.
        /// </summary>
        private int _extraTapCount;
        private TouchRoutedEventArgs _tappedEventArgs;

        public TapGestureTracker(EventDispatcher parent)
        {
            _parent = parent;
        }
        internal void CountPress(Point downPos)
        {
            _extraTapCount++;
            if (_extraTapCount > 1) return;
            long downTicks = DateTime.UtcNow.Ticks;
            // Example: a press near the first tap 0.3 s after the previous press raises _tapCount
            // to 2; otherwise this press starts a new sequence.
            if (_firstTapPosition.HasValue && PointHelper.NearPoint(downPos, _firstTapPosition.Value) &&
                downTicks - _firstTapTicks < DoubleTapTicks)
                _tapCount++;
            else
            {
                _firstTapPosition = downPos;
                _tapCount = 1;
            }
            _lastDownPosition = downPos;
            _firstTapTicks = downTicks;
        }
        internal void FlushPendingTap(Point pos, PointerDeviceType deviceType)
        {
            if (_tappedEventArgs != null)
            {
                if (_tappedEventArgs is TappedEventArgs) // LeftTapped
                    _parent.RaiseRoutedEvent(GestureKind2.Tapped, _tappedEventArgs);
                else if (_tappedEventArgs is RightTappedEventArgs)
                    _parent.RaiseRoutedEvent(GestureKind2.RightTapped, _tappedEventArgs);
                _tappedEventArgs = null;
            }
        }
        internal void ReleasePress(Point upPos, PointerDeviceType deviceType)
        {
            _extraTapCount--;
            if (_extraTapCount > 0) return;
            long upTicks = DateTime.UtcNow.Ticks;
            if (PointHelper.NearPoint(upPos, _lastDownPosition))
            {
                // Checked before the tap count, so a slow second press yields a right tap, not a
                // double tap.
                if (upTicks - _firstTapTicks > RightTapTicks)
                {
                    _tappedEventArgs = new RightTappedEventArgs(_lastDownPosition, deviceType);
                    return;
                }
                else if (_tapCount > 1)
                {   // DoubleTap
                    _tapCount = 0;
                    // Dropping any unflushed single tap keeps a Tapped from also being raised for
                    // this sequence.
                    _tappedEventArgs = null;
                    _parent.RaiseRoutedEvent(GestureKind2.DoubleTapped,
                        new DoubleTappedEventArgs(_firstTapPosition.Value, deviceType));
                    _firstTapPosition = null;                // clear first tap
                    return;
                }
                else 
                {
                    _tappedEventArgs = new TappedEventArgs(_lastDownPosition, deviceType);
                    return;
                }
            }
            // A release away from the press breaks the sequence and records no tap.
            _firstTapPosition = null;   // clear first tap
        }
        internal void ResetTapSequence()
        {
            _firstTapPosition = null;
            // Keeps the press counter from going negative.
            if (_extraTapCount > 0)
                _extraTapCount--;
        }
    }
}
