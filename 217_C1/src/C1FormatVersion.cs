using System;using System.ComponentModel;using System.Reflection;using C1.FenleVel.Localization;using C1.FenleVel.NativeSerialization;using C1.FenleVel.Properties;using C1.FenleVel.Serialization;namespace C1.FenleVel{
#if ((C1ZIP || !MODULE) && !PDFSAVE)
[EditorBrowsable(EditorBrowsableState.Never)][TypeConverter(typeof(C1FormatVersion.TypeConverter))]public class C1FormatVersion:IC1NativeSerializable
{[EditorBrowsable(EditorBrowsableState.Never)]internal const int c_pidFirst=1;private const int c_pidFormatVersion=c_pidFirst;private const int c_pidAssemblyVersion=c_pidFirst+1;private Version _formatVersion;private Version _assemblyVersion;internal C1FormatVersion(){}[EditorBrowsable(EditorBrowsableState.Never)]public C1FormatVersion(string formatVersion, string minAssemblyVersion){this._formatVersion=new Version(formatVersion);this._assemblyVersion=new Version(minAssemblyVersion);}[EditorBrowsable(EditorBrowsableState.Never)]public C1FormatVersion(Version formatVersion, Version assemblyVersion){this._formatVersion=formatVersion;this._assemblyVersion=assemblyVersion;}internal virtual void NS_Serialize(C1WriterBase writer){writer.WriteObjectPropIfNotNull(c_pidFormatVersion,this._formatVersion,VersionSerializer.Instance,false,false, false);writer.WriteObjectPropIfNotNull(c_pidAssemblyVersion,this._assemblyVersion,VersionSerializer.Instance,false,false, false);}internal virtual void NS_Deserialize(C1ReaderBase reader){while(reader.ReadProp())this.NS_DeserializeProp(reader);}internal virtual void NS_DeserializeProp(C1ReaderBase reader){switch(reader.PropId){case c_pidFormatVersion:this._formatVersion=(Version)reader.ReadObject(null, VersionSerializer.Instance, null);return;case c_pidAssemblyVersion:this._assemblyVersion=(Version)reader.ReadObject(null, VersionSerializer.Instance, null);return;default:return;}}
/// <summary>Creates a string representation of the object</summary>
/// <returns>The string reprezentation.</returns>
[EditorBrowsable(EditorBrowsableState.Never)]public override string ToString(){return string.Format("{0} {1}", this._formatVersion.ToString(), this._assemblyVersion.ToString());}
/// <summary>The C1Document Format version</summary>
[EditorBrowsable(EditorBrowsableState.Never)]public Version FormatVersion{get{return this._formatVersion;}set{this._formatVersion=value;}}
/// <summary>The minimum version of C1.FenleVel.dll assembly that can work with the C1Document</summary>
[EditorBrowsable(EditorBrowsableState.Never)]public Version AssemblyVersion{get{return this._assemblyVersion;}set{this._assemblyVersion=value;}}
/// <summary>Create a new instance of the C1FormatVersion class from its string representation.</summary>
/// <param name="s">The string representation.</param>
/// <param name="throwException">Whether to throw exception.</param>
/// <returns>The new C1FormatVersion instance or null.</returns>
[EditorBrowsable(EditorBrowsableState.Never)]public static C1FormatVersion Parse(string s, bool throwException){string[] parts=s.Split(' ');if(parts.Length==2){try{return new C1FormatVersion(parts[0], parts[1]);} catch{}
}
if(throwException)throw new Exception(string.Format(Strings.InvalidString, s, typeof(C1FormatVersion).Name));return null;}void IC1NativeSerializable.Serialize(C1WriterBase writer){this.NS_Serialize(writer);}void IC1NativeSerializable.Deserialize(C1ReaderBase reader){this.NS_Deserialize(reader);}[EditorBrowsable(EditorBrowsableState.Never)]public class TypeConverter:TypeConverterBase{[EditorBrowsable(EditorBrowsableState.Never)]protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str){return C1FormatVersion.Parse(str, true);}[EditorBrowsable(EditorBrowsableState.Never)]protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o){return ((C1FormatVersion)o).ToString();}}}
#endif
}
