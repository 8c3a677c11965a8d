using System.Windows.Forms;

namespace C1.FenleVel
{
    // The engine's strings the preview pane (026) and the print progress form show, in no part: the engine's
    // Strings (204's Strings.cs, read as partial) lacks them; texts from the callers' use.
    public sealed partial class Strings
    {
        /// <summary>Texts of places in a document.</summary>
        public sealed partial class DocumentLocation
        {
            /// <summary>A page by its number ({0}).</summary>
            public const string Page = @"Page {0}";
        }

        /// <summary>Texts of the progress form.</summary>
        public sealed partial class ProgressForm
        {
            /// <summary>Exporting to the file {0}.</summary>
            public const string ExportToFile = @"Exporting to {0}";
            /// <summary>Exporting to a stream.</summary>
            public const string ExportToStream = @"Exporting to stream";
            /// <summary>Printing on the printer {0}.</summary>
            public const string Printing = @"Printing on {0}";
        }
    }
}

namespace C1.FenleVel.Forms
{
    // The base of the engine's dialog forms (src/FenleVel/Forms, Export), in no part: they call none of its own members.

    /// <summary>The base of the engine's dialog forms.</summary>
    public class BaseForm : Form
    {
    }
}
