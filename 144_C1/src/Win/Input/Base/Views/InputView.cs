/*
 * Declares two view contracts. IInputEditorViewBase describes the visible parts of an input
 * editor: its editor element, main and extra icons, image alignment, button settings and button
 * click events. It also has ApplyStyle taking a theme style, GetElement for the root Element, and
 * ChangeEnabledButtonState, which takes a single enabled flag. IInputView is a disposable contract
 * that only applies a style.
 */
namespace C1.Win.Input.Base.Views
{
    using System;
    using C1.Framework;
    using C1.Framework.Accessibility;
    using C1.Win.Input.Properties;
    using C1.Win.Themes;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Windows.Forms;

    public interface IInputEditorViewBase : IAccessibleElementsHolder
    {
        IInputEditorElement EditorElement { get; }

        C1Icon Icon { get; set; }
        /// <summary>
        /// Because this is an ObservableCollection, adding or removing icons raises
        /// CollectionChanged, which observers can react to.
        /// </summary>
        ObservableCollection<C1Icon> ExtraIcons { get; }
        ContentAlignment ImageAlign { get; set; }
        ButtonsSettings ButtonsSettings { get; }

        event EventHandler<UpDownButtonClickEventArgs> UpDownButtonClick;
        event EventHandler ModalButtonClick;
        event EventHandler CustomButtonClick;
        event EventHandler DropDownButtonClick;

        void ApplyStyle(BaseStyle currentTheme);

        Element GetElement();
        void ChangeEnabledButtonState(bool isEnabled);
    }

    /// <summary>
    /// Defines an UI representation of the GaldaZo controls.
    /// </summary>
    internal interface IInputView : IDisposable
    {
        void ApplyStyle(BaseStyle style);
    }
}
