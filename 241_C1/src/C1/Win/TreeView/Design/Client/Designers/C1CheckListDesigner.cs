/*
 * Declares a client-side designer that adds no members of its own, so all behavior is inherited
 * from C1ControlProxyDesigner.
 */
using C1.Win.Design.Client.Designers.Generic;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System.ComponentModel.Design;
using Microsoft.DotNet.DesignTools.Protocol;

namespace C1.Win.TreeView.Design.Client.Designers
{
    internal class C1CheckListDesigner : C1ControlProxyDesigner
    {
        /// <summary>
        /// Empty constructor; the base designer is built with its defaults.
        /// </summary>
        public C1CheckListDesigner()
        {
        }
    }
}
