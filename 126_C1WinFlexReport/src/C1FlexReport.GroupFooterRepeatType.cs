using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Security;
using System.Windows.Forms;

using C1.Win;
using C1.Win.C1Document;
using C1.Win.C1Document.Serialization;

namespace C1.Win.FlexReport
{
    #region C1FlexReport

    /// <summary>
    /// Represents a control that creates banded reports and provides previewing, printing and exporting functionalities.
    /// </summary>
    public partial class C1FlexReport : C1DocumentSource, IC1Serializable, IRepeatedFooter
    {
        #region [private implementation]

        /// <summary>
        /// Provides information on GroupFooter repeat mode
        /// </summary>
        enum GroupFooterRepeatType
        {
            /// <summary>
            /// GroupFooter repeat is not applied
            /// </summary>
            None,
            /// <summary>
            /// GroupFooter is repeated for each page of the report
            /// </summary>
            RepeatForPage,
            /// <summary>
            /// GroupFooter is repeated for each column of the report
            /// </summary>
            RepeatForColumn,
        }
        #endregion
    }
    #endregion
}
