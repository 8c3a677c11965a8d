// Design-time namespaces the files import; their designers and editors are in the design assembly,
// which no part holds. C1.Win.GaldaZoPanel is the panel's older namespace name, imported by two files.
namespace C1.Win.InputPanel.Descriptors { }
namespace C1.Win.InputPanel.Editor { }
namespace C1.Win.InputPanel.Editors { }
namespace C1.Win.GaldaZoPanel { }

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Marks the components whose text takes a keyboard accelerator (an underlined letter) when the
    /// panel is populated from a data source.
    /// </summary>
    public interface ISupportAccelerator
    {
    }
}
