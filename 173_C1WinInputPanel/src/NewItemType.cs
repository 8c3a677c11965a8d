/*
 * Kinds of element an editor can create, returned as an array by
 * IInputComponent.GetEditorNewItemTypes. The values are implicit and run in order from zero, so
 * inserting or reordering members changes every later value.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.InputPanel
{
    [DoNotObfuscateType]
    [Obfuscation(ApplyToMembers = true, Exclude = true)]
    enum NewItemType
    { 
        InputButton,
        InputCheckBox,
        InputComboBox,
        InputControlHost,
        InputDataNavigator,
        InputDatePicker,
        InputGroupHeader,
        InputHtmlLabel,
        InputImage,
        InputLabel,
        InputMaskedTextBox,
        InputMenu,
        InputNumericBox,
        InputOption,
        InputProgressBar,
        InputRadioButton,
        InputSeparator,
        InputSplitButton,
        InputTextBox,
        InputTimePicker,
        InputTrackBar,
        InputFlowPanel,
        InputGridPanel,
    }
}
