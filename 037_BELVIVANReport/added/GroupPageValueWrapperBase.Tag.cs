// The tag a group page number or count gives when an expression is evaluated for its page-numbering tags
// (UserExpression, EvaluateTags): none, as 090's GroupPageValueWrapperBase.GetTag answers. The document's page
// numbering knows the page and the page count ({Page}, {Pages}) only; a group's are set by the second pass.
namespace BELVIVAN.Report.ScriptEngine
{
    internal abstract partial class GroupPageValueWrapperBase
    {
        private const string c_GroupPageValueTag = "";
    }
}
