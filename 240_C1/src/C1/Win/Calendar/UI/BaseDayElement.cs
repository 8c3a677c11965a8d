/*
 * Text cells for a calendar month grid: day cells, day-of-week headers and week numbers.
 * BaseDayElement copies a given style into its own Style, reports whether the font or padding
 * changed, and presents itself to accessibility clients as read-only static text. Subclasses
 * override the role, state, value and default action. DayElement lets its owning CalendarElement
 * format the style before each copy, gets its tooltip through the view model's before-tooltip
 * event, and picks its day on the default action. WeekNumberElement picks its week the same way.
 */
using C1.CalendarView;
using C1.Framework;
using C1.Framework.Accessibility;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.Calendar.UI
{
    internal class BaseDayElement : TextElement, IAccessibleElement
    {
        #region ctor
        public BaseDayElement()
        {
            // AccessibleObject is created in the parameterless constructor, so subclasses that
            // chain through the Style overload also get one.
            AccessibleObject = new ElementAccessibleObject(this);
            Style = new Style(this);
            HitTestable = true;
        }

        public BaseDayElement(Style style)
            : this()
        {
            // This runs after this(), so the Style that SetStyle copies into already exists.
            SetStyle(style);
        }
        #endregion

        /// <summary>
        /// Copies values into the element's own Style rather than replacing it, and always forces
        /// no word wrap and font padding. It returns true only when the font or the padding
        /// differs; alignment or margin changes alone return false. The element is marked dirty
        /// either way.
        /// </summary>
        public virtual bool SetStyle(Style style)
        {
            bool res = false;

            // replacement of Style.ApplyStyle(style) to avoid unnecessary rebuilding
            Style.HorizontalAlignment = style.HorizontalAlignment;
            Style.VerticalAlignment = style.VerticalAlignment;

            if (Style.Font != style.Font)
                res = true;
            Style.Font = style.Font;

            if (!Style.Padding.Equals(style.Padding))
                res = true;
            Style.Padding = style.Padding;

            Style.Margins = style.Margins;
            Style.WordWrap = false;
            Style.FontPadding = true;
            // end of replacement

            SetDirty(true);

            return res;
        }

        #region IAccessibleElement members
        Element IAccessibleElement.Element
        {
            get { return this; }
        }
        public AccessibleObject AccessibleObject { get; }
        AccessibleRole IAccessibleElement.Role
        {
            get { return AccessibleRole; }
        }
        string IAccessibleElement.Name
        {
            get { return Text; }
        }
        string IAccessibleElement.Value
        {
            get { return GetAccValue(); }
            // Accessibility clients cannot change the value; assignments are ignored.
            set { }
        }
        AccessibleStates IAccessibleElement.State
        {
            get { return AccessibleState; }
        }
        List<IAccessibleElement> IAccessibleElement.Children
        {
            get { return null; }
        }
        string IAccessibleElement.DefaultAction
        {
            get { return DefaultAction; }
        }
        void IAccessibleElement.DoDefaultAction()
        {
            DoDefaultAction();
        }
        void IAccessibleElement.Focus()
        {
            Focus();
        }

        /// <summary>
        /// With these defaults a plain cell, such as a day-name header, is read-only static text
        /// with an empty value and no default action.
        /// </summary>
        protected virtual AccessibleRole AccessibleRole
        {
            get { return AccessibleRole.StaticText; }
        }
        protected virtual AccessibleStates AccessibleState
        {
            get { return AccessibleStates.ReadOnly; }
        }
        protected virtual string GetAccValue()
        {
            return string.Empty;
        }
        protected virtual string DefaultAction
        {
            get { return string.Empty; }
        }
        protected virtual void DoDefaultAction()
        {
        }
        #endregion
    }

    internal class DayElement : BaseDayElement, IToolTipElement
    {
        private IDay _day;
        private CalendarElement _owner;

        #region ctor
        /// <summary>
        /// This does not chain to base(style). That constructor would call the overridden SetStyle,
        /// which passes _owner and Day to RaiseDayFormatting, before either is assigned here.
        /// </summary>
        public DayElement(CalendarElement owner, Style style, IDay day)
        {
            Style.Name = "Day";
            _owner = owner;
            Day = day;
            SetStyle(style);
        }
        #endregion

        public IDay Day
        {
            get
            {
                return _day;
            }

            set
            {
                _day = value;

                // A null day keeps the previous Text.
                if (value != null)
                {
                    Text = _day.Name;
                }
            }
        }

        /// <summary>
        /// Each read raises the before-tooltip event for the day's date. A handler may supply Text
        /// or cancel, and a cancel yields an empty string.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                var e = new BeforeDayTooltipShowEventArgs(_day.Date);
                _owner.ViewModel.OnBeforeDayTooltipShow(e);
                if (e.Cancel) return String.Empty;

                return e.Text;
            }
        }

        /// <summary>
        /// Formatting is raised with the incoming style before the base copies it, so any change
        /// made to that style during the call is part of the copy.
        /// </summary>
        public override bool SetStyle(Style style)
        {
            _owner.RaiseDayFormatting(Day, style);
            return base.SetStyle(style);
        }

        #region IAccessibleElement members
        protected override string GetAccValue()
        {
            return _day.Date.ToString();
        }
        protected override string DefaultAction
        {
            get { return "Click"; }
        }
        /// <summary>
        /// Activating a day through accessibility picks it on the hosting calendar control.
        /// </summary>
        protected override void DoDefaultAction()
        {
            ((C1CalendarView)HostControl.Parent).PickDay(Day);
        }
        /// <summary>
        /// Day cells can be activated, so they report as push buttons with the Default state
        /// instead of read-only static text.
        /// </summary>
        protected override AccessibleRole AccessibleRole
        {
            get { return AccessibleRole.PushButton; }
        }
        protected override AccessibleStates AccessibleState
        {
            get { return AccessibleStates.Default; }
        }
        #endregion
    }

    internal class DayNameElement : BaseDayElement
    {
        #region ctor
        public DayNameElement(Style style)
            : base(style)
        {
            Style.Name = "DayName";
        }
        #endregion
    }

    internal class WeekNumberElement : BaseDayElement
    {
        private IWeek _week;

        #region ctor
        public WeekNumberElement(Style style)
            : base(style)
        {
            Style.Name = "WeekNumber";
        }
        #endregion

        public IWeek Week
        {
            get
            {
                return _week;
            }

            set
            {
                _week = value;

                // As with DayElement.Day, a null week leaves the previous Text.
                if (value != null)
                {
                    Text = _week.Number.ToString();
                }
            }
        }
        #region IAccessibleElement members
        protected override string DefaultAction
        {
            get { return "Click"; }
        }
        /// <summary>
        /// Picks the whole week on the hosting calendar control.
        /// </summary>
        protected override void DoDefaultAction()
        {
            ((C1CalendarView)HostControl.Parent).PickWeek(_week);
        }
        protected override AccessibleRole AccessibleRole
        {
            get { return AccessibleRole.PushButton; }
        }
        protected override AccessibleStates AccessibleState
        {
            get { return AccessibleStates.Default; }
        }
        #endregion
    }
}
