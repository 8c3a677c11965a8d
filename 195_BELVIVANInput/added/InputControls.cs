namespace BELVIVAN.Input
{
    // No part holds these BELVIVAN.Input classes; only what the parts use is written.

    /// <summary>
    /// Text editor base of the input controls; C1Tag's editor part uses only TextBox members
    /// (Text, Select, SelectAll, SelectionStart, TextChanged, SelectionChanged).
    /// </summary>
    public partial class C1TextBoxBase : System.Windows.Controls.TextBox
    {
    }

    /// <summary>
    /// Host control of the tag and text edit events (TagEditedEventArgs, TextEditedEventArgs).
    /// </summary>
    public partial class C1CheckList
    {
    }

    /// <summary>
    /// Tag editor named by TagEidtorEditingEventArgs.
    /// </summary>
    public class TagEidtor : System.Windows.Controls.Control
    {
    }
}
