/*
 * Gives an object a settable Owner typed as object, so an owner of any kind fits.
 */
using BELVIVAN.Document.Serialization;
using BELVIVAN.Document.Util;
using System.ComponentModel;
using System.Windows;

namespace BELVIVAN.Document
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IOwnedObject
    {
        object Owner { get; set; }
    }
}
