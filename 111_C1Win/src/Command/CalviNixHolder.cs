/*
 * Manages the commands of one form or control and ties them to the bars, menus and other controls
 * around it. A process-wide registry (Holders) maps owner controls to holders. A holder hooks its
 * owner's events and claims the owner's bars when the handle is created. When the owner is not a
 * form, the holder registers on the holder of its parent form, auto-creating one if needed, so
 * that shortcut, context-menu, extender-command, idle and reset lookups walk from a master holder
 * down through its associated holders. As an extender provider it attaches context menus and
 * commands to other objects and keeps their Visible, Enabled and Checked state in step with the
 * command. For MDI containers it merges the active child's main menu into its own, and with
 * AutoSaveLayout on it loads the toolbar layout from a config key on form Load and saves it on
 * Closed.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Runtime;
using C1.Win.SuperTooltip;
using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	[Designer("C1.Win.Command.Design.CalviNixHolderDesigner")]
	[DesignerCategory("Component")]
	[ProvideProperty("C1ContextMenu", typeof(object))]
	[ProvideProperty("CalviNix", typeof(object))]
	[DesignTimeVisible(true)]
    [C1Description("CalviNixHolder", "Represents a container for all commands on a form.")]
	[DefaultEvent("OnCommandClick")]
	public partial class CalviNixHolder : Component, ISupportInitialize, IExtenderProvider
	{
        /// <summary>
        /// Shared by every holder in the process: set by SetActiveHolder on activation or focus,
        /// and cleared on deactivation, form close, owner handle destruction and Dispose.
        /// </summary>
        private static CalviNixHolder s_activeHolder = null;

		internal static int		s_clickOrder	= 0;
		internal static int		s_runCount		= 0;
		/// <summary>
		/// Cached result of s_IsWPF; null means the check has not produced a cached answer yet.
		/// </summary>
		private static bool?	s_isWPF;

		/// <summary>
		/// The public constructor runs the ProviderInfo.Validate call before the shared Initialize;
		/// the internal overload below skips that call.
		/// </summary>
		public			CalviNixHolder()
		{
			ProviderInfo.Validate(typeof(CalviNixHolder), this);
			Initialize();
		}

		/// <summary>
		/// The bool argument is not read; it only selects this overload, which CreateCommandHolder
		/// uses to build holders in code without the Validate call.
		/// </summary>
		internal		CalviNixHolder(bool licensed)
		{
			Initialize();
		}

        /// <summary>
        /// Runs once per type, before any instance exists, so the static OnIdle is hooked to
        /// Application.Idle exactly once however many holders are created; Initialize also wires
        /// each holder's timer to the same handler.
        /// </summary>
        static CalviNixHolder()
        {
            Application.Idle += OnIdle;
        }

		/// <summary>
		/// Decides whether the entry assembly declares a type whose direct base type is named
		/// System.Windows.Application. The name is compared as a string, so no WPF assembly has to
		/// be referenced.
		/// </summary>
		private static bool s_IsWPF()
		{
			if (s_isWPF.HasValue)
				return s_isWPF.Value;

			// If there is no managed entry assembly this is null, GetTypes then throws a
			// NullReferenceException, the bare catch swallows it, and types stays null so the type
			// scan is skipped.
			Assembly entryAssembly = Assembly.GetEntryAssembly();
			Type[] types = null;
			try
			{
				types = entryAssembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				// A partial load still yields the types that did load; the failed ones appear as
				// null entries, which is why the loop below checks each element for null.
				types = ex.Types;
			}
			catch
			{
			}
			if (types != null)
			{
				foreach (Type type in types)
				{
					if (type != null && type.BaseType != null && type.BaseType.FullName == "System.Windows.Application")
					{
						s_isWPF = true;
						return true;
					}
				}
			}
			// Second pass: walks the frames of the current call stack, and a matching frame caches
			// false. Falling through to the end returns false without caching, so a later call
			// repeats both scans.
			foreach (StackFrame frame in new StackTrace().GetFrames())
			{
				if (frame.GetMethod().DeclaringType.BaseType.IsInstanceOfType(typeof(Form)))
				{
					s_isWPF = false;
					return false;
				}
			}
			return false;
		}

		#region "installing message filter"	
		/// <summary>
		/// Thin static wrappers over MessageHandler, hidden from the property grid and
		/// IntelliSense. EndInit also calls MessageHandler.Install, so calling this by hand is only
		/// needed for holders that never go through EndInit.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public static void InstallMessageFilter()
		{
			MessageHandler.Install();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public static void UninstallMessageFilter()
		{
			MessageHandler.Uninstall();
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
		public static bool HandleMessage(ref Message m)
		{
			return MessageHandler.HandleMessage(ref m);
		}

		#endregion

		/// <summary>
		/// Called by both constructors. UI strings are registered first, then the command
		/// collection and the layout serializer are bound to this holder, and the screen rectangle
		/// starts as the working area of the screen containing the point (0,0) until an owner
		/// handle exists.
		/// </summary>
		private void Initialize() 
		{
			_initUIStrings();
			_commands = new CalviNixs(this);
			_commandXML = new CalviNixXML(this);
			_screenRect = Screen.GetWorkingArea(Point.Empty);

            // The 100 constant doubles as a 100 ms timer interval; each tick calls the static
            // OnIdle, whose stopwatch still limits real idle work to once per second across all
            // holders.
            C1Timer.Interval = c_maxCommandsPerIdle;
            C1Timer.Enabled = true;
            C1Timer.Tick += new EventHandler(OnIdle);
        }

	
		/// <summary>
		/// When the component is sited in a designer, the designer host's root component becomes
		/// the Owner if it is a ContainerControl; a null site or a site without an IDesignerHost
		/// only updates base.Site.
		/// </summary>
		public	override ISite	Site
		{
			get 
			{
			    return base.Site;
			}
			set
			{
				base.Site = value;
				if (value == null)
				    return;

				// the owner can be set either via Designer or programmatically...
				IDesignerHost host = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (host == null)
					return;
				IComponent root = host.RootComponent;
				if (root is ContainerControl)
					Owner = root as ContainerControl;
			}
		}

		/// <summary>
		/// Registers every UI string with its default text and its help text. The navigation bar
		/// entries reuse the default text as help text, and the customizer entries build their help
		/// by inserting the default text into a shared help template with String.Format.
		/// </summary>
		private void _initUIStrings()
		{
			_uistrings.AddInOrder(UIStringsEnum.More, Strings.UisMore, Strings.UisMoreHlp);
			_uistrings.AddInOrder(UIStringsEnum.CustomizeToolbarOptions, Strings.UisCustomizeToolbarOptions, Strings.UisCustomizeToolbarOptionsHlp);
			_uistrings.AddInOrder(UIStringsEnum.CustomizeAddRemoveItems, Strings.UisCustomizeAddRemoveItems, Strings.UisCustomizeAddRemoveItemsHlp);
			_uistrings.AddInOrder(UIStringsEnum.CustomizeReset, Strings.UisCustomizeReset, Strings.UisCustomizeResetHlp);
			_uistrings.AddInOrder(UIStringsEnum.CustomizeCustomize, Strings.UisCustomizeCustomize, Strings.UisCustomizeCustomizeHlp);
			_uistrings.AddInOrder(UIStringsEnum.MoreMdiChildren, Strings.UisMoreMdiChildren, Strings.UisMoreMdiChildrenHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabCloseTooltip, Strings.DockingTabCloseTooltip, Strings.DockingTabCloseTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabPinTooltip, Strings.DockingTabPinTooltip, Strings.DockingTabPinTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabScrollNextTooltip, Strings.DockingTabScrollNextTooltip, Strings.DockingTabScrollNextTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabScrollPrevTooltip, Strings.DockingTabScrollPrevTooltip, Strings.DockingTabScrollPrevTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.DockingTabListTooltip, Strings.DockingTabListTooltip, Strings.DockingTabListTooltipHlp);
			_uistrings.AddInOrder(UIStringsEnum.NavBarShowButtonsMenuText, Strings.ShowButtonsMenuText, Strings.ShowButtonsMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarHideButtonsMenuText, Strings.HideButtonsMenuText, Strings.HideButtonsMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuText, Strings.OptionsMenuText, Strings.OptionsMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuLabelText, Strings.OptionsFormLabelText, Strings.OptionsFormLabelText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuMoveUpButtonText, Strings.OptionsFormMoveUpButtonText, Strings.OptionsFormMoveUpButtonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuMoveDownButtonText, Strings.OptionsFormMoveDownButtonText, Strings.OptionsFormMoveDownButtonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuResetButtonText, Strings.OptionsFormResetButtonText, Strings.OptionsFormResetButtonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuOkButtonText, Strings.OptionsFormOkButonText, Strings.OptionsFormOkButonText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarOptionsMenuCancelButtonText, Strings.OptionsFormCancelText, Strings.OptionsFormCancelText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarAddRemoveMenuText, Strings.AddRemoveMenuText, Strings.AddRemoveMenuText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarCustomizeButtonsToolTipText, Strings.CustomizeButtonsToolTipText, Strings.CustomizeButtonsToolTipText);
			_uistrings.AddInOrder(UIStringsEnum.NavBarCollapsedBarText, Strings.CollapsedBarText, Strings.CollapsedBarText);
			_uistrings.AddInOrder(UIStringsEnum.CustomizeDeleteToolbarFmt, Strings.CustConfirmToolbarDeleteFmt, String.Format(Strings.DsgnCustomizerPromptHelp, Strings.CustConfirmToolbarDeleteFmt));
			_uistrings.AddInOrder(UIStringsEnum.CustomizeStatusSaving, Strings.CustStatusSaving, String.Format(Strings.DsgnCustomizerStatusHelp, Strings.CustStatusSaving));
			_uistrings.AddInOrder(UIStringsEnum.CustomizeStatusRestoring, Strings.CustStatusRestoring, String.Format(Strings.DsgnCustomizerStatusHelp, Strings.CustStatusRestoring));
			_uistrings.AddInOrder(UIStringsEnum.CustomizeStatusResetting, Strings.CustStatusResetting, String.Format(Strings.DsgnCustomizerStatusHelp, Strings.CustStatusResetting));
			_uistrings.AddInOrder(UIStringsEnum.CustomizeRenameToolbarDlg, Strings.CustRenameToolbarDlg, String.Format(Strings.DsgnCustomizerStatusHelp, Strings.CustRenameToolbarDlg));
			_uistrings.AddInOrder(UIStringsEnum.CustomizeDuplicateToolbarName, Strings.CustDuplicateToolbarName, String.Format(Strings.DsgnCustomizerStatusHelp, Strings.CustDuplicateToolbarName));
			_uistrings.AddInOrder(UIStringsEnum.CustomizeStatusDone, Strings.CustStatusDone, String.Format(Strings.DsgnCustomizerStatusHelp, Strings.CustStatusDone));
		}

		/// <summary>
		/// While this flag is set, the Layout setter only stores its value and ShowInvisibleItems
		/// skips refreshing bars.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
		}

		/// <summary>
		/// Clears the flag, then sorts links, invalidates docks and lays out toolbars before
		/// raising InitComplete and installing the message filter. A Layout value stored during
		/// initialization is not applied here.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			_initializing = false;
			ApplySorting();
			ApplyLookAndFeel();
			PerformToolBarLayout();
			if (InitComplete != null)
				InitComplete(this, EventArgs.Empty);
			MessageHandler.Install();
		}

		internal bool Initializing
		{
			get { return _initializing; }
		}

		internal bool IsDisposed
		{
			get { return _isDisposed; }
		}

		/// <summary>
		/// Teardown order: stop tracking image list disposal, release the owner's events and
		/// registry entry, drop the static active reference and the master association, then stop
		/// each timer and detach its Tick handler before disposing it. Holders associated with this
		/// one are not touched.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_imageList != null)
					_imageList.Disposed -= new EventHandler(DetachImageList);
				UnplugOwner();
				if (s_activeHolder == this)
					s_activeHolder = null;
				_dissociateFromMasterHolder();
				if (_timer != null)
				{
					_timer.Stop();
					_timer.Tick -= new EventHandler(OnIdle);
					_timer.Dispose();
					_timer = null;
				}
				if (_findFormTimer != null)
				{
					_findFormTimer.Stop();
					_findFormTimer.Tick -= new EventHandler(_findFormTimerHandler);
					_findFormTimer.Dispose();
					_findFormTimer = null;
				}
				if (_modalTimer != null)
				{
					_modalTimer.Stop();
					_modalTimer.Tick -= new EventHandler(_modalTimerHandler);
					_modalTimer.Dispose();
					_modalTimer = null;
				}
				_isDisposed = true;
			}
			base.Dispose(disposing);
		}


		#region "Private Members, Initialization"
		
		// various member variables...
		private object				_masterLock  = new object();
		/// <summary>
		/// Captured by a field initializer, so it is the assembly that called the constructor of
		/// this holder.
		/// </summary>
		private System.Reflection.Assembly _callingAssembly = System.Reflection.Assembly.GetCallingAssembly();
		Control						_owner;
		CalviNixs					_commands;
		C1MainMenu					_mainMenu;
		bool						_mainMenuAutoCreated = false;
		ImageList					_imageList;
		Color						_imageTransparentColor = Color.Transparent;
		bool						_autoGenerated;		// to differentiate between auto-generated and designer-created holders
		bool						_stateUpdateOnIdle = true, _showInvisibleItems = true, _smoothImages  = true;
		C1AnimationEnum				_animation		= C1AnimationEnum.System;

		/// <summary>
		/// _layout is the last layout string set, loaded or saved; _defaultLayout is the snapshot
		/// LayoutReset and ResetToolbar return to; _actualLayout is only read and written through
		/// ActualLayout.
		/// </summary>
		string						_layout = string.Empty, _defaultLayout = string.Empty, _actualLayout = string.Empty;
		string						_layoutKeyName  = string.Empty;
		bool						_autoSaveLayout = true;
		/// <summary>
		/// Maps each extended object to the C1ContextMenu assigned through the C1ContextMenu
		/// extender property.
		/// </summary>
		Hashtable					_contextMenus   = new Hashtable();
		/// <summary>
		/// Round-robin cursor into _commands that HolderOnIdle keeps across idle passes, so large
		/// command sets are queried in turns.
		/// </summary>
		int							_nextIdleIdx = 0;
		/// <summary>
		/// Both values are limited to 0 through 100 by their property setters.
		/// </summary>
		int							_recentLinksThreshold = 0;
        int                         _recentLinksRunCount = 5;
		bool						_initializing = false, _isDisposed = false;

		/// <summary>
		/// Maps each extended object to the CalviNix assigned through the CalviNix extender
		/// property.
		/// </summary>
		Hashtable					_extenderCommands = new Hashtable();
		/// <summary>
		/// Set while command state is copied onto controls, so control events raised by those
		/// property writes neither invoke the command nor start another copy.
		/// </summary>
		bool						_extenderCmdRecursing = false;
		/// <summary>
		/// Shortcut-to-command map kept by OnCommandAdded, OnCommandRemoved and
		/// OnCommandShortcutChanged; holds one command per shortcut.
		/// </summary>
		Hashtable					_shortcuts = new Hashtable();
		/// <summary>
		/// The MDI parent's own main menu links, saved before a child's menu is merged in and put
		/// back before the next merge.
		/// </summary>
		C1VisibleLinks				_unmergedLinks;
		/// <summary>
		/// The MDI child whose menu is currently merged into _mainMenu; comparing it with
		/// ActiveMdiChild lets _handleMdiMenuMerge skip repeated activations.
		/// </summary>
		Form						_mergedChild;
		UIStrings					_uistrings = new UIStrings();
		string						_customizerFormClassName = string.Empty;
		string						_newToolbarFormClassName = string.Empty;
		string						_selectMdiChildFormClassName = string.Empty;
		string						_commandPaintClassName = string.Empty;

		/// <summary>
		/// The holder of the parent form this holder registered with, and, on a master, the child
		/// holders that registered with it; lookups, idle passes and LayoutReset walk that stack
		/// recursively.
		/// </summary>
		CalviNixHolder				_masterHolder = null;
		C1Stack						_associatedHolders = new C1Stack();

		bool						_showNonRecentLinks = true;
		/// <summary>
		/// Seconds of hover, limited to 1 through 10 by the property setter.
		/// </summary>
		int							_showNonRecentLinksHoverDelay = 3;

		/// <summary>
		/// Both timers are created only when needed and are disposed as soon as their work is done.
		/// </summary>
		C1Timer						_findFormTimer;
		C1Timer						_modalTimer;
		CalviNixXML				_commandXML;
		bool						_skipDisabledMenuItems = false;
		Rectangle					_screenRect = Rectangle.Empty;
		/// <summary>
		/// Bars whose links were merged through MergeCommandLinks; _findCommand searches their link
		/// trees for shortcuts after the holder maps.
		/// </summary>
		List<IBarInternal>			_mergedBars = new List<IBarInternal>();

        #region "Core functionality"

		/// <summary>
		/// Raised at the end of EndInit, after sorting and layout are done.
		/// </summary>
		internal	event EventHandler		InitComplete;

		private C1Timer					_timer;
		/// <summary>
		/// Creates the idle timer on first access; Dispose works on the _timer field directly so it
		/// never creates a timer just to dispose it.
		/// </summary>
		private C1Timer C1Timer
		{
			get
			{
				if (_timer == null)
				{
					_timer = new C1Timer();
				}
				return _timer;
			}
		}

        /// <summary>
        /// Stores the owner and, outside design mode, hooks its events. A null owner does nothing,
        /// and since the Owner setter unplugs first, the holder then has no owner. Only owners that
        /// pass OwnerIsTop are entered in the registry.
        /// </summary>
        void PlugOwner(Control owner)
        {
            if (owner == null)
                return;
            _owner = owner;
            if (!DesignMode)
            {
                this._owner.HandleCreated += new System.EventHandler(this.OnOwnerHandleCreated);
                this._owner.HandleDestroyed += new System.EventHandler(this.OnOwnerHandleDestroyed);
                this._owner.ParentChanged += new System.EventHandler(this.OnOwnerParentChanged);
                this._owner.SystemColorsChanged += new System.EventHandler(this.OnSystemColorsChanged);
                // Registration keyed by the owner is what CommandHolderByForm, FindActiveHolder
                // and the idle pass rely on.
                if (OwnerIsTop(_owner))
                    Holders.Instance[_owner] = this;
                if (_owner is Form)
                {
                    Form f = (Form)_owner;
                    f.Activated += new System.EventHandler(this.OnFormActivated);
                    f.Deactivate += new System.EventHandler(this.OnFormDeactivate);
                    f.GotFocus += new System.EventHandler(this.OnFormGotFocus);
                    f.Load += new System.EventHandler(this.OnFormLoad);
                    f.Closed += new EventHandler(this.OnFormClosed);
                    f.MdiChildActivate += new System.EventHandler(this.OnMdiChildActivate);
                    f.Layout += new LayoutEventHandler(this.OnFormLayout);
                    f.Disposed += new EventHandler(this.OnFormDisposed);

                    // A form that is already an MDI child when plugged will not get a
                    // ParentChanged event for that parent, so the handler is run now to make sure
                    // the MDI parent has a holder.
                    if (f.MdiParent != null)
                        OnOwnerParentChanged(f, EventArgs.Empty);
                }
                else
                    this._owner.Disposed += new System.EventHandler(this.OnFormDisposed);
            }
        }

        /// <summary>
        /// Must remove exactly the handlers PlugOwner added under the same design-mode and form
        /// checks, or the old owner keeps calling into this holder. The screen rectangle falls back
        /// to the working area at (0,0).
        /// </summary>
        internal void UnplugOwner()
        {
            if (this._owner == null)
                return;
            if (!this.DesignMode)
            {
                this._owner.HandleCreated -= new System.EventHandler(this.OnOwnerHandleCreated);
                this._owner.HandleDestroyed -= new System.EventHandler(this.OnOwnerHandleDestroyed);
                this._owner.ParentChanged -= new System.EventHandler(this.OnOwnerParentChanged);
                this._owner.SystemColorsChanged -= new System.EventHandler(this.OnSystemColorsChanged);
                if (OwnerIsTop(_owner))
                    Holders.Instance.Remove(_owner);
                if (this._owner is Form)
                {
                    Form f = (Form)this._owner;
                    f.Activated -= new System.EventHandler(this.OnFormActivated);
                    f.Deactivate -= new System.EventHandler(this.OnFormDeactivate);
                    f.GotFocus -= new System.EventHandler(this.OnFormGotFocus);
                    f.Closed -= new EventHandler(this.OnFormClosed);
                    f.MdiChildActivate -= new System.EventHandler(this.OnMdiChildActivate);
                    f.Layout -= new LayoutEventHandler(this.OnFormLayout);
                    f.Load -= new EventHandler(this.OnFormLoad);
                    f.Disposed -= new EventHandler(this.OnFormDisposed);
                }
                else
                {
                    this._owner.Disposed -= new System.EventHandler(this.OnFormDisposed);
                }
            }

            _screenRect = Screen.GetWorkingArea(Point.Empty);
            _owner = null;
        }

        /// <summary>
        /// For a form owner, the holder takes the active slot unless the active holder belongs to
        /// this form's active MDI child. Example: MDI parent P with active child C whose holder is
        /// active; when P is activated, s_activeHolder.Owner equals P.ActiveMdiChild, so C's holder
        /// stays active. A non-form owner only fills an empty slot.
        /// </summary>
        private void SetActiveHolder()
		{
            if (this.Owner is Form)
			{
                if (s_activeHolder == null || s_activeHolder.Owner != ((Form)Owner).ActiveMdiChild)
                {
                    s_activeHolder = this;
                }
			}
            else
            {
                if (s_activeHolder == null)
                {
                    s_activeHolder = this;
                }
            }
        }

        /// <summary>
        /// Recursively hands this holder and the form to every bar in the control tree, and
        /// remembers the last C1MainMenu met as _mainMenu. MdiClient subtrees are skipped, so bars
        /// on MDI children stay with their own holders.
        /// </summary>
        private void _setMasterForm(Form f, Control ctrl)
		{
			if (ctrl is MdiClient)
				return;

			foreach (Control c in ctrl.Controls)
			{
				if (c is C1MainMenu)
				{
					_mainMenu = c as C1MainMenu;
				}
				if (c is IBarInternal)
				{
					((IBarInternal)c).SetHolderAndMasterForm(this, f);
				}
				_setMasterForm(f, c);
			}
		}
		#endregion
		
		internal void SetMainMenu(C1MainMenu mainMenu)
		{
			_mainMenu = mainMenu;
		}

		/// <summary>
		/// Throws if the registry already maps the control to a holder. BeginInit, Owner and
		/// EndInit mirror the designer's initialization sequence.
		/// </summary>
		public static CalviNixHolder CreateCommandHolder(Control form)
		{
			CalviNixHolder holder = CommandHolderByForm(form);
			if (holder != null)
				throw new CalviNixException(String.Format("Command holder already exists for {0}.", form.Text));
			
			holder = new CalviNixHolder(true);
			((ISupportInitialize)holder).BeginInit();
			holder.Owner = form;
			((ISupportInitialize)holder).EndInit();
			// For a form whose handle already exists, HandleCreated and Load have already fired,
			// so both handlers are run by hand to claim bars, snapshot the default layout and load
			// the saved layout.
			if (form is Form && form.IsHandleCreated)
			{
				holder.OnOwnerHandleCreated(form, EventArgs.Empty);
				holder.OnFormLoad(form, EventArgs.Empty);
			}
			return holder;
		}

		/// <summary>
		/// Throws on null; otherwise returns the registry entry for the control, or null when none
		/// is registered or the entry is not a holder.
		/// </summary>
		public static CalviNixHolder CommandHolderByForm(Control form)
		{
            if (form == null)
                throw new CalviNixException("Form parameter is null");
            return Holders.Instance[form] as CalviNixHolder;
        }

		/// <summary>
		/// Looks up the string in the holder of the control's master parent; returns an empty
		/// string when there is no master parent or it has no holder.
		/// </summary>
		internal static string GetUIString(UIStringsEnum ui, Control c)
		{
            Control mf = MiscHelper.MasterParent(c);
			if (mf != null)
			{
				CalviNixHolder holder = CommandHolderByForm(mf);
				if (holder != null)
				{
					return holder.UIStrings[ui];
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// A form owner claims its bars; any other owner registers with the holder of its parent
		/// form instead. The default layout is snapshotted here, and HandleCreated precedes Load,
		/// so the snapshot is taken before OnFormLoad applies a saved layout and LayoutReset
		/// returns to the designed layout.
		/// </summary>
		void OnOwnerHandleCreated(object sender, EventArgs e)
		{
			Form form = sender as Form;
			if (form != null)
			{
				_setMasterForm(form, form);
			}
			else
			{
				_associateWithMasterHolder();
			}
			_screenRect = Screen.GetWorkingArea(sender as Control);
			_defaultLayout = _commandXML.ToString();
		}

		/// <summary>
		/// The owner's handle is gone, so it can no longer be the active owner or stay associated
		/// with a master holder.
		/// </summary>
		void OnOwnerHandleDestroyed(object sender, EventArgs e)
		{
            if (s_activeHolder == this)
                s_activeHolder = null;
                
            _dissociateFromMasterHolder();
		}

        #region MdiChild/MainMenus handling

        /// <summary>
        /// Already associated means nothing to do. If the first try fails, because the owner has no
        /// master form or parent yet, a polling timer retries every 77 ms; the null check keeps it
        /// to one timer.
        /// </summary>
        private void _associateWithMasterHolder()
        {
            if (_masterHolder != null)
                return;

            if (!_assocWithMasterHolder() && _findFormTimer == null)
            {
                _findFormTimer = new C1Timer();
                _findFormTimer.Interval = c_findFormTimerInterval;
                _findFormTimer.Tick += new EventHandler(_findFormTimerHandler);
                _findFormTimer.Start();
            }
        }

        /// <summary>
        /// Each tick stops the timer, drops any earlier association and tries again; success
        /// disposes the timer, failure restarts it for another 77 ms.
        /// </summary>
        void _findFormTimerHandler(object sender, EventArgs e)
        {
            _findFormTimer.Stop();
            _dissociateFromMasterHolder();
            if (_assocWithMasterHolder())
            {
                _findFormTimer.Tick -= new EventHandler(_findFormTimerHandler);
                _findFormTimer.Dispose();
                _findFormTimer = null;
            }
            else
                _findFormTimer.Start();
        }

        /// <summary>
        /// Returns false only when there is no owner or no master form or parent, which keeps the
        /// caller retrying. An owner that is its own master counts as success without registering
        /// anything.
        /// </summary>
        private bool _assocWithMasterHolder()
        {
            if (_owner == null)
                return false;
            Control c = MiscHelper.MasterFormOrParent(_owner);
            if (c != null)
            {
                if (c == _owner)
                    return true;

                // The lookup is repeated inside the lock so that only one holder is auto-created
                // for the master form and this holder is pushed exactly once.
                _masterHolder = Holders.Instance[c] as CalviNixHolder;
                lock (_masterLock)
                {
                    if (_masterHolder == null && c is Form)
                    {
                        // if the parent is form but commandholder doesn't exist, auto-generate one...
                        _masterHolder = CreateCommandHolder(c);
                        _masterHolder._autoGenerated = true;
                    }
                    // A master that is not a form and has no holder leaves _masterHolder null, yet
                    // the method still returns true, so no retry is scheduled.
                    if (_masterHolder != null)
                        _masterHolder._associatedHolders.Push(this);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes this holder from the master's associated stack so the master's lookups and idle
        /// passes stop reaching it.
        /// </summary>
        private void _dissociateFromMasterHolder()
        {
            if (_masterHolder != null)
            {
                _masterHolder._associatedHolders.Remove(this);
                _masterHolder = null;
            }
        }

        /// <summary>
        /// A form owner only makes sure its MDI parent has a holder, creating one if the registry
        /// has none, and does not associate itself with it. Any other owner drops its old master
        /// and associates with the master of its new parent chain.
        /// </summary>
        void OnOwnerParentChanged(object sender, EventArgs e)
        {
            if (_owner is Form)
            {
                var mdiP = ((Form)_owner).MdiParent;
                if (mdiP != null && !(Holders.Instance[mdiP] is CalviNixHolder))
                    CreateCommandHolder(mdiP);
                return;
            }
            _dissociateFromMasterHolder();
            if (_owner != null)
            {
                _associateWithMasterHolder();
            }
        }
        #endregion

        /// <summary>
        /// Forwards system color changes to each command that is also a bar so it can rebuild its
        /// style.
        /// </summary>
        void OnSystemColorsChanged(object sender, EventArgs e)
		{
			foreach (CalviNix command in _commands)
			{
				if (command is IBarInternal)
					((IBarInternal)command).StyleDescriptorChanged();
			}
		}


		#region "Form Event Handling"

		/// <summary>
		/// Ignores Load events from forms this holder no longer owns and from forms registered to
		/// another holder. With AutoSaveLayout off, neither the config load nor the LayoutLoad
		/// event happens here.
		/// </summary>
		void OnFormLoad(object sender, EventArgs e)
		{
            if (_owner != sender)
                return;
			if (Holders.Instance[sender] != this)
				return;
			if (_autoSaveLayout)
			{
				// if form is modal and stored layout contains floating windows,
				// we must wait for form to be shown to restore floating positions, or entire window will flicker
				if (_owner is Form
					&& ((Form)_owner).Modal
					&& _layoutKeyName.Length > 0
					&& _commandXML.ReadConfigKey(_layoutKeyName).IndexOf("floating=") > 0)
				{
					// A one-shot 100 ms timer defers the load until the modal form is shown; the
					// early return also defers ApplyLookAndFeel to the timer handler.
					_modalTimer = new C1Timer();
					_modalTimer.Interval = c_maxCommandsPerIdle;
					_modalTimer.Tick += new EventHandler(_modalTimerHandler);
					_modalTimer.Start();
					return;
				}
				else
				{
					OnLayoutLoad(EventArgs.Empty);
				}
			}
			ApplyLookAndFeel();
		}

		/// <summary>
		/// Tears the timer down before loading, so the layout is applied only once.
		/// </summary>
		void _modalTimerHandler(object sender, EventArgs e)
		{
			_modalTimer.Stop();
			_modalTimer.Tick -= new EventHandler(_modalTimerHandler);
			_modalTimer.Dispose();
			_modalTimer = null;
			OnLayoutLoad(EventArgs.Empty);
			ApplyLookAndFeel();
		}

		/// <summary>
		/// Saves the layout to the config key when AutoSaveLayout is on and raises LayoutSave
		/// either way.
		/// </summary>
		void OnFormClosed(object sender, EventArgs e)
		{
			OnLayoutSave(EventArgs.Empty);

            if (s_activeHolder == this)
                s_activeHolder = null;
        }

		/// <summary>
		/// Disposes the holder registered for the disposed control, which also unplugs it. If that
		/// holder is this one, the later UnplugOwner finds no owner and returns at once.
		/// </summary>
		void OnFormDisposed(object sender, EventArgs e)
		{
			CalviNixHolder holder = Holders.Instance[sender] as CalviNixHolder;
			if (holder != null)
			{
				holder.Dispose();
				Holders.Instance.Remove(this);
			}

            UnplugOwner();

            _dissociateFromMasterHolder();
		}

		void OnFormActivated(object sender, EventArgs e)
		{
			SetActiveHolder();
		}

		/// <summary>
		/// Skipped while the popup stack is switching active state. Otherwise the holder loses the
		/// active slot, unless the early return below keeps it.
		/// </summary>
		void OnFormDeactivate(object sender, EventArgs e)
		{
			if (!(CalviNixStack.CurrentStack.ChangingActiveState))
			{
				// if some submenu loses focus, but is still the popped up stack, 
				// the whole stack must be poped down and even more - all submenus of parent menu 
				// should also be immediately closed, and not after the idle handler is called!
				if (!(CalviNixStack.CurrentStack.IsEmpty))
				{
					// If the mouse is over any popped-up bar, the deactivation comes from a click
					// into that popup, so the stack stays open and the holder keeps the active
					// slot.
					Point pt = Control.MousePosition;
					foreach (object bar in CalviNixStack.CurrentStack)
					{
						if (((IBarInternal)bar).ContainsScreenPoint(pt))
						{
							return;
						}
					}
					BarAddIn.PopDownAll(true);
				}
				
				s_activeHolder = null;
			}
		}

		/// <summary>
		/// A form that cannot take focus, for example a disabled one, does not claim the active
		/// slot.
		/// </summary>
		void OnFormGotFocus(object sender, EventArgs e)
		{
			if (sender is Form && ((Form)sender).CanFocus)
			{
				SetActiveHolder();
			}
		}

		/// <summary>
		/// Order matters: the active holder is updated before the menus are re-merged for the newly
		/// active child.
		/// </summary>
		void OnMdiChildActivate(object sender, EventArgs e)
		{
            KillSystemMenu();
			SetActiveHolder();
			_handleMdiMenuMerge();
		}

		void OnFormLayout(object sender, LayoutEventArgs e)
		{
		}

		#endregion

		#region "IExtenderProvider"

		/// <summary>
		/// True when the type, or a base type, carries DefaultEventAttribute or has a public Click
		/// event; SetCalviNix hooks that event.
		/// </summary>
		private	bool	CheckDefaultEvent(Type t)
		{
			if (t.GetCustomAttributes(typeof(DefaultEventAttribute), true).Length > 0)
				return true;
			return (t.GetEvent("Click") != null);
		}

		/// <summary>
		/// Matches only a public property of that name whose type is bool.
		/// </summary>
		private	bool	CheckProperty(Type t, string propName)
		{
			return (t.GetProperty(propName, typeof(bool)) != null);
		}

		private	bool	CheckProps(Type t)
		{
			return (CheckProperty(t, "Visible") &&	CheckProperty(t, "Enabled") && CheckDefaultEvent(t));
		}

		/// <summary>
		/// Commands, links and holders are never extended; controls and notify icons always are.
		/// Any other object qualifies only with bool Visible and Enabled properties and a default
		/// or Click event, which is what SetCalviNix syncs and hooks.
		/// </summary>
		bool IExtenderProvider.CanExtend(object o) 
		{
			if (o is CalviNix || o is CalviNixLink || o is CalviNixHolder)
				return false;
			if (o is Control || o is NotifyIcon)
				return true;
			return CheckProps(o.GetType());
		}

		[C1Description("CalviNixHolder.C1ContextMenu", "Determines the context menu (of the type C1ContextMenu) associated with the control.")]
		public	C1ContextMenu	GetC1ContextMenu(Object control) 
		{
			// Returns null when no menu has been assigned to the object.
			C1ContextMenu em = null;
			if (_contextMenus.Contains(control))
				em = _contextMenus[control] as C1ContextMenu;
			return em;
		}

		/// <summary>
		/// A null value clears the assignment. A NotifyIcon is not a Control, so CallContextMenu
		/// never reaches it; a right-button MouseUp handler is added or removed to show its menu
		/// instead.
		/// </summary>
		public	void			SetC1ContextMenu(Object control, C1ContextMenu value) 
		{
			if (control == null)
				throw new ArgumentNullException();
			if (!((IExtenderProvider)this).CanExtend(control))
				throw new ArgumentException("Can not set C1ContextMenu for the object.");

			if (value == null)
			{
				_contextMenus.Remove(control);
				if (control is NotifyIcon)
				{
					RemoveNotifyIconEventHandlers((NotifyIcon)control);
				}
			}
			else
			{
				_contextMenus[control] = value;
				if (control is NotifyIcon)
				{
					AddNotifyIconEventHandlers((NotifyIcon)control);
				}
			}
		}

		private void	RemoveNotifyIconEventHandlers(NotifyIcon notifyIcon)
		{
			notifyIcon.MouseUp -= new MouseEventHandler(notifyIcon_MouseUp);
		}
		
		private void	AddNotifyIconEventHandlers(NotifyIcon notifyIcon)
		{
			notifyIcon.MouseUp += new MouseEventHandler(notifyIcon_MouseUp);
		}

		/// <summary>
		/// Shows the menu with no owning control at the current cursor position, as a notify icon
		/// has no client coordinates.
		/// </summary>
		private void notifyIcon_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				C1ContextMenu em = (C1ContextMenu)_contextMenus[sender];
				if (em != null)
				{
					Point p = Cursor.Position;
					em.ShowContextMenu(null, p);
				}
			}
		}
		
		/// <summary>
		/// Only objects with an assigned menu are serialized; Reset clears the assignment through
		/// SetC1ContextMenu.
		/// </summary>
		protected	bool	ShouldSerializeC1ContextMenu(Object control) 
		{
			return (_contextMenus.Contains(control));
		}

		protected	void	ResetC1ContextMenu(object control) 
		{
			SetC1ContextMenu(control, null);
		}

		/// <summary>
		/// Checks this holder's map first, then each associated holder recursively, depth first in
		/// stack order; the first menu found wins.
		/// </summary>
		private C1ContextMenu _findContextMenu(Control c)
		{
			// first, try to find the context menu for the control...
			C1ContextMenu em = _contextMenus[c] as C1ContextMenu;
			if (em != null)
				return em;

			// otherwise, check if any of the associated forms has the control assigned...
			foreach (CalviNixHolder ch in _associatedHolders)
			{
				em = ch._findContextMenu(c);
				if (em != null)
					return em;
			}
			return null;
		}

		/// <summary>
		/// Walks from the control up through its parents and uses the first ancestor with a menu.
		/// Example: a button inside a panel whose menu is assigned to the panel; the button misses,
		/// the panel hits, and the panel's menu is shown for the button at p. Returns false when no
		/// ancestor has one.
		/// </summary>
		internal	bool			CallContextMenu(Control c, Point p) 
		{
			C1ContextMenu em = null;
			for (Control cc = c; cc != null; cc = cc.Parent)
			{
				if ((em = _findContextMenu(cc)) != null)
					break;
			}
			if (em == null)
				return false;
			
			// Releases mouse capture and focuses the clicked control before the popup opens.
			c.Capture = false;
			if (!c.Focused)
				c.Focus();
			
            em.ShowContextMenu(c, p);
			return true;
		}
		/// <summary>
		/// Direct lookup only; the menu opens at the mouse position in the control's client
		/// coordinates from the event.
		/// </summary>
		private void OnExtendeeMouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				C1ContextMenu em = _contextMenus[sender] as C1ContextMenu;
				if (em == null)
					return;
				Control ctrl = sender as Control;
				if (ctrl == null)
					return;
				em.ShowContextMenu(ctrl, new Point(e.X, e.Y));
			}
		}

		[C1Description("CalviNixHolder.CalviNix", "Determines the command (of the type CalviNix or inherited) invoked when the control's default (or, if there is none, Click) event fires.")]
		public CalviNix GetCalviNix(Object control) 
		{
			// Returns null when no command is assigned.
			return _extenderCommands[control] as CalviNix;
		}

		/// <summary>
		/// A null control is ignored. The hooked event is the type's default event, or Click
		/// without one, and a type lacking that event throws even when clearing. In design mode
		/// only the map changes; no handlers are hooked or unhooked.
		/// </summary>
		public void SetCalviNix(Object control, CalviNix value) 
		{
			if (control == null)
				return;
			string eventName = "Click";
			Type controlType = control.GetType();
			object[] attrs = controlType.GetCustomAttributes(typeof(DefaultEventAttribute), true);
			if (attrs.Length > 0)
			{
				DefaultEventAttribute attrDefEvent = attrs[0] as DefaultEventAttribute;
				if (attrDefEvent != null)
					eventName = attrDefEvent.Name;
			} 
			EventInfo ev = controlType.GetEvent(eventName);
			if (ev == null)
				throw new CalviNixException(Strings.CannotSetCalviNixExtender);
			if (value == null)
			{
				CalviNix oldCmd = GetCalviNix(control);
				if (oldCmd != null)
				{
					_extenderCommands.Remove(control);
					if (!DesignMode)
					{
						ev.RemoveEventHandler(control, new EventHandler(_handleExtenderCommand));
						oldCmd.VisibleChanged -= new EventHandler(_extenderCmdVisibleChanged);
						oldCmd.EnabledChanged -= new EventHandler(_extenderCmdEnabledChanged);
						oldCmd.CheckedChanged -= new CheckedChangedEventHandler(_extenderCmdCheckedChanged);
					}
				}
			}
			else
			{
				// Replacing one command with another unhooks the old command's change
				// handlers and the control event handler first.
				CalviNix oldCmd = GetCalviNix(control);
				_extenderCommands[control] = value;
				if (!DesignMode)
				{
					if (oldCmd != null)
					{
						ev.RemoveEventHandler(control, new EventHandler(_handleExtenderCommand));
						oldCmd.VisibleChanged -= new EventHandler(_extenderCmdVisibleChanged);
						oldCmd.EnabledChanged -= new EventHandler(_extenderCmdEnabledChanged);
						oldCmd.CheckedChanged -= new CheckedChangedEventHandler(_extenderCmdCheckedChanged);
					}
					// Pushes the new command's current state onto every control mapped to it
					// before hooking, so controls start in step; Checked is also copied into a
					// Pressed property.
					SetBoolProperty(value, "Visible", "");
					SetBoolProperty(value, "Enabled", "");
					SetBoolProperty(value, "Checked", "Pressed");
					ev.AddEventHandler(control, new EventHandler(_handleExtenderCommand));
					value.VisibleChanged += new EventHandler(_extenderCmdVisibleChanged);
					value.EnabledChanged += new EventHandler(_extenderCmdEnabledChanged);
					value.CheckedChanged += new CheckedChangedEventHandler(_extenderCmdCheckedChanged);
				}
			}
		}

		/// <summary>
		/// Only objects with an assigned command are serialized.
		/// </summary>
		protected bool ShouldSerializeCalviNix(Object control) 
		{
			return _extenderCommands.Contains(control);
		}

		/// <summary>
		/// Removes the map entry only, without unhooking any handlers, unlike SetCalviNix with
		/// null.
		/// </summary>
		protected void ResetCalviNix(Object control) 
		{
			if (_extenderCommands.Contains(control))
				_extenderCommands.Remove(control);
		}

		/// <summary>
		/// Same search order as _findContextMenu: this holder's map, then associated holders depth
		/// first.
		/// </summary>
		private CalviNix _findExtenderCommand(Object c)
		{
			if (c == null)
				return null;
			// first, try to find the command for the object...
			CalviNix cmd = GetCalviNix(c);
			if (cmd != null)
				return cmd;

			// otherwise, check if any of the associated forms has the control assigned...
			foreach (CalviNixHolder ch in _associatedHolders)
			{
				cmd = ch._findExtenderCommand(c);
				if (cmd != null)
					return cmd;
			}
			return null;
		}

		/// <summary>
		/// Ignores events fired while state is being copied; for example, writing Checked to a
		/// CheckBox raises CheckedChanged, its default event, which must not invoke the command
		/// again. The command runs with External as the click source and the sender as the context
		/// control.
		/// </summary>
		private void _handleExtenderCommand(object sender, EventArgs e)
		{
			if (_extenderCmdRecursing)
				return;
			CalviNix cmd = _findExtenderCommand(sender);
			if (cmd != null)
				cmd.Invoke(new ClickEventArgs(ClickSourceEnum.External, null, new ContextInfo(sender as Control, Point.Empty)));
		}

		/// <summary>
		/// The guard is set around the copy so control events raised by the property writes are
		/// ignored by _handleExtenderCommand and the other change handlers.
		/// </summary>
		private void _extenderCmdVisibleChanged(object sender, EventArgs e)
		{
			if (_extenderCmdRecursing)
				return;
			_extenderCmdRecursing = true;
			SetBoolProperty(sender, "Visible");
			_extenderCmdRecursing = false;
		}

		private void _extenderCmdEnabledChanged(object sender, EventArgs e)
		{
			if (_extenderCmdRecursing)
				return;
			_extenderCmdRecursing = true;
			SetBoolProperty(sender, "Enabled");
			_extenderCmdRecursing = false;
		}

		private void _extenderCmdCheckedChanged(object sender, CheckedChangedEventArgs e)
		{
			if (_extenderCmdRecursing)
				return;
			_extenderCmdRecursing = true;
			SetBoolProperty(sender, "Checked", "Pressed");
			_extenderCmdRecursing = false;
		}

		/// <summary>
		/// For every mapped control whose command is the sender, copies the sender's bool property
		/// to the control's bool property of the same name, and to altName if given. Example: a
		/// command with Checked true sets Checked and Pressed to true on a mapped control that has
		/// both. Nothing happens if the sender lacks the property.
		/// </summary>
		private void SetBoolProperty(object sender, string propName, string altName = "")
		{
			PropertyInfo pInfoSrc = sender.GetType().GetProperty(propName, typeof(bool));
			if (pInfoSrc != null)
			{
				foreach (object ctrl in _extenderCommands.Keys)
				{
					PropertyInfo pInfo = ctrl.GetType().GetProperty(propName, typeof(bool));
					if (pInfo != null && sender == GetCalviNix(ctrl))
					{
						object val = pInfoSrc.GetValue(sender, null);
						pInfo.SetValue(ctrl, val, null);
					}
					// Also need to update "Pressed" property if command is "Checked"
					if (altName != "")
					{
						pInfo = ctrl.GetType().GetProperty(altName, typeof(bool));
						if (pInfo != null && sender == GetCalviNix(ctrl))
						{
							object val = pInfoSrc.GetValue(sender, null);
							pInfo.SetValue(ctrl, val, null);
						}
					}
				}
			}
		}

		#endregion
		
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Control					Owner
		{
			// The setter always unplugs the old owner before plugging the new one, so assigning
			// the same control again re-hooks its events once and not twice.
			get { return _owner; }
			set 
			{
				UnplugOwner();
				PlugOwner(value);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("CalviNixHolder.Commands", "Gets the collection of commands.")]
        [C1Category("Appearance")]
		public CalviNixs				Commands
		{
			get { return _commands; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public	C1MainMenu				MainMenu
		{
			// Set by _setMasterForm or SetMainMenu, or auto-created and later removed by
			// _handleMdiMenuMerge.
			get { return _mainMenu; }
		}

        [C1Description("CalviNixHolder.ImageList", "Gets or sets the image list for command images.")]
        [C1Category("Appearance")]
		[DefaultValue(null)]
		public ImageList				ImageList
		{
			get { return _imageList; }
			// Keeps a single Disposed subscription on the current list; DetachImageList clears the
			// reference if the list is disposed first. Assigning the current list does nothing.
			set 
			{
				if (_imageList == value)
					return;
				EventHandler EH = new EventHandler(DetachImageList);
				if (_imageList != null)
					_imageList.Disposed -= EH;
				_imageList = value;
				if (_imageList != null)
					_imageList.Disposed += EH;
			}
		}

		[C1Description("CalviNixHolder.ImageTransparentColor", "Gets or sets the transparent color for images not in image list.")]
        [C1Category("Appearance")]
		[DefaultValue(typeof(Color), "Transparent")]
		public	Color			ImageTransparentColor
		{
			// An image list's own transparent color takes precedence over the stored value.
			get 
			{
				if (_imageList != null)
					return _imageList.TransparentColor;
				return _imageTransparentColor;
			}
			// Compared with the effective color, so setting the image list's current color does
			// nothing. Color.Empty is stored as Transparent; in design mode the list is updated
			// through its property descriptor and not by direct assignment.
			set 
			{
				if (value != ImageTransparentColor)
				{
					if (value == Color.Empty)
						value = Color.Transparent;
					_imageTransparentColor = value;
					if (_imageList != null)
					{
						if (DesignMode)
						{
							TypeDescriptor.GetProperties(_imageList)["TransparentColor"].SetValue(_imageList, value);
						}
						else 
							_imageList.TransparentColor = value;
					}
				}
			}
		}
		/// <summary>
		/// Decided by the stored field only, not by the image list's color.
		/// </summary>
		protected bool		ShouldSerializeImageTransparentColor()
		{
			return (_imageTransparentColor != Color.Transparent);
		}

		[C1Category("Behavior")]
        [C1Description("CalviNixHolder.Layout", "Gets or sets the toolbars layout; To enable automatic layout persistence, add this property to dynamic properties.")]
        [DefaultValue("")]
		public	string		Layout
		{	
			// Always empty in design mode, so a runtime layout is never serialized into the
			// designer code; at run time it is serialized live from the current bars, not taken
			// from the stored string.
			get
			{
				if	(this.DesignMode)
					return string.Empty;

				return _commandXML.ToString();
			}
			// Null becomes an empty string and an unchanged value is ignored. During
			// initialization or in design mode the value is only stored; otherwise IsReset is
			// cleared and the layout applied at once, as LayoutLoadFromAppConfig also does.
			set
			{
				string newLayout = value ?? string.Empty;
				if (newLayout == _layout)
					return;
				_layout = newLayout;
				if (!_initializing && !DesignMode)
				{
					_commandXML.IsReset = false;
					_commandXML.ApplyLayoutString(_layout);
				}
			}
		}
		internal	string 	DefaultLayout
		{	
			get 
			{
				return _defaultLayout;
			}
			set
			{
				_defaultLayout = value;
			}
		}
		internal    string  ActualLayout
		{	
			get { return _actualLayout; }
			set { _actualLayout = value; }
		}
	
		[C1Category("Behavior")]
		[C1Description("CalviNixHolder.LayoutKeyName", "Gets or sets a name of layout dynamic key in application config file")]
		[Browsable(false)]
        [DefaultValue("")]
		public	string		LayoutKeyName
		{
			get 
			{
				// Normalizes a null field to an empty string on read.
				return _layoutKeyName == null ? _layoutKeyName = string.Empty : _layoutKeyName;
			}
			set
			{
				if (_layoutKeyName != value)
					_layoutKeyName = value ?? string.Empty;
			}
		}
		[C1Category("Behavior")]
        [C1Description("CalviNixHolder.AutoSaveLayout", "Gets or sets the value indicating whether to automatically save the toolbars layout (for this to work, Layout must be added to dynamic properties).")]
        [DefaultValue(true)]
		public	bool		AutoSaveLayout
		{
			// Governs both the config load on form Load and the save on form Closed; the
			// LayoutLoad and LayoutSave events fire through OnLayoutLoad and OnLayoutSave either
			// way.
			get { return _autoSaveLayout; }
			set { _autoSaveLayout = value; }
		}
		[C1Category("Behavior")]
        [C1Description("CalviNixHolder.StateUpdateOnIdle", "Gets or sets the value indicating whether to update commands' status when idle.")]
        [DefaultValue(true)]
		public	bool		StateUpdateOnIdle
		{
			// When false, HolderOnIdle returns at once and no command state is queried.
			get {return _stateUpdateOnIdle;}
			set {_stateUpdateOnIdle = value;}
		}

		[C1Category("Behavior")]
        [C1Description("CalviNixHolder.SkipDisabledMenuItems", "Gets or sets a value indicating whether the user can give the focus to the CommandLink using keys when the Command is disabled.")]
        [DefaultValue(false)]
		public	bool		SkipDisabledMenuItems
		{
			get {return _skipDisabledMenuItems;}
			set {_skipDisabledMenuItems = value;}
		}

        [C1Category("Appearance")]
        [C1Description("CalviNixHolder.SmoothImages", "Draw smooth images for currently unselected items.")]
        [EditorBrowsable()]
        [DefaultValue(true)]
        public bool SmoothImages
        {
            get { return _smoothImages; }
            // On change, invalidates the bounds of every link of every command on the bar that
            // shows it, so images repaint with the new setting; exceptions during the repaint are
            // swallowed.
            set
            {
                if (value != _smoothImages)
                {
                    _smoothImages = value;
                    try
                    {
                        foreach (CalviNix cmd in this.Commands)
                        {
                            foreach (CalviNixLink link in cmd.LinkedCommandLinks)
                            {
                                if (link.Bar != null)
                                    link.Bar.Invalidate(link.Bounds);
                            }
                        }
                    }
                    catch { }
                }
            }
        }

		[C1Category("Appearance")]
        [C1Description("CalviNixHolder.UIStrings", "Gets the array of user interface strings.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Localizable(true)]
		public UIStrings		UIStrings
		{
			get { return _uistrings; }
		}

		protected bool		ShouldSerializeUIStrings()
		{
			return (_uistrings.ShouldSerialize());
		}

		protected void			ResetUIStrings()
		{
			_uistrings.Reset();
		}

		[C1Category("Appearance")]
        [C1Description("CalviNixHolder.CustomizerFormClassName", "Gets or sets the class name of the Customizer form.")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string CustomizerFormClassName
        {
            // Returns the stored name only when it is non-empty and differs from the built-in
            // form's type name, otherwise the built-in name; so empty and the built-in name both
            // serialize nothing. The two properties below follow the same rule.
            get { return ShouldSerializeCustomizerFormClassName() ? _customizerFormClassName : typeof(C1CustomizerForm).FullName; }
            set { _customizerFormClassName = value; }
        }
        protected bool ShouldSerializeCustomizerFormClassName()
        {
            return _customizerFormClassName != null && _customizerFormClassName.Length > 0 && _customizerFormClassName != typeof(C1CustomizerForm).FullName; 
        }
        protected void ResetCustomizerFormClassName()
        {
            _customizerFormClassName = string.Empty;
        }

		[C1Category("Appearance")]
        [C1Description("CalviNixHolder.NewToolbarFormClassName", "Gets or sets the class name of the Customizer's new toolbar dialog form.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string NewToolbarFormClassName
		{
            get { return ShouldSerializeNewToolbarFormClassName() ? _newToolbarFormClassName : typeof(C1NewToolbarForm).FullName; }
			set { _newToolbarFormClassName = value; }
		}
		protected bool ShouldSerializeNewToolbarFormClassName()
		{
			return _newToolbarFormClassName != null && _newToolbarFormClassName.Length > 0 && _newToolbarFormClassName != typeof(C1NewToolbarForm).FullName; 
		}
		protected void ResetNewToolbarFormClassName()
		{
			_newToolbarFormClassName = string.Empty;
		}

		[C1Category("Appearance")]
        [C1Description("CalviNixHolder.SelectMdiChildFormClassName", "Gets or sets the class name of the MDI child selection dialog form.")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string SelectMdiChildFormClassName
		{
            get { return ShouldSerializeSelectMdiChildFormClassName() ? _selectMdiChildFormClassName : typeof(C1SelectMdiChildForm).FullName; }
			set { _selectMdiChildFormClassName = value; }
		}
		protected bool ShouldSerializeSelectMdiChildFormClassName()
		{
			return _selectMdiChildFormClassName != null && _selectMdiChildFormClassName.Length > 0 && _selectMdiChildFormClassName != typeof(C1SelectMdiChildForm).FullName; 
		}
		protected void ResetSelectMdiChildFormClassName()
		{
			_selectMdiChildFormClassName = string.Empty;
		}
        #endregion

        [C1Category("Behavior")]
        [C1Description("CalviNixHolder.RecentLinksRunCount", "Gets or sets the value indicating how many times the app must be run before rarely used menu items start hiding.")]
		[DefaultValue(5)]
		public int				RecentLinksRunCount
		{
			get { return _recentLinksRunCount; }
		    set
		    {
		        // Accepts 0 through 100, the 100 limit coming from c_maxCommandsPerIdle; for
		        // example 150 throws. The change event fires only when the value actually changes.
		        if (value < 0 || value > c_maxCommandsPerIdle)
		            throw new ArgumentOutOfRangeException("RecentLinksRunCount");
		        if (_recentLinksRunCount != value)
		        {
		            _recentLinksRunCount = value;
		            OnRecentLinksRunCountChanged(EventArgs.Empty);
                }
		    }
		}

        [C1Category("Behavior")]
        [EditorBrowsable]
        [C1Description("CalviNixHolder.RecentLinksThreshold", "Gets or sets the threshold (in percent) for an item to be considered rarely used. The higher the value, the more items are hidden.")]
        [DefaultValue(0)]
        public int RecentLinksThreshold
        {
            get { return _recentLinksThreshold; }
            set
            {
                // Same 0 through 100 range as RecentLinksRunCount, read as a percentage.
                if (value < 0 || value > c_maxCommandsPerIdle)
                    throw new ArgumentOutOfRangeException("RecentLinksThreshold");

                if (_recentLinksThreshold != value)
                {
                    _recentLinksThreshold = value;
                    OnRecentLinksThresholdChanged(EventArgs.Empty);
                }
            }
        }
        [C1Category("Behavior")]
        [C1Description("CalviNixHolder.ShowNonRecentLinksHoverDelay", "Gets or sets the delay (in seconds) for the mouse to hover over the parent menu item in order to show all rarely used item.")]
        [EditorBrowsable()]
        [DefaultValue(3)]
        public int ShowNonRecentLinksHoverDelay
        {
            get { return _showNonRecentLinksHoverDelay; }
            set
            {
                // Accepts 1 through 10 seconds. Out-of-range values throw in design mode but are
                // silently ignored at run time; for example 0 at run time keeps the old value.
                if (value <= 0 || value > 10)
                {
                    if (this.DesignMode)
                        throw new ArgumentOutOfRangeException("ShowNonRecentLinksHoverDelay");
                    return;
                }

                if (_showNonRecentLinksHoverDelay != value)
                {
                    _showNonRecentLinksHoverDelay = value;
                    OnShowNonRecentLinksHoverDelayChanged(EventArgs.Empty);
                }
            }
        }
        [C1Category("Layout")]
        [C1Description("CalviNixHolder.ShowInvisibleItems", "Gets or sets the value indicating whether invisible menu and toolbar items are shown at design time.")]
		[DefaultValue(true)]
		public	bool		ShowInvisibleItems
		{
			get {return _showInvisibleItems;}
			set 
			{
				// Bars are refreshed only in design mode and not while initializing.
				_showInvisibleItems = value;
				if	(this.DesignMode && !_initializing)
					this.RefreshAllBars();
			}
		}

		[C1Category("Behavior")]
        [C1Description("CalviNixHolder.Animation", "Gets or sets a value indicating whether to use animation in menus.")]
        [DefaultValue(C1AnimationEnum.System)]
		public	C1AnimationEnum	Animation
		{
			get { return _animation; }
			set { _animation = value; }
		}

		#region "Shortcuts"
		
		/// <summary>
		/// Depth-first search of a command and, if it is a menu, of its links' commands; returns
		/// the first match whether or not it is enabled.
		/// </summary>
		private	CalviNix	FindShortcutInCommand(CalviNix command, Shortcut shortcut)
		{
			if (command.Shortcut == shortcut)
				return command;

            CalviNixMenu menu = command as CalviNixMenu;
            if (menu != null)
            {
                foreach (CalviNixLink cl in menu.CommandLinks)
                {
                    CalviNix cmd = FindShortcutInCommand(cl.Command, shortcut);
                    if (cmd != null)
                        return cmd;
                }
			}
			return null;
		}

		/// <summary>
		/// Search order: this holder's shortcut map, then associated holders recursively, where
		/// only enabled commands count, then the link trees of merged bars, where a disabled
		/// command can still be returned.
		/// </summary>
		private	CalviNix	_findCommand(Shortcut shortcut)
		{
			// check if this holder has it...
			CalviNix cmd = _shortcuts[shortcut] as CalviNix;
			if (cmd != null && cmd.Enabled)
			{
				return cmd;
			}

			foreach (CalviNixHolder ch in _associatedHolders)
			{
				cmd = ch._findCommand(shortcut);
				if (cmd != null && cmd.Enabled)
				{
					return cmd;
				}
			}

            foreach (IBarInternal bar in _mergedBars)
            {
                foreach (CalviNixLink link in bar.CommandLinks)
                {
                    CalviNix cmd2 = FindShortcutInCommand(link.Command, shortcut);
                    if (cmd2 != null)
                        return cmd2;
                }
            }
            return null;
		}

		public CalviNix		FindCommand(Shortcut shortcut)
		{
			return _findCommand(shortcut);
		}

        #endregion

        #region "Creating Commands"

        /// <summary>
        /// Adds the new command to Commands, so it belongs to this holder.
        /// </summary>
        public CalviNix CreateCommand()
		{
			CalviNix cmd = new CalviNix();
			this.Commands.Add(cmd);
			return cmd;
		}
		public CalviNix CreateCommand(System.Type commandType)
		{
			// Needs a public parameterless constructor on the given type.
			CalviNix cmd = Activator.CreateInstance(commandType) as CalviNix;
			this.Commands.Add(cmd);
			return cmd;
		}

        #endregion

        #region "Customization"
        
		public void	Customize()
		{
			// A new customizer add-in is created for every call.
			CustomizerAddIn	inl = new CustomizerAddIn();           
            inl.ShowCustForm(this);
		}

        #endregion
        
        #region "Merging"

        public void MergeCommandLinks(CalviNixLinks result, CalviNixLinks links1, CalviNixLinks links2)
        {
            // Restores the previous merge result before merging again.
            MergeCommandLinks(result, links1, links2, true);
        }

        public static void MergeCommandLinks(CalviNixLinks result, CalviNixLinks links1, CalviNixLinks links2, bool restore)
        {
            // The bar is recorded in _mergedBars before the owner check, so its links join the
            // shortcut search even when no merge happens below.
            CalviNixHolder holder = GetHolder(result.Bar);
            if (holder != null)
                holder._mergedBars.Add(result.Bar);

            // No merge is done without an owner. Below, the owner is used as a Control for
            // SuspendLayout.
            if (holder == null || holder.Owner == null)
                return;

            Control f = holder.Owner;

            if (restore)
                result.RestoreAfterMerge(true);

            // The merge runs only if AddMergedHandle reports a change. Because of the
            // short-circuit, a true result for links1 means AddMergedHandle is never called for
            // links2.
            if (result.AddMergedHandle(links1) || result.AddMergedHandle(links2))
            {
                // Updates are opened in order and closed in reverse, and layout is suspended on
                // the owner, so the result list changes in one step.
                f.SuspendLayout();  // to minimize flickering
                result.BeginUpdate();
                links1.BeginUpdate();
                links2.BeginUpdate();

                result.SaveBeforeMerge();

                C1VisibleLinks mergedLinks = new C1VisibleLinks(null);
                // Merged into a temporary list without cloning, then swapped into result in one
                // replacement.
                holder._merge(mergedLinks, links1, links2, false);
                result.Clear();
                result.AddRange((ICollection)mergedLinks);

                links2.EndUpdate();
                links1.EndUpdate();
                result.EndUpdate();
                f.ResumeLayout();
            }
        }

        /// <summary>
        /// Drops the bar from the shortcut search and restores both the links and the commands that
        /// the merge replaced.
        /// </summary>
        public void UnmergeCommandLinks(CalviNixLinks result)
        {
            _mergedBars.Remove(result.Bar);

            result.BeginUpdate();

            result.RestoreAfterMerge(true);
            result.RestoreOldCommands();

            result.EndUpdate();
        }
        /// <summary>
        /// Removes both sources from the result, restores links1's commands, clears and restores
        /// links2's bar and reparents its command controls, then re-merges whatever handles remain
        /// in result.
        /// </summary>
        public void UnmergeCommandLinks(CalviNixLinks result, CalviNixLinks links1, CalviNixLinks links2)
        {
            _mergedBars.Remove(result.Bar);

            result.BeginUpdate();

            result.RemoveMergedHandle(links1);
            result.RemoveMergedHandle(links2);

            result.RestoreAfterMerge(false);

            links1.RestoreOldCommands();
            links2.BeginUpdate();
            links2.Bar.VisibleLinks.ClearBase();
            links2.RestoreOldCommands();
            links2.EndUpdate();

            links2.Bar.VisibleLinks.CommandControlsSetParent();

            result.ReMergeRest();
            result.EndUpdate();
        }
        
        #endregion

        #region "Events"

        #region LayoutLoad

        /// <summary>
        /// Each event stores its delegates in a private field through explicit accessors; the
        /// matching On method below raises it when it has subscribers.
        /// </summary>
        private EventHandler _layoutLoadEvent;
        [C1Description("CalviNixHolder.LayoutLoad", "Occurs when layout string must be loaded from app config file.")]
		public	event	EventHandler LayoutLoad
		{
			add    { _layoutLoadEvent += value; }
			remove { _layoutLoadEvent -= value; }
		}
		#endregion
		#region LayoutSave
		private EventHandler _layoutSaveEvent;
        [C1Description("CalviNixHolder.LayoutSave", "Occurs when layout string must be saved in app config file.")]
		public	event	EventHandler LayoutSave
		{
			add    { _layoutSaveEvent += value; }
			remove { _layoutSaveEvent -= value; }
		}
        #endregion
        #region CustomizationStarted
        private EventHandler _customizationStartedEvent;
        [C1Description("CalviNixHolder.CustomizationStarted", "Occurs when customization mode starts.")]
		public	event	EventHandler CustomizationStarted
		{
			add    { _customizationStartedEvent += value; }
			remove { _customizationStartedEvent -= value; }
		}
        #endregion
        #region CustomizationFinished
        private EventHandler _customizationFinishedEvent;
        [C1Description("CalviNixHolder.CustomizationFinished", "Occurs when customization mode finishes.")]
		public	event	EventHandler CustomizationFinished
		{
			add    { _customizationFinishedEvent += value; }
			remove { _customizationFinishedEvent -= value; }
		}
        #endregion
        #region CustomizeToolBarAdded
        private CustomizeToolBarEventHandler _customizeToolBarAddedEvent;
        [C1Description("CalviNixHolder.CustomizeToolBarAdded", "Occurs when a new toolbar is added or a hidden toolbar becomes visible during customization.")]
		public	event	CustomizeToolBarEventHandler CustomizeToolBarAdded
		{
			add    { _customizeToolBarAddedEvent += value; }
			remove { _customizeToolBarAddedEvent -= value; }
		}
        #endregion
        #region CustomizeToolBarRemoved
        private CustomizeToolBarEventHandler _customizeToolBarRemovedEvent;
        [C1Description("CalviNixHolder.CustomizeToolBarRemoved", "Occurs when a visible toolbar is hidden during customization.")]
		public	event	CustomizeToolBarEventHandler CustomizeToolBarRemoved
		{
			add    { _customizeToolBarRemovedEvent += value; }
			remove { _customizeToolBarRemovedEvent -= value; }
		}
        #endregion
        #region CustomizeLinkAdded
        private CustomizeLinkEventHandler _customizeLinkAddedEvent;
        [C1Description("CalviNixHolder.CustomizeLinkAdded", "Occurs when a new command link is added to an existing toolbar during customization.")]
		public	event	CustomizeLinkEventHandler CustomizeLinkAdded
		{
			add    { _customizeLinkAddedEvent += value; }
			remove { _customizeLinkAddedEvent -= value; }
		}
        #endregion
        #region CustomizeLinkRemoved
        private CustomizeLinkEventHandler _customizeLinkRemovedEvent;
        [C1Description("CalviNixHolder.CustomizeLinkRemoved", "Occurs when a command link is removed from a toolbar during customization.")]
		public	event	CustomizeLinkEventHandler CustomizeLinkRemoved
		{
			add    { _customizeLinkRemovedEvent += value; }
			remove { _customizeLinkRemovedEvent -= value; }
		}
        #endregion
        #region CommandClick
        private CommandClickEventHandler _commandClickEvent;
        [C1Description("CalviNixHolder.CommandClick", "Occurs when the command is invoked by the user.")]
		public	event	CommandClickEventHandler CommandClick
		{
			add    { _commandClickEvent += value; }
			remove { _commandClickEvent -= value; }
		}
        #endregion
        #region RecentLinksRunCountChanged
        private EventHandler _recentLinksRunCountChangedEvent;
        [C1Description("CalviNixHolder.RecentLinksRunCountChanged", "Occurs when the value of the RecentLinksRunCount property changes.")]
		public event EventHandler RecentLinksRunCountChanged
		{
			add { _recentLinksRunCountChangedEvent += value; }
			remove { _recentLinksRunCountChangedEvent -= value; }
		}
        #endregion
        #region RecentLinksThresholdChanged
        private EventHandler _recentLinksThresholdChangedEvent;
        [C1Description("CalviNixHolder.RecentLinksThresholdChanged", "Occurs when the value of the RecentLinksRunCount property changes.")]
		public event EventHandler RecentLinksThresholdChanged
		{
			add { _recentLinksThresholdChangedEvent += value; }
			remove { _recentLinksThresholdChangedEvent -= value; }
		}
        #endregion
        #region ShowNonRecentLinksHoverDelayChanged
        private EventHandler _showNonRecentLinksHoverDelayChangedEvent;
        [C1Description("CalviNixHolder.ShowNonRecentLinksHoverDelayChanged", "Occurs when the value of the ShowNonRecentLinksHoverDelay property changes.")]
        public event EventHandler ShowNonRecentLinksHoverDelayChanged
        {
            add { _showNonRecentLinksHoverDelayChangedEvent += value; }
            remove { _showNonRecentLinksHoverDelayChangedEvent -= value; }
        }
        #endregion
        
        #endregion
        
		#region "member properties"

        internal bool AutoGenerated
		{
            // True only for holders auto-created by _assocWithMasterHolder for a parent form that
            // had no holder.
            get { return _autoGenerated; }
		}
        internal CalviNixXML CommandXML
        {
            get { return _commandXML; }
		}

        internal bool ShowNonRecentLinks
        {
            get { return _showNonRecentLinks; }
            set { _showNonRecentLinks = value; }
        }
        internal Rectangle ScreenRect
        {
            get { return _screenRect; }
		}

        internal bool Animate
        {
            // On always animates; System follows the operating system's menu animation setting.
            get { return _animation == C1AnimationEnum.On || _animation == C1AnimationEnum.System && SystemInformation.IsMenuAnimationEnabled; }
        }

        internal int AnimateEffect
        {
            // Returns the second value only when Animation is System and the system's menu fade
            // setting is on, otherwise the first.
            get { return (_animation != C1AnimationEnum.System || !SystemInformation.IsMenuFadeEnabled) ? 0x00040000 : 0x00080000; }
        }
        #endregion
        
        #region "Protected Members"

        protected virtual void OnRecentLinksRunCountChanged(EventArgs e)
		{
			if (_recentLinksRunCountChangedEvent != null)
				_recentLinksRunCountChangedEvent(this, e);
		}

        protected virtual void OnRecentLinksThresholdChanged(EventArgs e)
        {
            if (_recentLinksThresholdChangedEvent != null)
                _recentLinksThresholdChangedEvent(this, e);
        }
        protected virtual void OnShowNonRecentLinksHoverDelayChanged(EventArgs e)
        {
            if (_showNonRecentLinksHoverDelayChangedEvent != null)
                _showNonRecentLinksHoverDelayChangedEvent(this, e);
        }

        protected internal void OnCustomizationStarted(EventArgs e)
		{
			if (_customizationStartedEvent != null)
				_customizationStartedEvent(this, e);
		}
        
        protected internal void OnCustomizationFinished(EventArgs e)
		{
			if (_customizationFinishedEvent != null)
				_customizationFinishedEvent(this, e);
		}
        
        protected internal void OnCustomizeToolBarAdded(CustomizeToolBarEventArgs e)
		{
			if (_customizeToolBarAddedEvent != null)
				_customizeToolBarAddedEvent(this, e);
		}
        
        protected internal void OnCustomizeToolBarRemoved(CustomizeToolBarEventArgs e)
		{
			if (_customizeToolBarRemovedEvent != null)
				_customizeToolBarRemovedEvent(this, e);
		}
        
        protected internal void OnCustomizeLinkAdded(CustomizeLinkEventArgs e)
		{
			if (_customizeLinkAddedEvent != null)
				_customizeLinkAddedEvent(this, e);
		}
        
        protected internal void OnCustomizeLinkRemoved(CustomizeLinkEventArgs e)
		{
			if (_customizeLinkRemovedEvent != null)
				_customizeLinkRemovedEvent(this, e);
		}
	        
        internal void OnCommandClick(CommandClickEventArgs e)
        {
            if (_commandClickEvent != null)
                _commandClickEvent(this, e);
        }

        /// <summary>
        /// Commands without a shortcut are not mapped; a later command with the same shortcut
        /// overwrites the earlier entry.
        /// </summary>
        internal void OnCommandAdded(CalviNix c)
        {
            if (c.Shortcut != Shortcut.None)
                _shortcuts[c.Shortcut] = c;
        }

        /// <summary>
        /// Removes whatever command is mapped to this shortcut.
        /// </summary>
        internal void OnCommandRemoved(CalviNix c)
        {
            _shortcuts.Remove(c.Shortcut);
        }

        /// <summary>
        /// Drops the old key, then maps the command under its current shortcut through
        /// OnCommandAdded.
        /// </summary>
        internal void OnCommandShortcutChanged(CalviNix c, Shortcut oldShortcut)
        {
            if (oldShortcut != Shortcut.None)
                _shortcuts.Remove(oldShortcut);
            OnCommandAdded(c);
        }
        #endregion
        
        #region "Internal"
        
        /// <summary>
        /// In design mode with a container, collects the container's toolbars; otherwise walks the
        /// owner's control tree. The main menu found by the walk is discarded.
        /// </summary>
        internal	void FindAllBars(System.Collections.ArrayList bars)
        {
            C1MainMenu dummy = null;

            if (DesignMode && Container!=null)
            {
                //one exception for Commands - grab them from container...
                foreach(object o in Container.Components)
                    if (o is C1ToolBar)
                        bars.Add(o);
            }
            else
	            s_findAllBars(Owner, bars, ref dummy);
        }

		/// <summary>
		/// Same collection as the instance overload, and also returns the main menu; in design mode
		/// it is the last C1MainMenu among the container's components.
		/// </summary>
		internal static C1MainMenu FindAllBars(CalviNixHolder holder, System.Collections.ArrayList bars)
		{
			if (holder == null)
				return null;

			Control sender = holder.Owner;
			C1MainMenu mainMenu = null;
			if (holder.DesignMode && holder.Container != null)
			{
				foreach (object o in holder.Container.Components)
				{
					if (o is C1ToolBar)
						bars.Add(o);
					else if (o is C1MainMenu)
						mainMenu = o as C1MainMenu;
				}
				return mainMenu;
			}
			s_findAllBars(sender, bars, ref mainMenu);
			return mainMenu;
		}

		/// <summary>
		/// In design mode it collects the container's styled components and then also walks the
		/// owner's tree, so a control found both ways is added twice.
		/// </summary>
		internal static void FindAllStyledControls(CalviNixHolder holder, ArrayList styledControls)
		{
			if (holder == null)
				return;

			Control sender = holder.Owner;
            if (holder.DesignMode && holder.Container != null)
            {
				foreach (object o in holder.Container.Components)
				{
					if (o is IC1StyledControl)
						styledControls.Add(o);
				}
            }
			s_findAllStyledControls(sender, styledControls);
        }

		/// <summary>
		/// Resolution order: the bar's own holder; then, outside design mode, the holder of the
		/// bar's master parent, or of the master parent computed from its control. A design-mode
		/// bar without its own holder yields null.
		/// </summary>
		internal static	CalviNixHolder		GetHolder(IBarInternal bar)
		{
			if (bar != null)
			{
				if (bar.CommandHolder != null)
				{
					return bar.CommandHolder;
				}
				if (!bar.DesignMode)
				{
					if (bar.MasterParent != null)
					{
						CalviNixHolder masterHolder = CommandHolderByForm(bar.MasterParent);
						if (masterHolder != null)
							return masterHolder;
					}
					else if (bar.Control != null)
					{
						Control newMaster = MiscHelper.MasterParent(bar.Control);
						if (newMaster != null)
						{
							CalviNixHolder newMasterHolder = CommandHolderByForm(newMaster);
							if (newMasterHolder != null)
								return newMasterHolder;
						}
					}
				}
			}
			return null;
		}

        /// <summary>
        /// Does nothing on systems without theme support; otherwise forwards to the registry, whose
        /// OnThemeChanged has an empty body.
        /// </summary>
        internal static void OnThemeChanged()
        {
            if (!OSFeature.Feature.IsPresent(OSFeature.Themes))
                return;

            Holders.Instance.OnThemeChanged();
        }

        /// <summary>
        /// Checks only the master's direct associated holders, not deeper levels.
        /// </summary>
        internal bool ContainsInHolder(CalviNixHolder master)
		{
			return master._associatedHolders.Contains(this);
		}
        
		internal	static	CalviNixHolder	ActiveHolder { get { return s_activeHolder; } }
        /// <summary>
        /// Unlike ActiveHolder, scans the registry for the holder whose owner contains the keyboard
        /// focus.
        /// </summary>
        internal static CalviNixHolder FindActiveHolder()
        {
            return Holders.Instance.FindActiveHolder();
        }

        #endregion
        
        #region "Helper Functions"

		/// <summary>
		/// Polling interval, in milliseconds, for retrying association with a master holder.
		/// </summary>
		const int					c_findFormTimerInterval		= 77;
		/// <summary>
		/// Batch size for HolderOnIdle; also used as the 100 ms interval of the idle and modal
		/// timers and as the upper bound of the recent-links properties.
		/// </summary>
		const int					c_maxCommandsPerIdle		= 100;

		private static Stopwatch	s_updatesStopwatch;
        /// <summary>
        /// Called from Application.Idle and from every holder's timer. The first call only starts
        /// the stopwatch, so the first pass comes at least a second later; the registry then runs
        /// every registered holder and, recursively, its associated holders.
        /// </summary>
        private static void OnIdle(object sender, EventArgs e)
        {
            // perform idle processing at most once a second...
            if (s_updatesStopwatch == null)
                s_updatesStopwatch = Stopwatch.StartNew();

            lock(s_updatesStopwatch)
            {
                if (s_updatesStopwatch.ElapsedMilliseconds >= 1000)
                {
                    s_updatesStopwatch = Stopwatch.StartNew();
                    Holders.Instance.PerformIdle();
                }
            }
        }

        /// <summary>
        /// Queries this holder's commands, then each associated holder's, depth first.
        /// </summary>
        private void _performIdle()
        {
            HolderOnIdle();
            foreach (CalviNixHolder holder in _associatedHolders)
                holder._performIdle();
        }

        /// <summary>
        /// Queries at most 100 commands per pass, continuing from where the last pass stopped.
        /// Example: with 250 commands the passes cover 0-99, 100-199, then 200-249 followed by 0-49
        /// after the wrap. With 30 commands each command is queried once per pass.
        /// </summary>
        internal	void			HolderOnIdle()
		{
			if (!_stateUpdateOnIdle || _commands.Count == 0)
				return;
			for (int i = Math.Min(c_maxCommandsPerIdle, _commands.Count), j = 0; j < i; j++)
			{
				if (_nextIdleIdx >= _commands.Count)
					_nextIdleIdx = 0;
				_commands[_nextIdleIdx++].StateQuery();
			}
		}

		/// <summary>
		/// Hooked to the image list's Disposed event, so a disposed list is no longer used.
		/// </summary>
		private	void	DetachImageList(object sender, EventArgs e)
		{
			_imageList = null;
		}

		/// <summary>
		/// Links sort before nulls and non-links, then by ascending MergeOrder. Ties are broken by
		/// position in parent, the list being sorted, which keeps insertion order and so makes
		/// ArrayList.Sort, which is not stable, behave stably.
		/// </summary>
		class MergeComparer : IComparer 
		{
			public IList parent;

			#region IComparer Members

			public int Compare(object x, object y)
			{
				CalviNixLink xl = x as CalviNixLink;
				CalviNixLink yl = y as CalviNixLink;
				if (xl == null)
				{
					if (yl != null)
						return 1;
                    return 0;
				}
				if (yl == null)
				{
					if (xl != null)
						return -1;
                    return 0;
				}

                if (xl.MergeOrder < yl.MergeOrder)
					return -1;
                if (xl.MergeOrder > yl.MergeOrder)
					return 1;
				int xi = parent.IndexOf(xl);
				int yi = parent.IndexOf(yl);
				if (xi < yi)
					return -1;
				if (xi > yi)
					return 1;
                return 0;
			}

			#endregion
		}
        /// <summary>
        /// One shared comparer; _merge sets parent just before sorting and clears it right after.
        /// Recursive merges run inside the loop, before the outer sort starts, so the field is
        /// never needed by two sorts at once.
        /// </summary>
        static readonly MergeComparer	s_mergeComparer = new MergeComparer();

		/// <summary>
		/// Builds the merged link list from src1 followed by src2, so on equal MergeOrder a src1
		/// link sorts before a src2 link. Remove links and CalviNix.Empty links are dropped.
		/// Replace swaps out an earlier Replace or MergeItems link with the same MergeOrder.
		/// MergeItems on two menus merges their children recursively into a new menu.
		/// </summary>
		private	void	_merge(IList to, IList src1, IList src2, bool clonedForMerge = true)
		{
			ArrayList sorted = new ArrayList(src1.Count + src2.Count);
			ArrayList mergedLinks = new ArrayList();
            sorted.AddRange(src1);
            sorted.AddRange(src2);
            for (int i = 0; i < sorted.Count; i++)
			{
				CalviNixLink cl = sorted[i] as CalviNixLink;
                if (cl.Command == CalviNix.Empty)
                    continue;

				switch (cl.MergeType)
				{
					case MenuMerge.Remove:
						break;
					case MenuMerge.Add:
					{
						CalviNixLink newCL = cl.CloneForMerge(clonedForMerge);
						mergedLinks.Add(newCL);
						break;
					}
					case MenuMerge.Replace:
					{
						CalviNixLink newCL = cl.CloneForMerge(clonedForMerge);
						bool found = false;
						for (int j = 0; j < mergedLinks.Count; j++)
						{
							CalviNixLink cl2 = (CalviNixLink)mergedLinks[j];
							if (cl2.MergeOrder == cl.MergeOrder && 
								(cl2.MergeType == MenuMerge.Replace || cl2.MergeType == MenuMerge.MergeItems))
							{
								newCL.MergeOrder = cl2.MergeOrder;
								mergedLinks[j] = newCL;
								found = true;
								break;
							}
						}
						if (found) 
							continue;
						mergedLinks.Add(newCL);
						break;
					}
					case MenuMerge.MergeItems:
						// MergeItems on a link whose command is not a menu is handled as Replace.
						if (!(cl.Command is CalviNixMenu))
							goto case MenuMerge.Replace;
						{
							bool found = false;
						
							for (int j = 0; j < mergedLinks.Count; j++)
							{
								CalviNixLink cl2 = (CalviNixLink)mergedLinks[j];
								if (cl2.Command is CalviNixMenu && cl2.MergeOrder == cl.MergeOrder)
								{
									// Example: File, MergeOrder 0, MergeItems in both lists. The
									// second one builds a new menu copied from the first's
									// command, merges both child link lists into it recursively
									// with cloning, takes the second command's properties, and
									// gives the new menu to the link already in the result list.
									if (cl2.MergeType == MenuMerge.MergeItems)
									{
										CalviNixMenu newMenu = new CalviNixMenu((CalviNixMenu)cl2.Command);
										_merge(newMenu.CommandLinks, ((CalviNixMenu)cl2.Command).CommandLinks, ((CalviNixMenu)cl.Command).CommandLinks);
										newMenu.AssignFrom(cl.Command);
										cl2.Command = newMenu;
										found = true;
										break;
									}
									if (cl2.MergeType == MenuMerge.Replace)
									{
										CalviNixLink newCL = cl.CloneForMerge(clonedForMerge);
										newCL.MergeOrder = cl2.MergeOrder;
										mergedLinks[j] = newCL;
										found = true;
										break;
									}
								}
							}
							if (found)
								continue;
							// A MergeItems menu with no matching link is appended like Add.
							goto case MenuMerge.Add;
						}
					default:
						break;
				}
			}
			s_mergeComparer.parent	= mergedLinks;
			mergedLinks.Sort(s_mergeComparer);
			s_mergeComparer.parent	= null;
			foreach (object o in mergedLinks)
				to.Add(o);
		}

		/// <summary>
		/// Runs only for MDI containers and only when the active child has changed. Steps: undo the
		/// previous child's merge, put back the parent's own links, then merge the new child's
		/// mergeable main menu into the parent's menu, creating that menu first if it does not
		/// exist.
		/// </summary>
		private void _handleMdiMenuMerge()
		{
			Form form = _owner as Form;
			if (form == null || !form.IsMdiContainer)
				return;
			
			if (_mergedChild == form.ActiveMdiChild)
				return;

            CalviNixHolder activeChildHolder = null;
            bool mdiChildHasMenu = false;
			if (form.ActiveMdiChild != null)
			{
				activeChildHolder = Holders.Instance[form.ActiveMdiChild] as CalviNixHolder;
                mdiChildHasMenu = activeChildHolder != null && activeChildHolder.MainMenu != null && activeChildHolder.MainMenu.CanMerge;
			}

			if (_mainMenu == null)// autocreate main menu
			{
				if (mdiChildHasMenu)
				{
					_mainMenu = new C1MainMenu(true);
					_owner.Controls.Add(_mainMenu);
					((IBarInternal)_mainMenu).SetHolderAndMasterForm(this, form);
					_mainMenuAutoCreated = true;
				}
			}
			// don't do mainmenu handling if not required
			if (_mainMenu == null)
				return;

			_mainMenu.MakeSysMDIMenu();
			_mainMenu.CommandLinks.BeginUpdate();

			// Layout is suspended from here until the end so the link swaps repaint once.
			this.Owner.SuspendLayout();  // to minimize flickering

			// old child
			if (_mergedChild != null)
			{
				_mergedChild.Resize -= new EventHandler(MDIChild_Resize);
				CalviNixHolder otherHolder = Holders.Instance[_mergedChild] as CalviNixHolder;
				if (otherHolder != null && otherHolder.MainMenu != null)
				{
					otherHolder.MainMenu.CommandLinks.RestoreOldCommands();
				}
				_mainMenu.SysMDIMenu.HideSysCommands();
			}

			// combining
			if (_unmergedLinks != null)
			{
				_mainMenu.CommandLinks.Clear();
				_mainMenu.CommandLinks.AddRange(_unmergedLinks);
				_mainMenu.CommandLinks.RestoreOldCommands();
				_unmergedLinks = null;
			}
			
			// new child
			_mergedChild = form.ActiveMdiChild;
			if (_mergedChild != null)
			{
				_unmergedLinks = new C1VisibleLinks(null);
				C1VisibleLinks mergedLinks = new C1VisibleLinks(null);
				if (mdiChildHasMenu) // MDI Child Window has CommandLinks
				{

                    // if mainmenu was autocreated, we want to copy the StyleDesriptor
                    if (_mainMenuAutoCreated)
                    {
                        // An auto-created parent menu has no style of its own, so it copies the
                        // child menu's style, colors, background, font and tooltip setting.
                        IBarInternal bar = activeChildHolder.MainMenu as IBarInternal;
                        ((IC1StyledControl)_mainMenu).StyleDescriptor.CopyFrom(((IC1StyledControl)bar).StyleDescriptor,
                            ((IC1StyledControl)bar).BackColor, ((IC1StyledControl)bar).ForeColor,
                            ((IC1StyledControl)bar).BackHiColor, ((IC1StyledControl)bar).ForeHiColor,
                            activeChildHolder.MainMenu.BackgroundImageLayout, activeChildHolder.MainMenu.BackgroundImage);
                        _mainMenu.Font = activeChildHolder.MainMenu.Font;
						_mainMenu.ShowToolTips = activeChildHolder.MainMenu.ShowToolTips;
                    }

					// The child's own menu is hidden, since its links now appear in the parent's
					// merged menu.
					activeChildHolder.MainMenu.Hide();

					_merge(mergedLinks, _mainMenu.CommandLinks, activeChildHolder.MainMenu.CommandLinks);
				}
				else
				{
					mergedLinks.AddRange(_mainMenu.CommandLinks);
				}
				
				// Saves the parent's pre-merge links so the next activation can restore them.
				_unmergedLinks.AddRange(_mainMenu.CommandLinks);
				
				_mainMenu.CommandLinks.Clear();
				// both child menu and mdi menu must have their sys menus together...
				if (_mainMenu.SysMDIMenu.Visible && _mergedChild.ControlBox)
					_mainMenu.CommandLinks.Add(_mainMenu.SysMDIMenu.LinkSys);
				_mainMenu.CommandLinks.AddRange(mergedLinks);
				if (_mergedChild.WindowState == FormWindowState.Maximized)
					_mainMenu.SysMDIMenu.ShowSysCommands();

				_mergedChild.Resize += new EventHandler(MDIChild_Resize);
			}
			
			_mainMenu.CommandLinks.EndUpdate();

			// remove empty auto created mainmenu if no MDI child present
			if (_mainMenuAutoCreated && _mainMenu.CommandLinks.Count == 0)
			{
				((IBarInternal)_mainMenu).SetHolderAndMasterForm(null, null);
				_owner.Controls.Remove(_mainMenu);
				_mainMenu = null;
				_mainMenuAutoCreated = false;
			}			
			this.Owner.ResumeLayout();
		}
		
		/// <summary>
		/// Shows the system commands only while the child is maximized; ignored while the child is
		/// hidden or there is no main menu.
		/// </summary>
		private void MDIChild_Resize(object sender, EventArgs e)
		{
			if (((Form)sender).Visible && _mainMenu != null)
			{
				if (((Form)sender).WindowState == FormWindowState.Maximized)
				{
					_mainMenu.SysMDIMenu.ShowSysCommands();
				}
				else
				{
					_mainMenu.SysMDIMenu.HideSysCommands();
				} 
			}                        
		}

		/// <summary>
		/// Recursive walk of the control tree. The last C1MainMenu met is returned through
		/// mainMenu, toolbars whose Text is MDISysMenu are skipped, and neither main menus nor
		/// toolbars are searched further. Docks add their floating toolbars, then search their
		/// docking tabs and their own children.
		/// </summary>
		private static void s_findAllBars(Control sender, ArrayList toolbars, ref C1MainMenu mainMenu)
		{
			if (sender == null)
				return;
			foreach (Control ctrl in sender.Controls)
			{
				if (ctrl is C1MainMenu)
					mainMenu = ctrl as C1MainMenu;
				else if (ctrl is C1ToolBar)
				{
					C1ToolBar tb = (C1ToolBar)ctrl;
					if (tb.Text != "MDISysMenu")
						toolbars.Add(tb);
				}
				else if (ctrl is CalviNixDock)
				{
					CalviNixDock dock = (CalviNixDock)ctrl;
					foreach (Control c in dock.GetAllFloatingControls())
					{
						if (c is C1ToolBar)
                            toolbars.Add(c as C1ToolBar);
					}
					foreach (DockingTabDragger tdr in dock.TabDraggers)
					{
						if (tdr.Controls.Count == 0)
							continue;
						if (tdr.Controls[0] is C1DockingTab) // only one possibility, but better safe than sorry!
							s_findAllBars(tdr.Controls[0], toolbars, ref mainMenu);
					}
					s_findAllBars(ctrl, toolbars, ref mainMenu);
				}
				else
				{
					s_findAllBars(ctrl, toolbars, ref mainMenu);
				}
			}
        }

		/// <summary>
		/// Unlike the bar walk, this recurses into every control, styled ones included, so styled
		/// controls nested inside other styled controls are also collected.
		/// </summary>
		private static void s_findAllStyledControls(Control Sender, ArrayList styledControls)
		{
			foreach (Control ctrl in Sender.Controls)
			{
				if (ctrl is IC1StyledControl)
					styledControls.Add(ctrl);
				else if (ctrl is CalviNixDock)
				{
					CalviNixDock dock = (CalviNixDock)ctrl;
                    foreach (Control c in dock.GetAllFloatingControls())
					{
						if (c is IC1StyledControl)
							styledControls.Add(c);
					}
					foreach (DockingTabDragger tdr in dock.TabDraggers)
					{
						if (tdr.Controls.Count == 0)
							continue;
						if (tdr.Controls[0] is C1DockingTab) // only one possibility, but better safe than sorry!
							s_findAllStyledControls(tdr.Controls[0], styledControls);
					}
				}
                s_findAllStyledControls(ctrl, styledControls);
			}
		}

		#endregion

		#region "Module-level : sysbuttons, sound events"

		/// <summary>
		/// Without an owner there are no docks to repaint.
		/// </summary>
		internal void ApplyLookAndFeel()
		{
			if (_owner == null)
				return;

			CalviNixDock.InvalidateAllCommandDocks(_owner);
		}

		/// <summary>
		/// Sorts links by order on every toolbar, on the main menu and in every command that is a
		/// menu.
		/// </summary>
		internal void ApplySorting()
		{
			if (_owner == null)
				return;
			ArrayList bars = new ArrayList();
			C1MainMenu mm = FindAllBars(this, bars);
			foreach (C1ToolBar tb in bars)
				tb.CommandLinks.SortOnOrder();
			if (mm != null)
				mm.CommandLinks.SortOnOrder();
			foreach (CalviNix cmd in this.Commands)
			{
				if (cmd is CalviNixMenu)
					((IBarInternal)cmd).CommandLinks.SortOnOrder();
			}
		}
	 
		/// <summary>
		/// Clears each toolbar's measure flag before refreshing it; the main menu and menu commands
		/// are only refreshed.
		/// </summary>
		internal	void RefreshAllBars()
		{
			if (_owner == null)
				return;
			ArrayList bars = new ArrayList();
			C1MainMenu mm = FindAllBars(this, bars);
			foreach (C1ToolBar tb in bars)
			{
				tb.CommandLinks.SetMeasureFlag(false);
				((IBarInternal)tb).Refresh();
			}
			if (mm != null)
				((IBarInternal)mm).Refresh();
			foreach (CalviNix cmd in this.Commands)
			{
				if (cmd is CalviNixMenu)
					((IBarInternal)cmd).Refresh();
			}
		}

        /// <summary>
        /// Uses the instance FindAllBars, so with no owner outside design mode nothing is laid out.
        /// </summary>
        private void PerformToolBarLayout()
        {
            ArrayList bars = new ArrayList();
            FindAllBars(bars);
            foreach (C1ToolBar tb in bars)
                tb.PerformLayout();
        }
		#endregion

		/// <summary>
		/// Throws when the named type does not derive from baseType; an unresolved name also throws
		/// here, since IsAssignableFrom returns false for null.
		/// </summary>
		internal static object CreateClassInstance(string className, Type baseType, string objName)
		{
			Type t = FindTypeByName.Find(className);
			if (!baseType.IsAssignableFrom(t))
				throw new CalviNixException(String.Format("{0} must inherit from {1}.", objName, baseType.FullName));
			object o = Activator.CreateInstance(t);
			if (o == null)
				throw new CalviNixException(String.Format("Could not create {0} of type {1}.", objName, t.FullName));
			return o;
		}

		#region "Layout Persistence"
		
		/// <summary>
		/// Makes the current layout the one LayoutReset and ResetToolbar go back to.
		/// </summary>
		public	void		SaveDefaultLayout()
		{
			_defaultLayout = _commandXML.ToString();
			ApplyLookAndFeel();
		}

		// persisted methods
		public	void		LayoutSaveInAppConfig()
		{
			// _layout is updated from the current bars every time, but written to the config only
			// when both it and the key name are non-empty; any error is swallowed.
			try
			{
				_layout = _commandXML.ToString();
				if	(_layout.Length > 0 && _layoutKeyName.Length > 0)
					_commandXML.WriteConfigKey(_layoutKeyName, _layout);
			}
			catch {}
		}

		public	void		LayoutLoadFromAppConfig()
		{
			// Without a key name nothing happens. Otherwise _layout takes the stored value, which
			// may be empty, and is applied with IsReset cleared; errors are swallowed.
			if	(_layoutKeyName.Length > 0)
			{
				try
				{
					_layout = _commandXML.ReadConfigKey(_layoutKeyName);
					_commandXML.IsReset = false;

					_commandXML.ApplyLayoutString(_layout);
				}
				catch {}
			}
		}

		/// <summary>
		/// Applies the default layout with IsReset set, then resets every associated holder
		/// recursively.
		/// </summary>
		public	void		LayoutReset()
		{
			_commandXML.IsReset = true;
			_commandXML.ApplyLayoutString(_defaultLayout);
            foreach (CalviNixHolder ch in _associatedHolders)
                ch.LayoutReset();
        }

		/// <summary>
		/// Like LayoutReset but only for the named toolbar, and only in this holder.
		/// </summary>
		public	void		ResetToolbar(string name)
		{
			_commandXML.IsReset = true;
			_commandXML.ApplyLayoutString(_defaultLayout, name);
		}
		/// <summary>
		/// The config load depends on AutoSaveLayout; the LayoutLoad event is raised either way,
		/// after the load.
		/// </summary>
		internal	void	OnLayoutLoad(EventArgs e)
		{
			if	(_autoSaveLayout)
			{
				LayoutLoadFromAppConfig();
			}
			if	(_layoutLoadEvent != null)
				_layoutLoadEvent(this, e);
		}
		/// <summary>
		/// The config save depends on AutoSaveLayout; the LayoutSave event is raised either way,
		/// after the save.
		/// </summary>
		internal	void	OnLayoutSave(EventArgs e)
		{
			if(_autoSaveLayout)
			{
				LayoutSaveInAppConfig();
			}
			if(_layoutSaveEvent != null)
				_layoutSaveEvent(this, e); 
		}

        #endregion

        #region hover tooltips
        private bool _showToolbarTooltips = true;
        [C1Category("Behavior")]
        [C1Description("C1ToolBar.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton.")]
        [Editor(typeof(BoolRefEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(CustomBoolConverter))]
        [DefaultValue(true)]
        public bool ShowToolbarTooltips
        {
            get
            {
                return _showToolbarTooltips;
            }
            set
            {
                // Switching toolbar tooltips off also hides a super tooltip that is currently
                // showing.
                if (_showToolbarTooltips != value)
                {
                    _showToolbarTooltips = value;
                    if (!_showToolbarTooltips && _superTooltip != null)
                    {
                        HideSuperTooltip();
                    }
                }
            }
        }

        /// <summary>
        /// Starts false, matching the DefaultValue attribute; switching it off hides any showing
        /// super tooltip.
        /// </summary>
        private bool _showMenuTooltips;
        [C1Category("Behavior")]
        [C1Description("C1MainMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.")]
        [Editor(typeof(BoolRefEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(CustomBoolConverter))]
        [DefaultValue(false)]
        public bool ShowMenuTooltips
        {
            get
            {
                return _showMenuTooltips;
            }
            set
            {
                if (_showMenuTooltips != value)
                {
                    _showMenuTooltips = value;
                    
                    if (!_showMenuTooltips)
                    {
                        HideSuperTooltip();
                    }
                }
            }
        }

        private C1SuperTooltipBase _superTooltip;
        [C1Category("Behavior")]
        [C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
        [DefaultValue(null)]
        public C1SuperTooltipBase SuperTooltip
        {
            set
            {
                // A visible tooltip from the old instance is hidden before the new instance
                // replaces it.
                if (_superTooltip != value)
                {
                    HideSuperTooltip();
                    _superTooltip = value;
                }
            }
            get
            {
                return _superTooltip;
            }
        }

        /// <summary>
        /// Hides only when a super tooltip is assigned and currently active.
        /// </summary>
        private void HideSuperTooltip()
        {
            var stt = this.SuperTooltip;
            if (stt != null && stt.Active)
                stt.Hide();
        }
        #endregion

        #region holders registry

        /// <summary>
        /// Process-wide singleton map from owner control to holder, created once with
        /// double-checked locking on a volatile field. Writes, removals and scans lock the table's
        /// SyncRoot; plain reads do not, which Hashtable allows alongside a single writer.
        /// </summary>
        private sealed class Holders : IHolders
        {
            private Hashtable _holders;
            private static volatile Holders _instance;
            private static object syncRoot = new object();

            private Holders()
            {
                _holders = new Hashtable();
            }

            public static IHolders Instance
            {
                get
                {
                    if (_instance == null)
                    {
                        lock (syncRoot)
                        {
                            if (_instance == null)
                                _instance = new Holders();
                        }
                    }
                    return _instance;
                }
            }

            object IHolders.this[object key]
            {
                get { return _holders[key]; }
                set
                {
                    lock (_holders.SyncRoot)
                    {
                        _holders[key] = value;
                    }
                }
            }

            bool IHolders.Contains(object key)
            {
                return _holders.Contains(key);
            }

            void IHolders.Remove(object key)
            {
                lock (_holders.SyncRoot)
                {
                    _holders.Remove(key);
                }
            }

            /// <summary>
            /// Returns the first registered holder whose owner is on the calling thread and
            /// contains the focus. Hashtable order is unspecified, and entries without an owner are
            /// skipped.
            /// </summary>
            CalviNixHolder IHolders.FindActiveHolder()
            {
                lock (_holders.SyncRoot)
                {
                    foreach (DictionaryEntry de in _holders)
                    {
                        CalviNixHolder holder = (CalviNixHolder)de.Value;
                        Control owner = holder.Owner;
                        if (owner != null && !owner.InvokeRequired && owner.ContainsFocus)
                            return holder;
                    }
                }
                return null;
            }

            /// <summary>
            /// Runs the idle pass for every registered holder while holding the lock; each holder
            /// also covers its associated holders.
            /// </summary>
            void IHolders.PerformIdle()
            {
                lock (_holders.SyncRoot)
                {
                    foreach (DictionaryEntry de in _holders)
                        ((CalviNixHolder)de.Value)._performIdle();
                }
            }

            void IHolders.OnThemeChanged()
            {
            }
        }

        /// <summary>
        /// Instance is exposed through this interface, and Holders implements every member
        /// explicitly.
        /// </summary>
        private interface IHolders
        {
            CalviNixHolder FindActiveHolder();
            void OnThemeChanged();
            void PerformIdle();
            object this[object key] { get; set; }
            bool Contains(object key);
            void Remove(object key);
        }

        #endregion
    }
}
