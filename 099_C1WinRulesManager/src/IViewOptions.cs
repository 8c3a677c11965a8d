/*
 * Declares the settings that decide what the rules editor shows and permits: which rule types are
 * allowed, whether names and priorities can be edited, which buttons, pickers and selectors are
 * visible, and how popup lists appear. Because it raises property-change notifications, a view can
 * refresh itself whenever an option is set.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace C1.Win.RulesManager
{
    public interface IViewOptions : INotifyPropertyChanged
    {
        RuleTypes AllowedRules { get; set; }
        bool CanEditName { get; set; }
        bool CanChangePriority { get; set; }
        bool IsExpressionButtonVisible { get; set; }
        bool IsRuleNameVisible { get; set; }
        bool IsRuleCheckBoxVisible { get; set; } 
        bool IsStopIfTrueVisible { get; set; }
        bool IsHeaderVisible { get; set; } 
        bool IsRangeSelectorVisible { get; set; }
        bool IsConditionVisible { get; set; }
        bool IsAddButtonVisible { get; set; }
        bool IsRemoveButtonVisible { get; set; }
        bool IsFontStyleVisible { get; set; }
        bool IsTextAlignVisible { get; set; } 
        bool IsTextColorVisible { get; set; }
        bool IsBackColorVisible { get; set; }
        bool IsBorderColorVisible { get; set; }
        bool IsHistogramVisible { get; set; }
        bool IsIconsButtonVisible { get; set; }
        PopupPlacement PopupPlacement { get; set; }
    }
}
