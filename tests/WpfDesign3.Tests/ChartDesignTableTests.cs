using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Xunit;

// The WPF chart's design table (245) names its types by string: each of them is built into the WPF chart
// assembly beside it (BELVIVAN.Chart, part 128), read from its metadata as the WPF types do not load on Mono.
public class ChartDesignTableTests
{
    [Fact]
    public void ChartDesignTableResolvesItsTypes()
    {
        var named = MetadataStore.LoadDesignAssembly(typeof(BELVIVAN.Chart.DesignTools.ProvideAttributeTable).Assembly)
            .SelectMany(t => t.AttributedTypes)
            .Distinct()
            .ToList();
        Assert.Contains("BELVIVAN.Chart.FlexChart", named);

        var path = Path.Combine(Path.GetDirectoryName(typeof(ChartDesignTableTests).Assembly.Location), "BELVIVAN.Chart.dll");
        using (var stream = File.OpenRead(path))
        using (var pe = new PEReader(stream))
        {
            var reader = pe.GetMetadataReader();
            var defined = reader.TypeDefinitions
                .Select(reader.GetTypeDefinition)
                .Where(t => t.GetDeclaringType().IsNil && (t.Attributes & System.Reflection.TypeAttributes.Public) != 0)
                .Select(t => reader.GetString(t.Namespace) + "." + reader.GetString(t.Name))
                .ToList();
            Assert.Empty(named.Where(name => !defined.Contains(name)));
        }
    }
}
