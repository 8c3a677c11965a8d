// Written for the build: the form of the code-generation marker that the WinUI grid (163) writes on its
// DependencyProperty fields, [C1DependencyProperty("GridLength", DefaultValue = "GridLength.Auto")]: the type
// name of the property and its default as the generator reads them. Nothing reads them at run time.
namespace C1.CodeGeneration
{
    sealed internal partial class C1DependencyPropertyAttribute
    {
        public C1DependencyPropertyAttribute()
        {
        }

        public C1DependencyPropertyAttribute(string typeName)
        {
            TypeName = typeName;
        }

        public string TypeName { get; }

        public object DefaultValue { get; set; }
    }
}
