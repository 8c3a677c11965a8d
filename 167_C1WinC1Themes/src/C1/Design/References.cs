/*
 * Wraps an untyped object and reaches its Count property and Item method through reflection
 * handles that Initialize caches in static fields. Initialize must return true before any instance
 * member is used, because each member dereferences those cached handles.
 */
namespace C1.Design
{
    public struct References
    {
        static System.Type s_Type;
        static System.Reflection.PropertyInfo s_CountPI;
        static System.Reflection.MethodInfo s_ItemMI;

        object _obj;

        public References(object obj) 
        {
            _obj = obj; 
        }

        public static bool Initialize()
        {
            // VSLangProj.References
            s_Type = DTE.GetType(DTE.VSLangProj, "VSLangProj.References");
            if (s_Type == null) return false;

            // int Count { get; }
            s_CountPI = DTE.GetPropertyInfo(s_Type, "Count");
            if (s_CountPI == null) return false;

            // Reference Item(object index);
            s_ItemMI = DTE.GetMethodInfo(s_Type, "Item");
            if (s_ItemMI == null) return false;

            return true;
        }

        public int Count
        {
            get { return (int)s_CountPI.GetValue(_obj, null); }
        }

        public Reference this[int index]
        {
            // Boxes the int index into Item's argument array and wraps each result in a fresh
            // Reference.
            get { return new Reference(s_ItemMI.Invoke(_obj, new object[] { index })); }
        }

        public bool IsValid
        {
            // Only checks the wrapped object for null; it does not tell whether Initialize
            // succeeded.
            get { return _obj != null; }
        }
    }
}
