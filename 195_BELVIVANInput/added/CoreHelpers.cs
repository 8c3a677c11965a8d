// Helpers of the WPF core that no part of this assembly holds; only the members the BELVIVAN.Input parts call.
// (The licence call, LicenseHelper, is the core's: BELVIVAN.Core.)
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

namespace BELVIVAN.Input
{
    internal static class PlatformIndependent
    {
        // Same as 015_BELVIVAN's PlatformIndependent.IsInDesignMode (internal to BELVIVAN.Themes).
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

    internal enum C1PointerDeviceType
    {
        Mouse,
        Touch,
        Stylus
    }

    internal static class GaldaZoEventArgs
    {
        internal static C1PointerDeviceType GetPointerType(MouseEventArgs e)
        {
            if (e.StylusDevice == null)
            {
                return C1PointerDeviceType.Mouse;
            }
            return e.StylusDevice.TabletDevice != null && e.StylusDevice.TabletDevice.Type == TabletDeviceType.Touch
                ? C1PointerDeviceType.Touch
                : C1PointerDeviceType.Stylus;
        }
    }
}
