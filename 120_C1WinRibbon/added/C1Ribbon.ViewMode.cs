// C1Ribbon.ViewMode of the newer edition, written onto 202's control (read under this edition's names): switching
// to ViewMode.Simplified lays the groups of the tabs out in one row (added/XRibbon.Simplified.cs).
using System.ComponentModel;
using C1.Win.Ribbon.Localization;

namespace C1.Win.Ribbon
{
    public partial class C1Ribbon
    {
        private ViewMode _viewMode = ViewMode.Full;

        /// <summary>
        /// Gets or sets whether the ribbon shows its groups in the full or the simplified (one-row) view.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1Ribbon.ViewMode", "Indicates whether the ribbon shows its groups in the full or the simplified (one-row) view."),
        DefaultValue(ViewMode.Full)
        ]
        public ViewMode ViewMode
        {
            get
            {
                return _viewMode;
            }
            set
            {
                if (_viewMode != value)
                {
                    _viewMode = value;
                    if (_xRibbon != null)
                    {
                        // The simplified view shows the groups in place; a minimized ribbon is restored first.
                        if (value == ViewMode.Simplified && _xRibbon.IsHidden)
                            _xRibbon.ToggleRibbon();
                        UpdateState(true, true);
                    }
                }
            }
        }
    }
}
