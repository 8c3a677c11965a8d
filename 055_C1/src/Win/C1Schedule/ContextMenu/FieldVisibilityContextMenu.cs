/*
 * Adds checkable items to a C1TableView's context menu that show or hide appointment fields. Build
 * takes the fields that are not Hidden and have a non-blank caption and makes one command each.
 * This happens once, before the base items are built, so fields that change afterwards are not
 * added or removed. When no appointment is under the pointer, the items are shown with their
 * checks refreshed from each field's Visible flag, and clicking one flips that flag.
 */
using C1.Win.C1Schedule.Extended.Localization;
using System;
using System.Linq;

namespace C1.Win.C1Schedule.ContextMenu
{
    internal sealed class FieldVisibilityContextMenu : ContextMenuBase
    {
        private readonly C1TableView _view;
        /// <summary>
        /// Null until Build runs; UpdateState and HandleCommand depend on _OnContextMenuOpening
        /// having built it first.
        /// </summary>
        private C1.Win.CalviNix.CalviNix[] _fieldValueCommands;

        public FieldVisibilityContextMenu(C1TableView view)
            : base(view)
        {
            _view = view;
        }

        public override ContextMenuBase Build()
        {
            _InitializeExtraFields();
            base.Build();
            return this;
        }

        void _InitializeExtraFields()
        {
            AppointmentField[] fields = this._view.Fields.Values.Where(afield => !afield.Hidden && !string.IsNullOrWhiteSpace(afield.Caption)).ToArray();
            this._fieldValueCommands = new  C1.Win.CalviNix.CalviNix[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                // UserData keeps the field itself, so UpdateState and HandleCommand read and
                // toggle it directly.
                _fieldValueCommands[i] = new C1.Win.CalviNix.CalviNix
                {
                    Name = "c" + fields[i].Name,
                    Text = fields[i].Caption,
                    Checked = fields[i].Visible,
                    UserData = fields[i]
                };
            }
            this.AddCommands(this._fieldValueCommands);
        }

        internal override void UpdateState()
        {
            foreach (var item in this._fieldValueCommands)
            {
                item.Visible = _view.PointedAppointment == null;
                if (_view.PointedAppointment == null)
                {
                    AppointmentField f = (AppointmentField)item.UserData;
                    item.Checked = f.Visible;
                }
            }
            base.UpdateState();
        }
        internal override void HandleCommand(C1.Win.CalviNix.CalviNix command)
        {
            if (this._fieldValueCommands.Contains(command))
            {
                AppointmentField f = (AppointmentField)command.UserData;
                f.Visible = !f.Visible;
            }

            base.HandleCommand(command);
        }
    }
}
