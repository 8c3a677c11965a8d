using System;
using System.Windows;

namespace BELVIVAN.Viewer
{
    // The pane's dependency properties are registered with callbacks that call an instance handler taking the change
    // (OnZoomFactorChanged(e) and the rest), while the pane's files hold the handlers as static methods taking the
    // object and the change (the callbacks of the static constructor). Each instance handler here runs the static one
    // on this pane; those with no static handler are written from what their properties do.
    public partial class FlexViewerPane
    {
        private void OnAllowThumbViewChanged(DependencyPropertyChangedEventArgs e)
        {
            OnAllowThumbViewChanged(this, e);
        }

        private void OnBusyChanged(DependencyPropertyChangedEventArgs e)
        {
            OnBusyChanged(this, e);
        }

        private void OnContinuousChanged(DependencyPropertyChangedEventArgs e)
        {
            OnContinuousChanged(this, e);
        }

        private void OnDocumentSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            OnDocumentSourceChanged(this, e);
        }

        private void OnFacingPagesChanged(DependencyPropertyChangedEventArgs e)
        {
            OnFacingPagesChanged(this, e);
        }

        private void OnHasPagesChanged(DependencyPropertyChangedEventArgs e)
        {
            OnHasPagesChanged(this, e);
        }

        private void OnHasWidePagesChanged(DependencyPropertyChangedEventArgs e)
        {
            OnHasWidePagesChanged(this, e);
        }

        private void OnLinkOverpanChanged(DependencyPropertyChangedEventArgs e)
        {
            OnLinkOverpanChanged(this, e);
        }

        private void OnLoadingPageSizeChanged(DependencyPropertyChangedEventArgs e)
        {
            OnLoadingPageSizeChanged(this, e);
        }

        private void OnMaxZoomFactorChanged(DependencyPropertyChangedEventArgs e)
        {
            OnMaxZoomFactorChanged(this, e);
        }

        private void OnMinZoomFactorChanged(DependencyPropertyChangedEventArgs e)
        {
            OnMinZoomFactorChanged(this, e);
        }

        private void OnNonPaginatedContentAlignmentChanged(DependencyPropertyChangedEventArgs e)
        {
            OnNonPaginatedContentAlignmentChanged(this, e);
        }

        private void OnPageAreaPaddingChanged(DependencyPropertyChangedEventArgs e)
        {
            OnPageAreaPaddingChanged(this, e);
        }

        private void OnPageColumnsChanged(DependencyPropertyChangedEventArgs e)
        {
            OnPageColumnsChanged(this, e);
        }

        private void OnPageHistoryTrackingChanged(DependencyPropertyChangedEventArgs e)
        {
            OnPageHistoryTrackingChanged(this, e);
        }

        private void OnPageNumberChanged(DependencyPropertyChangedEventArgs e)
        {
            OnPageNumberChanged(this, e);
        }

        private void OnPageOverpanChanged(DependencyPropertyChangedEventArgs e)
        {
            OnPageOverpanChanged(this, e);
        }

        private void OnPageRowsChanged(DependencyPropertyChangedEventArgs e)
        {
            OnPageRowsChanged(this, e);
        }

        private void OnPageSetNumberChanged(DependencyPropertyChangedEventArgs e)
        {
            OnPageSetNumberChanged(this, e);
        }

        private void OnPageSpacingChanged(DependencyPropertyChangedEventArgs e)
        {
            OnPageSpacingChanged(this, e);
        }

        private void OnPaginatedChanged(DependencyPropertyChangedEventArgs e)
        {
            OnPaginatedChanged(this, e);
        }

        private void OnRotateViewChanged(DependencyPropertyChangedEventArgs e)
        {
            OnRotateViewChanged(this, e);
        }

        private void OnScrollBarsChanged(DependencyPropertyChangedEventArgs e)
        {
            OnScrollBarsChanged(this, e);
        }

        private void OnSelectMouseModeChanged(DependencyPropertyChangedEventArgs e)
        {
            OnSelectMouseModeChanged(this, e);
        }

        private void OnSsrsModeChanged(DependencyPropertyChangedEventArgs e)
        {
            OnSsrsModeChanged(this, e);
        }

        private void OnStatusTextChanged(DependencyPropertyChangedEventArgs e)
        {
            OnStatusTextChanged(this, e);
        }

        private void OnThumbAreaPaddingChanged(DependencyPropertyChangedEventArgs e)
        {
            OnThumbAreaPaddingChanged(this, e);
        }

        private void OnThumbPaddingChanged(DependencyPropertyChangedEventArgs e)
        {
            OnThumbPaddingChanged(this, e);
        }

        private void OnThumbPageNumFontSizeChanged(DependencyPropertyChangedEventArgs e)
        {
            OnThumbPageNumFontSizeChanged(this, e);
        }

        private void OnThumbPageNumSizeChanged(DependencyPropertyChangedEventArgs e)
        {
            OnThumbPageNumSizeChanged(this, e);
        }

        private void OnThumbPageNumSpacingChanged(DependencyPropertyChangedEventArgs e)
        {
            OnThumbPageNumSpacingChanged(this, e);
        }

        private void OnThumbPagePreviewSizeChanged(DependencyPropertyChangedEventArgs e)
        {
            OnThumbPagePreviewSizeChanged(this, e);
        }

        private void OnThumbScrollDirectionChanged(DependencyPropertyChangedEventArgs e)
        {
            OnThumbScrollDirectionChanged(this, e);
        }

        private void OnThumbViewModeChanged(DependencyPropertyChangedEventArgs e)
        {
            OnThumbViewModeChanged(this, e);
        }

        private void OnWideLayoutChanged(DependencyPropertyChangedEventArgs e)
        {
            OnWideLayoutChanged(this, e);
        }

        private void OnZoomFactorChanged(DependencyPropertyChangedEventArgs e)
        {
            OnZoomFactorChanged(this, e);
        }

        private void OnZoomModeChanged(DependencyPropertyChangedEventArgs e)
        {
            OnZoomModeChanged(this, e);
        }

        /// <summary>Keeps the search limit of the pane in step with its property, as the static constructor's callback does.</summary>
        private void OnLimitSearchToCurrentPageChanged(DependencyPropertyChangedEventArgs e)
        {
            SetLimitSearchToCurrentPage((bool)e.NewValue);
        }

        /// <summary>
        /// Shows or hides the thumbnails when the property changes; when the pane itself sets the property (after
        /// showing or hiding them), the value is already the one shown and nothing more happens.
        /// </summary>
        private void OnThumbViewActiveChanged(DependencyPropertyChangedEventArgs e)
        {
            ThumbViewActiveInternal = (bool)e.NewValue;
        }

        /// <summary>A zoom mode is taken when it is one of the modes the pane knows.</summary>
        private bool ValidateZoomMode(FlexViewerZoomMode value)
        {
            return Enum.IsDefined(typeof(FlexViewerZoomMode), value);
        }
    }
}
