/*
 * Drop-down form that hosts the date editor's calendar and hands its owner to the base
 * DropDownForm.
 */
using C1.Win.Calendar.Localization;
using System.Globalization;
using System.Drawing.Design;
using System.Drawing.Text;
using C1.Win.Input;
using C1.Win.Input.Base;
using C1.Util;
using System.Resources;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Security.Permissions;
using C1.Win.Input.Styles;
using Input = C1.Win.Input;
using C1.Win;
using C1.Win.Calendar;
using C1.Win.Calendar.DateEdit;
using C1.Util.Licensing;

namespace C1.Win.Calendar.DateEdit
{
    #region DropDownCalendar

    internal class DropDownCalendar : DropDownForm
    {
        public DropDownCalendar(C1DropDownControlBase owner) : base(owner)
        {
        }
        /// <summary>
        /// The empty override means style and dpi passed here change nothing on this form, because
        /// the date editor styles it instead.
        /// </summary>
        public override void ApplyStyle(Themes.BaseStyle style, int dpi)
        {
            // nothing, handled by DateEdit
        }
    }

    #endregion
}
