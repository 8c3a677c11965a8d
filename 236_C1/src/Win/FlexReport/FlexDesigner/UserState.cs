/*
 * Exposes the designer's captions visibility as a property with a declared default. An instance
 * without an owner reports CaptionsVisibility.All when read, and setting the property writes
 * straight through to the owner.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;


namespace C1.Win.FlexReport.FlexDesigner
{
    public class UserState
    {
        C1FlexReportDesigner _owner;

        internal const CaptionsVisibility def_CaptionsVisibility = CaptionsVisibility.All;

        private UserState()
        {
            _owner = null;
        }

        public UserState(C1FlexReportDesigner owner)
        {
            _owner = owner;
        }

        [DefaultValue(def_CaptionsVisibility)]
        public CaptionsVisibility CaptionsVisibility
        {
            // A null owner happens only for Default, which reads as def_CaptionsVisibility.
            get { return _owner == null ? def_CaptionsVisibility : _owner.CaptionsVisibility; }
            set { _owner.CaptionsVisibility = value; }
        }

        /// <summary>
        /// Built with the private constructor, so it has no owner.
        /// </summary>
        public static readonly UserState Default = new UserState();
    }
}
