using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using C1.Win.TreeView;
using Xunit;

public class ListBindingTests
{
    public class Folder
    {
        public string Name { get; set; }
        public List<Folder> Children { get; } = new List<Folder>();
    }

    public class Employee
    {
        public int Id { get; set; }
        public int? ManagerId { get; set; }
        public string Name { get; set; }
    }

    static C1TreeView Tree() => Controls.Create(() => new C1TreeView());

    [Fact]
    public void ListOfObjectsShowsItemsAndTheirChildLists()
    {
        var root = new BindingList<Folder>
        {
            new Folder { Name = "Docs", Children = { new Folder { Name = "Letters", Children = { new Folder { Name = "2024" } } } } },
            new Folder { Name = "Music" },
        };
        var tree = Tree();
        tree.Columns[0].DisplayFieldName = "Name";
        // Level 0 is the bound list; every deeper level is in the Children property.
        tree.BindingInfo.DataMember = "\\Children";
        tree.BindingInfo.DataSource = root;

        Assert.Equal(new object[] { "Docs", "Music" }, tree.Nodes.Select(n => n.GetValue(0)).ToArray());
        Assert.Equal("Letters", tree.Nodes[0].Nodes[0].GetValue(0));
        Assert.Equal("2024", tree.Nodes[0].Nodes[0].Nodes[0].GetValue(0));
        Assert.Empty(tree.Nodes[1].Nodes);

        // An item added to the binding list shows as a node.
        root.Add(new Folder { Name = "Video" });
        Assert.Equal("Video", tree.Nodes[2].GetValue(0));
    }

    [Fact]
    public void SelfReferencingListNestsItemsUnderTheirParents()
    {
        var staff = new List<Employee>
        {
            new Employee { Id = 1, Name = "Ann" },
            new Employee { Id = 2, ManagerId = 1, Name = "Bob" },
            new Employee { Id = 3, ManagerId = 2, Name = "Cy" },
            new Employee { Id = 4, Name = "Dee" },
        };
        var tree = Tree();
        tree.BindingInfo.KeyField = "Id";
        tree.BindingInfo.ParentKeyField = "ManagerId";
        tree.BindingInfo.AutoGenerateColumns = true;
        tree.BindingInfo.DataSource = staff;

        Assert.Equal(new[] { "Ann", "Dee" }, tree.Nodes.Select(n => ((Employee)n.GetValue()).Name).ToArray());
        Assert.Equal("Bob", ((Employee)tree.Nodes[0].Nodes[0].GetValue()).Name);
        Assert.Equal("Cy", ((Employee)tree.Nodes[0].Nodes[0].Nodes[0].GetValue()).Name);
        // The columns are made from the item type's properties.
        Assert.Contains(tree.Columns.Cast<C1TreeColumn>(), c => c.DisplayFieldName == "Name");
    }
}
