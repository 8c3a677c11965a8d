using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Xunit;

// The grid's design table (133) names the grid, its behaviours and (in its Common panel) the filter row in the
// runtime assembly BELVIVAN.Grid, which sits beside it in the designer; each is built into that assembly (read from
// its metadata, as the WPF types do not load on Mono).
public class GridDesignTableTests
{
    [Fact]
    public void GridDesignTableNamesControlsOfTheBuiltGrid()
    {
        var named = MetadataStore.LoadDesignAssembly(typeof(BELVIVAN.Grid.DesignTools.ProvideAttributeTable).Assembly)
            .SelectMany(t => t.AttributedTypes)
            .Where(name => name.StartsWith("BELVIVAN.Grid."))
            .Distinct()
            .ToList();
        Assert.Contains("BELVIVAN.Grid.FlexGrid", named);
        // The Common panel names the filter row it inserts into Rows by its name only (no attribute lists it).
        named.Add("BELVIVAN.Grid.GridFilterRow");

        var defined = DefinedTypes(Path.Combine(Path.GetDirectoryName(typeof(GridDesignTableTests).Assembly.Location), "BELVIVAN.Grid.dll"));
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
