/*
 * Holds xmlns attribute fragments, each padded with spaces, that the editors splice into XAML
 * strings before they parse them.
 */
using System;

namespace BELVIVAN.Schedule.Design
{
    internal static class NamespaceConstants
    {
        /// <summary>
        /// Static field initializers run before this body, so the Local value assigned below is
        /// replaced here by a mapping that uses the executing assembly's actual name.
        /// </summary>
        static NamespaceConstants()
        {
            string ass = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            Local = " xmlns:local=\"clr-namespace:BELVIVAN.Schedule.Design;assembly=" + ass + "\" ";

        }
        internal static String Local = " xmlns:local=\"clr-namespace:BELVIVAN.Schedule.Design;assembly=BELVIVAN.Schedule.Design\" ";
        internal static String PropertyEditing = " xmlns:pe=\"clr-namespace:Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;assembly=Microsoft.VisualStudio.DesignTools.Interaction\" ";
    }
}
