/*
 * Connects the auto-complete text box to its text events and template parts. InitializeModel,
 * called from the constructor, hooks the text handlers. InitializeUI, called after each template
 * application, finds the placeholder grid and the suggestion scroller, puts a new TextBlock in
 * that scroller and mirrors the content scroller's movement into it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using C1.WinUI.Core;
using Microsoft.UI.Xaml.Automation.Peers;
using Windows.System;
using Windows.Foundation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;

namespace C1.WinUI.Input
{
    public partial class C1AutoCompleteTextBox
    {
        #region InitializeUI

        private bool IsUIInitialized { get; set; }

        /// <summary>
        /// Subscribes to the text changes of the text box.
        /// </summary>
        private void InitializeModel()
        {
            // Hooked before the change so OnBeforeTextChanging can still compare the old Text with
            // e.NewText.
            BeforeTextChanging += OnBeforeTextChanging;
            TextChanged += OnTextChanged;
        }

        /// <summary>
        /// Initializes the UI.
        /// </summary>
        private void InitializeUI()
        {
            _placeholderContainer = GetTemplateChild("PlaceholderContainer") as Grid;
            _autoCompleteScrollViewer = GetTemplateChild("AutoComplete") as ScrollViewer;
            _autoCompleteScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            _autoCompleteScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            _autoCompleteScrollViewer.BorderThickness = ThicknessEx.Create(0);
            _autoCompleteTextBlock = new TextBlock();
            _autoCompleteScrollViewer.Content = _autoCompleteTextBlock;
            var contentScrollViewer = GetTemplateChild(ContentScrollViewerPartName) as ScrollViewer;
            // Copies each scroll of the editing area onto the suggestion scroller, so the overlay
            // stays lined up with the typed text.
            contentScrollViewer.ViewChanging += OnContentScrollChanged;
        }
        #endregion

        internal ThemeEx Theme { get; set; }
    }
}
