using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace C1.WinUI.DataPager
{
    /// <summary>
    /// Represents button in a <see cref="C1DataPager"/>
    /// </summary>
    public partial class DataPagerButton : C1Button
    {
        /// <summary>
        /// Initializes a new instance of <see cref="DataPagerButton"/>
        /// </summary>
        public DataPagerButton()
        {
            // Buttons look up their default style by this type, separate from C1Button's style.
            DefaultStyleKey = typeof(DataPagerButton);
        }
    }
}
