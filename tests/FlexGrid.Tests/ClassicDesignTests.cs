using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Util.Design;
using Xunit;

namespace FlexGrid.Tests
{
    // The classic grid's designer provider (049): a sited control whose designer the host can't
    // resolve is given the standard control designer instead.
    public class ClassicDesignTests
    {
        [Designer("Missing.Designers.MissingDesigner, Missing.Design")]
        private class ClassicControl : Control { }

        private sealed class Resolver : ITypeResolutionService
        {
            public Assembly GetAssembly(AssemblyName name) => null;
            public Assembly GetAssembly(AssemblyName name, bool throwOnError) => null;
            public string GetPathOfAssembly(AssemblyName name) => null;
            public Type GetType(string name) => Type.GetType(name);
            public Type GetType(string name, bool throwOnError) => Type.GetType(name, throwOnError);
            public Type GetType(string name, bool throwOnError, bool ignoreCase) => Type.GetType(name, throwOnError, ignoreCase);
            public void ReferenceAssembly(AssemblyName name) { }
        }

        private sealed class Site : ISite
        {
            private readonly Resolver _resolver = new Resolver();
            public Site(IComponent component) { Component = component; }
            public IComponent Component { get; }
            public IContainer Container => null;
            public bool DesignMode => true;
            public string Name { get; set; } = "classic1";
            public object GetService(Type serviceType) => serviceType == typeof(ITypeResolutionService) ? _resolver : null;
        }

        [Fact]
        public void UnresolvedDesignerOfSitedControlBecomesControlDesigner()
        {
            var control = new ClassicControl();
            control.Site = new Site(control);
            var provider = new DynamicDesignerProvider(typeof(ClassicControl), TypeDescriptor.GetProvider(typeof(ClassicControl)));

            var designers = provider.GetTypeDescriptor(typeof(ClassicControl), control).GetAttributes()
                .OfType<DesignerAttribute>().Where(a => a.DesignerBaseTypeName.StartsWith("System.ComponentModel.Design.IDesigner")).ToList();

            Assert.Single(designers);
            Assert.StartsWith("System.Windows.Forms.Design.ControlDesigner", designers[0].DesignerTypeName);
        }
    }
}
