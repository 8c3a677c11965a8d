// Stand-in for UIAutomationProvider (not on Mono): the provider interfaces UI Automation calls
// and its interop entry points. Mono has no UI Automation core, so no client ever listens: no
// provider is handed out and no event is raised.
using System;

namespace System.Windows.Automation.Provider
{
	[Flags]
	public enum ProviderOptions
	{
		ClientSideProvider = 1, ServerSideProvider = 2, NonClientAreaProvider = 4, OverrideProvider = 8,
		ProviderOwnsSetFocus = 16, UseComThreading = 32,
	}

	public enum NavigateDirection { Parent = 0, NextSibling = 1, PreviousSibling = 2, FirstChild = 3, LastChild = 4 }

	public interface IRawElementProviderSimple
	{
		ProviderOptions ProviderOptions { get; }
		object GetPatternProvider(int patternId);
		object GetPropertyValue(int propertyId);
		IRawElementProviderSimple HostRawElementProvider { get; }
	}

	public interface IRawElementProviderFragment : IRawElementProviderSimple
	{
		IRawElementProviderFragment Navigate(NavigateDirection direction);
		int[] GetRuntimeId();
		Rect BoundingRectangle { get; }
		IRawElementProviderSimple[] GetEmbeddedFragmentRoots();
		void SetFocus();
		IRawElementProviderFragmentRoot FragmentRoot { get; }
	}

	public interface IRawElementProviderFragmentRoot : IRawElementProviderFragment
	{
		IRawElementProviderFragment ElementProviderFromPoint(double x, double y);
		IRawElementProviderFragment GetFocus();
	}

	public interface IGridProvider
	{
		IRawElementProviderSimple GetItem(int row, int column);
		int RowCount { get; }
		int ColumnCount { get; }
	}

	public interface ITableProvider : IGridProvider
	{
		IRawElementProviderSimple[] GetRowHeaders();
		IRawElementProviderSimple[] GetColumnHeaders();
		RowOrColumnMajor RowOrColumnMajor { get; }
	}

	public interface IGridItemProvider
	{
		int Row { get; }
		int Column { get; }
		int RowSpan { get; }
		int ColumnSpan { get; }
		IRawElementProviderSimple ContainingGrid { get; }
	}

	public interface ITableItemProvider : IGridItemProvider
	{
		IRawElementProviderSimple[] GetRowHeaderItems();
		IRawElementProviderSimple[] GetColumnHeaderItems();
	}

	public interface IInvokeProvider { void Invoke(); }

	public interface IValueProvider
	{
		void SetValue(string value);
		string Value { get; }
		bool IsReadOnly { get; }
	}

	public interface IToggleProvider
	{
		void Toggle();
		ToggleState ToggleState { get; }
	}

	public interface IScrollProvider
	{
		void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount);
		void SetScrollPercent(double horizontalPercent, double verticalPercent);
		double HorizontalScrollPercent { get; }
		double VerticalScrollPercent { get; }
		double HorizontalViewSize { get; }
		double VerticalViewSize { get; }
		bool HorizontallyScrollable { get; }
		bool VerticallyScrollable { get; }
	}

	public interface IScrollItemProvider { void ScrollIntoView(); }

	public static class AutomationInteropProvider
	{
		public const int AppendRuntimeId = 3;

		public static bool ClientsAreListening => false;

		public static IntPtr ReturnRawElementProvider(IntPtr hwnd, IntPtr wParam, IntPtr lParam, IRawElementProviderSimple el) => IntPtr.Zero;

		public static IRawElementProviderSimple HostProviderFromHandle(IntPtr hwnd) => null;

		public static void RaiseAutomationEvent(AutomationEvent eventId, IRawElementProviderSimple provider, AutomationEventArgs e) { }

		public static void RaiseAutomationPropertyChangedEvent(IRawElementProviderSimple element, AutomationPropertyChangedEventArgs e) { }

		public static void RaiseStructureChangedEvent(IRawElementProviderSimple provider, StructureChangedEventArgs e) { }
	}
}
