// A script value's check against the default of its type, as the report's props tables call it (Group.cs,
// ParagraphText.cs): an expression is written when it has text, a plain value when it differs from default(T).
namespace C1.Win.FlexReport
{
    public abstract partial class ScriptValue<T>
    {
        internal bool ShouldSerialize()
        {
            return ShouldSerialize(default(T));
        }
    }
}
