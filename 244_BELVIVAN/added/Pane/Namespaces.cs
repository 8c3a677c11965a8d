// The pane's files import namespaces that no part declares and name a few types by using-aliases only (no file of
// this assembly uses them otherwise). They are declared here, empty, so that the imports resolve; each type has no
// members because no caller uses one.
namespace BELVIVAN.DxToolkit.ThemeManager
{
}

namespace BELVIVAN.DxToolkit.Controls
{
}

namespace BELVIVAN.FlexViewer.Util
{
}

namespace BELVIVAN.Controls
{
}

namespace BELVIVAN.GaldaZo
{
}

namespace BELVIVAN.LayoutHelpers
{
}

namespace BELVIVAN.Document.Printing
{
}

namespace BELVIVAN.DateTimeEditors.Helpers
{
    /// <summary>When a date/time editor checks its value (imported by the pane as EditorValidationMode).</summary>
    internal enum ValidationMode
    {
    }
}

namespace BELVIVAN.DxToolkit
{
    /// <summary>When the quick access tool bar shows (imported by the pane as QatVisibleMode).</summary>
    internal enum QatVisibleMode
    {
    }
}

namespace BELVIVAN.Document
{
    /// <summary>An action that shows a part of a document (imported by the pane as DisplayAction).</summary>
    internal class DisplayAction
    {
    }
}

namespace BELVIVAN.ImportServices
{
    /// <summary>An error importing a document (imported by the pane as ImportException).</summary>
    internal class ImportException : System.Exception
    {
    }
}
