using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    /// <summary>
    /// Informations of zoom font.
    /// </summary>
    public class ZoomFontInfo
    {
        private readonly Single _deltaFactor;
        private readonly Single _currentFactor;
        private readonly Single _targetFactor;
        private ZoomSizeHelper _helper;

        internal ZoomFontInfo(ZoomSizeHelper helper, Single deltaFactor, Single currentFactor, Single targetFactor)
        {
            this._helper = helper;
            this._deltaFactor = deltaFactor;
            this._currentFactor = currentFactor;
            this._targetFactor = targetFactor;
        }
        /// <summary>
        /// The current size of font.
        /// </summary>
        public Single CurrentFontSize { get; internal set; }
        /// <summary>
        /// DeltaFactor is passed in by the creator and is not used by Zoom.
        /// </summary>
        public Single DeltaFactor
        {
            get { return this._deltaFactor; }
        }

        /// <summary>
        /// Method to zoom the size of Font mode.
        /// </summary>
        /// <param name="currentFont">Current font.</param>
        /// <returns>Target font of zoom.</returns>
        public Font Zoom(Font currentFont)
        {
            // A null font gives null, so callers can pass unset item fonts.
            if (currentFont == null)
            {
                return null;
            }
            return this._helper.GetZoomFont(currentFont, this._currentFactor, this._targetFactor);
        }
    }
}
