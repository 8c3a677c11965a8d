// Stand-in for UIAutomationTypes (not on Mono): the identifiers, enums and event arguments that
// UI Automation providers name, with the identifier numbers of UI Automation.
using System;

namespace System.Windows.Automation
{
	public class AutomationIdentifier
	{
		internal AutomationIdentifier(int id, string programmaticName)
		{
			Id = id;
			ProgrammaticName = programmaticName;
		}

		public int Id { get; }
		public string ProgrammaticName { get; }
	}

	public class AutomationProperty : AutomationIdentifier
	{
		internal AutomationProperty(int id, string name) : base(id, name) { }
	}

	public class AutomationEvent : AutomationIdentifier
	{
		internal AutomationEvent(int id, string name) : base(id, name) { }
	}

	public class AutomationPattern : AutomationIdentifier
	{
		internal AutomationPattern(int id, string name) : base(id, name) { }
	}

	public class ControlType : AutomationIdentifier
	{
		internal ControlType(int id, string name) : base(id, name) { }

		public static readonly ControlType CheckBox = new ControlType(50002, "ControlType.CheckBox");
		public static readonly ControlType Edit = new ControlType(50004, "ControlType.Edit");
		public static readonly ControlType ListItem = new ControlType(50007, "ControlType.ListItem");
		public static readonly ControlType Custom = new ControlType(50025, "ControlType.Custom");
		public static readonly ControlType Group = new ControlType(50026, "ControlType.Group");
		public static readonly ControlType DataItem = new ControlType(50029, "ControlType.DataItem");
		public static readonly ControlType Table = new ControlType(50036, "ControlType.Table");
	}

	public static class AutomationElementIdentifiers
	{
		private static AutomationProperty P(int id, string name) => new AutomationProperty(id, "AutomationElementIdentifiers." + name + "Property");

		public static readonly AutomationProperty BoundingRectangleProperty = P(30001, "BoundingRectangle");
		public static readonly AutomationProperty ControlTypeProperty = P(30003, "ControlType");
		public static readonly AutomationProperty NameProperty = P(30005, "Name");
		public static readonly AutomationProperty HasKeyboardFocusProperty = P(30008, "HasKeyboardFocus");
		public static readonly AutomationProperty IsKeyboardFocusableProperty = P(30009, "IsKeyboardFocusable");
		public static readonly AutomationProperty IsEnabledProperty = P(30010, "IsEnabled");
		public static readonly AutomationProperty ClassNameProperty = P(30012, "ClassName");
		public static readonly AutomationProperty ClickablePointProperty = P(30014, "ClickablePoint");
		public static readonly AutomationProperty IsControlElementProperty = P(30016, "IsControlElement");
		public static readonly AutomationProperty IsContentElementProperty = P(30017, "IsContentElement");
		public static readonly AutomationProperty IsPasswordProperty = P(30019, "IsPassword");
		public static readonly AutomationProperty ItemTypeProperty = P(30021, "ItemType");
		public static readonly AutomationProperty IsOffscreenProperty = P(30022, "IsOffscreen");
		public static readonly AutomationProperty IsGridItemPatternAvailableProperty = P(30029, "IsGridItemPatternAvailable");
		public static readonly AutomationProperty IsGridPatternAvailableProperty = P(30030, "IsGridPatternAvailable");
		public static readonly AutomationProperty IsInvokePatternAvailableProperty = P(30031, "IsInvokePatternAvailable");
		public static readonly AutomationProperty IsTablePatternAvailableProperty = P(30038, "IsTablePatternAvailable");
		public static readonly AutomationProperty IsTableItemPatternAvailableProperty = P(30039, "IsTableItemPatternAvailable");
		public static readonly AutomationProperty IsTogglePatternAvailableProperty = P(30041, "IsTogglePatternAvailable");
		public static readonly AutomationProperty IsValuePatternAvailableProperty = P(30043, "IsValuePatternAvailable");
		public static readonly AutomationEvent AutomationFocusChangedEvent = new AutomationEvent(20005, "AutomationElementIdentifiers.AutomationFocusChangedEvent");
	}

