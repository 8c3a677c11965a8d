/*
 * Extension methods on the WinUI CheckBox that read and write its checked and three-state
 * properties, and that attach or detach one handler on all of its state-change events.
 */
namespace C1.WinUI.Core
{
    using System.Collections.Generic;
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Controls;
    using Microsoft.UI.Xaml.Input;
    using Microsoft.UI.Xaml.Media;
    using Windows.System;

    internal static class CheckBoxEx
    {
        static Dictionary<CheckBox, RoutedEventHandler> _handlers = new Dictionary<CheckBox, RoutedEventHandler>();

        public static bool? GetIsChecked(this CheckBox checkBox)
        {
            return checkBox.IsChecked;
        }

        public static void SetIsChecked(this CheckBox checkBox, bool? isChecked)
        {
            checkBox.IsChecked = isChecked;
        }

        public static void SetIsThreeState(this CheckBox checkBox, bool isThreeState)
        {
            checkBox.IsThreeState = isThreeState;
        }

        /// <summary>
        /// Subscribes the same handler to Checked, Unchecked and Indeterminate, so it runs on every
        /// transition, including a move into the null state of a three-state box.
        /// </summary>
        public static void AddCheckedListener(this CheckBox checkBox, RoutedEventHandler handler)
        {
            checkBox.Checked += handler;
            checkBox.Unchecked += handler;
            checkBox.Indeterminate += handler;
        }

        /// <summary>
        /// Pass the same delegate instance that was added, because event removal matches by
        /// delegate; any other instance leaves the handler attached.
        /// </summary>
        public static void RemoveCheckedListener(this CheckBox checkBox, RoutedEventHandler handler)
        {
            checkBox.Checked -= handler;
            checkBox.Unchecked -= handler;
            checkBox.Indeterminate -= handler;
        }

        public static void SetForeground(this CheckBox checkBox, Brush brush)
        {
        }


    }
}
