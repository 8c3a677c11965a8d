/*
 * Text setting, focus movement, refresh and validation for a masked editor. InternalSetText,
 * SetText and TabToNextControl also appear on IMaskInfoHolder.
 */
namespace C1.Win.Input.Editors
{
    internal interface IInputMaskedEditor
    {
        void InternalSetText(string text);

        void SetText(string text);

        void TabToNextControl(bool forward, bool postpone);

        void UpdateText();

        void ValidateText();
    }
}
