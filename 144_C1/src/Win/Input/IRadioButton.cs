/*
 * Declares the radio button surface: checked state, check alignment, appearance, automatic
 * checking and PerformClick. Its events cover checked and appearance changes, plus two
 * double-click events, one with mouse details.
 */
namespace C1.Win.Input
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    internal interface IRadioButton
    {
        event EventHandler CheckedChanged;
        event MouseEventHandler MouseDoubleClick;
        event EventHandler AppearanceChanged;
        event EventHandler DoubleClick;

        bool Checked { get; set; }
        ContentAlignment CheckAlign { get; set; }
        Appearance Appearance { get; set; }
        bool AutoCheck { get; set; }

        void PerformClick();
    }
}
