using System;
using System.Windows.Forms;
using C1.Win.Command.Localization;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.Command
{
	/// <summary>
	/// Represents a command that supports arbitrary controls in a menu or toolbar.
	/// </summary>
	[C1Description("CalviNixControl", "Represents a command that supports arbitrary controls in a menu or toolbar."),
	ToolboxItem(false),
	DesignTimeVisible(false)]
	public class CalviNixControl : CalviNix
	{
		/// <summary>Initializes a new instance of the <see cref="CalviNixControl"/> class.</summary>
		public CalviNixControl()
		{
		}

		// returns the link if there's only one
		private CalviNixLink _cl
		{
			// Commands of this kind are meant to have a single link; with zero or several links
			// this yields null and the focus and hover logic does nothing.
			get
			{
				if( LinkedCommandLinks.Count == 1 )
					return LinkedCommandLinks[0] as CalviNixLink;
				else
					return null;
			}
		}

		/// <summary>Occurs when the Control property of command is changed.</summary>
		[C1Description("CalviNixControl.ControlChanged", "Event fired when the Control property of command is changed.")]
		public event EventHandler ControlChanged;

		/// <summary>Occurs when the CommandActive property of command is changed.</summary>
		[C1Description("CalviNixControl.CommandActiveChanged", "Event fired when the CommandActive property of command is changed.")]
		public event EventHandler CommandActiveChanged;

		private Control _control;
		/// <summary>Gets or sets the arbitrary control attached to the command.</summary>
		[C1Category("Behavior"),
		C1Description("CalviNixControl.Control", "Gets or sets the arbitrary control attached to the command."),
		DefaultValue( null),
		EditorBrowsable(EditorBrowsableState.Always)]
		public Control Control
		{
			get
			{
				return _control;
			}
			set
			{
				// The flag stays set for the whole assignment so the TabStop handler does not
				// record the forced false as the control's own setting while it is swapped in.
				_controlUpdating = true;
				try
				{
					CheckNonEmpty();

					Virgin = false;
					if(_control != value)
					{
						Control oldControl = _control;
						if(_control != null)
							_unplugControl();
						if(value != null)
						{
							_plugControl(value);
							// The control's own tab stop is kept before the bar forces it off, so
							// it can still be reported through ControlTabStop.
							_controlTabStop = _control.TabStop;
							if( _cl != null )
							{
								// If re-parenting would make the control its own ancestor, the new
								// control is dropped and the previous one, if any, is plugged back
								// and re-parented, so the command never keeps a circular parent
								// chain.
								if (_cl.CheckCircularParent())
								{
									_cl.CommandControlSetParent();
								}
								else
								{
									System.Windows.Forms.MessageBox.Show("A circular control reference has been made. A control can not be owned by or parented to itself.");
									this._unplugControl();
									if (oldControl != null)
									{
										this._plugControl(oldControl);
										_cl.CommandControlSetParent();
									}
								}
							}
						}
						// Runs only when the control actually changed, including a failed circular
						// assignment, so bars redraw and listeners hear of every swap.
						RefreshBars(true);
						OnControlChanged(EventArgs.Empty);
					}
				}
				finally
				{
					_controlUpdating = false;
				}
			}
		}
		
		/// <summary>Gets or sets the state of the item owning this command.</summary>
		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				// The hosted control is disabled together with the command so it cannot take input
				// while the item is greyed out.
				if(_control != null)
					_control.Enabled = value;

				base.Enabled = value;
			}
		}

		private bool _commandActive = false;
		/// <summary>Gets or sets the value indicating whether the command link can be clicked.</summary>
		[C1Category("Behavior"),
		C1Description("CalviNixControl.CommandActive", "Gets or sets the value indicating whether the command link can be clicked."),
		DefaultValue(false),
		EditorBrowsable(EditorBrowsableState.Always)]
		public bool CommandActive
		{
			get
			{
				return _commandActive;
			}
			set
			{
				if(_commandActive != value)
				{
					SetBoolean(ref _commandActive, value);
					OnCommandActiveChanged(EventArgs.Empty);
				}
			}
		}

		private bool _acceptsReturn = false;
		/// <summary>Gets or sets the value indicating whether the embedded control receives the Return key.</summary>
		[C1Category("Behavior"),
		C1Description("CalviNixControl.AcceptsReturn", "Gets or sets the value indicating whether the embedded control receives the Return key."),
		DefaultValue(false),
		EditorBrowsable(EditorBrowsableState.Always)]
		public bool AcceptsReturn
		{
			get
			{
				return _acceptsReturn;
			}
			set
			{
				SetBoolean(ref _acceptsReturn, value);
			}
		}

		private HotFrameEnum _hotFrame = HotFrameEnum.Full;
		/// <summary>Gets or sets the value indicating how the hot frame around the link is drawn.</summary>
		[C1Category("Behavior"),
		C1Description("CalviNixControl.HotFrame", "Gets or sets the value indicating how the hot frame around the link is drawn."),
		DefaultValue(HotFrameEnum.Full),
		EditorBrowsable(EditorBrowsableState.Always)]
		public HotFrameEnum HotFrame
		{
			get
			{
				return _hotFrame;
			}
			set
			{
				_hotFrame = value;
				RefreshBars(false);
			}
		}

		/// <summary>Causes the command to be invoked.</summary>
		/// <param name="e">
		/// <see cref="ClickEventArgs"/> containing the event data.
		/// </param>
		public override void Invoke(ClickEventArgs e)
		{
			// With CommandActive false, clicking the item only moves focus into the hosted control
			// instead of running the command.
			if(_control != null && !_commandActive)
				_control.Focus();
			else
				base.Invoke(e);
		}

		private void _plugControl(Control ctrl)
		{
			_control = ctrl;
			// Handlers are only wired at run time, and the unplug path mirrors this check, so
			// DesignMode must read the same when a control is plugged and unplugged.
			if(!DesignMode)
			{
				_control.GotFocus += new EventHandler(_onGotFocus);
				_control.LostFocus += new EventHandler(_onLostFocus);
				_control.Enter += new EventHandler(_onEnter);
				_control.Leave += new EventHandler(_onLeave);
				_control.MouseEnter += new EventHandler(_onMouseEnter);
				_control.TabStopChanged += new EventHandler(_onTabStopChanged);
				_control.HandleCreated += new EventHandler(_onHandleCreated);
			}

		}

		private void _unplugControl()
		{
			if(!DesignMode)
			{
				_control.GotFocus -= new EventHandler(_onGotFocus);
				_control.LostFocus -= new EventHandler(_onLostFocus);
				_control.Enter -= new EventHandler(_onEnter);
				_control.Leave -= new EventHandler(_onLeave);
				_control.MouseEnter -= new EventHandler(_onMouseEnter);
				_control.TabStopChanged -= new EventHandler(_onTabStopChanged);
				_control.HandleCreated -= new EventHandler(_onHandleCreated);
			}
			// Cleared in every case so _plugControl can take a new control afterwards.
			_control = null;
		}

		internal void DropControl()
		{
			if(_control != null)
				_unplugControl();
		}


		internal bool ControlTabStop
		{
			get
			{
				return _controlTabStop;
			}
		}

		/// <summary>Returns true if this item has input focus.</summary>
		protected internal override bool HasInputFocus
		{
			get
			{
				return _control != null && _entered;
			}
		}

		/// <summary>Sets entered state to false.</summary>
		protected internal override void OnBarPopDown()
		{
			_entered = false;
		}

		/// <summary>Makes the control link focusable.</summary>
		/// <param name="cl">
		/// <see cref="CalviNixLink"/> to receive focus.
		/// </param>
		protected internal override void LinkReceiveFocus(CalviNixLink cl)
		{
			base.LinkReceiveFocus (cl);

			if(_cl == null)
				return;

			if(_control != null)
			{
				_control.Focus();
			}
		}

		private bool _entered = false;

		/// <summary>Adds a CalviNixLink pointing to this command.</summary>
		/// <param name="cl">
		/// A <see cref="CalviNixLink"/> to add to the end of the command.
		/// </param>
		protected internal override void AddCommandLink(CalviNixLink cl)
		{
			// Only one link may point at this command: at run time the current link is always
			// detached first, while at design time it is kept if it already points here.
			if( LinkedCommandLinks.Count >= 1)
			{
				CalviNixLink existingLink = (CalviNixLink)LinkedCommandLinks.Top;
				if (DesignMode)
				{
					if (existingLink.Command != this)
						existingLink.Command = null;
				}
				else
					existingLink.Command = null;
			}
			
			base.AddCommandLink (cl);
			cl.CommandControlSetParent();
			// A link still showing the default text takes the command's text once a control is
			// present.
			if(_control != null && cl.Text == CalviNixLink.DefaultText )
				cl.Text = Text;
		}

		/// <summary>Removes a CalviNixLink pointing to this command.</summary>
		/// <param name="cl">A <see cref="CalviNixLink"/> that is pointed to this command and was added by AddCommandLink</param>
		protected internal override void RemoveCommandLink(CalviNixLink cl)
		{
			// The control is taken off the link before the base removal so it is not left parented
			// inside a bar that no longer shows it.
			if(cl.HasControl())
				cl.CommandControlClearParent(true);
			base.RemoveCommandLink (cl);
		}

		private void _onGotFocus(object sender, EventArgs e)
		{
			_raiseEntered();
		}

		private void _onLostFocus(object sender, EventArgs e)
		{
			_lowerEntered();
		}

		private void _onEnter(object sender, EventArgs e)
		{
			_raiseEntered();
		}

		private void _onLeave(object sender, EventArgs e)
		{
			_lowerEntered();
		}

		private void _onMouseEnter(object sender, EventArgs e)
		{
			CalviNixLink cl = _cl;
			// Hover only moves the bar's current item when the bar is live, the item is not
			// already current and no bar holds keyboard focus, so the mouse cannot steal focus
			// from a control being typed in.
			if(cl != null && cl.Bar != null && !((ICalviNixBar)cl.Bar).BarIsParked &&
				cl.Bar.BarAddIn.CurrentCL != cl && !BarAddIn.AnyBarHasInputFocus())
				cl.Bar.BarAddIn.SetCurrentItem(cl);
		}

		private bool _controlTabStop = true;
		private bool _controlUpdating = false;
		private void _onTabStopChanged(object sender, EventArgs e)
		{
			// The bar keeps hosted controls out of the form's tab order: each outside change to
			// TabStop is recorded and then reset to false, with the flag stopping this handler
			// from reacting to its own reset.
			if(!_controlUpdating)
			{
				_controlTabStop = _control.TabStop;
				_controlUpdating = true;
				_control.TabStop = false;
				_controlUpdating = false;
			}
		}
		private void _onHandleCreated(object sender, EventArgs e)
		{
			// A newly created handle may come with TabStop back on, so the setting is recorded and
			// forced off again here.
			_controlUpdating = true;
			_controlTabStop = _control.TabStop;
			_control.TabStop = false;
			_controlUpdating = false;
		}

		private void _raiseEntered()
		{
			_entered = true;
			// focus should be set on owner link but there's no owner if it's inside a popup
			CalviNixLink cl = _cl;
			if( cl != null && cl.Bar != null )
			{
				// Child popups close before this link becomes current and the bar parks, so
				// keyboard focus stays with the bar that owns the control.
				cl.Bar.BarAddIn.PopDownAllChildren();
				cl.Bar.BarAddIn.SetCurrentItem(cl);
				cl.Bar.BarAddIn.ParkOnBar();
			}
		}
		private void _lowerEntered()
		{
			_entered = false;

			// The menus close only when focus really left: not while the command stack is
			// switching active state, not while focus sits inside this control, and not while it
			// sits in another hosted control on the same bar.
			if(!CalviNixStack.CurrentStack.ChangingActiveState && _control != null &&
				!_control.ContainsFocus && !_barHasControlWithFocus())
				BarAddIn.PopDownAll(true);
		}

		// indicates whether some control on this bar has input focus
		private bool _barHasControlWithFocus()
		{
			if(_cl != null && _cl.Bar != null)
			{
				foreach(CalviNixLink cl in _cl.Bar.CommandLinks)
				{
					CalviNixControl cc = cl.Command as CalviNixControl;
					if(cc != null && cc.Control != null && cc.Control.ContainsFocus)
						return true;
				}
			}
			return false;
		}

		internal bool Entered
		{
			get
			{
				return _entered;
			}
		}

		/// <summary>Raises ControlChanged event.</summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		private void OnControlChanged(EventArgs e)
		{
			if(ControlChanged != null)
				ControlChanged(this, e);
		}

		private void OnCommandActiveChanged(EventArgs e)
		{
			if(CommandActiveChanged != null)
				CommandActiveChanged(this, e);
		}

	}
}
