// The members of the document map's node (a ReportExecution2005 data contract) that 095's SSRS document source reads
// (C1SSRSDocumentSource.RplImporter.ImportDocumentMap): its label, the unique name of the item it points to and its
// child nodes, in the service's order.
namespace BELVIVAN.ImportServices.ReportExecutionWPF
{
    public partial class DocumentMapNode
    {
        public string Label;
        public string UniqueName;
        public DocumentMapNode[] Children;
    }
}
