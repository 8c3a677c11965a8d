/*
 * Wraps the EnvDTE and VSLangProj automation objects through reflection, so their assemblies are
 * loaded by name at run time instead of being referenced at build time. The private DTE.Initialize
 * loads five assemblies, then has each wrapper struct cache the Type, PropertyInfo, MethodInfo and
 * FieldInfo handles it needs in its own static fields. Each struct instance holds one underlying
 * object in _obj and forwards member access to it through those cached handles, wrapping any
 * returned object in the matching struct. A public DTE.Initialize overload must succeed before any
 * wrapper member is used, because the static handles stay null until then.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;

namespace C1.Design
{
    /// <summary>
    /// Value-type handle to the root automation object; default(DTE) has a null _obj and IsValid
    /// false until an Initialize overload fills it through its ref parameter.
    /// </summary>
    public struct DTE
    {
        /// <summary>
        /// Set by Initialize and read by every wrapper's Initialize to resolve its types; null when
        /// loading failed or Initialize has not run yet.
        /// </summary>
        public static Assembly EnvDTE;
        public static Assembly EnvDTE80;
        public static Assembly VSLangProj;
        public static Assembly VSLangProj2;
        public static Assembly VSLangProj80;

        /// <summary>
        /// Serves both for looking up DTE members and as the service type passed to GetService.
        /// </summary>
        private static Type s_Type;
        private static Type s_DocumentType;
        private static Type s_prjReferenceType;
        private static PropertyInfo s_SolutionPI;
        private static PropertyInfo s_SourceControlPI;

        private object _obj;
        public DTE(object obj)
        {
            this._obj = obj;
        }

        /// <summary>
        /// Turns every load failure into null, so a host without these assemblies makes Initialize
        /// return false instead of throwing.
        /// </summary>
        private static Assembly LoadAssembly(string name)
        {
            try
            {
                return Assembly.Load(name);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Order matters: the assemblies come first because every lookup after them reads these
        /// static fields, then the DTE members, then each wrapper's Initialize. It returns false at
        /// the first failure, leaving statics set earlier in place and later ones as they were. It
        /// runs again on each public Initialize call, so every handle is reloaded and recached each
        /// time.
        /// </summary>
        private static bool Initialize()
        {
            EnvDTE = LoadAssembly("EnvDTE");
            if (EnvDTE == null)
            {
                return false;
            }

            EnvDTE80 = LoadAssembly("EnvDTE80");
            if (EnvDTE80 == null)
            {
                return false;
            }

            VSLangProj = LoadAssembly("VSLangProj");
            if (VSLangProj == null)
            {
                return false;
            }

            VSLangProj2 = LoadAssembly("VSLangProj2");
            if (VSLangProj2 == null)
            {
                return false;
            }

            VSLangProj80 = LoadAssembly("VSLangProj80");
            if (VSLangProj80 == null)
            {
                return false;
            }

            // The _DTE type is tried first; if it is absent or reflects no declared members, DTE
            // is used instead, and only the absence of both counts as failure.
            s_Type = GetType(EnvDTE, "EnvDTE._DTE");
            if (s_Type == null || s_Type.GetTypeInfo().DeclaredMembers.Count() == 0)
            {
                s_Type = GetType(EnvDTE, "EnvDTE.DTE");
            }
            if (s_Type == null)
            {
                return false;
            }

            s_DocumentType = GetType(EnvDTE, "EnvDTE.Document");
            if (s_DocumentType == null)
            {
                return false;
            }

            s_prjReferenceType = GetType(VSLangProj, "VSLangProj.prjReferenceType");
            if (s_prjReferenceType == null)
            {
                return false;
            }

            s_SolutionPI = GetPropertyInfo(s_Type, "Solution");
            if (s_SolutionPI == null)
            {
                return false;
            }

            s_SourceControlPI = GetPropertyInfo(s_Type, "SourceControl");
            if (s_SourceControlPI == null)
            {
                return false;
            }

            // Its result is ignored, so missing source-control members don't fail setup; the
            // SourceControl property checks SourceControl.Initialized and falls back to Empty
            // instead.
            SourceControl.Initialize();

            if (!Project.Initialize())
            {
                return false;
            }

            if (!Solution.Initialize())
            {
                return false;
            }

            if (!ProjectItems.Initialize())
            {
                return false;
            }

            if (!ProjectItem.Initialize())
            {
                return false;
            }

            if (!Reference.Initialize())
            {
                return false;
            }

            if (!PrjKind.Initialize())
            {
                return false;
            }

            if (!PrjKind2.Initialize())
            {
                return false;
            }

            if (!Projects.Initialize())
            {
                return false;
            }

            if (!References.Initialize())
            {
                return false;
            }

            if (!SolutionBuild.Initialize())
            {
                return false;
            }

            if (!Properties.Initialize())
            {
                return false;
            }

            if (!Property.Initialize())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes the DTE by ref because it is a struct. On true, dte holds whatever the provider
        /// returns for the DTE type; on false, dte is either unchanged (setup failed) or holds a
        /// null object (no service).
        /// </summary>
        public static bool Initialize(IServiceProvider serviceProvider, ref DTE dte)
        {
            if (!Initialize())
            {
                return false;
            }

            dte._obj = serviceProvider.GetService(s_Type);
            if (dte._obj == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works like the service-provider overload, but reaches the designer's GetService through
        /// reflection, including non-public instance methods, because ComponentDesigner does not
        /// expose GetService publicly.
        /// </summary>
        public static bool Initialize(ComponentDesigner componentDesigner, ref DTE dte)
        {
            if (!Initialize())
            {
                return false;
            }

            MethodInfo getService = componentDesigner.GetType().GetMethod("GetService", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (getService == null)
            {
                return false;
            }

            dte._obj = getService.Invoke(componentDesigner, new object[] { s_Type });
            if (dte._obj == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// throwOnError is false, so an unknown type name yields null, which every Initialize tests
        /// for.
        /// </summary>
        public static Type GetType(Assembly assembly, string typeName)
        {
            return assembly.GetType(typeName, false);
        }

        public static PropertyInfo GetPropertyInfo(Type type, string propertyName)
        {
            return type.GetProperty(propertyName);
        }

        public static FieldInfo GetFieldInfo(Type type, string fieldName)
        {
            return type.GetField(fieldName);
        }

        public static MethodInfo GetMethodInfo(Type type, string methodName)
        {
            return type.GetMethod(methodName);
        }

        /// <summary>
        /// Parses the enum member by name from the prjReferenceType type and returns it boxed as
        /// that enum, so it can be compared with Reference.Type; it needs Initialize to have set
        /// s_prjReferenceType first.
        /// </summary>
        public static object prjReferenceTypeAssembly
        {
            get
            {
                return Enum.Parse(s_prjReferenceType, "prjReferenceTypeAssembly");
            }
        }

        /// <summary>
        /// Tries three sources in turn and stops at the first that yields a project: the project
        /// that owns the active document, then the first of ActiveSolutionProjects, then the
        /// solution project whose UniqueName matches a startup project name. Returns Project.Empty
        /// when none of them gives a result.
        /// </summary>
        public Project ActiveProject
        {
            get
            {
                // [DEV] get active project item
                object activeDocument = GetPropertyInfo(s_Type, "ActiveDocument").GetValue(this._obj, null);
                if (activeDocument != null)
                {
                    // Document.ProjectItem is looked up on every call, like ActiveDocument above,
                    // rather than cached in Initialize.
                    PropertyInfo projectItemPI = GetPropertyInfo(s_DocumentType, "ProjectItem");
                    ProjectItem activeProjectItem = new ProjectItem(projectItemPI.GetValue(activeDocument, null));
                    return activeProjectItem.ContainingProject;
                }

                // [DEV] get active projects
                Array arrayActiveProjects = (Array) GetPropertyInfo(s_Type, "ActiveSolutionProjects").GetValue(this._obj, null);
                // When several projects are selected, only the first one is used.
                if (arrayActiveProjects != null && arrayActiveProjects.Length > 0)
                {
                    return new Project(arrayActiveProjects.GetValue(0));
                }

                // [DEV] get active startup project
                Array arrayStartupProjects = this.Solution.SolutionBuild.StartupProjects as Array;
                // An empty startup list ends the search before the projects are scanned.
                if (arrayStartupProjects.Length <= 0)
                {
                    return Project.Empty;
                }

                Projects projects = this.Solution.Projects;
                int count = projects.Count;
                // Reads indexes 1 through Count inclusive; with Count 3 it reads projects[1],
                // projects[2] and projects[3].
                for (int i = 1; i <= count; i++)
                {
                    Project project = projects[i];
                    // Skips projects without an Object or a valid ProjectItems, and those whose
                    // UniqueName is null or empty, which includes names that threw when read.
                    if (project.IsValid && project.Object != null && project.ProjectItems.IsValid)
                    {
                        string uniqueName = project.UniqueName;
                        if (!String.IsNullOrEmpty(uniqueName))
                        {
                            foreach (string startupProjectName in arrayStartupProjects)
                            {
                                // Exact, case-sensitive comparison; the first project in
                                // collection order that matches any startup name is returned.
                                if (uniqueName == startupProjectName)
                                {
                                    return project;
                                }
                            }
                        }
                    }
                }

                return Project.Empty;
            }
        }

        public Solution Solution
        {
            get
            {
                // Builds a new wrapper on each read; no instance state is cached, so each access
                // calls into the automation object again.
                return new Solution(s_SolutionPI.GetValue(this._obj, null));
            }
        }

        public bool IsValid
        {
            get
            {
                return this._obj != null;
            }
        }

        /// <summary>
        /// Returns Empty when the source-control members could not be resolved, so callers should
        /// test IsValid before calling its methods.
        /// </summary>
        public SourceControl SourceControl
        {
            get
            {
                if (!SourceControl.Initialized)
                {
                    return SourceControl.Empty;
                }

                return new SourceControl(s_SourceControlPI.GetValue(this._obj, null));
            }
        }
    }
    /// <summary>
    /// Wraps the source-control object; each method invokes a cached MethodInfo on _obj with the
    /// item name as the only argument.
    /// </summary>
    public struct SourceControl
    {
        /// <summary>
        /// Shared instance with a null object, returned by DTE.SourceControl when the members are
        /// unavailable; its IsValid is false.
        /// </summary>
        public static readonly SourceControl Empty = new SourceControl(null);

        private static Type s_Type;
        private static MethodInfo s_CheckOutItemMI;
        private static MethodInfo s_IsItemCheckedOut;
        private static MethodInfo s_IsItemUnderSCC;
        private object _obj;

        public SourceControl(object obj)
        {
            _obj = obj;
        }

        /// <summary>
        /// Stops at the first member it cannot find, so Initialized checks all four handles rather
        /// than relying on this return value, which DTE.Initialize ignores.
        /// </summary>
        public static bool Initialize()
        {
            s_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.SourceControl");
            if (s_Type == null)
            {
                return false;
            }

            s_CheckOutItemMI = DTE.GetMethodInfo(s_Type, "CheckOutItem");
            if (s_CheckOutItemMI == null)
            {
                return false;
            }

            s_IsItemCheckedOut = DTE.GetMethodInfo(s_Type, "IsItemCheckedOut");
            if (s_IsItemCheckedOut == null)
            {
                return false;
            }

            s_IsItemUnderSCC = DTE.GetMethodInfo(s_Type, "IsItemUnderSCC");
            if (s_IsItemUnderSCC == null)
            {
                return false;
            }

            return true;
        }

        public static bool Initialized
        {
            get
            {
                return s_Type != null && s_CheckOutItemMI != null && s_IsItemCheckedOut != null && s_IsItemUnderSCC != null;
            }
        }

        /// <summary>
        /// Only clears this copy's reference; since the struct is a value type, other copies keep
        /// theirs.
        /// </summary>
        public void Dispose()
        {
            _obj = null;
        }

        public void CheckOutItem(string itemName)
        {
            s_CheckOutItemMI.Invoke(_obj, new object[] { itemName });
        }

        public bool IsItemCheckedOut(string itemName)
        {
            // Unboxes the result directly, so the invoked method must return a bool.
            return (bool)s_IsItemCheckedOut.Invoke(_obj, new object[] { itemName });
        }

        public bool IsItemUnderSCC(string itemName)
        {
            return (bool)s_IsItemUnderSCC.Invoke(_obj, new object[] { itemName });
        }

        public bool IsValid
        {
            get
            {
                return _obj != null;
            }
        }
    }
    public struct Solution
    {
        private static Type s_Type;
        private static PropertyInfo s_FullNamePI;
        private static PropertyInfo s_SolutionBuildPI;
        private static PropertyInfo s_ProjectsPI;

        private object _obj;
        public Solution(object obj)
        {
            this._obj = obj;
        }

        public static bool Initialize()
        {
            // Members are looked up on the _Solution type.
            s_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE._Solution");
            if (s_Type == null)
            {
                return false;
            }

            s_FullNamePI = DTE.GetPropertyInfo(s_Type, "FullName");
            if (s_FullNamePI == null)
            {
                return false;
            }

            s_SolutionBuildPI = DTE.GetPropertyInfo(s_Type, "SolutionBuild");
            if (s_SolutionBuildPI == null)
            {
                return false;
            }

            s_ProjectsPI = DTE.GetPropertyInfo(s_Type, "Projects");
            if (s_ProjectsPI == null)
            {
                return false;
            }

            return true;
        }

        public string FullName
        {
            get
            {
                // The as cast gives null when the value is not a string.
                return s_FullNamePI.GetValue(this._obj, null) as string;
            }
        }

        public SolutionBuild SolutionBuild
        {
            get
            {
                return new SolutionBuild(s_SolutionBuildPI.GetValue(this._obj, null));
            }
        }

        public Projects Projects
        {
            get
            {
                return new Projects(s_ProjectsPI.GetValue(this._obj, null));
            }
        }

        public bool IsValid
        {
            get
            {
                return this._obj != null;
            }
        }
    }
    
    public struct SolutionBuild
    {
        private static Type s_Type;
        private static PropertyInfo s_StartupProjectsPI;

        private object _obj;
        public SolutionBuild(object obj)
        {
            this._obj = obj;
        }

        public static bool Initialize()
        {
            s_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.SolutionBuild");
            if (s_Type == null)
            {
                return false;
            }

            s_StartupProjectsPI = DTE.GetPropertyInfo(s_Type, "StartupProjects");
            if (s_StartupProjectsPI == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returned as a plain object; ActiveProject casts it to Array and compares its elements
        /// with project unique names as strings.
        /// </summary>
        public object StartupProjects
        {
            get
            {
                return s_StartupProjectsPI.GetValue(this._obj, null);
            }
        }

        public bool IsValid
        {
            get
            {
                return this._obj != null;
            }
        }
    }
    public struct Project
    {
        /// <summary>
        /// Returned by ActiveProject when no project is found; its IsValid is false.
        /// </summary>
        public static readonly Project Empty = new Project(null);

        private static Type s_Type;
        private static Type s_VSProject2;
        private static PropertyInfo s_ProjectItemsPI;
        private static PropertyInfo s_UniqueNamePI;
        private static PropertyInfo s_ObjectPI;
        private static PropertyInfo s_Kind;
        private static PropertyInfo s_ReferencesPI;
        private static PropertyInfo s_FileNamePI;
        private static MethodInfo s_SaveMI;

        private object _obj;
        public Project(object obj)
        {
            this._obj = obj;
        }

        public static bool Initialize()
        {
            s_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.Project");
            if (s_Type == null)
            {
                return false;
            }

            s_ProjectItemsPI = DTE.GetPropertyInfo(s_Type, "ProjectItems");
            if (s_ProjectItemsPI == null)
            {
                return false;
            }

            s_UniqueNamePI = DTE.GetPropertyInfo(s_Type, "UniqueName");
            if (s_UniqueNamePI == null)
            {
                return false;
            }

            s_ObjectPI = DTE.GetPropertyInfo(s_Type, "Object");
            if (s_ObjectPI == null)
            {
                return false;
            }

            // VSProject2 comes from VSLangProj80 and supplies References, which is read from the
            // project's Object rather than from the Project itself.
            s_VSProject2 = DTE.GetType(DTE.VSLangProj80, "VSLangProj80.VSProject2");
            if (s_VSProject2 == null)
            {
                return false;
            }

            s_Kind = DTE.GetPropertyInfo(s_Type, "Kind");
            if (s_Kind == null)
            {
                return false;
            }

            s_ReferencesPI = DTE.GetPropertyInfo(s_VSProject2, "References");
            if (s_ReferencesPI == null)
            {
                return false;
            }

            s_FileNamePI = DTE.GetPropertyInfo(s_Type, "FileName");
            if (s_FileNamePI == null)
            {
                return false;
            }

            s_SaveMI = DTE.GetMethodInfo(s_Type, "Save");
            if (s_SaveMI == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears only this copy's reference to the project; copies made before the call are
        /// unaffected.
        /// </summary>
        public void Dispose()
        {
            this._obj = null;
        }

        public void Save()
        {
            // Invokes Save with its one argument set to null.
            s_SaveMI.Invoke(this._obj, new object[] { null });
        }

        public ProjectItems ProjectItems
        {
            get
            {
                return new ProjectItems(s_ProjectItemsPI.GetValue(this._obj, null));
            }
        }

        public string UniqueName
        {
            get
            {
                try
                {
                    // Any exception from reading the name is swallowed and returned as null, which
                    // ActiveProject treats the same as a missing name.
                    return (string)s_UniqueNamePI.GetValue(this._obj, null);
                }
                catch
                {
                    return null;
                }
            }
        }

        public object Object
        {
            get
            {
                return s_ObjectPI.GetValue(this._obj, null);
            }
        }

        public bool IsLangProject
        {
            get
            {
                string kind = this.Kind;
                // Compares the kind string with three kind constants read through reflection; any
                // other kind, or a null kind, gives false.
                return kind == PrjKind.prjKindCSharpProject || kind == PrjKind.prjKindVBProject || kind == PrjKind2.prjKindVJSharpProject;
            }
        }
        

        public string Kind
        {
            get
            {
                return (string)s_Kind.GetValue(this._obj, null);
            }
        }

        public References References
        {
            get
            {
                // Reads References through VSProject2 on the value of Object, so it depends on
                // that value being a VSProject2 implementation.
                return new References(s_ReferencesPI.GetValue(this.Object, null));
            }
        }

        public string FileName
        {
            get
            {
                return s_FileNamePI.GetValue(this._obj, null) as string;
            }
        }

        public bool IsValid
        {
            get
            {
                return this._obj != null;
            }
        }
    }
    public partial struct ProjectItem
    {
        public static readonly ProjectItem Empty = new ProjectItem(null);

        private static Type s_Type;
        private static PropertyInfo s_ProjectItemsPI;
        private static PropertyInfo s_NamePI;
        private static PropertyInfo s_FileCountPI;
        private static MethodInfo s_getFileNamesMI;
        private static MethodInfo s_RemoveMI;
        private static PropertyInfo s_PropertiesPI;
        private static PropertyInfo s_ContainingProjectPI;

        private object _obj;
        public ProjectItem(object obj)
        {
            this._obj = obj;
        }

        /// <summary>
        /// Scans the item's Properties for the one named BuildAction, indexing 1 through Count
        /// inclusive, and returns Property.Empty when the collection is missing or nothing matches.
        /// </summary>
        private Property GetBuildAction()
        {
            Properties props = this.Properties;
            if (!props.IsValid)
            {
                return Property.Empty;
            }

            // props.Count is evaluated again on every iteration, each time through reflection.
            for (int i = 1; i <= props.Count; i++)
            {
                Property prop = props[i];
                if (prop.IsValid && prop.Name == "BuildAction")
                {
                    return prop;
                }
            }

            return Property.Empty;
        }

        public static bool Initialize()
        {
            s_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.ProjectItem");
            if (s_Type == null)
            {
                return false;
            }

            s_ProjectItemsPI = DTE.GetPropertyInfo(s_Type, "ProjectItems");
            if (s_ProjectItemsPI == null)
            {
                return false;
            }

            s_NamePI = DTE.GetPropertyInfo(s_Type, "Name");
            if (s_NamePI == null)
            {
                return false;
            }

            s_FileCountPI = DTE.GetPropertyInfo(s_Type, "FileCount");
            if (s_FileCountPI == null)
            {
                return false;
            }

            // FileNames takes an index, so it is called through its get_FileNames accessor method
            // instead of a PropertyInfo.
            s_getFileNamesMI = DTE.GetMethodInfo(s_Type, "get_FileNames");
            if (s_getFileNamesMI == null)
            {
                return false;
            }

            s_RemoveMI = DTE.GetMethodInfo(s_Type, "Remove");
            if (s_RemoveMI == null)
            {
                return false;
            }

            s_PropertiesPI = DTE.GetPropertyInfo(s_Type, "Properties");
            if (s_PropertiesPI == null)
            {
                return false;
            }

            s_ContainingProjectPI = DTE.GetPropertyInfo(s_Type, "ContainingProject");
            if (s_ContainingProjectPI == null)
            {
                return false;
            }

            return true;
        }

        public void Dispose()
        {
            this._obj = null;
        }

        /// <summary>
        /// Clears _obj after removal so this copy reports IsValid false; other copies still hold
        /// the removed item.
        /// </summary>
        public void Remove()
        {
            s_RemoveMI.Invoke(this._obj, null);
            this._obj = null;
        }

        public ProjectItems ProjectItems
        {
            get
            {
                return new ProjectItems(s_ProjectItemsPI.GetValue(this._obj, null));
            }
        }

        public string Name
        {
            get
            {
                return (string)s_NamePI.GetValue(this._obj, null);
            }
        }

        public int FileCount
        {
            get
            {
                // The value comes back boxed as a short, so it is unboxed to short and widened to
                // int; unboxing it straight to int would throw.
                return (short)s_FileCountPI.GetValue(this._obj, null);
            }
        }

        public string FileName
        {
            get
            {
                // Items with no files give null instead of calling get_FileNames.
                if (this.FileCount <= 0)
                {
                    return null;
                }
                // Returns only the name at index 0, passed as a short to fit the accessor's
                // parameter.
                return (string)s_getFileNamesMI.Invoke(this._obj, new object[] { (short) 0 });
            }
        }

        public Properties Properties
        {
            get
            {
                return new Properties(s_PropertiesPI.GetValue(this._obj, null));
            }
        }

        /// <summary>
        /// -1 means there is no BuildAction property or its value is not a boxed int. The setter
        /// does nothing when the property is missing.
        /// </summary>
        public int BuildAction
        {
            get
            {
                Property prop = GetBuildAction();
                if (!prop.IsValid)
                {
                    return -1;
                }

                object value = prop.Value;
                if (value is int)
                {
                    return (int)value;
                }
                else
                {
                    return -1;
                }
            }
            set
            {
                Property prop = GetBuildAction();
                if (prop.IsValid)
                {
                    // Assigning to the local copy still reaches the item, because the copy refers
                    // to the same underlying property object.
                    prop.Value = value;
                }
            }
        }

        public bool IsValid
        {
            get
            {
                return this._obj != null;
            }
        }

        public Project ContainingProject
        {
            get
            {
                return new Project(s_ContainingProjectPI.GetValue(this._obj, null));
            }
        }
    }
    /// <summary>
    /// Wraps a property collection; Count and the indexer both go through reflection on every call.
    /// </summary>
    public struct Properties
    {
        private static Type s_Type;
        private static PropertyInfo s_CountPI;
        private static MethodInfo s_ItemMI;

        private object _obj;
        public Properties(object obj)
        {
            this._obj = obj;
        }

        public static bool Initialize()
        {
            s_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.Properties");
            if (s_Type == null)
            {
                return false;
            }

            s_CountPI = DTE.GetPropertyInfo(s_Type, "Count");
            if (s_CountPI == null)
            {
                return false;
            }

            s_ItemMI = DTE.GetMethodInfo(s_Type, "Item");
            if (s_ItemMI == null)
            {
                return false;
            }

            return true;
        }

        public int Count
        {
            get
            {
                // Unboxes the count directly, so the underlying Count must be an int.
                return (int)s_CountPI.GetValue(_obj, null);
            }
        }

        public Property this[int index]
        {
            get
            {
                // Passes the index through unchanged; GetBuildAction calls it with 1 through
                // Count.
                return new Property(s_ItemMI.Invoke(this._obj, new object[] { index }));
            }
        }

        public bool IsValid
        {
            get
            {
                return this._obj != null;
            }
        }
    }
    public struct Property
    {
        public static readonly Property Empty = new Property(null);

        private static Type s_Type;
        private static MethodInfo s_getNameMI;
        private static PropertyInfo s_ValuePI;

        private object _obj;
        public Property(object obj)
        {
            this._obj = obj;
        }

        public static bool Initialize()
        {
            s_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.Property");
            if (s_Type == null)
            {
                return false;
            }

            // Name is read by invoking the get_Name accessor method rather than through a
            // PropertyInfo.
            s_getNameMI = DTE.GetMethodInfo(s_Type, "get_Name");
            if (s_getNameMI == null)
            {
                return false;
            }

            s_ValuePI = DTE.GetPropertyInfo(s_Type, "Value");
            if (s_ValuePI == null)
            {
                return false;
            }

            return true;
        }

        public void Dispose()
        {
            this._obj = null;
        }

        public string Name
        {
            get
            {
                return s_getNameMI.Invoke(this._obj, null) as string;
            }
        }

        public object Value
        {
            get
            {
                return s_ValuePI.GetValue(this._obj, null);
            }
            set
            {
                // Writes through to the underlying property object, which is how the BuildAction
                // setter takes effect.
                s_ValuePI.SetValue(this._obj, value, null);
            }
        }

        public bool IsValid
        {
            get
            {
                return this._obj != null;
            }
        }
    }
    public struct Reference
    {
        private static Type s_Type;
        private static PropertyInfo s_TypePI;
        private static PropertyInfo s_PathPI;

        private object _obj;
        public Reference(object obj)
        {
            this._obj = obj;
        }

        public static bool Initialize()
        {
            s_Type = DTE.GetType(DTE.VSLangProj, "VSLangProj.Reference");
            if (s_Type == null)
            {
                return false;
            }

            s_TypePI = DTE.GetPropertyInfo(s_Type, "Type");
            if (s_TypePI == null)
            {
                return false;
            }

            s_PathPI = DTE.GetPropertyInfo(s_Type, "Path");
            if (s_PathPI == null)
            {
                return false;
            }

            return true;
        }

        public void Dispose()
        {
            this._obj = null;
        }

        public object Type
        {
            get
            {
                // Returned as a boxed enum value; it can be compared with
                // DTE.prjReferenceTypeAssembly, which produces a value of the same enum type.
                return s_TypePI.GetValue(this._obj, null);
            }
        }

        public string Path
        {
            get
            {
                return (string)s_PathPI.GetValue(this._obj, null);
            }
        }

        public bool IsValid
        {
            get
            {
                return this._obj != null;
            }
        }
    }

    /// <summary>
    /// Exposes string constants from the PrjKind type, read by field name on each access; the
    /// getters pass null to GetValue because the fields are static.
    /// </summary>
    public struct PrjKind
    {
        private static Type s_Type;
        private static FieldInfo s_prjKindCSharpProjectFI;
        private static FieldInfo s_prjKindVBProjectFI;
        private static FieldInfo s_prjKindVSAProjectFI;

        public static bool Initialize()
        {
            s_Type = DTE.GetType(DTE.VSLangProj, "VSLangProj.PrjKind");
            if (s_Type == null)
            {
                return false;
            }

            s_prjKindCSharpProjectFI = DTE.GetFieldInfo(s_Type, "prjKindCSharpProject");
            if (s_prjKindCSharpProjectFI == null)
            {
                return false;
            }

            s_prjKindVBProjectFI = DTE.GetFieldInfo(s_Type, "prjKindVBProject");
            if (s_prjKindVBProjectFI == null)
            {
                return false;
            }

            s_prjKindVSAProjectFI = DTE.GetFieldInfo(s_Type, "prjKindVSAProject");
            if (s_prjKindVSAProjectFI == null)
            {
                return false;
            }

            return true;
        }

        public static string prjKindCSharpProject
        {
            get
            {
                return (string)s_prjKindCSharpProjectFI.GetValue(null);
            }
        }

        public static string prjKindVBProject
        {
            get
            {
                return (string)s_prjKindVBProjectFI.GetValue(null);
            }
        }

        public static string prjKindVSAProject
        {
            get
            {
                return (string)s_prjKindVSAProjectFI.GetValue(null);
            }
        }
    }
}
