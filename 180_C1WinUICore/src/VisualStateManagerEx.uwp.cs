/*
 * Wraps VisualStateManager.GoToState so that a failure while switching visual states surfaces as
 * an InvalidOperationException that names the state and the control type.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace C1.WinUI.Core
{
    internal static class VisualStateManagerEx
    {
        public static void GoToState(Control control, string stateName, bool useTransitions)
        {
            try
            {
                VisualStateManager.GoToState(control, stateName, useTransitions);  // sometimes VisualStateManager.GoToState throws exception
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException, so its details stay available.
                throw new InvalidOperationException($"Cannot go to state {stateName} in {control.GetType().Name}.\nPlease verify you have this state in the Style and all the storyboards reference existing elements in the template.", ex);
            }
        }
    }
}
