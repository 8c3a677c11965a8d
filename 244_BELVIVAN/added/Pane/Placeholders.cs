// The pane's static constructor names types of the bar code, chart, SSRS, Word and Zip assemblies only so that those
// assemblies are referenced and load with the pane. Two of them are in no assembly of this build: the WPF bar code
// control (no part holds it; the bar codes of a document are drawn by the document engine, 075, on 156's encoder) and
// the Word model's document (075's src/Word, out of its build: -p:WpfWordTrial). They are declared here, empty, for
// that name only; the Word one is to go when 075 builds src/Word.
namespace BELVIVAN.BarCode
{
    internal class C1BarCode
    {
    }
}

namespace BELVIVAN.Word
{
    internal class ElbeLioDocument
    {
    }
}
