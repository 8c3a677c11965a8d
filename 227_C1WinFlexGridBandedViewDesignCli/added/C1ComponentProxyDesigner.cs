using System.ComponentModel.Design;

namespace C1.Win.Design.Client.Designers.Generic
{
    /// <summary>
    /// Client-side (Visual Studio) designer of a component whose designer runs in the design server; no part
    /// holds this shared base. The server designer does the work, so the client side keeps the plain component
    /// designer's behaviour.
    /// </summary>
    internal class C1ComponentProxyDesigner : ComponentDesigner
    {
    }
}
