// A font holder with no parent (ParagraphText's own font), as 090's ParagraphText makes it with new FontHolder(null).
namespace BELVIVAN.Report
{
    public partial class FontHolder
    {
        internal FontHolder()
            : this(null)
        {
        }
    }
}
