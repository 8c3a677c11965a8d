/*
 * Names five stream kinds, valued 0 through 4 in order.
 */
namespace BELVIVAN.Document.Util {
    internal enum RichTextBoxStreamType { 
        RichText, 
        PlainText, 
        RichNoOleObjs, 
        TextTextOleObjs, 
        UnicodePlainText,
    }
}
