/*
 * Plain data holders for theme and theme-item operations, plus event arguments that report a theme
 * action or a newly added undo action. Their fields are set by the code that requests an operation
 * and read by the code that performs it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.Themes;
using System.Windows.Forms;

namespace GardeRel.Classes
{
    /// <summary>
    /// IconChanged tells whether Icon holds a new value to apply.
    /// </summary>
    public class ChangeThemePropertiesParams
    {
        public string Name;
        public Icon Icon;
        public bool IconChanged;
    }

    public class CreateThemeParams
    {
        public string Name;
        public Icon Icon;
        public C1Theme BaseTheme;
    }

    /// <summary>
    /// Params to create theme item
    /// </summary>
    public class CreateThemeItemParams
    {
        /// <summary>
        /// Parent and Index tell where the new item is inserted among the parent's children.
        /// </summary>
        public ThemeItem Parent;
        public int Index;
        public ThemeItemTypeInfo Type;
        public string Name;
        public string DisplayName;
        public string Description;
    }

    /// <summary>
    /// Params to change existing theme item
    /// </summary>
    public class ChangeThemeItemParams
    {
        /// <summary>
        /// Attrs presumably tells which of the following fields hold new values.
        /// </summary>
        public ChangeThemeItemAttrs Attrs;
        public string Name;
        public string DisplayName;
        public string Description;
    }

    public class ChangeThemePropValueParams
    {
        public ThemePropBase Prop;          // theme prop instance
        public object Value;                // new value
        public ThemePropBase Ref;           // reference prop to apply to
        public ChangeThemePropValueType Type;
    }

    /// <summary>
    /// Carries the action type, one or two lists of affected items and the undo action recorded for
    /// it. Any of the lists or the undo action may be null depending on the constructor used.
    /// </summary>
    public class ThemeActionEventArgs : EventArgs
    {
        private ThemeActionType _actionType;
        private List<ThemeItem> _items;
        private List<ThemeItem> _items2;
        private UndoStack.Action _undoAction;

        /// <summary>
        /// Only the action type is set; Items, Items2 and UndoAction are null.
        /// </summary>
        public ThemeActionEventArgs(ThemeActionType actionType)
            : this(actionType, null, null)
        { 
        }

        /// <summary>
        /// Items2 stays null with this constructor.
        /// </summary>
        public ThemeActionEventArgs(ThemeActionType actionType, List<ThemeItem> items, UndoStack.Action undoAction)
        {
            _actionType = actionType;
            _items = items;
            _undoAction = undoAction;
        }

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

    /// <summary>
    /// Carries the undo action that was just added to the undo stack.
    /// </summary>
    public class UndoActionAddEventArgs : EventArgs
    {
        UndoStack.Action _action;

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

}
