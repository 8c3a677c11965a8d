/*
 * Implements the standard dispose pattern for the format toolbar. The public Dispose runs the
 * cleanup with disposing set and suppresses finalization. The protected overload detaches
 * OnPropertyChanged from the child elements the constructor subscribed it to, disposing the picker
 * elements as it goes.
 */
using System;

namespace C1.Win.RulesManager.View
{
    internal partial class FormatToolbarElement : IDisposable
    {
        #region ** dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Virtual so a subclass can add its own cleanup; when disposing is false nothing is
        /// touched, following the usual pattern for finalizer calls.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Each field is null-checked before unsubscribing, so the method does not throw on
                // a field that was never assigned.
                if (_boldBtn != null)
                {
                    _boldBtn.Click -= this.OnPropertyChanged;
                }
                if (_italicBtn != null)
                {
                    _italicBtn.Click -= this.OnPropertyChanged;
                }
                if (_underlineBtn != null)
                {
                    _underlineBtn.Click -= this.OnPropertyChanged;
                }
                if (_strikeoutBtn != null)
                {
                    _strikeoutBtn.Click -= this.OnPropertyChanged;
                }
                // Picker elements are unhooked from ValueChanged and then disposed, while the
                // toggle glyphs above raise Click and are unhooked without being disposed here.
                if (_textAlignBtn != null)
                {
                    _textAlignBtn.ValueChanged -= this.OnPropertyChanged;
                    _textAlignBtn.Dispose();
                }
                if (_foreColorBtn != null)
                {
                    _foreColorBtn.ValueChanged -= this.OnPropertyChanged;
                    _foreColorBtn.Dispose();
                }
                if (_backColorBtn != null)
                {
                    _backColorBtn.ValueChanged -= this.OnPropertyChanged;
                    _backColorBtn.Dispose();
                }
                if (_borderColorBtn != null)
                {
                    _borderColorBtn.ValueChanged -= this.OnPropertyChanged;
                    _borderColorBtn.Dispose();
                }
                if (_histogramBtn != null)
                {
                    _histogramBtn.ValueChanged -= this.OnPropertyChanged;
                    _histogramBtn.Dispose();
                }
                if (_gradientBtn != null)
                {
                    _gradientBtn.Click -= this.OnPropertyChanged;

                }
            }
        }
        #endregion
    }
}
