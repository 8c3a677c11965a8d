// A document image of this edition's image (C1ImageHelper), as the WPF report engine (037) makes one for its picture,
// check box and watermark fields and their images in the document dictionary: the encoded bytes, whose format they
// tell themselves (as the constructor from bytes keeps them).
namespace BELVIVAN.Document
{
    public partial class C1Image
    {
        public C1Image(C1ImageHelper image)
            : this(image.Stream.ToArray())
        {
        }
    }
}
