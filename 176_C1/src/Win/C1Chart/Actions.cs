using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

using C1.Win.C1ChartBase;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Defines a mouse action.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class Action : ICloneable
	{
		internal string m_name;
		internal ActionEnum m_action;
		
		/// <summary>
		/// Mouse button that should be pressed in order to start this action.
		/// </summary>
		protected MouseButtons m_button;

		/// <summary>
		/// Keys modifier.
		/// </summary>
		protected Keys m_modifier;

		/// <summary>
		/// Axis or axes that will be used in transformation action.
		/// </summary>
		protected AxisFlagEnum m_axis = AxisFlagEnum.AxesXY;
		
		object ICloneable.Clone()
		{
			Action ac = null;

			// Only the four built-in names can be cloned; an action with any other name clones to
			// null. The copy keeps the button, modifier and axis, and takes its kind from the
			// name.
			switch (m_name)
			{
				case "Translate":
					ac = new TranslateAction(m_button, m_modifier);
					break;
				case "Scale":
					ac = new ScaleAction(m_button, m_modifier);
					break;
				case "Zoom":
					ac = new ZoomAction(m_button, m_modifier);
					break;
				case "Rotate":
					ac = new RotateAction(m_button, m_modifier);
					break;
				default:
					return null;
			}

			// The action constructors take no axis, so the axis is copied afterwards; without this
			// a clone would fall back to AxesXY.
			ac.m_axis = m_axis;

			return ac;
		}
		
		internal Action()
		{
		}
		internal Action(string name, MouseButtons button, ActionEnum action)
		{
			m_name = name;
			m_action = action;
			m_button = button;
		}
		internal Action(string name, MouseButtons button, Keys modifier, ActionEnum action)
		{
			m_name = name;
			m_action = action;
			m_button = button;
			m_modifier = modifier;
		}
		/// <summary>
		/// This is an exact match: the current modifier set must equal m_modifier. With Keys.None
		/// the action fires only when no modifier is held, and Ctrl+Shift does not match an action
		/// set to Ctrl alone.
		/// </summary>
		private bool checkModifiers()
		{
			return (m_modifier == Control.ModifierKeys);
		}
		/// <summary>
		/// Returns m_action only for a MouseEventArgs whose button equals m_button and whose live
		/// modifier state matches; any other EventArgs yields None.
		/// </summary>
		internal ActionEnum getAction(EventArgs args)
		{
			MouseEventArgs man = null;
			if (args is MouseEventArgs)
			{
				man = (MouseEventArgs)args;
			}

			if ((man != null) && (m_button == man.Button) && checkModifiers())
				return m_action;

			return ActionEnum.None;
		}

		/// <summary>
		/// Gets the name of the action.
		/// </summary>
		[C1Description("Gets the name of the action.")]
		public string Name
		{
			get { return m_name; }
		}

		/// <summary>
		/// Gets or sets the mouse button that starts this action. 
		/// </summary>
		[C1Description("Gets or sets the mouse button that starts this action.")]
		public MouseButtons MouseButton
		{
			get { return m_button; }
			set { m_button = value; }
		}

		/// <summary>
		/// Gets or sets the key modifier.
		/// </summary>
		[C1Description("Gets or sets the key modifier.")]
		[TypeConverter(typeof(ModifierTypeConverter))]
		[Editor(typeof(FlagEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public Keys Modifier
		{
			get { return m_modifier; }
			set { m_modifier = value; }
		}

		/// <summary>
		/// Gets or sets the axis or axes that will be used in transformation action.
		/// </summary>
		[C1Description("Gets or sets the axis or axes that will be used in transformation action.")]
		public AxisFlagEnum Axis
		{
			get
			{
				return m_axis;
			}
			set
			{
				m_axis = value;
			}
		}

		/// <summary>
		/// Converts an object to a string representation.
		/// </summary>
		public override string ToString()
		{
			// The format is "axis;modifier;button", which FromString reads back in the same order.
			return string.Format("{0};{1};{2}", this.Axis, this.Modifier, this.MouseButton);
		}

		/// <summary>
		/// Converts a string to the representation of an object.
		/// </summary>
		internal void FromString(string s)
		{
			// Fields are parsed in order and each is assigned as soon as it parses, so bad input
			// leaves the earlier fields changed and the rest as they were. Every exception is
			// swallowed, including a null string or fewer than three parts.
			try
			{
				object o = null;
				string[] ar = s.Split(';');
				o = Enum.Parse(typeof(AxisFlagEnum), ar[0], true);
				this.m_axis = (C1.Win.C1Chart.AxisFlagEnum)o;

				o = Enum.Parse(typeof(Keys), ar[1], true);
				this.m_modifier = (System.Windows.Forms.Keys)o;

				o = Enum.Parse(typeof(MouseButtons), ar[2], true);
				this.m_button = (System.Windows.Forms.MouseButtons)o;
			}
			catch
			{ }

		}
	}

	internal class TranslateAction : Action
	{
		public TranslateAction(System.Windows.Forms.MouseButtons button, System.Windows.Forms.Keys modifiers) : base("Translate", button, modifiers, ActionEnum.Translate)
		{ }
	}

	internal class ScaleAction : Action
	{
		public ScaleAction(MouseButtons button, Keys modifiers) : base("Scale", button, modifiers, ActionEnum.Scale)
		{ }
	}

	internal class ZoomAction : Action
	{
		public ZoomAction(MouseButtons button, Keys modifiers)
			: base("Zoom", button, modifiers, ActionEnum.Zoom)
		{ }
	}
	internal class RotateAction : Action
	{
		public RotateAction(MouseButtons button, Keys modifiers) : base("Rotate", button, modifiers, ActionEnum.Rotate)
		{ }
	}

	/// <summary>
	/// Represents a collection of <see cref="Action"/>s in a <see cref="C1Chart"/> actions.
	/// </summary>
	[Editor(typeof(ActionCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ActionCollection : System.Collections.ReadOnlyCollectionBase
	{
		internal ActionCollection()
		{ }

		/// <summary>
		/// Returns <see cref="Action"/> by its name.
		/// </summary>
		public Action this[string name]
		{
			get
			{
				// Lookup is ordinal and case-sensitive. The first action with the name wins, and
				// null comes back when nothing matches.
				foreach (Action ac in this.InnerList)
				{
					if (ac.Name.Equals(name))
					{
						return ac;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Returns <see cref="Action"/> by its index.
		/// </summary>
		public Action this[int i]
		{
			get
			{
				return (Action)this.InnerList[i];
			}
		}

		internal void AddAction(Action a)
		{
			this.InnerList.Add(a);
		}

		/// <summary>
		/// The first action in list order that matches the event decides the result. When two
		/// actions share a button and modifier, the one added earlier hides the later one.
		/// </summary>
		internal ActionEnum getAction(EventArgs args)
		{
			foreach (Action a in this.InnerList)
			{
				ActionEnum ac = a.getAction(args);
				if (ac != ActionEnum.None)
				{
					return ac;
				}
			}
			return ActionEnum.None;
		}

		/// <summary>
		/// Returns true if collection contains specified action.
		/// </summary>
		/// <param name="a">Action instance.</param>
		/// <returns>True if collection contains specified action.</returns>
		public bool Contains(Action a)
		{
			return this.InnerList.Contains(a);
		}

		/// <summary>
		/// Copies collection to array of <see cref="Action"/>s.
		/// </summary>
		/// <param name="array">An array of <see cref="Action"/> acting as the destination.</param>
		/// <param name="index">An index into the the destination array.</param>
		public void CopyTo(Action[] array, int index)
		{
			this.InnerList.CopyTo(array, index);
		}

		/// <summary>
		/// Returns index of the specified action.
		/// </summary>
		/// <param name="a">Action instance.</param>
		/// <returns>Index of the action.</returns>
		public int IndexOf(Action a)
		{
			return this.InnerList.IndexOf(a);
		}
	}
}
