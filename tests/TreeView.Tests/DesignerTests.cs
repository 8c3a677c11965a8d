using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.TreeView;
using C1.Win.TreeView.Design;
using Xunit;

public class DesignerTests
{
    // The host creates the tree's designer from its [Designer] attribute; the action list's "Edit nodes"
    // opens the nodes editor's form, whose "Add root" and OK add a node to the tree through the change service.
    [Fact]
    public void DesignerActionListEditsTheNodes()
    {
        using (var surface = new DesignSurface(typeof(Form)))
        {
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            var tree = Controls.Create(() => new C1TreeView());
            tree.Nodes.Add("A");
            host.Container.Add(tree, "treeView1");
            var designer = Assert.IsType<C1TreeViewDesigner>(host.GetDesigner(tree));
            string changed = null;
            ((IComponentChangeService)host.GetService(typeof(IComponentChangeService))).ComponentChanged +=
                (s, e) => changed = e.Member?.Name;

            EventHandler idle = null;
            idle = (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "TreeNodesForm");
                if (form == null) return;
                Application.Idle -= idle;
                var buttons = form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().ToList();
                buttons.Single(b => b.Text == "Add root").PerformClick();
                buttons.Single(b => b.Text == "OK").PerformClick();
            };
            Application.Idle += idle;
            // Mono's DesignerActionMethodItem.Invoke is not implemented: the item's method is called by its name.
            var list = designer.ActionLists[0];
            var edit = list.GetSortedActionItems().OfType<DesignerActionMethodItem>().Single(i => i.DisplayName == "Edit nodes...");
            list.GetType().GetMethod(edit.MemberName, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, null);

            Assert.Equal(new object[] { "A", "New node" }, tree.Nodes.Select(n => n.GetValue()).ToArray());
            Assert.Equal("Nodes", changed);
        }
    }

    // The check or button image editor: its image size is set to 20 and OK pressed. The designer hears of the change
    // once the tree's list holds it, so that undo can record it.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ImageEditorReportsTheChangeAfterWritingTheImages(bool checkImages)
    {
        using (var surface = new DesignSurface(typeof(Form)))
        {
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            var tree = Controls.Create(() => new C1TreeView());
            host.Container.Add(tree, "treeView1");
            Func<ImageList> list = () => checkImages ? tree.CheckImageList : tree.ButtonImageList;
            int sizeWhenChanged = 0;
            ((IComponentChangeService)host.GetService(typeof(IComponentChangeService))).ComponentChanged +=
                (s, e) => sizeWhenChanged = list().ImageSize.Width;
            var context = new EditorContext { Host = host, Instance = tree };
            var editor = checkImages ? new CheckImageListEditor() : TypeDescriptor.GetProperties(tree)["ButtonImageList"].GetEditor(typeof(UITypeEditor));
            ((UITypeEditor)editor).EditValue(context, context, list());
            Assert.Equal(20, list().ImageSize.Width);
            Assert.Equal(20, sizeWhenChanged);
        }
    }

    class EditorContext : ITypeDescriptorContext, IWindowsFormsEditorService
    {
        public IDesignerHost Host;
        public object Instance { get; set; }
        public IContainer Container => Host.Container;
        public PropertyDescriptor PropertyDescriptor => null;
        public bool OnComponentChanging() => true;
        public void OnComponentChanged() { }
        public object GetService(Type type) => type == typeof(IWindowsFormsEditorService) ? this : Host.GetService(type);
        public void CloseDropDown() { }
        public void DropDownControl(Control control) { }
        public DialogResult ShowDialog(Form dialog)
        {
            dialog.Controls.OfType<NumericUpDown>().Single().Value = 20;
            dialog.Shown += (s, e) => dialog.Controls.OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
            return dialog.ShowDialog();
        }
    }
}
