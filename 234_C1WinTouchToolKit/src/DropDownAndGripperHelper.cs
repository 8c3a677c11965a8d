/*
 * Closes any open drop-down on the control that has keyboard focus and hides its touch grippers,
 * then later turns those grippers back on. Standard ComboBox and DateTimePicker controls are
 * handled directly. Other controls are handled by walking their type chain up to the first
 * WinForms type and trying per-library handlers. These handlers close the drop-down through a bool
 * property or a parameterless method found by reflection. The static flag ties a hide to the later
 * RestoreDropDownAndGripper call, so grippers are switched back on only if the hide switched them
 * off.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
namespace C1.Win.TouchToolKit
{
	/// <summary>
	/// DropDownAndGripperHelper
	/// </summary>
	internal class DropDownAndGripperHelper
	{
		/// <summary>
		/// Set by every HideTouchGripper call. It is true only when ShowGrippers really went from
		/// true to false, and it is cleared again by RestoreGripper.
		/// </summary>
		private static bool _haveChangedShowGrippers;

		internal static void HideDropDownAndGripper()
		{
			var focus = User32.GetFocus();
			if (focus != IntPtr.Zero)
			{
				// FromChildHandle resolves a focused inner window to the WinForms control that
				// contains it, so a native child of a composite editor still yields the editor.
				var control = Control.FromChildHandle(focus);
				if (control != null)
				{
					HideDropDown(control);
					HideTouchGripper(control);
				}
			}
		}
		/// <summary>
		/// Searches the type and its base types, stopping at the first WinForms type, for a
		/// parameterless instance method with this name and invokes it on the control. Returns true
		/// once a method is invoked; returns false if none is found or the invoke throws.
		/// </summary>
		static bool HideByMethod(Control control, Type type,string methodName= "CloseDropDown")
		{
			try
			{
				while (type != null && !IsStandardType(type))
				{
					var m = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
					if (m != null)
					{
						m.Invoke(control, new object[] { });
						return true;
					}
					type = type.BaseType;
				}
			}
			catch
			{
				//ignore
			}
			return false;
		}
		/// <summary>
		/// Sets a readable, writable bool property to false. SetProperty defines when this counts
		/// as success.
		/// </summary>
		static bool HideByProperty(Control control, Type type,string propertyName= "DroppedDown")
		{
			return SetProperty(control, type, false, propertyName);
		}

		private static bool HideDropDown(Control control)
		{
			var type = control.GetType();
			var result = false;
			// Standard controls skip the reflective walk. For any other type the handlers are
			// tried at each level of the inheritance chain until one succeeds, so a subclass of a
			// library control is matched by its base type's assembly.
			if (!HideStandardControl(control))
			{
				while (!IsStandardType(type))
				{
					if (HideInputMan(control, type))
					{
						result = true;
						break;
					}
					if (HidePlusPak(control, type))
					{
						result = true;
						break;
					}
					if (HideEITabelle(control, type))
					{
						result = true;
						break;
					}
					if (HideOtherControls(control, type))
					{
						result = true;
						break;
					}
					// An editor inside a C1List delegates to its parent by re-entering
					// HideDropDown on that parent.
					if (HideForParentControl(control, type))
					{
						result = true;
						break;
					}
					if (HideForTopLevelControl(control, type))
					{
						result = true;
						break;
					}
					type = type.BaseType;
				}
			}
			// Runs whatever the result above: for the control and every ancestor, the overflow
			// drop-down of each direct ToolStrip child is closed.
			while (control != null)
			{
				foreach (Control item in control.Controls)
				{
					if (item is ToolStrip)
						(item as ToolStrip).OverflowButton.DropDown.Close();
				}
				control = control.Parent;
			}
			return result;
		}

		/// <summary>
		/// A type counts as standard when it lives in the same assembly as TextBox; every type walk
		/// stops there.
		/// </summary>
		private static bool IsStandardType(Type type)
		{
			return type.Assembly == typeof(TextBox).Assembly;
		}

		private static bool HideInputMan(Control control, Type type)
		{
			// InputMan editors are closed through DroppedDown. The handler claims the type even
			// when the property is missing, which ends the walk.
			if (type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.Editors", StringComparison.OrdinalIgnoreCase))
			{
				HideByProperty(control, type);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true after closing a dropped ComboBox, when the DateTimePicker close call
		/// succeeds, or when the control's own type is a WinForms type. A type from another
		/// assembly falls through to the reflective handlers.
		/// </summary>
		private static bool HideStandardControl(Control control)
		{
			var combobox = control as ComboBox;
			if (combobox != null && combobox.DroppedDown)
			{
				combobox.DroppedDown = false;
				return true;
			}
			var datedit = control as DateTimePicker;
			if (datedit != null)
			{
				// Asks the picker for its month-calendar window handle. When it is nonzero, the
				// calendar's parent window is the one closed.
				var monthCalendarHwnd = User32.SendMessage(datedit.Handle, 0x1008, IntPtr.Zero, IntPtr.Zero);
				if (monthCalendarHwnd != IntPtr.Zero)
				{
					var dropDownHwnd = User32.GetParent(monthCalendarHwnd);
					if (dropDownHwnd != IntPtr.Zero)
						return User32.CloseWindow(dropDownHwnd);
				}
			}
			return IsStandardType(control.GetType());
		}

		private static bool HidePlusPak(Control control, Type type)
		{
			if (type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.PlusPak", StringComparison.OrdinalIgnoreCase))
			{
				// Tries the DroppedDown property first and falls back to CloseDropDown; either way
				// the type is claimed.
				if (!HideByProperty(control, type))
					HideByMethod(control, type);
				return true;
			}
			return false;
		}

		private static bool HideEITabelle(Control control, Type type)
		{
			const string methodPrefix = "CloseDropDown";
			if (type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.BaseGrid", StringComparison.OrdinalIgnoreCase)
				|| type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.MultiRow.v40", StringComparison.OrdinalIgnoreCase)
				)
			{
				// Tries the calendar, calculator, list and edit close methods in that order and
				// stops at the first one that is found and invoked.
				foreach (var methodName in new string[] { methodPrefix + "Calendar", methodPrefix + "Calculator", methodPrefix + "List", methodPrefix + "Edit" })
					if (HideByMethod(control, type, methodName)) break;
				return true;
			}
			return false;
		}

		private static bool HideOtherControls(Control control, Type type)
		{
			// Generic fallback for any other library: first a DroppedDown or DropDown bool
			// property, then a CloseDropDown or CloseDropDownList method.
			foreach (var propertyName in new string[] { "DroppedDown", "DropDown" })
				if (HideByProperty(control, type, propertyName))
					return true;
			foreach (var methodName in new string[] { "CloseDropDown", "CloseDropDownList" })
				if (HideByMethod(control, type, methodName))
					return true;
			return false;
		}

		private static bool HideForParentControl(Control control, Type type)
		{
			return type.FullName == "C1.Win.C1List.EditorCtrl"
				&& HideDropDown(control.Parent);
		}

		/// <summary>
		/// These two view types close by re-entering HideDropDown on their top-level control.
		/// </summary>
		private static bool HideForTopLevelControl(Control control, Type type)
		{
			return (type.FullName == "C1.Win.GaldaZo.C1ComboBoxItemsForm+ComboBoxXView"
				|| type.FullName == "C1.Win.GaldaZo.DateEditMonthCalendar")
				&& HideDropDown(control.TopLevelControl);
		}

		private static void HideTouchGripper(Control control)
		{
			// Overwrites the flag on every hide. A hide on a control whose grippers were already
			// off, or that is not an InputMan editor, therefore cancels any earlier pending
			// restore.
			_haveChangedShowGrippers = HideInputManGripper(control);
		}

		private static bool HideInputManGripper(Control control)
		{
			var type = control.GetType();
			if (type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.Editors", StringComparison.OrdinalIgnoreCase)
			&& SetProperty(control, type, false, "ShowGrippers"))
			{
				return true;
			}
			return false;
		}

		internal static void RestoreDropDownAndGripper()
		{
			var focus = User32.GetFocus();
			if (focus != IntPtr.Zero)
			{
				var control = Control.FromChildHandle(focus);
				if (control != null)
				{
					// Acts on whichever control has focus now. If that control is not an InputMan
					// editor, nothing is written, but RestoreGripper still clears the flag.
					RestoreGripper(control);
				}
			}
		}
		private static void RestoreGripper(Control control)
		{
			if (_haveChangedShowGrippers)
			{
				RestoreInputManGripper(control);
				_haveChangedShowGrippers = false;
			}
		}
		private static bool RestoreInputManGripper(Control control)
		{
			var type = control.GetType();
			if (type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.Editors", StringComparison.OrdinalIgnoreCase)
			&& SetProperty(control, type, true, "ShowGrippers"))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the property only when it exists, is a readable and writable bool, and differs
		/// from newValue. Returns true only if reading it back gives newValue. A value that already
		/// matches, a missing property, or any exception gives false.
		/// </summary>
		private static bool SetProperty(Control control, Type type, bool newValue, string propertyName)
		{
			try
			{
				var showGrippersProperty = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (showGrippersProperty != null && showGrippersProperty.CanRead && showGrippersProperty.CanWrite && showGrippersProperty.PropertyType == typeof(bool)
				&& (bool)showGrippersProperty.GetValue(control, null) != newValue)
				{
					showGrippersProperty.SetValue(control, newValue, null);
					return (bool)showGrippersProperty.GetValue(control, null) == newValue;
				}
			}
			catch
			{
				//ignore
			}
			return false;
		}
	}

}
