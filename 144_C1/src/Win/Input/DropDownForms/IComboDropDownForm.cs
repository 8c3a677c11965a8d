/*
 * Declares the drop-down list form of a combo box: filling items, keeping the selected and
 * highlighted item, scrolling, and filtering by an auto-suggest mode and text. Items can also be
 * read by visible position or by a prefix character.
 */
namespace C1.Win.Input.DropDownForms
{
    using System;
    using System.Drawing;
    using C1.Framework;
    using C1.Win.Input.Views;
    using C1.Win.Themes;

    internal interface IComboDropDownForm : IDropDownForm, IDisposable
    {
        ComboBoxItem SelectedItem { get; set; }

        void Populate();
        /// <summary>
        /// The DPI is passed in alongside the style, so the form can size itself for the current
        /// display.
        /// </summary>
        void ReapplyStyle(BaseStyle style, int dpi);
        int GetHighlightItemIndex();
        void ScrollItemToTop(ComboBoxItem item);
        Image GetSelectedHtmlItemImage(ComboBoxItem item);
        void SetFilter(AutoSuggestMode autoSuggestMode, string autoSuggestText);
        int GetVisibleItemsCount();
        ComboBoxItem GetVisibleItem(int index);
        ComboBoxItem GetVisibleItem(Char prefix);
        (IComboBoxItemView item, int index) GetHighlightItem();
        void ClearCache();

        event EventHandler<ItemTooltipShowingEventArgs> TooltipShowing;
    }
}
