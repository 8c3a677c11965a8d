// The GDI+ names the Word model's document and string format use without a using directive of their own: the paper
// kinds of System.Drawing.Printing and the string format flags of System.Drawing (this edition references GDI+).
global using PaperKind = System.Drawing.Printing.PaperKind;
global using StringFormatFlags = System.Drawing.StringFormatFlags;
