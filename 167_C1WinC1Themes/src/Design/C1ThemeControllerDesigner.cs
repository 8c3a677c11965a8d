/*
 * Gives a theme controller component its design-time behaviour inside the Visual Studio Windows
 * Forms designer. Initialize hooks the component-change, designer-host transaction and
 * designer-event services. Components added during a designer transaction get the "(default)"
 * theme, and removed components have their theme cleared. The first time this host becomes the
 * active designer, the active project is scanned for embedded .c1theme/.c1themez files, which are
 * registered as design-time themes, and the application theme is read from the project's config
 * file. The ApplicationTheme and ApplicationThemeSettings properties write their values into that
 * config file's appSettings. A smart-tag list offers editing, adding a theme file and reloading
 * themes, and the shared theme registry is only changed under C1ThemeController.ThemesLock.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Design;
using System.Windows.Forms.Design;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Configuration;

namespace C1.Win.C1Themes.Design
{
	/// <summary>
	/// Provides design time support for the <see cref="C1ThemeController"/> component.
	/// </summary>
	public class C1ThemeControllerDesigner : ComponentDesigner
	{
		#region Fields

		/// <summary>
		/// FindAppConfig(Project) looks for this exact name first, and it is the file name used
		/// when a new config file is created next to the project file.
		/// </summary>
		private const string c_AppConfig = "App.config";
		/// <summary>
		/// Name of the top-level project folder that AddTheme looks up, ignoring case, or creates
		/// to hold copied theme files. It is also the property-grid category of ApplicationTheme.
		/// </summary>
		internal const string c_ThemesProjectItem = "Themes";
		/// <summary>
		/// Key passed to QuestionForm.Question together with the prompt that offers to add a config
		/// file to the project.
		/// </summary>
		private const string c_RegAddAppConfigFileQuestion = @"Software\VelteNor\C1Themes\DisableAddAppConfigQuestion";
		/// <summary>
		/// Key passed to QuestionForm.Question together with the prompt that offers to add the
		/// theme setting to an existing config file.
		/// </summary>
		private const string c_RegAddApplicationThemeSettingQuestion = @"Software\VelteNor\C1Themes\DisableAddApplicationThemeSettingQuestion";

		/// <summary>
		/// True between the host's TransactionOpened and TransactionClosed events. OnComponentAdded
		/// assigns the default theme only while it is set, so additions made outside a transaction
		/// are left alone.
		/// </summary>
		private bool _inTransaction;
		/// <summary>
		/// Set once the designer whose root component matches this host is disposed. After that,
		/// the add and remove handlers no longer touch the controller.
		/// </summary>
		private bool _designerDisposed;

		private IDesignerHost _designerHost;
		private IComponentChangeService _changeService;
		private IDesignerEventService _designerEventService;

		private DesignerActionListCollection _actionLists;
		/// <summary>
		/// Guards the one-time PostInitialize call. It is set only after a valid project has been
		/// found, so activations that happen with no project are retried on the next activation.
		/// </summary>
		private bool _initialized = false;

		#endregion

		#region Event members

		/// <summary>
		/// Acts only when the component being removed is the controller itself; every other removal
		/// is ignored here.
		/// </summary>
		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			// C11FF5107
			// We don not need properties of theme controller. We need properties 
			// of attached controls only.
			if (!_designerDisposed && ThemeController == e.Component)
			{
				ThemeController.ResetAttachedControls();
			}
		}

		/// <summary>
		/// For any themeable component that leaves the designer, its entry on the controller is
		/// cleared by passing a null theme name.
		/// </summary>
		private void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
			// When the control is removed update theme controller properties.
			if (!_designerDisposed && ThemeController != null && C1ThemeController.IsObjectThemeable(e.Component))
			{
				ThemeController.SetTheme(e.Component, null);
			}
		}

		/// <summary>
		/// Only components added inside a designer transaction are handled. The themeability check
		/// comes first, so non-themeable components never reach SetTheme.
		/// </summary>
		private void OnComponentAdded(object sender, ComponentEventArgs e)
		{
			if (_inTransaction)
			{
				if (!C1ThemeController.IsObjectThemeable(e.Component))
					return;

				// When the control is added update theme controller properties.
				if (ThemeController != null)
				{
					ThemeController.SetTheme(e.Component, "(default)");
				}
			}
		}

		private void OnHostTransactionClosed(object sender, DesignerTransactionCloseEventArgs e)
		{
			_inTransaction = false;
		}

		private void OnHostTransactionOpened(object sender, EventArgs e)
		{
			_inTransaction = true;
		}

		private void OnDesignerEventServiceDesignerDisposed(object sender, DesignerEventArgs e)
		{
			// Several designers can raise this event. Comparing root components means only the
			// disposal of this host's own designer sets the flag.
			if (e.Designer.RootComponent == _designerHost.RootComponent)
			{
				_designerDisposed = true;
			}
		}

		private void OnDesignerEventServiceDesignerCreated(object sender, DesignerEventArgs e)
		{
		}

		private void OnDesignerEventServiceActiveDesignerChanged(object sender, ActiveDesignerEventArgs e)
		{
			// Runs the deferred initialization the first time this host becomes active, because
			// the project is reachable through DTE only at that point.
			if (!_initialized && _designerEventService.ActiveDesigner != null && _designerEventService.ActiveDesigner == _designerHost)
			{
				// The controller and the list of unregistered themes are captured before
				// PostInitialize runs. PostInitialize registers project themes, and the comparison
				// below needs the list from before that registration.
				var ctrl = ThemeController;
				var unregisteredThemes = C1ThemeController.UnregisteredThemes;
				var project = GetActiveProject();
				// Returning before PostInitialize leaves _initialized false, so the scan is
				// attempted again on the next activation.
				if (!project.IsValid)
					return;

				PostInitialize(project);

				if (unregisteredThemes.Length > 0 || ApplicationTheme != null)
				{
					// Example: if "A" was unregistered before and the project embeds A.c1themez,
					// this list is now empty and the controller is refreshed. If "A" is still
					// missing, the warning names it.
					var stillUnregisteredThemes = C1ThemeController.UnregisteredThemes;

					if (stillUnregisteredThemes.Length == 0)
					{
						// Force refresh [C11FF5137].
						var holder = ctrl as ISupportInitialize;
						// The Theme property is reset to null and back, and the previously missing
						// names are passed to ReapplyThemes, so controls themed with those names
						// are restyled now that the themes exist. BeginInit/EndInit bracket the
						// whole update.
						holder.BeginInit();
						if (unregisteredThemes.Length > 0)
						{
							var theme = ctrl.Theme;
							ctrl.Theme = null;
							ctrl.Theme = theme;
							ctrl.ReapplyThemes(unregisteredThemes);
						}
						holder.EndInit();
					}
					else
					{
						// Only the first still-missing theme name is shown, together with a key
						// handed to WarningForm.
						WarningForm.ShowWarning(string.Format(Strings.C1ThemeController.ThemeNotFound, stillUnregisteredThemes[0]),
							@"Software\VelteNor\C1Themes\ThemeCanNotBeUsedWarning");
					}
				}
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Called from Initialize. If a service is unavailable, its handlers are not hooked and the
		/// matching field stays null.
		/// </summary>
		private void InitializeServices()
		{
			// get services
			_changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (_changeService != null)
			{
				// hook themecontrol events
				_changeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
				_changeService.ComponentAdded += new ComponentEventHandler(OnComponentAdded);
				_changeService.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
			}
			_designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (_designerHost != null)
			{
				_designerHost.TransactionOpened += new EventHandler(OnHostTransactionOpened);
				_designerHost.TransactionClosed += new DesignerTransactionCloseEventHandler(OnHostTransactionClosed);
			}
			// hook designer events
			_designerEventService = GetService(typeof(IDesignerEventService)) as IDesignerEventService;
			if (_designerEventService != null)
			{
				_designerEventService.ActiveDesignerChanged += new ActiveDesignerEventHandler(OnDesignerEventServiceActiveDesignerChanged);
				_designerEventService.DesignerCreated += new DesignerEventHandler(OnDesignerEventServiceDesignerCreated);
				_designerEventService.DesignerDisposed += new DesignerEventHandler(OnDesignerEventServiceDesignerDisposed);
			}
		}

		private void PostInitialize(Project project)
		{
			// The flag is set first, so a failure in the steps below does not cause the scan to
			// run again.
			_initialized = true;

			RefreshDesignTimeThemes(project);

			// try get application theme from configuration file
			var item = FindAppConfig(project);
			if (item.IsValid)
			{
				try
				{
					// The mapped file lets the designer read the project's config file by its path
					// rather than the configuration of the designer process. Any error while
					// opening or reading it is swallowed, so the designer still opens.
					var configFileMap = new ExeConfigurationFileMap() { ExeConfigFilename = item.FileName };
					Configuration appConfig = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
					C1ThemeController.GetApplicationTheme(appConfig, true);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Returns false when the user declines. Callers then return without writing anything.
		/// </summary>
		private bool Question(string text, string regKey)
		{
			return QuestionForm.Question(text, regKey);
		}

		/// <summary>
		/// This is a depth-first search that returns the first item whose build action is None and
		/// whose name ends in ".config", ignoring case. The comparison is lower-case, so
		/// "App.Config" also matches. Given a name, it matches that name instead, ignoring case. If
		/// nothing matches, it returns ProjectItem.Empty, never null.
		/// </summary>
		private ProjectItem FindAppConfig(ProjectItems items, string name = null)
		{
			int count = items.Count;
			// The project item collection is indexed from 1 through Count inclusive.
			for (int i = 1; i <= count; i++)
			{
				var item = items[i];
				if (item.BuildAction == ProjectItem.BuildActionType.None &&
					(name == null ? item.Name.ToLower().EndsWith(".config") : string.Compare(item.Name, name, true) == 0))
				{
					// A matching item is returned even if it has children. Only items that do not
					// match are searched below.
					return item;
				}
				else
				{
					var subItems = item.ProjectItems;
					if (subItems.IsValid)
					{
						var subResult = FindAppConfig(subItems, name);
						if (subResult.IsValid)
							return subResult;
					}
				}
			}
			return ProjectItem.Empty;
		}

		private ProjectItem FindAppConfig(Project project)
		{
			// There are two passes. An item named exactly App.config anywhere in the tree wins.
			// Only if none exists is the first other .config item used. For example, with
			// Web.config at the root and App.config in a subfolder, App.config is returned.
			var appConfigItem = FindAppConfig(project.ProjectItems, c_AppConfig);
			return appConfigItem.IsValid ? appConfigItem : FindAppConfig(project.ProjectItems);
		}

		/// <summary>
		/// Each DTE accessor builds the wrapper from this designer's services. If that fails, it
		/// returns the type's Empty value rather than null, so callers test IsValid.
		/// </summary>
		internal SourceControl GetSourceControl()
		{
			DTE dte = default(DTE);
			if (!DTE.Initialize(this, ref dte))
			{
				return SourceControl.Empty;
			}
			return dte.SourceControl;
		}

		internal Project GetStartupProject()
		{
			DTE dte = default(DTE);
			if (!DTE.Initialize(this, ref dte))
			{
				return Project.Empty;
			}
			return GetStartupProject(dte);
		}

		internal Project GetActiveProject()
		{
			DTE dte = default(DTE);
			if (!DTE.Initialize(this, ref dte))
			{
				return Project.Empty;
			}
			return dte.ActiveProject;
		}

		/// <summary>
		/// Pairs a project item with the theme name read from its file, so themes can be looked up
		/// by name.
		/// </summary>
		private class ThemeInfo
		{
			public ProjectItem ProjectItem;
			public string ThemeName;
		}

		/// <summary>
		/// Collects items whose extension is .c1theme or .c1themez (ignoring case), whose file
		/// exists and whose build action is Embedded. Files that report an empty theme name are
		/// skipped. A collected item's children are not searched; every other item's children are
		/// searched recursively.
		/// </summary>
		private static void AddThemeItems(ProjectItems projectItems, List<ThemeInfo> items)
		{
			for (int i = 1; i <= projectItems.Count; i++)
			{
				var item = projectItems[i];
				if (item.IsValid)
				{
					if (string.Compare(Path.GetExtension(item.FileName), ".c1theme", true) == 0 ||
						string.Compare(Path.GetExtension(item.FileName), ".c1themez", true) == 0
					)
					{
						if (File.Exists(item.FileName) && item.BuildAction == ProjectItem.BuildActionType.Embedded)
						{
							var themeName = C1Theme.GetThemeName(item.FileName);
							if (string.IsNullOrEmpty(themeName))
							{
								continue;
							}
							items.Add(new ThemeInfo()
							{
								ProjectItem = item,
								ThemeName = themeName
							});
							continue;
						}
					}
				}
				// Recursion
				AddThemeItems(item.ProjectItems, items);
			}
		}

		/// <summary>
		/// Linear search using exact, case-sensitive string equality. Returns null when no item has
		/// the name.
		/// </summary>
		private static ThemeInfo FindThemeInfo(List<ThemeInfo> items, string themeName)
		{
			foreach (var item in items)
			{
				if (item.ThemeName == themeName)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Works in two phases under the shared lock. First it registers each embedded theme that
		/// is not yet registered and flags it DesignTime. Then it removes design-time themes whose
		/// name no longer matches an embedded item. Themes without the DesignTime flag are never
		/// removed here.
		/// </summary>
		internal static void RefreshDesignTimeThemes(Project project)
		{
			// C11F9BBF7
			List<ThemeInfo> items = new List<ThemeInfo>();
			AddThemeItems(project.ProjectItems, items);

			lock (C1ThemeController.ThemesLock)
			{
				// Register all embedded themes.
				foreach (var item in items)
				{
					if (!C1ThemeController.IsThemeRegistered(item.ThemeName))
					{
						// A file that fails to register is skipped, so one broken theme does not
						// stop the others.
						try
						{
							// The lookup uses the name that RegisterTheme returns, not the name
							// collected from the item.
							var themeName = C1ThemeController.RegisterTheme(item.ProjectItem.FileName);
							C1ThemeController.ThemeHolder holder;
							if (C1ThemeController.Themes.TryGetValue(themeName, out holder))
							{
								holder.DesignTime = true;
							}
						}
						catch
						{
						}
					}
				}

				// Unregister themes that are not embedded.
				for (int i = C1ThemeController.Themes.Count - 1; i >= 0; i--)
				{
					var holder = C1ThemeController.Themes[i];
					if (holder.DesignTime && FindThemeInfo(items, holder.Name) == null)
					{
						// Hide the theme.
						holder.UnloadTheme();
						C1ThemeController.Themes.RemoveAt(i);
					}
				}
			} // lock
		}

		/// <summary>
		/// Reads the startup project names from the solution build and returns the solution project
		/// whose UniqueName equals one of them. Projects that are invalid, have a null Object or no
		/// valid items, or have an empty unique name are skipped. The loop stops after the first
		/// project that passes these checks, so later projects are never compared, and Empty is
		/// returned in that case.
		/// </summary>
		internal static Project GetStartupProject(DTE dte)
		{
			if (!dte.IsValid)
			{
				return Project.Empty;
			}
			Array startupProjects = dte.Solution.SolutionBuild.StartupProjects as Array;
			if (startupProjects.Length > 0)
			{
				Projects projects = dte.Solution.Projects;
				{
					int count = projects.Count;
					for (int i = 1; i <= count; i++)
					{
						Project project = projects[i];
						if (!project.IsValid || project.Object == null)
							continue;
						if (project.ProjectItems.IsValid)
						{
							string uniqueName = project.UniqueName;
							if (string.IsNullOrEmpty(uniqueName))
								continue;

							foreach (object startupProject in startupProjects)
							{
								if (uniqueName == (string)startupProject)
								{
									return project;
								}
							}
							// use first project as startup.
							if (project.Object != null)
							{
								break;
							}
						}
					}
				}
			}

			return Project.Empty;
		}

		#endregion

		#region Base methods overriding

		/// <summary>
		/// Unsubscribing with new delegate instances works because delegates compare equal when
		/// their target and method match.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// unhook event handlers
				if (_changeService != null)
				{
					_changeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
					_changeService.ComponentAdded -= new ComponentEventHandler(OnComponentAdded);
					_changeService.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);
				}
				if (_designerHost != null)
				{
					_designerHost.TransactionOpened -= new EventHandler(OnHostTransactionOpened);
					_designerHost.TransactionClosed -= new DesignerTransactionCloseEventHandler(OnHostTransactionClosed);
				}
				_designerEventService = GetService(typeof(IDesignerEventService)) as IDesignerEventService;
				if (_designerEventService != null)
				{
					_designerEventService.ActiveDesignerChanged -= new ActiveDesignerEventHandler(OnDesignerEventServiceActiveDesignerChanged);
					_designerEventService.DesignerCreated -= new DesignerEventHandler(OnDesignerEventServiceDesignerCreated);
					_designerEventService.DesignerDisposed -= new DesignerEventHandler(OnDesignerEventServiceDesignerDisposed);
				}
			}
			base.Dispose(disposing);
		}

		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties(properties);

			// Adds ApplicationTheme to the property grid as a design-only property declared on the
			// designer type, so reads and writes go to this designer's ApplicationTheme. It is
			// hidden from serialization, so nothing is written to generated code, and it is edited
			// with ThemePropertyEditor.
			properties["ApplicationTheme"] = TypeDescriptor.CreateProperty(typeof(C1ThemeControllerDesigner),
				"ApplicationTheme", typeof(string),
				new Attribute[]
				{
					DesignOnlyAttribute.Yes, // only in design mode
					new NonSerializedAttribute(),
					new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden),
					new EditorAttribute(typeof(ThemePropertyEditor), typeof(UITypeEditor)),
					new C1CategoryAttribute(c_ThemesProjectItem),
					new C1DescriptionAttribute("C1ThemeControllerDesigner.ApplicationTheme", "Gets or sets the application-wide default theme name.")
				});
		}

		public override void Initialize(IComponent component)
		{
			// The base call must come first, because GetService depends on the component's site,
			// which the base call records.
			base.Initialize(component);
			InitializeServices();
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);
			// Opens the editor form as soon as a new controller is placed on the designer.
			C1ThemeControllerEditorForm.DoEdit(this);
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Returns null, not an empty list, when the host, root component, site or container is
		/// missing. Otherwise it returns every themeable component in the root's container,
		/// including the root itself if it is themeable.
		/// </summary>
		public List<object> GetListOfThemeableObjects()
		{
			if (_designerHost == null || (_designerHost.RootComponent == null || _designerHost.RootComponent.Site == null) ||
				_designerHost.RootComponent.Site.Container == null)
			{
				return null;
			}

			var list = new List<object>();
			var container = _designerHost.RootComponent.Site.Container;

			for (int i = 0; i < container.Components.Count; i++)
			{
				if (C1ThemeController.IsObjectThemeable(container.Components[i]))
				{
					list.Add(container.Components[i]);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns false when there is no active project or no embedded theme files. For each theme
		/// already known by name, the file is loaded into a fresh C1Theme and copied into the
		/// existing object with AssignFrom, so that object is updated in place. Files that fail to
		/// load are skipped. Attached controls are refreshed once, after the lock has been
		/// released.
		/// </summary>
		public bool ReloadDesignTimeThemes()
		{
			var project = GetActiveProject();
			if (!project.IsValid)
				return false;

			List<ThemeInfo> items = new List<ThemeInfo>();
			AddThemeItems(project.ProjectItems, items);
			if (items.Count <= 0)
				return false;

			// Load themes.
			lock (C1ThemeController.ThemesLock)
			{
				foreach (var item in items)
				{
					var theme = C1ThemeController.GetThemeByName(item.ThemeName, false);
					if (theme != null)
					{
						var newTheme = new C1Theme();
						try
						{
							newTheme.Load(item.ProjectItem.FileName);
						}
						catch
						{
							continue;
						}
						// Theme is visible - update it from the reloaded file.
						theme.AssignFrom(newTheme);
					}
				}
			} // lock
			C1ThemeController.UpdateAllAttachedControls();
			return true;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the <see cref="System.ComponentModel.Design.IDesignerHost"/> hosting the current
		/// <see cref="C1ThemeController"/>.
		/// </summary>
		public IDesignerHost DesignerHost
		{
			get { return _designerHost; }
		}

		/// <summary>
		/// Gets the <see cref="System.ComponentModel.Design.IComponentChangeService"/> of the current
		/// <see cref="C1ThemeController"/>.
		/// </summary>
		public IComponentChangeService ChangeService
		{
			get { return _changeService; }
		}

		/// <summary>
		/// Gets the <see cref="System.ComponentModel.Design.DesignerActionListCollection"/> for the current <see cref="C1ThemeController"/>.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// Built lazily once: first the controller's own actions, then the about list.
				if (_actionLists == null)
				{
					_actionLists = new DesignerActionListCollection();
					_actionLists.Add(new C1ThemeControllerActionList(this));
					_actionLists.Add(new C1.Util.Design.C1AboutActionList(Component, Component, string.Format(DesignStrings.AboutFmt, Component.GetType().Name), Component.GetType().Name));
				}
				return _actionLists;
			}
		}

		/// <summary>
		/// Gets the current theme controller.
		/// </summary>
		public C1ThemeController ThemeController
		{
			// Always the component that was passed to Initialize, cast to the controller type.
			get { return (C1ThemeController)Component; }
		}

		/// <summary>
		/// Gets or sets the name of default application theme.
		/// </summary>
		[C1Description("C1ThemeControllerDesigner.ApplicationTheme", "Gets or sets the name of default application theme.")]
		public string ApplicationTheme
		{
			get
			{
				return C1ThemeController.ApplicationTheme;
			}
			set
			{
				// Does nothing when the value is unchanged or while the host is loading, so
				// deserialization never triggers prompts or file writes.
				if (C1ThemeController.ApplicationTheme == value)
					return;
				if (_designerHost.Loading)
					return;

				// The theme is applied application-wide before anything is persisted, so it takes
				// effect even if no project or config file is found.
				C1ThemeController.SetApplicationTheme(value, true, true);

				var project = GetActiveProject();

				if (!project.IsValid)
					return;

				// Save to config file in the following priority: app.config, any other *.config
				var item = FindAppConfig(project);

				bool appConfigCreated = false;

				string filePath = null;

				// When no config file exists, a manifest resource whose name contains
				// AppConfigTemplate.xml is needed. Without it, or if the user declines, the setter
				// stops after applying the theme.
				if (!item.IsValid)
				{
					Type type = this.GetType();
					var resourceNames = type.Assembly.GetManifestResourceNames();

					string resourceName = null;
					foreach (var res in resourceNames)
					{
						if (res.Contains("AppConfigTemplate.xml"))
						{
							resourceName = res; break;
						}
					}
					if (resourceName == null)
						return;

					if (!Question(string.Format(DesignStrings.AddAppConfigQuestion, c_AppConfig, Path.GetFileName(project.FileName)),
						c_RegAddAppConfigFileQuestion))
						return;

					// For example, Proj\Proj.csproj gives Proj\App.config. An existing file at
					// that path is kept and only added to the project.
					filePath = Path.GetDirectoryName(project.FileName) + @"\" + c_AppConfig;
					if (!File.Exists(filePath))
					{
						using (Stream stream = type.Assembly.GetManifestResourceStream(resourceName))
						using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
						{
							byte[] buffer = new byte[stream.Length];
							stream.Read(buffer, 0, buffer.Length);
							fileStream.Write(buffer, 0, buffer.Length);
						}
					}
					project.ProjectItems.AddFromFileCopy(filePath);
					// A config file created here skips the second prompt below, because adding the
					// setting was already agreed to.
					appConfigCreated = true;
				}
				else
				{
					// Check out if file is under source control
					var sourceControl = GetSourceControl();
					if (sourceControl.IsValid)
					{
						try
						{
							// The file is checked out only when it is under source control and not
							// already checked out. Errors are ignored, so the write is still
							// attempted.
							if (sourceControl.IsItemUnderSCC(item.FileName) && !sourceControl.IsItemCheckedOut(item.FileName))
								sourceControl.CheckOutItem(item.FileName);
						}
						catch { }
					}
					filePath = item.FileName;
				}

				try
				{
					// add setting to config file
					var configFileMap = new ExeConfigurationFileMap() { ExeConfigFilename = filePath };
					Configuration config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
					if (config != null)
					{
						// An existing C1ApplicationTheme key is overwritten without asking. A
						// missing key in an existing file is added only after the user agrees.
						var keyValue = config.AppSettings.Settings["C1ApplicationTheme"];
						if (keyValue == null)
						{
							if (!appConfigCreated &&
								!Question(string.Format(DesignStrings.AddApplicationThemeSettingQuestion, item.Name),
								c_RegAddApplicationThemeSettingQuestion)
							)
								return;
							config.AppSettings.Settings.Add("C1ApplicationTheme", value);
						}
						else
						{
							keyValue.Value = value;
						}
						config.Save();
					}
				}
				catch (Exception ex)
				{
					// Errors are shown in a message box instead of escaping from the property
					// setter.
					MessageBox.Show(string.Format(DesignStrings.CannotChangeValueInAppConfig, item.Name, ex.Message),
						Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
		}

		/// <summary>
		/// Gets or sets properties of application default theme.
		/// It is intended for deserializing only.
		/// </summary>
		[Browsable(false)]
		public C1ThemeSettings ApplicationThemeSettings
		{
			get
			{
				return C1ThemeController.ApplicationThemeSettings;
			}
			set
			{
				// Stores the settings, then reapplies the current application theme so they take
				// effect. Unlike ApplicationTheme, there is no check for an unchanged value or for
				// loading.
				C1ThemeController.ApplicationThemeSettings = value;
				C1ThemeController.SetApplicationTheme(ApplicationTheme, true, true);

				var project = GetActiveProject();

				if (!project.IsValid)
					return;

				// Save to config file in the following priority: app.config, any other *.config
				var item = FindAppConfig(project);

				bool appConfigCreated = false;
				
				string filePath = null;

				if (!item.IsValid)
				{
					Type type = this.GetType();
					var resourceNames = type.Assembly.GetManifestResourceNames();
					string resourceName = null;
					foreach (var res in resourceNames)
					{
						if (res.Contains("AppConfigTemplate.xml"))
						{
							resourceName = res; break;
						}
					}
					if (resourceName == null)
						return;

					if (!Question(string.Format(DesignStrings.AddAppConfigQuestion, c_AppConfig, Path.GetFileName(project.FileName)),
						c_RegAddAppConfigFileQuestion))
						return;

					filePath = Path.GetDirectoryName(project.FileName) + @"\" + c_AppConfig;
					if (!File.Exists(filePath))
					{
						using (Stream stream = type.Assembly.GetManifestResourceStream(resourceName))
						using (FileStream fileStream = new FileStream(filePath, FileMode.Create))
						{
							byte[] buffer = new byte[stream.Length];
							stream.Read(buffer, 0, buffer.Length);
							fileStream.Write(buffer, 0, buffer.Length);
						}
					}
					project.ProjectItems.AddFromFileCopy(filePath);
					appConfigCreated = true;
				}
				else
				{
					// Check out if file is under source control
					var sourceControl = GetSourceControl();
					if (sourceControl.IsValid)
					{
						try
						{
							if (sourceControl.IsItemUnderSCC(item.FileName) && !sourceControl.IsItemCheckedOut(item.FileName))
								sourceControl.CheckOutItem(item.FileName);
						}
						catch { }
					}
					filePath = item.FileName;
				}

				try
				{
					// add setting to config file
					var configFileMap = new ExeConfigurationFileMap() { ExeConfigFilename = filePath };
					Configuration config = ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);
					if (config != null)
					{
						// Same persistence flow as ApplicationTheme, but under the
						// C1ApplicationThemeSettings key with the settings' ToString text.
						var keyValue = config.AppSettings.Settings["C1ApplicationThemeSettings"];
						if (keyValue == null)
						{
							if (!appConfigCreated &&
								!Question(string.Format(DesignStrings.AddApplicationThemeSettingQuestion, item.Name),
								c_RegAddApplicationThemeSettingQuestion)
							)
								return;
							// A null value is stored as null.
							config.AppSettings.Settings.Add("C1ApplicationThemeSettings", value != null ? value.ToString() : null);
						}
						else
						{
							keyValue.Value = value != null ? value.ToString() : null;
						}
						config.Save();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(string.Format(DesignStrings.CannotChangeValueInAppConfig, item.Name, ex.Message),
						Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
		}

		#endregion
	}

	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class C1ThemeControllerActionList : DesignerActionList
	{
		/// <summary>
		/// Gives the actions access to the controller and to the DTE helpers.
		/// </summary>
		private C1ThemeControllerDesigner _designer;

		public C1ThemeControllerActionList(C1ThemeControllerDesigner designer)
			: base(designer.ThemeController)
		{
			_designer = designer;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Each item invokes a public method of this class by the name given in the string, so
			// renaming Edit, AddTheme or ReloadThemes breaks the link. The final true also offers
			// each item as a designer verb.
			return new DesignerActionItemCollection
			{
				new DesignerActionMethodItem(this, "Edit", DesignStrings.Edit, string.Empty, DesignStrings.EditTooltip, true),
				new DesignerActionMethodItem(this, "AddTheme", DesignStrings.AddTheme, string.Empty, DesignStrings.AddThemeTooltip, true),
				new DesignerActionMethodItem(this, "ReloadThemes", DesignStrings.ReloadThemes, string.Empty, DesignStrings.ReloadThemesTooltip, true),
			};
		}

		public void Edit()
		{
			C1ThemeControllerEditorForm.DoEdit(_designer);
		}

		public void AddTheme()
		{
			// Picks a theme file and loads it to check it and learn its name. It refuses names
			// that are already registered, copies the file into the Themes folder, adds it as an
			// embedded item, and refreshes the registry so the theme is registered.
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Title = DesignStrings.AddThemeDialogTitle;
				dlg.DefaultExt = "c1themez";
				dlg.Filter = string.Format(DesignStrings.ThemeDialogFilter, "c1theme", "c1themez");
				dlg.CheckFileExists = true;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					C1Theme theme = new C1Theme();
					// Load theme
					try
					{
						theme.Load(dlg.FileName);
					}
					catch (Exception ex)
					{
						MessageBox.Show(string.Format(Strings.CanNotLoadTheme, dlg.FileName, ex.Message),
							Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}

					DTE dte = default(DTE);

					// All unknown themes should be registered.
					if (DTE.Initialize(_designer, ref dte))
					{
						var project = dte.ActiveProject;
						if (project.IsValid)
						{
							C1ThemeControllerDesigner.RefreshDesignTimeThemes(project);
						}
					}

					if (C1ThemeController.IsThemeRegistered(theme.Name))
					{
						MessageBox.Show(string.Format(Strings.C1ThemeController.ThemeAlreadyRegistered, theme.Name),
							Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}

					Project proj = dte.ActiveProject;
					if (!proj.IsValid)
					{
						MessageBox.Show(DesignStrings.CannotAddThemeStartupProject, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}

					// Get project items:
					var items = proj.ProjectItems;

					// Find "Themes" folder in project
					ProjectItem themesFolderItem = ProjectItem.Empty;
					// Only top-level items are searched, comparing names while ignoring case.
					for (int i = 1; i <= items.Count; i++)
					{
						var item = items[i];
						if (item.IsValid &&
							string.Compare(item.Name, C1ThemeControllerDesigner.c_ThemesProjectItem, true) == 0
						)
						{
							themesFolderItem = item;
							break;
						}
					}

					// In any case we will have the destination path for theme file.
					string themesPath;

					// Project items.
					ProjectItems projectItems;

					if (themesFolderItem.IsValid)
					{
						// Return project items of the folder
						projectItems = themesFolderItem.ProjectItems;
						themesPath = themesFolderItem.FileName;
					}
					else
					{
						// Try create "Themes" folder, if fail, use project folder.
						try
						{
							// If the folder cannot be added, files go into the project root and
							// the project file's directory.
							themesFolderItem = proj.ProjectItems.AddFolder(C1ThemeControllerDesigner.c_ThemesProjectItem, null);
							projectItems = themesFolderItem.ProjectItems;
							themesPath = themesFolderItem.FileName;
						}
						catch
						{
							projectItems = proj.ProjectItems;
							themesPath = Path.GetDirectoryName(proj.FileName);
						}
					}

					string destFileName = Path.Combine(themesPath, Path.GetFileName(dlg.FileName));

					// Do copy theme file to project folder (if it is needed)
					// Don't check if file with the same name exists - just copy what user selected (to allow customization)
					{
						try
						{
							// File.Copy is called without overwrite, so an existing file at
							// destFileName makes it throw and the copy-failed message is shown.
							System.IO.File.Copy(dlg.FileName, destFileName);
						}
						catch
						{
							MessageBox.Show(string.Format(DesignStrings.CannotAddThemeCopyFailed, dlg.FileName, themesPath),
								Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
							return;
						}
					}
					var newItem = projectItems.AddFromFileCopy(destFileName);
					if (newItem.IsValid)
					{
						// The Embedded build action is required, because AddThemeItems collects
						// only embedded items. Without it, the refresh below would not register
						// the new theme.
						newItem.BuildAction = ProjectItem.BuildActionType.Embedded;
					}
					C1ThemeControllerDesigner.RefreshDesignTimeThemes(proj);
				}
			}
		}

		public void ReloadThemes()
		{
			 // The result of the reload is not used.
			 _designer.ReloadDesignTimeThemes();
		}
	}
}
