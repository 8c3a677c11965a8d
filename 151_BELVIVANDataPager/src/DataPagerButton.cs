/*
 * Button type used for every pager button, with its own default style key so CurrentButtonStyle
 * and ButtonStyle can target it.
 */
using System.Windows;
using C1.CodeGeneration;
using BELVIVAN.Core;

namespace BELVIVAN.DataPager
{
    public class DataPagerButton : C1Button
    {
        static DataPagerButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DataPagerButton), new FrameworkPropertyMetadata(typeof(DataPagerButton)));
        }
    }
}
