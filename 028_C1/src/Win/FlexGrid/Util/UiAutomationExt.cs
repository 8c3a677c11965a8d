/*
 * Extension methods that raise UI Automation events for a provider, doing nothing when no
 * automation client is listening, and convert a drawing Rectangle into the double array and Rect
 * forms used with UI Automation.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace C1.Win.FlexGrid.Util
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class UiAutomationExt
	{
		public static void RaiseUiaEvent(this IRawElementProviderSimple provider, AutomationEvent uiaEvent, AutomationEventArgs uiaArgs = null)
		{
			if (!AutomationInteropProvider.ClientsAreListening)
				return;

			// Without explicit arguments, a plain AutomationEventArgs for the same event is built.
			AutomationInteropProvider.RaiseAutomationEvent(uiaEvent, provider, uiaArgs ?? new AutomationEventArgs(uiaEvent));
		}

		public static void RaiseUiaEvent(this IRawElementProviderSimple provider, AutomationPropertyChangedEventArgs uiaArgs)
		{
			if (!AutomationInteropProvider.ClientsAreListening)
				return;

			AutomationInteropProvider.RaiseAutomationPropertyChangedEvent(provider, uiaArgs);
		}

		public static void RaiseUiaEvent(this IRawElementProviderSimple provider, StructureChangedEventArgs uiaArgs)
		{
			if (!AutomationInteropProvider.ClientsAreListening)
				return;

			AutomationInteropProvider.RaiseStructureChangedEvent(provider, uiaArgs);
		}

		public static double[] ToDouble(this System.Drawing.Rectangle value)
		{
			// Order is X, Y, Width, Height.
			return new[] { (double)value.X, value.Y, value.Width, value.Height };
		}

		public static Rect ToRect(this System.Drawing.Rectangle value)
		{
			return new Rect(value.X, value.Y, value.Width, value.Height);
		}
	}
}
