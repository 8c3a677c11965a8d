using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.FenleVel;
using Xunit;

namespace FenleVel.Tests
{
    /// <summary>
    /// The preview's designers (026's Design) on a design surface: a print preview dialog placed on a form gets its
    /// preview control and the control's pane designed inside it (no glyphs there: the dialog's designer serves them);
    /// the pane's designer adds its designer UI switch, and the document set on the dialog goes to the pane's designer.
    /// (Mono's host has no behavior service or smart-tag service: glyphs, floaties and action lists are not reached.)
    /// </summary>
    public class DesignSurfaceTests
    {
        private static T Create<T>(IDesignerHost host) where T : IComponent
        {
            try
            {
                return (T)host.CreateComponent(typeof(T));
            }
            catch (LicenseException)
            {
                // The first licence check of the process nags; the component is then made as the licensing allows.
                return (T)host.CreateComponent(typeof(T));
            }
        }

        [Fact]
        public void DialogOnASurfaceDesignsItsPreviewControlAndPane()
        {
            using (DesignSurface surface = new DesignSurface(typeof(Form)))
            {
                IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                C1PrintPreviewDialog dialog = Create<C1PrintPreviewDialog>(host);
                C1PrintPreviewControl control = dialog.PrintPreviewControl;

                Assert.Equal("C1PrintPreviewDialogDesigner", host.GetDesigner(dialog).GetType().Name);
                Assert.Equal("C1PrintPreviewControlDesigner", host.GetDesigner(control).GetType().Name);
                Assert.Equal("FenleVelPaneDesigner", host.GetDesigner(control.PreviewPane).GetType().Name);

                // Inside the dialog the control's layout and identity belong to the dialog: the grid does not offer them.
                PropertyDescriptorCollection controlProperties = TypeDescriptor.GetProperties(control);
                Assert.Null(controlProperties["Location"]);
                Assert.Null(controlProperties["Dock"]);
                Assert.False(controlProperties["Document"].IsBrowsable);

                // The pane's designer UI switch is a design-time property of the pane, on by default.
                PropertyDescriptor enableUI = TypeDescriptor.GetProperties(control.PreviewPane)["EnableUI"];
                Assert.NotNull(enableUI);
                Assert.True((bool)enableUI.GetValue(control.PreviewPane));
                enableUI.SetValue(control.PreviewPane, false);
                Assert.False((bool)enableUI.GetValue(control.PreviewPane));

                // The dialog's document, set in the property grid, is kept by the pane's designer (the pane's design-time
                // Document).
                C1.FenleVel.C1PrintDocument document = new C1.FenleVel.C1PrintDocument();
                PropertyDescriptor documentProperty = TypeDescriptor.GetProperties(dialog)["Document"];
                documentProperty.SetValue(dialog, document);
                Assert.Same(document, documentProperty.GetValue(dialog));
                Assert.Same(document, TypeDescriptor.GetProperties(control.PreviewPane)["Document"].GetValue(control.PreviewPane));
            }
        }

        [Fact]
        public void GlyphManagerDisposedWithItsMenuOpenClosesTheMenu()
        {
            // The glyph manager is internal and needs a behavior service to be made; it is made bare here with its tooltip.
            Assembly assembly = typeof(C1PrintPreviewControl).Assembly;
            Type managerType = assembly.GetType("C1.Win.FenleVel.Design.GlyphManager");
            BindingFlags fields = BindingFlags.Instance | BindingFlags.NonPublic;
            object manager = FormatterServices.GetUninitializedObject(managerType);
            object toolTip = Activator.CreateInstance(assembly.GetType("C1.Win.FenleVel.Design.DesignerToolTip"), manager);
            managerType.GetField("_toolTip", fields).SetValue(manager, toolTip);
            using (ContextMenuStrip menu = new ContextMenuStrip())
            {
                menu.Items.Add("Item");
                managerType.GetMethod("ShowMenu").Invoke(manager, new object[] { menu, new Point(10, 10) });
                // While the menu is open the mouse comes over a glyph.
                object glyph = FormatterServices.GetUninitializedObject(assembly.GetType("C1.Win.FenleVel.Design.StatusGlyph"));
                managerType.GetField("_tempGlyphUnderMouse", fields).SetValue(manager, glyph);

                ((IDisposable)manager).Dispose();
                Assert.False(menu.Visible);
            }
        }
    }
}
