/*
 * Adds nothing to BaseContentStyle; TagEditorCommonStyle uses it for its Hot and Disabled states.
 */
using C1.Framework;
using C1.Win.Input.MultiSelect.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.Input.Theme.MultiSelect
{
    public class BaseTagEditorCommonStyle : BaseContentStyle
    {
    }
}
