/*
 * A border moved by render translation to its stored Offset, along X when IsVertical is set and
 * along Y otherwise.
 */
using C1.WinUI.Core;
using Microsoft.UI.Xaml;

namespace C1.WinUI.Grid
{
    internal class GridFreezingSeparator : C1Border
    {
        private double? _offset;
        public double? Offset
        {
            get => _offset;
            // Callers must assign a non-null value, because the translation reads it
            // unconditionally.
            internal set
            {
                _offset = value;

                if (IsVertical)
                {
                    this.SetRenderTranslateX(_offset!.Value);
                }
                else
                {
                    this.SetRenderTranslateY(_offset!.Value);
                }
            }
        }

        public bool IsVertical { get; set; }
    }
}
