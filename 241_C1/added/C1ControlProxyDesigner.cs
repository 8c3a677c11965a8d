using System.Windows.Forms.Design;

namespace C1.Win.Design.Client.Designers.Generic
{
    /// <summary>
    /// Client-side (Visual Studio) designer of a control whose designer runs in the design server; no part
    /// holds this shared base. The server designer does the work, so the client side keeps the plain control
    /// designer's behaviour.
    /// </summary>
    internal class C1ControlProxyDesigner : ControlDesigner
    {
    }
}
