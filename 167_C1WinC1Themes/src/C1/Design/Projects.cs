// Wrappers of the automation collections EnvDTE.Projects and EnvDTE.ProjectItems, reached by
// reflection like the other wrappers here (no part holds them).
namespace C1.Design
{
    public struct Projects
    {
        static System.Type s_Type;
        static System.Reflection.PropertyInfo s_CountPI;
        static System.Reflection.MethodInfo s_ItemMI;

        object _obj;

        public Projects(object obj)
        {
            _obj = obj;
        }

        public static bool Initialize()
        {
            // EnvDTE.Projects
            s_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.Projects");
            if (s_Type == null) return false;

            // int Count { get; }
            s_CountPI = DTE.GetPropertyInfo(s_Type, "Count");
            if (s_CountPI == null) return false;

            // Project Item(object index);
            s_ItemMI = DTE.GetMethodInfo(s_Type, "Item");
            if (s_ItemMI == null) return false;

            return true;
        }

        public int Count
        {
            get { return (int)s_CountPI.GetValue(_obj, null); }
        }

        public Project this[int index]
        {
            get { return new Project(s_ItemMI.Invoke(_obj, new object[] { index })); }
        }

        public bool IsValid
        {
            get { return _obj != null; }
        }
    }

    public struct ProjectItems
    {
        static System.Type s_Type;
        static System.Reflection.PropertyInfo s_CountPI;
        static System.Reflection.MethodInfo s_ItemMI;
        static System.Reflection.MethodInfo s_AddFolderMI;
        static System.Reflection.MethodInfo s_AddFromFileCopyMI;

        object _obj;

        public ProjectItems(object obj)
        {
            _obj = obj;
        }

        public static bool Initialize()
        {
            // EnvDTE.ProjectItems
            s_Type = DTE.GetType(DTE.EnvDTE, "EnvDTE.ProjectItems");
            if (s_Type == null) return false;

            // int Count { get; }
            s_CountPI = DTE.GetPropertyInfo(s_Type, "Count");
            if (s_CountPI == null) return false;

            // ProjectItem Item(object index);
            s_ItemMI = DTE.GetMethodInfo(s_Type, "Item");
            if (s_ItemMI == null) return false;

            // ProjectItem AddFolder(string name, string kind);
            s_AddFolderMI = DTE.GetMethodInfo(s_Type, "AddFolder");
            if (s_AddFolderMI == null) return false;

            // ProjectItem AddFromFileCopy(string filePath);
            s_AddFromFileCopyMI = DTE.GetMethodInfo(s_Type, "AddFromFileCopy");
            if (s_AddFromFileCopyMI == null) return false;

            return true;
        }

        public int Count
        {
            get { return (int)s_CountPI.GetValue(_obj, null); }
        }

        public ProjectItem this[int index]
        {
            get { return new ProjectItem(s_ItemMI.Invoke(_obj, new object[] { index })); }
        }

        public ProjectItem AddFolder(string name, string kind)
        {
            return new ProjectItem(s_AddFolderMI.Invoke(_obj, new object[] { name, kind }));
        }

        public ProjectItem AddFromFileCopy(string filePath)
        {
            return new ProjectItem(s_AddFromFileCopyMI.Invoke(_obj, new object[] { filePath }));
        }

        public bool IsValid
        {
            get { return _obj != null; }
        }
    }
}

namespace C1.Design
{
    public partial struct ProjectItem
    {
        /// <summary>The values of VSLangProj.prjBuildAction that the BuildAction property holds.</summary>
        public static class BuildActionType
        {
            public const int None = 0;
            public const int Compile = 1;
            public const int Content = 2;
            public const int Embedded = 3;
        }
    }
}
