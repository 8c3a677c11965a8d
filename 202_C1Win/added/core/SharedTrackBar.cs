// The track bar's settings shared by its copies (the ribbon's, the QAT's), in no part; written from RibbonTrackBar's
// calls in the pattern of SharedProgressBar: the values live here (the views read them from the item), the button
// timing and the width are pushed to every copy, and the events are kept here and raised with the item as sender.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
    internal class SharedTrackBar : SharedItem
    {
        private int _minimum = 0;
        private int _maximum = 100;
        private int _value = 0;
        private int _stepFrequency = 5;
        private int _tickFrequency = 25;
        private int _buttonPressDelay = 500;
        private int _buttonPressInterval = 150;
        private int _width = 120;

        internal SharedTrackBar(XRibbonTrackBar firstElement)
            : base(firstElement)
        {
        }

        internal override void Append(XRibbonElement newElement)
        {
            XRibbonTrackBar element = (XRibbonTrackBar)newElement;
            element.ButtonPressDelay = _buttonPressDelay;
            element.ButtonPressInterval = _buttonPressInterval;
            // The width is kept unscaled here and scaled for each copy.
            element.BarWidth = Util.Scale(_width);
            base.Append(newElement);
        }

        private void InvalidateCopies()
        {
            foreach (XRibbonElement xElement in SyncElements)
                xElement.SetDirty();
        }

        internal int Minimum
        {
            get { return _minimum; }
            set { _minimum = value; InvalidateCopies(); }
        }

        internal int Maximum
        {
            get { return _maximum; }
            set { _maximum = value; InvalidateCopies(); }
        }

        internal int Value
        {
            get { return _value; }
            set { _value = value; InvalidateCopies(); }
        }

        internal int StepFrequency
        {
            get { return _stepFrequency; }
            set { _stepFrequency = value; }
        }

        internal int TickFrequency
        {
            get { return _tickFrequency; }
            set { _tickFrequency = value; InvalidateCopies(); }
        }

        internal int ButtonPressDelay
        {
            get { return _buttonPressDelay; }
            set
            {
                _buttonPressDelay = value;
                foreach (XRibbonElement xElement in SyncElements)
                    ((XRibbonTrackBar)xElement).ButtonPressDelay = value;
            }
        }

        internal int ButtonPressInterval
        {
            get { return _buttonPressInterval; }
            set
            {
                _buttonPressInterval = value;
                foreach (XRibbonElement xElement in SyncElements)
                    ((XRibbonTrackBar)xElement).ButtonPressInterval = value;
            }
        }

        internal int Width
        {
            get { return _width; }
            set
            {
                _width = value;
                foreach (XRibbonElement xElement in SyncElements)
                    ((XRibbonTrackBar)xElement).BarWidth = Util.Scale(value);
            }
        }

        internal event CancelEventHandler MinusClick;
        internal event CancelEventHandler PlusClick;
        internal event System.EventHandler ValueChanged;
        internal event MouseEventHandler MouseUp;
        internal event System.EventHandler Scroll;

        internal CancelEventHandler GetMinusClickHandler() { return MinusClick; }
        internal CancelEventHandler GetPlusClickHandler() { return PlusClick; }
        internal System.EventHandler GetValueChangedHandler() { return ValueChanged; }
        internal MouseEventHandler GetMouseUpHandler() { return MouseUp; }
        internal System.EventHandler GetScrollHandler() { return Scroll; }
    }
}
