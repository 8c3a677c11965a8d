// Helpers of the WPF core that no part of this assembly holds (the tree has no BELVIVAN core assembly);
// only the members the BELVIVAN.ExpressionEditor parts call.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace BELVIVAN.ExpressionEditor
{
    internal static class PlatformIndependent
    {
        internal static bool IsInDesignMode(DependencyObject obj)
        {
            return System.ComponentModel.DesignerProperties.GetIsInDesignMode(obj);
        }
    }

    internal static class ApplyTemplateHelper
    {
        // Appends an error line when a required template child is missing or has the wrong type.
        internal static void VerifyTemplateChild(Type type, string childType, string childName, object child, bool required, ref string errors)
        {
            if (child == null)
            {
                if (required)
                {
                    errors += string.Format(CultureInfo.InvariantCulture, "\nThe {0} {1} is null!", childType, childName);
                }
            }
            else if (!type.IsInstanceOfType(child))
            {
                errors += string.Format(CultureInfo.InvariantCulture, "The {0} {1} isn't an instance of {2}!", childType, childName, type.Name);
            }
        }
    }

    // Same as BELVIVAN.Input's VisualStateHelper (195_BELVIVANInput/added/CoreHelpers.cs, internal there).
    internal static class VisualStateHelper
    {
        internal static bool GoToState(FrameworkElement element, string stateName, bool useTransitions)
        {
            var control = element as System.Windows.Controls.Control;
            return control != null
                ? VisualStateManager.GoToState(control, stateName, useTransitions)
                : VisualStateManager.GoToElementState(element, stateName, useTransitions);
        }
    }

    internal static class KeyboardUtil
    {
        internal static bool Ctrl { get { return (Keyboard.Modifiers & ModifierKeys.Control) != 0; } }
        internal static bool Shift { get { return (Keyboard.Modifiers & ModifierKeys.Shift) != 0; } }
    }

    internal static class VisualTreeExtensions
    {
        // Makes the element and everything below it measure and draw again.
        internal static void InvalidateVisualTree(this UIElement element)
        {
            element.InvalidateMeasure();
            element.InvalidateVisual();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i) as UIElement;
                if (child != null)
                {
                    child.InvalidateVisualTree();
                }
            }
        }
    }
}
