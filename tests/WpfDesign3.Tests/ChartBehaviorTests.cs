using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Xunit;

// The WPF chart's pan behaviour is built into BELVIVAN.Chart as one of the chart's behaviors (read from the
// assembly's metadata, as the WPF types do not load on Mono).
public class ChartBehaviorTests
{
    [Fact]
    public void TranslateBehaviorIsBuiltAsAChartBehavior()
    {
        var path = Path.Combine(Path.GetDirectoryName(typeof(ChartBehaviorTests).Assembly.Location), "BELVIVAN.Chart.dll");
        using (var stream = File.OpenRead(path))
        using (var pe = new PEReader(stream))
        {
            var reader = pe.GetMetadataReader();
            var behavior = reader.TypeDefinitions
                .Select(reader.GetTypeDefinition)
                .Single(t => reader.GetString(t.Namespace) == "BELVIVAN.Chart.Interaction" && reader.GetString(t.Name) == "TranslateBehavior");
            var interfaces = behavior.GetInterfaceImplementations()
                .Select(i => reader.GetInterfaceImplementation(i).Interface)
                .Where(h => h.Kind == HandleKind.TypeDefinition)
                .Select(h => reader.GetString(reader.GetTypeDefinition((TypeDefinitionHandle)h).Name));
            Assert.Contains("IBehavior", interfaces);
        }
    }
}