	public static class InvokePatternIdentifiers { public static readonly AutomationPattern Pattern = new AutomationPattern(10000, "InvokePatternIdentifiers.Pattern"); }
	public static class ScrollPatternIdentifiers { public static readonly AutomationPattern Pattern = new AutomationPattern(10004, "ScrollPatternIdentifiers.Pattern"); }
	public static class GridPatternIdentifiers { public static readonly AutomationPattern Pattern = new AutomationPattern(10006, "GridPatternIdentifiers.Pattern"); }
	public static class GridItemPatternIdentifiers { public static readonly AutomationPattern Pattern = new AutomationPattern(10007, "GridItemPatternIdentifiers.Pattern"); }
	public static class TablePatternIdentifiers { public static readonly AutomationPattern Pattern = new AutomationPattern(10012, "TablePatternIdentifiers.Pattern"); }
	public static class TableItemPatternIdentifiers { public static readonly AutomationPattern Pattern = new AutomationPattern(10013, "TableItemPatternIdentifiers.Pattern"); }
	public static class TogglePatternIdentifiers { public static readonly AutomationPattern Pattern = new AutomationPattern(10015, "TogglePatternIdentifiers.Pattern"); }
	public static class ScrollItemPatternIdentifiers { public static readonly AutomationPattern Pattern = new AutomationPattern(10017, "ScrollItemPatternIdentifiers.Pattern"); }

	public static class ValuePatternIdentifiers
	{
		public static readonly AutomationPattern Pattern = new AutomationPattern(10002, "ValuePatternIdentifiers.Pattern");
		public static readonly AutomationProperty ValueProperty = new AutomationProperty(30045, "ValuePatternIdentifiers.ValueProperty");
	}

	public static class TextPatternIdentifiers
	{
		public static readonly AutomationEvent TextSelectionChangedEvent = new AutomationEvent(20014, "TextPatternIdentifiers.TextSelectionChangedEvent");
		public static readonly AutomationEvent TextChangedEvent = new AutomationEvent(20015, "TextPatternIdentifiers.TextChangedEvent");
	}

	public enum ToggleState { Off = 0, On = 1, Indeterminate = 2 }
	public enum RowOrColumnMajor { RowMajor = 0, ColumnMajor = 1, Indeterminate = 2 }
	public enum ScrollAmount { LargeDecrement = 0, SmallDecrement = 1, NoAmount = 2, LargeIncrement = 3, SmallIncrement = 4 }
	public enum StructureChangeType { ChildAdded, ChildRemoved, ChildrenInvalidated, ChildrenBulkAdded, ChildrenBulkRemoved, ChildrenReordered }

	public class AutomationEventArgs : EventArgs
	{
		public AutomationEventArgs(AutomationEvent eventId) { EventId = eventId; }
		public AutomationEvent EventId { get; }
	}

	public sealed class AutomationPropertyChangedEventArgs : AutomationEventArgs
	{
		public AutomationPropertyChangedEventArgs(AutomationProperty property, object oldValue, object newValue) : base(null)
		{
			Property = property;
			OldValue = oldValue;
			NewValue = newValue;
		}

		public AutomationProperty Property { get; }
		public object OldValue { get; }
		public object NewValue { get; }
	}

	public sealed class StructureChangedEventArgs : AutomationEventArgs
	{
		private readonly int[] _runtimeId;

		public StructureChangedEventArgs(StructureChangeType structureChangeType, int[] runtimeId) : base(null)
		{
			StructureChangeType = structureChangeType;
			_runtimeId = runtimeId;
		}

		public StructureChangeType StructureChangeType { get; }
		public int[] GetRuntimeId() => (int[])_runtimeId.Clone();
	}
}
