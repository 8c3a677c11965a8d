/*
 * Holds one user-editable binding for a chart interaction action: either a mouse button with a
 * modifier key, or a key character. Setting a property writes the values into the first view event
 * map with the same action through Update(false). Update(true) pulls the values back from that
 * map. The button, key and modifier setters then also call the parent collection's
 * UpdateModifyEvent. IsDefault compares the binding with the built-in bindings, and Save turns it
 * into comma-separated text.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Util.Localization;

namespace C1.Win.C1Chart3D
{
	[TypeConverter(typeof(ActionConverter))]
	public class Action
	{
		private Keys m_modifier;
		private char m_keychar;
		private MouseButtons m_mb;
		private ActionEnum m_action;
		private bool m_isKey;
		private string m_name = "";
		private bool m_enabled = true;
		private ActionCollection m_parent;

		internal Action(ActionCollection parent, string name, ActionEnum action, MouseButtons mb, Keys modifier, char keychar = '\0')
		{
			this.m_parent = parent;
			this.m_name = name;
			this.m_action = action;
			this.m_mb = mb;
			this.m_modifier = modifier;
			this.m_keychar = keychar;
			// An action built with no mouse button is a key action. IsKey is fixed here, and later
			// MouseButton changes leave it as it is.
			if(this.m_mb == MouseButtons.None)
				this.m_isKey = true;
		}

		internal bool IsKey {get {return m_isKey;}}

		[C1Description("Gets the name of the action.")]
		public string Name {get {return m_name;}}

		[C1Description("Gets or sets whether the action is enabled.")]
		[DefaultValue(true)]
		public bool Enabled
		{get {return m_enabled;}
			set 
			{ 
				// Only a real change is pushed to the view's event map.
				if(m_enabled != value)
				{
					m_enabled = value;
					NotifyChanges();
				}
			}
		}

		[C1Description("Gets or sets the mouse button that starts this action.")]
		[DefaultValue(MouseButtons.None)]
		public MouseButtons MouseButton
		{get {return m_mb;}
			set 
			{ 
				if(m_mb != value)
				{
					m_mb = value;
					NotifyChanges();
					if(m_parent != null)
						m_parent.UpdateModifyEvent();
				}
			}
		}

		[DefaultValue('\0'), C1Description("Gets or sets the key character.")]
		public char Keychar
		{get {return m_keychar;}
			set 
			{ 
				if(m_keychar != value)
				{
					m_keychar = value;
					NotifyChanges();
					if(m_parent != null)
						m_parent.UpdateModifyEvent();
				}
			}
		}

		[DefaultValue(Keys.None), C1Description("Gets or sets the key modifier."), TypeConverter(typeof(ModifierTypeConverter))]
		[Editor(typeof(C1.Win.C1ChartBase.FlagEditor), typeof(UITypeEditor))]
		public Keys Modifier
		{get {return m_modifier;}
			set 
			{ 
				if(m_modifier != value)
				{
					m_modifier = value;
					NotifyChanges();
					if(m_parent != null)
						m_parent.UpdateModifyEvent();
				}
			}
		}

		private void NotifyChanges()
		{
			this.Update(false);
		}

		/// <summary>
		/// Copies values in one direction between this action and the first event map in the view
		/// with the same ActionEnum: fromView true reads the map, false writes it. Nothing happens
		/// without a parent, while the parent's canUpdate is false, without a view, or when no map
		/// matches.
		/// </summary>
		internal void Update(bool fromView)
		{
			if(this.m_parent != null && this.m_parent.canUpdate)
			{
				Chart3DView view = this.m_parent.View;
				if(view != null)
				{
					EventMap eventMap = null;
					EventMapCollection eventMaps = view.Interaction.EventMaps;
					for(int i = 0; i < eventMaps.Count; i++)
					{
						if(eventMaps[i].m_action == this.m_action)
						{
							eventMap = eventMaps[i];
							break;
						}
					}
					if(eventMap != null)
					{
						if(fromView)
						{
							this.m_modifier = eventMap.m_modifiers;
							this.m_keychar = eventMap.m_keychar;
							this.m_enabled = eventMap.m_enabled;
							this.m_mb = eventMap.m_button;
						}
						else
						{
							eventMap.m_modifiers = this.m_modifier;
							eventMap.m_keychar = this.m_keychar;
							eventMap.m_enabled = this.m_enabled;
							eventMap.m_button = this.m_mb;
						}
					}
				}
			}
		}

		/// <summary>
		/// A disabled action is never default. Mouse actions must use the left button with the
		/// listed modifier; for example, Scale needs Left and Control. Key actions compare against
		/// uppercase characters, and any other action counts as default.
		/// </summary>
		internal bool IsDefault()
		{
			if(!this.Enabled)
				return false;
			switch(m_action)
			{
				case ActionEnum.ZoomUpdate:
					return (m_mb == MouseButtons.Left && m_modifier == Keys.Alt);
				case ActionEnum.Scale:
					return (m_mb == MouseButtons.Left && m_modifier == Keys.Control);
				case ActionEnum.Rotate:
					return (m_mb == MouseButtons.Left && m_modifier == Keys.None);
				case ActionEnum.Translate:
					return (m_mb == MouseButtons.Left && m_modifier == Keys.Shift);
				case ActionEnum.Reset:
					return m_keychar == 'R';
				case ActionEnum.SetAxisNone:
					return m_keychar == 'N';
				case ActionEnum.SetAxisX:
					return m_keychar == 'X';
				case ActionEnum.SetAxisY:
					return m_keychar == 'Y';
				case ActionEnum.SetAxisZ:
					return m_keychar == 'Z';
				default:
					return true;
			}
		}

		/// <summary>
		/// A key action yields Name,Enabled,Keychar, so an enabled key action named Reset bound to
		/// R gives Reset,True,R. A mouse action yields Name,Enabled,MouseButton,Modifier.
		/// </summary>
		internal string Save()
		{
			if(IsKey)
				return string.Format("{0},{1},{2}", this.Name, this.Enabled, this.Keychar);
			else
				return string.Format("{0},{1},{2},{3}", this.Name, this.Enabled, this.MouseButton, this.Modifier);
		}
	}
}
