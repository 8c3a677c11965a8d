namespace C1.Win.Command
{
	/// <summary>
	/// Class for version of docking system that collects
	/// all tabs and docks into two arrays
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class AllDockingTabs
	{
		#region ** Member Fields

		/// <summary>
		/// Fields that hold the form and the two data structures
		/// </summary>
		private System.Windows.Forms.Form _form;
		private CalviNixDockReflector[] _dockRef;
		private C1DockingTabReflector[] _tabRef;
		#endregion

		#region ** Constructors

		/// <summary>
		/// Empty constructor necessary for serialization
		/// </summary>
		public AllDockingTabs() {}

		/// <summary>
		/// This constructor is used during storage and collects all the
		/// tabs and docks for a particular form
		/// </summary>
		/// <param name="form"></param>
		internal AllDockingTabs(System.Windows.Forms.Form form, string[] pageProperties)
		{
			_form = form;

			// Go through the collection and collect each of the docking tab info
			C1Stack stack = CalviNixDock.FindAllChildren(_form, typeof(C1DockingTab), typeof(CalviNixDock));

			// Filter the controls through the layout check
			for (int x=0; x<stack.Count; )
				if (!C1DockingTab.CheckLayoutExclude((System.Windows.Forms.Control)stack[x]))
					stack.RemoveAt(x);
				else
					x++;

			// When no controls pass the filter, the array stays null. Because of IsNullable=false
			// the array is then left out of the XML, and after loading it is still null.
			if (stack.Count > 0)
			{
				_tabRef = new C1DockingTabReflector[stack.Count];
				int i = 0;
				foreach(C1DockingTab tab in stack)
				{
					// Unnamed tabs get a generated name here because restore finds tabs only by
					// name. The number is the tab's position in this filtered list, or the next one
					// not yet taken on the form.
					if (tab.Name == "")
						tab.Name = FreeName(_form, "RuntimeDockingTab_", i, typeof(C1DockingTab));

					// Each reflector keeps a live reference to the tab, so its properties are read
					// from the control at the moment of serialization.
					_tabRef[i++] = new C1DockingTabReflector(tab, pageProperties);
				}
			}

			// Go through the collection and collect each of the command dock info
			stack = CalviNixDock.FindAllChildren(_form, typeof(CalviNixDock), null);

			// Filter the controls through the layout check
			for (int x=0; x<stack.Count; )
				if (!C1DockingTab.CheckLayoutExclude((System.Windows.Forms.Control)stack[x]))
					stack.RemoveAt(x);
				else
					x++;

			if (stack.Count > 0)
			{
				_dockRef = new CalviNixDockReflector[stack.Count];
				int i = 0;
				foreach(CalviNixDock dock in stack)
				{
					_dockRef[i++] = new CalviNixDockReflector(dock, pageProperties);
				}
			}
		}

		/// <summary>
		/// The command dock reflectors
		/// </summary>
		[System.Xml.Serialization.XmlArray(IsNullable=false)] 
		public CalviNixDockReflector[] CommandDocks 
		{ 
			get { return _dockRef; }
			set { _dockRef = value; }
		}

		/// <summary>
		/// The docking tab reflectors
		/// </summary>
		[System.Xml.Serialization.XmlArray(IsNullable=false)] 
		public C1DockingTabReflector[] DockingTabs
		{
			get { return _tabRef; }
			set { _tabRef = value; }
		}

		#endregion

		#region ** Public Methods

		/// <summary>
		/// This method is called to restore the previously stored docks and tabs
		/// </summary>
		/// <param name="form"></param>
		public void Restore(System.Windows.Forms.Form form) 
		{
			form.SuspendLayout();
			// Go through the collection and collect each of the docking tab info
			C1Stack stack = CalviNixDock.FindAllChildren(form, typeof(C1DockingTab), typeof(CalviNixDock));

			// Tabs are restored only when the form already holds at least one docking tab outside
			// a command dock and a tab array was loaded.
			if (stack.Count > 0 && _tabRef != null)
			{
				// Restore the docking tabs
				foreach(C1DockingTabReflector r in DockingTabs)
					if (r != null && r != null) r.Restore(form);
			}

			// Go through the collection and collect each of the command dock info
			stack = CalviNixDock.FindAllChildren(form, typeof(CalviNixDock), null);

			// Docks are restored only when the form already has a command dock, because new docks
			// are found or created through an existing one.
			if (stack.Count > 0 && _dockRef != null)
			{
				// See if we need to restore this layout with the the toolbars in a different
				// parent control.

				// First, get the parent control.
				System.Windows.Forms.Control parent = null;
				bool sameParentedControls = true;
				// The loop stops at the first dock whose parent differs from the first dock's
				// parent. Docks that FindOrCreateDock cannot supply take no part in the check.
				for (int i = 0; i < this.CommandDocks.Length; i++)
				{
					// Any existing command dock works as the entry point for FindOrCreateDock, so
					// the first one found on the form is used.
					CalviNixDock createdDock = (CalviNixDock)stack[0];
					createdDock = createdDock.FindOrCreateDock(this.CommandDocks[i].Id, this.CommandDocks[i].Name);

					if (createdDock != null)
					{
						if (i == 0) parent = createdDock.Parent;
						else if (parent != createdDock.Parent)
						{
							sameParentedControls = false;
							break;
						}
					}
				}

				// Next, if all docks share the same parent control (usually the form...), restore
				// the original zorder of the controls.
				if (sameParentedControls)
				{
					// The first dock keeps its current child index, and each later dock is moved
					// to the next index in stored order. If the first dock sits at index 3, the
					// second is set to 4 and the third to 5.
					int zOrder = -1;
					for (int i = 0; i < this.CommandDocks.Length; i++)
					{
						CalviNixDock createdDock = (CalviNixDock)stack[0];
						createdDock = createdDock.FindOrCreateDock(this.CommandDocks[i].Id, this.CommandDocks[i].Name);

						if (createdDock != null)
						{
							System.Windows.Forms.Control createdParent = createdDock.Parent;
							if (i == 0)
							{
								zOrder = createdParent.Controls.GetChildIndex(createdDock);
							}
							else
							{
								createdParent.Controls.SetChildIndex(createdDock, zOrder);
							}
							zOrder++;
						}
					}
				}

				// Then, just restore the toolbars
				foreach(CalviNixDockReflector r in this.CommandDocks)
				{
					// Static reference doesn't matter since they are all static
					CalviNixDock createdDock = (CalviNixDock)stack[0];
					createdDock = createdDock.FindOrCreateDock(r.Id, r.Name);

					if (createdDock != null)
						r.Restore(createdDock);
				}
			}

			// Runs while layout is still suspended, so the form lays out once with the final
			// z-order.
			CorrectLayout(form);
			form.ResumeLayout();
		}

		// We need to make sure menus, ribbons, status strips and toolbar docks are laid out properly.
		private void CorrectLayout(System.Windows.Forms.Control form)
		{
			System.Collections.Generic.List<System.Windows.Forms.Control> backList = new System.Collections.Generic.List<System.Windows.Forms.Control>();
			foreach (System.Windows.Forms.Control c in form.Controls)
			{
				bool isToolBarDock = (c is CalviNixDock) && ((CalviNixDock)c).IsToolBarDock;
				// Menus and ribbons are matched by their type name. Status strips count only when
				// docked to the top or bottom.
				if (c.GetType().Name.Contains("Menu") || c.GetType().Name.Contains("Ribbon")
					|| c is System.Windows.Forms.StatusStrip && (c.Dock==System.Windows.Forms.DockStyle.Top || c.Dock==System.Windows.Forms.DockStyle.Bottom)
					|| (isToolBarDock))
				{
					// SendToBack runs in list order, so the last control sent ends up furthest
					// back, and in docking the furthest back is laid out outermost. Toolbar docks
					// are inserted at the front of the list, so menus, ribbons and status strips
					// are sent back after them and stay on the outer edge of the form.
					if (isToolBarDock) backList.Insert(0, c);
					else backList.Add(c);
				}
			}

			foreach (System.Windows.Forms.Control c in backList)
				c.SendToBack();
		}


		#endregion

		#region ** Static Methods

		// null-safe method to determine whether P is a parent
		// recursively in another control C
		internal static bool IsParentOf(System.Windows.Forms.Control parent, System.Windows.Forms.Control child) 
		{
			// Control.Contains searches all descendants, not only the direct children.
			if (parent == null || child == null) return false;
			return parent.Contains(child);
		}

		/// <summary>
		/// Returns prefix + n for the first n from the given one that no control of the type under
		/// parent is named yet.
		/// </summary>
		internal static string FreeName(System.Windows.Forms.Control parent, string prefix, int n, System.Type type)
		{
			while (FindNamedControl(parent, prefix+n.ToString(), type) != null)
				n++;
			return prefix+n.ToString();
		}

		/// <summary>
		/// This method is used to find a named control
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static System.Windows.Forms.Control FindNamedControl(System.Windows.Forms.Control parent,string text, System.Type type)
		{
			// If the we're passed in a null string, just bail
			if (MiscHelper.IsEmptyString(text)) return null;

			System.Windows.Forms.Control found = null;

			// Go through all the children and look for the control -- but
			// don't go into the MdiClient
			foreach(System.Windows.Forms.Control control in parent.Controls)
			{
				// The search is depth first and returns the first control that matches both type
				// and name. It never descends into an MdiClient.
				if (type.IsAssignableFrom(control.GetType()) && control.Name == text)
					return control;
				else if (!(control is System.Windows.Forms.MdiClient) && control.Controls.Count > 0)
					found = FindNamedControl(control,text,type);

				// Pages that are closed still belong to the tab's root creator, so they can be
				// found there by name.
				if (found == null && control is C1DockingTab)
					found = ((C1DockingTab)control).RootCreator.FindClosed(text);

				if (found != null)
					return found;
			}

			// If this control is possibly a form look in all the owned forms
			// for the control -- MakePane dragging causes these to be created
			// outside the form's bounding rect.
			if (parent is System.Windows.Forms.Form)
			{
				System.Windows.Forms.Form form = (System.Windows.Forms.Form)parent;
				// Only draggers with exactly one child are searched, and only that child and its
				// direct children are checked.
				foreach(System.Windows.Forms.Form owned in form.OwnedForms)
				{
					// See if this is a dragger form and look for the control in it
					if (owned is DockingTabDragger && owned.Controls.Count == 1)
					{
						System.Windows.Forms.Control control = owned.Controls[0];
						if (type.IsAssignableFrom(control.GetType()) && control.Name == text)
							return control;
						foreach(System.Windows.Forms.Control tabcontrol in control.Controls)
							if (type.IsAssignableFrom(tabcontrol.GetType()) && tabcontrol.Name == text)
								return tabcontrol;
					}
				}
			}

			return null;
		}
		#endregion
	}

	/// <summary>
	/// Class for helping preserve a command dock
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class CalviNixDockReflector
	{
		#region ** Member Fields

		// Object being stored
		private CalviNixDock	_dock;
		private int _id;
		private string _name;
		private int _backColor;
		private C1DockingTabReflector[] _docktabRef;
		private C1DockingTabReflector[] _dragtabRef;
		private System.Drawing.Size _size = System.Drawing.Size.Empty;

		#endregion

		#region ** Constructors

		/// <summary>
		/// Empty constructor necessary for serialization
		/// </summary>
		public CalviNixDockReflector() {}

		/// <summary>
		/// This constructor is used during the storage process
		/// </summary>
		/// <param name="dock">CalviNixDock</param>
		internal CalviNixDockReflector(CalviNixDock dock, string[] pageProperties)
		{
			// While _dock is set, the properties below read live values from the dock. After
			// deserialization they return the stored fields instead.
			_dock = dock;

			// Go through the collection and collect each of the docking tab info
			C1Stack stack = CalviNixDock.FindAllChildren(_dock, typeof(C1DockingTab), typeof(CalviNixDock));
			
			// Filter the controls through the layout check
			for (int x=0; x<stack.Count; )
				if (!C1DockingTab.CheckLayoutExclude((System.Windows.Forms.Control)stack[x]))
					stack.RemoveAt(x);
				else
					x++;

			if (stack.Count > 0)
			{
				_docktabRef = new C1DockingTabReflector[stack.Count];
				int i = 0;
				foreach(C1DockingTab tab in stack)
				{
					if (tab.Name == "")
						tab.Name = AllDockingTabs.FreeName(MiscHelper.MasterParent(_dock), "RuntimeDockingTab_", i, typeof(C1DockingTab));
					_docktabRef[i++] = new C1DockingTabReflector(tab, pageProperties);
				}
			}

			// Record the tab draggers collection
			if (_dock.TabDraggers.Count > 0)
			{
				// The array has one slot per dragger, but a dragger whose first control is not a
				// C1DockingTab fills no slot. Such slots stay null, and Restore skips null
				// entries.
				_dragtabRef = new C1DockingTabReflector[_dock.TabDraggers.Count];
				int j = 0;
				foreach(DockingTabDragger dragger in _dock.TabDraggers)
				{
					if (dragger.Controls.Count > 0 && 
						dragger.Controls[0] is C1DockingTab)
						_dragtabRef[j++] = new C1DockingTabReflector(dragger.Controls[0] as C1DockingTab, pageProperties);
				}
			}
		}


		#endregion

		#region ** Public Properties

		/// <summary>
		/// The id value of the dock being stored
		/// </summary>
		public int Id { get { return _dock != null ? _dock.Id : _id; } set { _id = value; } }

		/// <summary>
		/// The name of the dock
		/// </summary>
		public string Name { get { return _dock != null ? _dock.Name : _name; } set { _name = value; } }

		/// <summary>
		/// The size of the dock. Should be empty for toolbardocks.
		/// </summary>
		public System.Drawing.Size Size { get { return _dock != null ? DpiService.ScaleToDefaultDpi(_dock, _dock.Size) : _size; } set { _size = value; } }

		/// <summary>
		/// The backcolor of the dock.
		/// </summary>
		public int BackColor { get { return _dock != null ? _dock.BackColor.ToArgb() : _backColor; } set { _backColor = value; } }

		/// <summary>
		/// The supplied DockingTab Tab array. Fxcop doesn't like arrays in get
		/// </summary>
		[System.Xml.Serialization.XmlArray(IsNullable=false)] public C1DockingTabReflector[] DockingTabs {	get { return _docktabRef; }	set { _docktabRef = value; } }
		[System.Xml.Serialization.XmlArray(IsNullable=false)] public C1DockingTabReflector[] DragDockingTabs {	get { return _dragtabRef; } set { _dragtabRef = value; } }

		#endregion

		#region ** Public Methods

		/// <summary>
		/// Restore the values for this dock
		/// </summary>
		/// <param name="dock"></param>
		public void Restore(CalviNixDock dock)
		{
			// Apply the 'simple' properties
			dock.BackColor = System.Drawing.Color.FromArgb(_backColor);
			// The back color is always applied, even when the dock has no tabs to restore.
			if (_docktabRef == null && _dragtabRef== null) return;

			// Suspend the layout
			dock.SuspendLayout();
			// Create static tabs
			if (_docktabRef != null)
			{
				foreach(C1DockingTabReflector r in this.DockingTabs)
					if (r != null && r != null) r.Restore(dock);
			}

			// The dock size is applied only when both sides are positive, so a toolbar dock that
			// stores an empty size keeps its current size. It is set after the static tabs are
			// mounted and before the floating tabs are created.
			if (_size.Height > 0 && _size.Width > 0)
				dock.Size = DpiService.ScaleToDeviceDpi(dock, _size);


			// First create the floating tabs
			if (_dragtabRef != null)
			{
				foreach(C1DockingTabReflector r in this.DragDockingTabs)
					if (r != null && r != null) r.Restore(dock);
			}

			// Now create the static tabs again (to handle stacking issues)
			if (_docktabRef != null)
			{
				// The static tabs are restored a second time after the floating tabs. This way
				// they are the last tabs applied to the dock, which settles their stacking against
				// the floating windows.
				foreach(C1DockingTabReflector r in this.DockingTabs)
					if (r != null && r != null) r.Restore(dock);
			}

			// Set the MovedControl to null so it doesn't get recreated
			((ILayoutable)dock).MovedControl = null;
			dock.ResumeLayout();
		}

		#endregion
	}

	/// <summary>
	/// Reflector class for helping preserve a single dockingtabpage
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class C1DockingTabPageReflector
	{
		#region ** Member Fields
		private C1DockingTabPage _owner;
		private int _childIndex;
		private string _name = string.Empty;
		private bool _tabVisible = true;
		#endregion

		#region ** Constructors

		/// <summary>
		/// Empty constructor necessary for serialization
		/// </summary>
		public C1DockingTabPageReflector() {}

		/// <summary>
		/// Constructor used during the storage process
		/// </summary>
		/// <param name="owner"></param>
		internal C1DockingTabPageReflector(C1DockingTabPage owner, string[] pageProperties)
		{
			_owner = owner;

			// Save any properties that client have specified
			SaveProperties(pageProperties);
		}
		
		#endregion

		#region ** Public Properties

		/// <summary>
		/// Return the name of the tab
		/// </summary>
		public string Name { get { return _owner != null ? _owner.Name : _name; }	set { _name = value; } }

		/// <summary>
		/// Sets whether the tab will be visible on restore
		/// </summary>
		public bool TabVisible { get { return _owner != null ? _owner.TabVisible : _tabVisible; } set { _tabVisible = value; } }

		/// <summary>
		/// Get the zorder of the page in the create
		/// </summary>
		public int ChildIndex { get {return _owner != null ? _owner.Parent.Controls.GetChildIndex(_owner) : _childIndex; } set { _childIndex = value; } }

		/// <summary>
		/// A key, value array that contains all serializable properties.
		/// </summary>
		public SerializableProperty[] Properties
		{
			get;
			set;
		}

		#endregion

		#region ** Internal Methods

		/// <summary>
		/// Internal method for persisting prperties
		/// </summary>
		/// <param name="pageProperties"></param>
		internal void SaveProperties(string[] pageProperties)
		{
			// With no property list, Properties stays null and nothing is restored for this page
			// later.
			if (pageProperties == null) return;
			System.Type type = _owner.GetType();

			System.Collections.Generic.List<SerializableProperty> props = new System.Collections.Generic.List<SerializableProperty>();
			foreach (string s in pageProperties)
			{
				// Only public properties found by name are saved. Null values are skipped, and
				// every saved value is stored as its ToString text, or a color as its ARGB value.
				System.Reflection.PropertyInfo pi = type.GetProperty(s);
				if (pi != null)
				{
					object value = pi.GetValue(_owner, null);
					// The value is also kept when it is a string at run time, even if the declared
					// property type is not in the supported list.
					if (value is System.Drawing.Color)
						props.Add(new SerializableProperty(s, ((System.Drawing.Color)value).ToArgb().ToString()));
					else if (value != null && (IsSerializableType(pi.PropertyType) || value is string))
						props.Add(new SerializableProperty(s, value.ToString()));
				}
			}

			if (props.Count > 0)
				this.Properties = props.ToArray();
		}

		internal void RestoreProperties(System.Windows.Forms.Control c)
		{
			// Values that do not parse for their property type are skipped silently, and the
			// property keeps its current value.
			if (c != null && this.Properties != null)
			{
                System.Type type = c.GetType();

				foreach (SerializableProperty prop in this.Properties)
				{
					if (prop.Name == null) continue;
					System.Reflection.PropertyInfo pi = type.GetProperty(prop.Name);
					if (pi != null)
					{
						if (pi.PropertyType == typeof(string))
							pi.SetValue(c, prop.Value, null);
						else if (pi.PropertyType == typeof(int))
						{
							int value;
							if (int.TryParse(prop.Value,out value))
								pi.SetValue(c, value, null);
						}
						else if (pi.PropertyType == typeof(bool))
						{
							bool value;
							if (bool.TryParse(prop.Value,out value))
								pi.SetValue(c, value, null);
						}
						else if (pi.PropertyType == typeof(System.Drawing.Color))
						{
							// A color is accepted either as a whole-number ARGB value or as a
							// known color name. Any other text leaves the color unchanged.
							int value;
							if (int.TryParse(prop.Value, out value))
								pi.SetValue(c, System.Drawing.Color.FromArgb(value), null);
							else if (System.Drawing.Color.FromName(prop.Value).IsEmpty == false)
								pi.SetValue(c, System.Drawing.Color.FromName(prop.Value), null);
						}
						else if (pi.PropertyType.IsEnum && System.Enum.IsDefined(pi.PropertyType, prop.Value))
						{
							pi.SetValue(c, System.Enum.Parse(pi.PropertyType, prop.Value), null);
						}
						else if (pi.PropertyType == typeof(float))
						{
							float value;
							if (float.TryParse(prop.Value, out value))
								pi.SetValue(c, value, null);
						}
						else if (pi.PropertyType == typeof(double))
						{
							double value;
							if (double.TryParse(prop.Value, out value))
								pi.SetValue(c, value, null);
						}
						else if (pi.PropertyType == typeof(decimal))
						{
							decimal value;
							if (decimal.TryParse(prop.Value, out value))
								pi.SetValue(c, value, null);
						}
						else
						{
							// For any other property type the raw string is assigned, and a
							// failure is ignored, so one bad property does not stop the rest.
							try
							{
								pi.SetValue(c, prop.Value, null);
							} catch (System.Exception) { }
						}

					}
				}

			}
		}

		private bool IsSerializableType(System.Type type)
		{
			return type.IsEnum // Serializes as enum.ToString()
				|| type == typeof(string) // Serializes as string
				|| type == typeof(int) // Will serialize as int.toString()
				|| type == typeof(bool) // True or False
				|| type == typeof(System.Drawing.Color) // stores as argb value
				|| type == typeof(float) // string
				|| type == typeof(double) // string
				|| type == typeof(decimal); // string
			
		}

		#endregion

		#region ** Internal Types

		/// <summary>
		/// A struct that simply stores a property key and a property value.
		/// Using a struct, because of serialization issues.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public struct SerializableProperty
		{
			/// <summary>
			/// The name of the property
			/// </summary>
			public string Name;


			/// <summary>
			/// The value of the property
			/// </summary>
			public string Value;

			/// <summary>
			/// Initializes a new instance of the <see cref="SerializableProperty"/> struct.
			/// </summary>
			/// <param name="name">The name.</param>
			/// <param name="value">The value.</param>
			public SerializableProperty(string name, string value)
			{
				this.Name = name;
				this.Value = value;
			}
		}

		#endregion
	}
	/// <summary>
	/// Reflector class for DockingTab
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class C1DockingTabReflector
	{
		#region ** Member Fields
		private C1DockingTab							_owner;
		private C1DockingTabPageReflector[]				_pageRef;

		// Fields for stretching the tab
		private bool									_autoHiding;
		private bool									_floating;
		private bool									_isBand1;
		private System.Drawing.Size						_size = System.Drawing.Size.Empty;
		/// <summary>
		/// Stays 200 when the XML holds no slide size.
		/// </summary>
		private int										_slideSize = 200;
		private System.Drawing.Point					_location = System.Drawing.Point.Empty;
		private System.Drawing.Rectangle				_oldBounds = System.Drawing.Rectangle.Empty;
		private string									_name = string.Empty;
		/// <summary>
		/// Stays -1, meaning no selection, when the XML holds no selected index.
		/// </summary>
		private int										_selectedIndex = -1;
		private System.Drawing.Point					_parentLocation = System.Drawing.Point.Empty;
		private string                                  _parentName = string.Empty;
		private string									_creator = string.Empty;
		private string                                  _dockToRestoreTo = "";
		#endregion

		#region ** Constructors

		/// <summary>
		/// Empty constructor necessary for serialization
		/// </summary>
		public C1DockingTabReflector() {}

		/// <summary>
		/// Constructor used during the storage process
		/// </summary>
		/// <param name="owner"></param>
		internal C1DockingTabReflector(C1DockingTab owner, string[] pageProperties)
		{
			_owner = owner;

			if (_owner.TabPages.Count > 0)
			{
				// Create the reflector collection
				_pageRef = new C1DockingTabPageReflector[_owner.TabPages.Count];
				int i = 0;
				// Record the collection of tabs
				foreach(C1DockingTabPage page in _owner.TabPages)
				{
					// Name the page if necessary
					if (page.Name == "")
						page.Name = AllDockingTabs.FreeName(MiscHelper.MasterParent(_owner), "RuntimeTabPage_", i, typeof(C1DockingTabPage));

					// Create the reflector
					_pageRef[i++] = new C1DockingTabPageReflector(page, pageProperties);
				}
			}
		}
		
		#endregion

		#region ** Public Properties

		/// <summary>
		/// Needed for serialization issues
		/// </summary>
		[System.Xml.Serialization.XmlArray(IsNullable=false)]	public C1DockingTabPageReflector[] DockingTabPages { get { return _pageRef; } set { _pageRef = value; } }

		/// <summary>
		/// Return the name of the DockingTab 
		/// </summary>
		public string Name {get { return _owner != null ? _owner.Name : _name; } set { _name = value; }	}

		/// <summary>
		/// Return the creator
		/// </summary>
		public string CreatorDockingTab {get { return (_owner != null && _owner.CreatorDockingTab != null) ? _owner.CreatorDockingTab.Name : _creator; } set { _creator = value; }	}

		/// <summary>
		/// Return the size of the DockingTab
		/// </summary>
		public System.Drawing.Size Size {get { return _owner != null ? DpiService.ScaleToDefaultDpi(_owner, _owner.Size) : _size; } set { _size = value; }	}

		/// <summary>
		/// Sets/gets the slidesize
		/// </summary>
		public int SlideSize { get { return _owner != null ? DpiService.ScaleToDefaultDpi(_owner, _owner.SlideSize): _slideSize; } set { _slideSize = value; } }

		/// <summary>
		/// Return the previous bounds of the DockingTab
		/// </summary>
		public System.Drawing.Rectangle OldBounds
		{
			// Sizes and positions are stored at the default DPI and scaled back to the device DPI
			// on restore, so a layout saved on one display scale fits another.
			get { return _owner != null ? DpiService.ScaleToDefaultDpi(_owner, _owner.OldBounds) : _oldBounds; }
			set { _oldBounds = value;	}
		}

		// Return the location of the DockingTab
		public System.Drawing.Point Location {get { return _owner != null ? DpiService.ScaleToDefaultDpi(_owner, _owner.Location) : _location;	} 	set {	_location = value;	} }

		// Return the parent of the DockingTab
		public string ParentName {get { return (_owner != null && _owner.Parent != null) ? _owner.Parent.Name : _parentName; }	set { _parentName = value; } }
		public System.Drawing.Point ParentLocation
		{
			get
			{
				if (_owner != null && _owner.Parent != null)
				{
					System.Windows.Forms.Control parent = _owner.Parent;
					// A parent that scales itself is measured at its own DPI; otherwise the tab's
					// DPI is used.
					return (parent is IScalableControl) ? DpiService.ScaleToDefaultDpi(parent, parent.Location) : DpiService.ScaleToDefaultDpi(_owner, parent.Location);
				}
				return _parentLocation;
			}
			set { _parentLocation = value;	}
		}

		// Return if the DockingTab is auto hiding
		public bool AutoHiding {	get { return _owner != null ? _owner.AutoHiding : _autoHiding; } set {_autoHiding = value;	}	}

		// Return if the DockingTab is floating
		public bool Floating {	get { return _owner != null ? _owner.Floating : _floating; } set {_floating = value;	}	}

		// Return the currently selected index 
		public int SelectedIndex {	get { return _owner != null ? _owner.SelectedIndex : _selectedIndex; } set {_selectedIndex = value;	}	}

		// Return the IsBand1 flag of the DockingTab
		[System.ComponentModel.DefaultValue(false)]
		public bool IsBand1 { get { return _owner != null ? _owner.IsBand1 : _isBand1; } set { _isBand1 = value; } }

		[System.ComponentModel.DefaultValue("")]
		public string DockToRestoreTo { get { return (_owner != null && _owner.DockToRestoreTo != null) ? _owner.DockToRestoreTo.Name : _dockToRestoreTo; } set { _dockToRestoreTo = value; } }
		#endregion

		#region ** Public Methods
		/// <summary>
		/// Restore the values to a command dock.
		/// </summary>
		/// <param name="dock"></param>
		public void Restore(CalviNixDock dock)
		{
			Restore((System.Windows.Forms.Control)dock);
		}
		
		
		internal void Restore(System.Windows.Forms.Control control)
		{
			C1DockingTab tab = null;

			// Suspend the layout
			control.SuspendLayout();

			try
			{
				// Names are looked up from the topmost parent, so a tab can be found even if it
				// now sits in another container or a floating window.
				System.Windows.Forms.Control root = MiscHelper.MasterParent(control);

				bool dummyCreated = false;
				C1DockingTab dockCreator = null;

				// See if the tab already exists
				System.Windows.Forms.Control found = AllDockingTabs.FindNamedControl(root, Name, typeof(C1DockingTab)); 

				// If no pages were stored simply remember and hide this tab
				if (_pageRef == null)
				{
					if (found != null)
					{
						tab = found as C1DockingTab;
						if (!tab.Dummy)
						{
							// Apply the previous size
							if (AutoHiding)
								tab.Size = DpiService.ScaleToDeviceDpi(tab, this.OldBounds.Size);
							else if (this.Size.Height > 0 && this.Size.Width > 0)
								tab.Size = DpiService.ScaleToDeviceDpi(tab, Size);
							tab.SlideSize = DpiService.ScaleToDeviceDpi(tab, SlideSize);
							tab.Visible = false;
						}
					}
					return;
				}

				// If the tab doesn't exist create a dummy tab with the info provided
				if (found == null)
				{
					// We need to create a dummy tabcollection -- use the creator name
					if (MiscHelper.IsEmptyString(CreatorDockingTab)) return;

					// If we didn't find it, we cannot recreate it
					found = AllDockingTabs.FindNamedControl(root,CreatorDockingTab,typeof(C1DockingTab));
					if (found == null) return;

					// Create it
					dummyCreated = true;
					// The dummy takes its behavior flags from the creator now, and its look is
					// copied after it has been mounted.
					tab = new C1DockingTab(true);
					tab.Name = this.Name;

					// Note that this is a dummy tab for identification later
					tab.Dummy = true;

					// Set the creator information
					dockCreator = found as C1DockingTab;
					tab.SetCreator(dockCreator);

					// copy the "CanCloseTabs"
					tab.CanCloseTabs = dockCreator.CanCloseTabs;
				}
				else
				{
					// get the current tabcollection
					tab = found as C1DockingTab;
				}

				// Every change up to EndUpdate is batched on the tab.
				tab.BeginUpdate();
				// See if the tab is mounted to a control
				if (this.Floating && control is CalviNixDock)
				{
					CalviNixDock dock = (CalviNixDock)control;
					tab.MasterDock = dock;
					// A tab that already floats keeps its dragger, which is only resized and
					// moved.
					if (tab.Parent is DockingTabDragger)
					{
						tab.Parent.ClientSize = DpiService.ScaleToDeviceDpi(tab.Parent, this.Size);
						tab.Parent.Location = DpiService.ScaleToDeviceDpi(tab.Parent, this.ParentLocation);
					}
					else
					{
						// A new dragger gets the scaled location and size and floats at that same
						// location. The floating-window event is raised only for draggers made
						// here.
						DockingTabDragger dragger = new DockingTabDragger(tab,DpiService.ScaleToDeviceDpi(tab, this.ParentLocation),dock,true, DpiService.ScaleToDeviceDpi(tab,this.Size),dockCreator);
						dragger.Float(DpiService.ScaleToDeviceDpi(tab, this.ParentLocation));

						DockingManagers.For(tab).OnFloatingWindowCreated(new FloatingWindowCreatedEventArgs(dragger));
					}
				}
				else	// Remount it
				{
					// The tab goes back to its original parent if a control with that name still
					// exists, or else onto the control passed in.
					if (tab.Parent != control)
					{
						// See if the original parent exists, if so mount into
						// that parent control
						System.Windows.Forms.Control parent = AllDockingTabs.FindNamedControl(root,this.ParentName,typeof(System.Windows.Forms.Control));

						// No parent use the controls we have
						tab.Parent = parent != null ? parent :  control;
					}
				}

				// Apply the previous size
				if (AutoHiding)
					tab.Size = DpiService.ScaleToDeviceDpi(tab, this.OldBounds.Size);
				else if (this.Size.Height > 0 && this.Size.Width > 0)
					tab.Size = DpiService.ScaleToDeviceDpi(tab, Size);

				// Apply the previous location
				tab.Location = DpiService.ScaleToDeviceDpi(tab, Location);

				// Put the copy details in
				if (dummyCreated)
				{
					tab.BackgroundImage = dockCreator.BackgroundImage;
					tab.Alignment = dockCreator.Alignment;
					tab.AlignTabs = dockCreator.AlignTabs;
					tab.Animate = dockCreator.Animate;
					tab.BackColor = dockCreator.BackColor;
					tab.ForeColor = dockCreator.ForeColor;
					tab.Font = dockCreator.Font;
					tab.TabAreaBackColor = dockCreator.TabAreaBackColor;
					tab.BorderStyle = dockCreator.BorderStyle;
					tab.ShowCaption = dockCreator.ShowCaption;
					tab.CanMoveTabs = dockCreator.CanMoveTabs;
					tab.CanCloseTabs = dockCreator.CanCloseTabs;
					tab.ShowTabList = dockCreator.ShowTabList;
					tab.CanAutoHide = dockCreator.CanAutoHide;
					tab.HotTrack = dockCreator.HotTrack;
					tab.ItemSize = dockCreator.ItemSize;
					tab.Indent = dockCreator.Indent;
					tab.MultiLine = dockCreator.MultiLine;
					tab.Padding = dockCreator.Padding;
					tab.RightToLeft = dockCreator.RightToLeft;
					tab.RightToLeftLayout = dockCreator.RightToLeftLayout;
					tab.TabSizeMode = dockCreator.TabSizeMode;
					tab.SplitterWidth = dockCreator.SplitterWidth;
					tab.ShowSingleTab = dockCreator.ShowSingleTab;
					tab.ShowToolTips = dockCreator.ShowToolTips;
					tab.TabLook = dockCreator.TabLook;
					tab.TabLayout = dockCreator.TabLayout;
					tab.TabsCanFocus = dockCreator.TabsCanFocus;
					tab.SelectedTabBold = dockCreator.SelectedTabBold;
					tab.TabAreaBorder = dockCreator.TabAreaBorder;
					tab.TabAreaSpacing = dockCreator.TabAreaSpacing;
					tab.TabsSpacing = dockCreator.TabsSpacing;
					tab.TextDirection = dockCreator.TextDirection;
					tab.ImageList = dockCreator.ImageList;

					tab.CopyThemeFrom(dockCreator);
				}


				// Apply each page
				foreach(C1DockingTabPageReflector r in DockingTabPages)
				{
					// Pages are found by name anywhere under the root, including closed pages and
					// floating windows, and are moved into this tab if needed.
					System.Windows.Forms.Control page = AllDockingTabs.FindNamedControl(root,r.Name,typeof(C1DockingTabPage));
					if (page != null)
					{
						// Correct the parent if necessary
						if (page.Parent != tab)
							tab.Controls.Add(page);

						// change child index 
						tab.Controls.SetChildIndex(page,r.ChildIndex);
						((C1DockingTabPage)page).RestoredXML = true;
						((C1DockingTabPage)page).TabVisible = r.TabVisible;
						r.RestoreProperties(page);
					}
				}

				// The tab is made visible before the selection is set, but only if it has a page
				// to show.
				if (!tab.Visible && tab.HasVisibleTabs)
					tab.Visible = true;
				tab.SelectedIndex = this.SelectedIndex;

				tab.SlideSize = DpiService.ScaleToDeviceDpi(tab, this.SlideSize);
				tab.AutoHiding = this.AutoHiding;
				tab.RestoredXml = true;
				tab.IsBand1 = this.IsBand1;

				if (tab.MasterDock != null)
					tab.DockToRestoreTo = tab.MasterDock.FindDock(this.DockToRestoreTo);
				
				tab.EndUpdate();
			}
			finally
			{
				// This runs on every exit, including the early returns, so layout is always
				// resumed.
				control.ResumeLayout();

				if (AutoHiding && tab != null)
				{
					// An auto-hiding tab ends collapsed: its first page is shown and then hidden
					// again. This also happens to a tab that had no stored pages and was hidden
					// earlier.
					tab.ShowPage(0);
					tab.HidePage();
				}
			}
		}


		#endregion
	}
}
