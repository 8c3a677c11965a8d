/*
 * Looks up a type and one of its public static string fields by name once and caches both.
 * Initialize must return true before prjKindVJSharpProject is read.
 */
namespace C1.Design
{
    public struct PrjKind2
    {
        static System.Type s_Type;
        static System.Reflection.FieldInfo s_prjKindVJSharpProjectFI;

        public static bool Initialize()
        {
            // VSLangProj2.PrjKind2
            s_Type = DTE.GetType(DTE.VSLangProj2, "VSLangProj2.PrjKind2");
            if (s_Type == null) return false;

            // public static string prjKindVJSharpProject;
            s_prjKindVJSharpProjectFI = DTE.GetFieldInfo(s_Type, "prjKindVJSharpProject");
            if (s_prjKindVJSharpProjectFI == null) return false;

            return true;
        }

        public static string prjKindVJSharpProject
        {
            // GetValue(null) reads the static field without needing an instance.
            get { return (string)s_prjKindVJSharpProjectFI.GetValue(null); }
        }
    }
}
