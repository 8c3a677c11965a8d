using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.DotNet.DesignTools.Editors;
using Microsoft.DotNet.DesignTools.Services;

// WinForms controls on Mono are not safe to create from parallel test threads.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A stand-in designer host with both design servers loaded and a form as root; components are dropped
/// on it as from the toolbox. The first control of a process reports the missing licence; later ones run
/// unlicensed.
/// </summary>
static class Host
{
    public static DesignerHost Create(ICollectionEditorUI editorUI = null)
    {
        var host = new DesignerHost(typeof(C1.Win.Accordion.Design.Server.Designers.C1AccordionDesigner).Assembly,
            typeof(C1.Win.Input.DbNavigator.Design.Server.Designers.C1DbNavigatorDesigner).Assembly);
        if (editorUI != null) host.AddService(typeof(ICollectionEditorUI), editorUI);
        var form = (Form)host.CreateComponent(typeof(Form));
        form.ClientSize = new System.Drawing.Size(400, 400);
        return host;
    }

    public static T Drop<T>(this DesignerHost host) where T : IComponent
    {
        try { return (T)host.CreateToolboxComponent(typeof(T)); }
        catch (LicenseException) { return (T)host.CreateToolboxComponent(typeof(T)); }
    }

    /// <summary>The client's editor window: runs the given edit and answers OK (or Cancel).</summary>
    public class EditorUI : ICollectionEditorUI
    {
        private readonly Action<CollectionEditor> _edit;
        private readonly bool _ok;
        public EditorUI(Action<CollectionEditor> edit, bool ok = true) { _edit = edit; _ok = ok; }
        public CollectionEditor Editor;
        public bool Edit(CollectionEditor editor) { Editor = editor; _edit(editor); return _ok; }
    }
}
