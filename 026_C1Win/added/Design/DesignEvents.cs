using System;
using System.ComponentModel;

namespace C1.Win.FenleVel.Design
{
    // What the preview's controls and their designers share for design-time notices, in no part: written
    // from the pane's, the preview control's and the outline view's callers and from the glyph manager and pane designer.

    /// <summary>The design-time notices the pane sends its designer.</summary>
    internal enum DesignEventIdEnum
    {
        /// <summary>The document's page settings are about to change.</summary>
        DocumentPageSettingsChanging,
        /// <summary>The document's page settings changed.</summary>
        DocumentPageSettingsChanged,
    }

    /// <summary>Handles the pane's DesignEvent.</summary>
    internal delegate void DesignEventHandler(object sender, DesignEventArgs e);

    /// <summary>
    /// A control that tells the designer when one of its components changed at design time (it receives the
    /// component-changed window message and raises C1WmComponentChangedHandler), and gives the designer's services.
    /// </summary>
    internal interface IC1WmComponentChanged
    {
        /// <summary>Occurs when the control's component changed at design time.</summary>
        event C1WmComponentChangedHandler C1WmComponentChangedHandler;

        /// <summary>The service of a type from the control's site.</summary>
        object GetService(Type type);
    }

    /// <summary>Handles IC1WmComponentChanged.C1WmComponentChangedHandler.</summary>
    internal delegate void C1WmComponentChangedHandler(IC1WmComponentChanged source, Component component);
}
