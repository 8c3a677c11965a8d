/*
 * Row that edits a range as two expression editors around a "&" label, both bound to the same
 * model. The row unifies child heights and stretches the editors but not the label. It exposes
 * both editors for focus order, data refresh and accessibility, where it acts as a pane whose
 * children are the two editors, and it disposes them with itself.
 */
using System;
using C1.Framework;
using System.Collections.Generic;
using C1.Win.RulesManager.Model;
using C1.Win.RulesManager.Accessibility;
using System.Collections;
using System.Windows.Forms;

namespace C1.Win.RulesManager.View
{
	internal class RangeElement : BaseRowPanel, IAccessibleElement, IDisposable
	{
		private AccessibleObject _accObject;
		private IExpressionsModel _model;
		private ExpressionEditorElement _start;
		private LabelElement _lbl;
		private ExpressionEditorElement _end;

		public bool IsExpressionButtonVisible
		{
			get
			{
				// Reads only the start editor's button and returns false when there is none.
				// Writes set both buttons.
				return _start.Button?.Visible ?? false;
			}
			set
			{
				if (_start.Button != null)
				{
					_start.Button.Visible = value;
				}

				if (_end.Button != null)
				{
					_end.Button.Visible = value;
				}
			}
		}

		public List<Element> GetFocusableElements()
		{
			// Lists start, then end, each only when visible and enabled. The list may be empty.
			List<Element> list = new List<Element>();

			if (_start.IsVisible && _start.IsEnabled)
			{
				list.Add(_start);
			}

			if (_end.IsVisible && _end.IsEnabled)
			{
				list.Add(_end);
			}

			return list;
		}

		public void UpdateData()
		{
			_start.UpdateData();
			_end.UpdateData();
		}

		protected override bool IsWidthStretchableElement(Element child)
		{
			// Only the "&" label keeps its own width.
			return (child != _lbl);
		}

		public RangeElement(IExpressionsModel model)
		{
			_model = model;
			IsHeightUnified = true;
			IsStretchToWidth = true;

			_start = new ExpressionEditorElement(model);
			_start.Name = "StartRangeEditor";
			_lbl = new LabelElement("&");
			_end = new ExpressionEditorElement(model);
			_end.Name = "EndRangeEditor";

			Children.Add(_start);

			Children.Add(_lbl);

			Children.Add(_end);
		}

		public ExpressionEditorElement StartEditor
		{
			get { return _start; }
		}

		public ExpressionEditorElement EndEditor
		{
			get { return _end; }
		}

		#region IAccessibleElement implementation

		Element IAccessibleElement.Element
		{
			get { return this; }
		}

		string IAccessibleElement.DefaultAction
		{
			get { return string.Empty; }
		}

		void IAccessibleElement.Focus()
		{
			// Do nothing.
		}

		AccessibleRole IAccessibleElement.Role
		{
			get { return AccessibleRole.Pane; }
		}

		ArrayList IAccessibleElement.Children
		{
			// Builds a new list on each call, holding the start and end editors in that order.
			get { return new ArrayList() { _start , _end}; }
		}

		AccessibleObject IAccessibleElement.AccessibleObject
		{
			get
			{
				if (_accObject == null)
				{
					_accObject = new ElementAccessibleObject(this);
				}
				return _accObject;
			}
		}

		string IAccessibleElement.Name
		{
			get
			{
				return "Range Condition";
			}
		}

		string IAccessibleElement.Value
		{
			// The row carries no value of its own, and writes are ignored.
			get
			{
				return string.Empty;
			}
			set
			{
				// Do Nothing.
			}
		}

		AccessibleStates IAccessibleElement.State
		{
			get
			{
				AccessibleStates state = AccessibleStates.None;

				if (!IsEnabled || !IsVisible)
					state |= AccessibleStates.Unavailable;

				return state;
			}
		}

		void IAccessibleElement.DoDefaultAction()
		{
			// Do Nothing.
		}

		#endregion

		#region IDisposable implemetation

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Disposes both editors, which detach their handlers and dispose their timers and
			// expression editors.
			if (disposing)
			{
				_start.Dispose();
				_end.Dispose();
			}
		}
		#endregion
	}
}
