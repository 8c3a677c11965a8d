// WPF edition of the core's headered content control, the base of the WPF windows (BELVIVAN.Docking's C1Window):
// 180's is a WinUI ContentControl that declares its own Header; WPF's HeaderedContentControl holds the header.
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.Core
{
    /// <summary>
    /// A content control with a header.
    /// </summary>
    public class C1HeaderedContentControl : HeaderedContentControl
    {
        static C1HeaderedContentControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1HeaderedContentControl), new FrameworkPropertyMetadata(typeof(C1HeaderedContentControl)));
        }
    }
}
