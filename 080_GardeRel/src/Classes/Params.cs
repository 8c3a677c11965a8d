/*
 * Plain data holders that carry the arguments of theme-editing actions, plus two event-argument
 * classes that report a performed theme action and a newly added undo action. The parameter
 * classes expose public fields only, with no checks, so callers fill in whichever fields an action
 * reads. ThemeActionEventArgs and UndoActionAddEventArgs take their values in the constructor and
 * expose them through read-only properties.
 */
using System;

using C1.Win.C1Themes;
using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;
using GardeRel.Classes;
using System.Drawing;

namespace GardeRel.Classes
{
	#region Parameters classes

	/// <summary>
	/// Parameters for ChangeThemeProperties action
	/// </summary>
	public class ChangeThemePropertiesParams
	{
		public string Name;
		public Icon Icon;
		public bool IconChanged;
	}

	/// <summary>
	/// Parameters for CreateTheme action
	/// </summary>
	public class CreateThemeParams
	{
		public string Name;
		public Icon Icon;
		public C1Theme BaseTheme;
	}
	/// <summary>
	/// Parameters for CreateThemeItem action
	/// </summary>
	public class CreateThemeItemParams
	{
		public ThemeItem Parent;
		public int Index;
		public ThemeItemTypeInfo Type;
        public string Name;
		public string DisplayName;
		public string Description;
	}
	/// <summary>
	/// Parameters for ChangeThemeItem action.
	/// </summary>
	public class ChangeThemeItemParams
	{
		public ChangeThemeItemAttrs Attrs;
        public string Name;
        public string DisplayName;
        public string Description;
	}
	/// <summary>
	/// Parameters for ChangeThemePropValue action.
	/// </summary>
	public class ChangeThemePropValueParams
	{
		public ThemePropBase Prop;
		public object Value;
		public ThemePropBase Ref;
		public ChangeThemePropValueType Type;
	}
	public class ThemeActionEventArgs : EventArgs
	{
		private ThemeActionType _actionType;
		private List<ThemeItem> _items;
		private List<ThemeItem> _items2;
		private UndoStack.Action _undoAction;

		/// <summary>
		/// Chains to the three-argument overload, so Items, Items2 and UndoAction are all null;
		/// handlers reading them after this overload must allow for null.
		/// </summary>
		public ThemeActionEventArgs(ThemeActionType actionType)
			: this(actionType, null, null)
		{
		}
		/// <summary>
		/// Items2 is not set here and stays null; only the four-argument overload fills it.
		/// </summary>
		public ThemeActionEventArgs(ThemeActionType actionType, List<ThemeItem> items, UndoStack.Action undoAction)
		{
			_actionType = actionType;
			_items = items;
			_undoAction = undoAction;
		}
		/// <summary>
		/// Carries a second item list alongside the first, for actions that report two groups of
		/// items.
		/// </summary>
		public ThemeActionEventArgs(ThemeActionType actionType, List<ThemeItem> items, List<ThemeItem> items2, UndoStack.Action undoAction)
		{
			_actionType = actionType;
			_items = items;
			_items2 = items2;
			_undoAction = undoAction;
		}
		public ThemeActionType ActionType
		{
			get
			{
				return _actionType;
			}
		}
		public List<ThemeItem> Items
		{
			get
			{
				return _items;
			}
		}
		public List<ThemeItem> Items2
		{
			get
			{
				return _items2;
			}
		}
		public UndoStack.Action UndoAction
		{
			get
			{
				return _undoAction;
			}
		}
	}
	public class UndoActionAddEventArgs : EventArgs
	{
		private UndoStack.Action _action;

		/// <summary>
		/// The action is stored as given; a null action is kept as null.
		/// </summary>
		public UndoActionAddEventArgs(UndoStack.Action action)
		{
			_action = action;
		}
		public UndoStack.Action Action
		{
			get
			{
				return _action;
			}
		}
	}


	#endregion
}
