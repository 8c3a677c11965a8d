/*
 * Shared base for linked drop-down elements that keeps the drop-down alignment and key tip in one
 * place. Append gives a new element both values before the base class adds it. Each setter stores
 * a changed value and copies it to every element in SyncElements. The DropDown and DropDownClosed
 * events are returned to callers through their getter methods.
 */
namespace C1.Win.C1Ribbon
{
    using System;
    using System.Globalization;

    internal class SharedDropDown : SharedItem
    {
        private string _keyTip = string.Empty;
        private DropDownAlignment _dropDownAlign;

        internal SharedDropDown(XRibbonDropDownBase firstElement)
            : base(firstElement)
        {
        }

        internal override void Append(XRibbonElement newElement)
        {
            XRibbonDropDownBase item = (XRibbonDropDownBase)newElement;
            item.DropDownAlign = _dropDownAlign;
            item.KeyTip = _keyTip;
            base.Append(newElement);
        }

        internal DropDownAlignment DropDownAlign
        {
            get { return _dropDownAlign; }
            set
            {
                if (_dropDownAlign != value)
                {
                    _dropDownAlign = value;
                    foreach (var e in SyncElements)
                        ((XRibbonDropDownBase)e).DropDownAlign = value;
                }
            }
        }

        internal string KeyTip
        {
            get { return _keyTip; }
            set
            {
                // Key tips are stored in upper case using the current culture, and null becomes an
                // empty string. For example, "h" and "H" both end up as "H", so setting the second
                // after the first counts as no change.
                if (value != null)
                    value = value.ToUpper(CultureInfo.CurrentCulture);
                else
                    value = string.Empty;
                if (_keyTip != value)
                {
                    _keyTip = value;
                    foreach (var e in SyncElements)
                        ((XRibbonDropDownBase)e).KeyTip = value;
                }
            }
        }

        public event EventHandler DropDown;

        internal EventHandler GetDropDownHandler()
        {
            return this.DropDown;
        }

        public event EventHandler DropDownClosed;

        internal EventHandler GetDropDownClosedHandler()
        {
            return this.DropDownClosed;
        }
    }
}
