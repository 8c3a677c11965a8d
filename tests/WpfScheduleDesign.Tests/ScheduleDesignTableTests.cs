using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using Microsoft.VisualStudio.DesignTools.Extensibility.Metadata;
using Xunit;

// The schedule's design assembly (135) names the controls of BELVIVAN.Schedule (070), which sits beside it in the
// designer; each is built into that assembly (read from its metadata, as the WPF types do not load on Mono).
public class ScheduleDesignTableTests
{
    [Fact]
    public void DesignTableNamesControlsOfScheduleAssembly()
    {
        var named = MetadataStore.LoadDesignAssembly(typeof(BELVIVAN.Schedule.DesignTools.ProvideAttributeTable).Assembly)
            .SelectMany(t => t.AttributedTypes)
            .Where(name => name.StartsWith("BELVIVAN.Schedule."))
            .ToList();
        Assert.Contains("BELVIVAN.Schedule.C1Scheduler", named);

        var defined = DefinedTypes(Path.Combine(Path.GetDirectoryName(typeof(ScheduleDesignTableTests).Assembly.Location), "BELVIVAN.Schedule.dll"));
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
