using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using Xunit;

// The input and document-viewer design tables name controls of the runtime assembly that sits beside them in
// the designer; each of those controls (and each of their members the typed tables use) is built into that
// runtime assembly. Read from metadata, as the WPF types do not load on Mono.
public class InputViewerDesignTests
{
    // A table that names its controls and their properties by string (its strings read from metadata, as the
    // table's editors are WPF types): the control and each of its own properties named (not those of its WPF
    // bases: Tag, SelectedItems, SelectionMode, ...) are defined in the runtime assembly.
    [Theory]
    [InlineData("BELVIVAN.Input.DesignTools", "BELVIVAN.Input", "BELVIVAN.Input.C1TagEditor", "DisplayMode,PlaceHolder,Separator,Text,TagStyle,Tags,IsTagEditable,TagWrapping")]
    [InlineData("BELVIVAN.Input.DesignTools", "BELVIVAN.Input", "BELVIVAN.Input.C1MultiSelect", "CheckedMemberPath,DisabledMemberPath,DisplayMode,SelectAllCaption,UnSelectAllCaption,MaxDropDownHeight,MaxDropDownWidth,MaxHeaderItems,PlaceHolder,Text,Separator,AutoCompleteMode,CaptionStyle,IsHeaderFormatVisible,ShowCheckBoxes,ShowSelectAll")]
    public void NamedTableResolvesItsControls(string designAssembly, string runtimeAssembly, string control, string properties)
    {
        var strings = UserStrings(OutputFile(designAssembly));
        Assert.Contains(control, strings);

        var defined = DefinedTypes(OutputFile(runtimeAssembly));
        Assert.True(defined.ContainsKey(control), control + " is not in " + runtimeAssembly);
        foreach (var property in properties.Split(','))
        {
            Assert.Contains(property, strings);
            Assert.Contains("get_" + property, defined[control]);
        }
    }

    // A typed table (typeof, x => x.Member) names the runtime types and their members in its metadata; each one
    // is defined in the runtime assembly, and the properties it names by string are defined on the control.
    [Theory]
    [InlineData("BELVIVAN.Controls.Design", "BELVIVAN.Input", "BELVIVAN.Input.C1MultiSelect,BELVIVAN.Input.C1CheckList,BELVIVAN.Input.C1TagEditor,BELVIVAN.Input.C1CheckListItem,BELVIVAN.Input.C1Tag", "")]
    [InlineData("BELVIVAN.PrintDocument.Design", "BELVIVAN.PrintDocument", "BELVIVAN.PrintDocument.C1DocumentViewer", "FileName")]
    [InlineData("BELVIVAN.PrintDocument.VisualStudio.Design", "BELVIVAN.PrintDocument", "BELVIVAN.PrintDocument.C1DocumentViewer", "")]
    public void TypedTableResolvesItsControls(string designAssembly, string runtimeAssembly, string controls, string properties)
    {
        var defined = DefinedTypes(OutputFile(runtimeAssembly));
        var referenced = ReferencedMembers(OutputFile(designAssembly), runtimeAssembly);

        Assert.Superset(new HashSet<string>(controls.Split(',')), new HashSet<string>(referenced.Keys));
        Assert.Empty(referenced.Keys.Where(type => !defined.ContainsKey(type)));
        var missing = referenced.SelectMany(r => r.Value.Where(member => !defined[r.Key].Contains(member)).Select(member => r.Key + "." + member));
        Assert.Empty(missing);

        var control = controls.Split(',')[0];
        foreach (var property in properties.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
        {
            Assert.Contains("get_" + property, defined[control]);
        }
    }

    static HashSet<string> UserStrings(string path)
    {
        using (var stream = File.OpenRead(path))
        using (var pe = new PEReader(stream))
        {
            var reader = pe.GetMetadataReader();
            var result = new HashSet<string>();
            for (var handle = MetadataTokens.UserStringHandle(1); !handle.IsNil; handle = reader.GetNextHandle(handle))
            {
                result.Add(reader.GetUserString(handle));
            }
            return result;
        }
    }

    static string OutputFile(string assembly)
    {
        return Path.Combine(Path.GetDirectoryName(typeof(InputViewerDesignTests).Assembly.Location), assembly + ".dll");
    }

    // Top-level types of the assembly with the names of the methods and fields they and their bases in the same
    // assembly define.
    static Dictionary<string, HashSet<string>> DefinedTypes(string path)
    {
        using (var stream = File.OpenRead(path))
        using (var pe = new PEReader(stream))
        {
            var reader = pe.GetMetadataReader();
            var result = new Dictionary<string, HashSet<string>>();
            foreach (var handle in reader.TypeDefinitions)
            {
                var type = reader.GetTypeDefinition(handle);
                if (!type.GetDeclaringType().IsNil)
                {
                    continue;
                }
                var members = new HashSet<string>();
                for (var t = type; ; )
                {
                    members.UnionWith(t.GetMethods().Select(m => reader.GetString(reader.GetMethodDefinition(m).Name)));
                    members.UnionWith(t.GetFields().Select(f => reader.GetString(reader.GetFieldDefinition(f).Name)));
                    if (t.BaseType.IsNil || t.BaseType.Kind != HandleKind.TypeDefinition)
                    {
                        break;
                    }
                    t = reader.GetTypeDefinition((TypeDefinitionHandle)t.BaseType);
                }
                result[reader.GetString(type.Namespace) + "." + reader.GetString(type.Name)] = members;
            }
            return result;
        }
    }

    // The types the design assembly takes from the runtime assembly, with the members it uses of each.
    static Dictionary<string, HashSet<string>> ReferencedMembers(string path, string runtimeAssembly)
    {
        using (var stream = File.OpenRead(path))
        using (var pe = new PEReader(stream))
        {
            var reader = pe.GetMetadataReader();
            var types = new Dictionary<TypeReferenceHandle, string>();
            foreach (var handle in reader.TypeReferences)
            {
                var type = reader.GetTypeReference(handle);
                if (type.ResolutionScope.Kind == HandleKind.AssemblyReference &&
                    reader.GetString(reader.GetAssemblyReference((AssemblyReferenceHandle)type.ResolutionScope).Name) == runtimeAssembly)
                {
                    types[handle] = reader.GetString(type.Namespace) + "." + reader.GetString(type.Name);
                }
            }
            var result = types.Values.Distinct().ToDictionary(name => name, name => new HashSet<string>());
            foreach (var handle in reader.MemberReferences)
            {
                var member = reader.GetMemberReference(handle);
                if (member.Parent.Kind == HandleKind.TypeReference && types.TryGetValue((TypeReferenceHandle)member.Parent, out var owner))
                {
                    result[owner].Add(reader.GetString(member.Name));
                }
            }
            return result;
        }
    }
}
