using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Input;
using Xunit;

public class DesignerTests
{
    // 089's control names its out-of-process designer; an in-process host is given 157's designer by type.
    [Fact]
    public void MultiSelectDesignerInHostOffersEditItemsVerbAndServesEditors()
    {
        var designerType = typeof(C1MultiSelect).Assembly.GetType("C1.Win.Input.Design.C1MultiSelectDesigner", true);
        var provider = TypeDescriptor.AddAttributes(typeof(C1MultiSelect), new DesignerAttribute(designerType));
        try
        {
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var multiSelect = Controls.Create(() => new C1MultiSelect());
                host.Container.Add(multiSelect, "multiSelect1");
                var designer = (ComponentDesigner)host.GetDesigner(multiSelect);
                Assert.IsType(designerType, designer);

                var verb = designer.ActionLists[0].GetSortedActionItems().OfType<DesignerActionMethodItem>().Single();
                Assert.Equal("EditItems", verb.MemberName);
                Assert.Equal("Edit items", verb.DisplayName);
                Assert.True(verb.IncludeAsDesignerVerb);

                // The designer is the editors' service provider: it serves the editor service itself
                // and hands other services on from the control's site.
                var services = (IServiceProvider)designer;
                Assert.Same(designer, services.GetService(typeof(IWindowsFormsEditorService)));
                Assert.Same(host, services.GetService(typeof(IDesignerHost)));
                Assert.Same(multiSelect, ((ITypeDescriptorContext)designer).Instance);
            }
        }
        finally
        {
            TypeDescriptor.RemoveProvider(provider, typeof(C1MultiSelect));
        }
    }
}
