using C1.CodeGeneration;
using C1.Util.Licensing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using System.Dynamic;

namespace C1.WinUI.Core
{
    /// <summary>
    /// Represents a C1BitmapIcon
    /// </summary>
    [C1Control]
    public partial class C1BitmapIcon : C1Icon
    {
        private BitmapIcon _bitmapContent;

        /// <summary>
        /// Gets or sets the Source of <see cref="C1BitmapIcon"/>
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateBitmap))]
        ImageSource _source;

        /// <summary>
        /// Gets or sets whether to show the bitmap as monochrome.
        /// </summary>
        [C1DependencyProperty(OnChangedCallback = nameof(UpdateBitmap))]
        bool _showAsMonochrome = false;

        /// <summary>
        /// Copies the two icon properties plus Foreground and Background into a new instance; its
        /// template is applied on its own later.
        /// </summary>
        public C1BitmapIcon Clone()
        {
            return new C1BitmapIcon() { Source = Source, ShowAsMonochrome = ShowAsMonochrome, Foreground = Foreground, Background = Background };
        }


        /// <summary>
        /// Runs from both property callbacks and from InitializeUI, so it returns early until the
        /// template part exists; InitializeUI calls it again to apply values set before the
        /// template. Only a BitmapImage source is forwarded, by its UriSource; any other clears it.
        /// </summary>
        private void UpdateBitmap()
        {
            if (_bitmapContent != null)
            {
                _bitmapContent.UriSource = (Source as BitmapImage)?.UriSource;
                _bitmapContent.ShowAsMonochrome = ShowAsMonochrome;
            }
        }

        protected override C1Icon CloneOverride()
        {
            return Clone();
        }
    }
} 
