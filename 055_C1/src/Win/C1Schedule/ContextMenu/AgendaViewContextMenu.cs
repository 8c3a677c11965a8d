/*
 * Adds view-switching items for a C1AgendaView to the appointment context menu. Build fills a
 * dictionary keyed by AgendaViewType with one command per view and links them into the menu. It
 * then runs the base Build, so these items are added before the appointment items. On every
 * opening, UpdateState shows the view items only when no appointment is under the pointer, checks
 * the one matching the current ViewType and refreshes the date-range caption. HandleCommand
 * switches ViewType when one of them is clicked, then passes the command on to the base handler.
 */
using C1.Win;
using C1.Win.C1Schedule.Extended.Localization;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.C1Schedule.ContextMenu
{
    internal sealed class AgendaViewContextMenu : ContextMenuBase
    {
        private C1AgendaView _view;
        /// <summary>
        /// One command per view type; its UserData holds the same AgendaViewType, which UpdateState
        /// and HandleCommand cast back to compare with or set ViewType.
        /// </summary>
        private readonly Dictionary<AgendaViewType, CalviNix.CalviNix> _viewNavigation;

        public AgendaViewContextMenu(C1AgendaView view)
            : base(view)
        {
            _view = view;
            _viewNavigation = new Dictionary<AgendaViewType, CalviNix.CalviNix>();
        }

        public override ContextMenuBase Build()
        {
            _InitializeViewNavigation();
            base.Build();
            return this;
        }

        void _InitializeViewNavigation()
        {
            _viewNavigation[AgendaViewType.Today] = new CalviNix.CalviNix
            {
                Name = "cToday",
                Text = Extended.Localization.Strings.AgendaView.Today,
                UserData = AgendaViewType.Today,
            };
            _viewNavigation[AgendaViewType.Week] = new CalviNix.CalviNix
            {
                Name = "cWeek",
                Text = Extended.Localization.Strings.AgendaView.Week,
                UserData = AgendaViewType.Week
            };
            _viewNavigation[AgendaViewType.DateRange] = new CalviNix.CalviNix
            {
                Name = "cWeek",
                Text = "Date range",
                UserData = AgendaViewType.DateRange
            };
            this.AddCommands(_viewNavigation.Values.ToArray());
        }

        internal override void UpdateState()
        {

            foreach (var item in this._viewNavigation.Values)
            {
                item.Visible = !HasPointedAppointment;
                item.Checked = this._view.ViewType == (AgendaViewType)item.UserData;
            }
            if (Schedule != null)
            {
                // Rebuilt on every opening from the schedule's first and last dates through
                // DateRangeFormat, by default two short dates joined by " - ".
                this._viewNavigation[AgendaViewType.DateRange].Text = string.Format(Extended.Localization.Strings.AgendaView.DateRangeFormat, Schedule.CalendarInfo.FirstDate, Schedule.CalendarInfo.LastDate);
            }
            base.UpdateState();
        }

        internal override void HandleCommand(C1.Win.CalviNix.CalviNix command)
        {
            // The view items act like radio buttons: all are unchecked, the clicked one is
            // checked, and the view switches to the type stored in its UserData.
            if (this._viewNavigation.Values.Contains(command))
            {
                foreach (var item in this._viewNavigation.Values)
                {
                    item.Checked = false;
                }
                command.Checked = true;
                this._view.ViewType = (AgendaViewType)((C1.Win.CalviNix.CalviNix)command).UserData;
            }
            base.HandleCommand(command);
        }


    }
}
