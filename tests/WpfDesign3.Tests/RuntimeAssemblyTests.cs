using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Xunit;

// A design assembly's table names the controls of the runtime assembly that sits beside it in the
// designer; each of those controls is built into that runtime assembly (read from its metadata, as
// the WPF types do not load on Mono).
public class RuntimeAssemblyTests
{
    [Theory]
    [InlineData(typeof(BELVIVAN.ColorPicker.DesignTools.ProvideAttributeTable), "BELVIVAN.ColorPicker")]
    [InlineData(typeof(BELVIVAN.DataPager.DesignTools.ProvideAttributeTable), "BELVIVAN.DataPager")]
    [InlineData(typeof(BELVIVAN.TabControl.DesignTools.ProvideAttributeTable), "BELVIVAN.TabControl")]
    [InlineData(typeof(BELVIVAN.Calendar.DesignTools.ProvideAttributeTable), "BELVIVAN.Calendar")]
    [InlineData(typeof(BELVIVAN.PropertyGrid.DesignTools.ProvideAttributeTable), "BELVIVAN.PropertyGrid")]
    [InlineData(typeof(BELVIVAN.Accordion.DesignTools.ProvideAttributeTable), "BELVIVAN.Accordion")]
    [InlineData(typeof(BELVIVAN.GanttView.Design.ProvideAttributeTable), "BELVIVAN.GanttView")]
    [InlineData(typeof(BELVIVAN.TreeView.DesignTools.ProvideAttributeTable), "BELVIVAN.TreeView")]
    [InlineData(typeof(BELVIVAN.Menu.DesignTools.ProvideAttributeTable), "BELVIVAN.Menu")]
    public void DesignTableNamesControlsOfItsRuntimeAssembly(System.Type table, string runtimeAssembly)
    {
        var named = MetadataStore.LoadDesignAssembly(table.Assembly)
            .SelectMany(t => t.AttributedTypes)
            .Where(name => name.StartsWith(runtimeAssembly + "."))
            .ToList();
        Assert.NotEmpty(named);

        var defined = DefinedTypes(Path.Combine(Path.GetDirectoryName(typeof(RuntimeAssemblyTests).Assembly.Location), runtimeAssembly + ".dll"));
        Assert.Empty(named.Where(name => !defined.Contains(name)));
    }

    static HashSet<string> DefinedTypes(string path)
    {
        using (var stream = File.OpenRead(path))
        using (var pe = new PEReader(stream))
        {
            var reader = pe.GetMetadataReader();
            return new HashSet<string>(reader.TypeDefinitions
                .Select(reader.GetTypeDefinition)
                .Where(t => t.GetDeclaringType().IsNil)
                .Select(t => reader.GetString(t.Namespace) + "." + reader.GetString(t.Name)));
        }
    }
}
