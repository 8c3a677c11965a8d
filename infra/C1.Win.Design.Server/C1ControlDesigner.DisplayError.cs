using System;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Services;

namespace C1.Win.Design.Server.Designers.Generic
{
    internal partial class C1ControlDesigner
    {
        /// <summary>Shows an error through the host (the grid's designer, 086).</summary>
        internal void DisplayError(Exception e) => GetService<IUIService>()?.ShowError(e);
    }
}
