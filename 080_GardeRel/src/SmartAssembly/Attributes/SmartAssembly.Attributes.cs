using System;
namespace SmartAssembly.Attributes {

/// <summary>
/// This attribute can be applied on the whole assembly, on a type or on a method.
/// Protected elements will not be renamed during the Obfuscation process.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
sealed class DoNotObfuscateAttribute : Attribute {
public DoNotObfuscateAttribute() { }
}

/// <summary>
/// This attribute can be applied on a type.
/// Protected type will not be renamed during the Obfuscation process.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
sealed class DoNotObfuscateTypeAttribute : Attribute {
public DoNotObfuscateTypeAttribute() { }
}

/// <summary>
/// This attribute can be applied on the whole assembly, on a type, on a method or on a constructor.
/// Protected elements will not be prune by the Cleanup process.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
sealed class DoNotPruneAttribute : Attribute {
public DoNotPruneAttribute() { }
}

/// <summary>
/// This attribute can be applied on a type.
/// Protected type will not be prune during cleanup process.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
sealed class DoNotPruneTypeAttribute : Attribute {
public DoNotPruneTypeAttribute() { }
}

/// <summary>
/// This attribute can be applied on a type.
/// Protected type will not be sealed during the Obfuscation process.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
sealed class DoNotSealTypeAttribute : Attribute {
public DoNotSealTypeAttribute() { }
}

/// <summary>
/// This attribute can be applied on a method.
/// This method will be decorated by a try-catch statement that will report 
/// any unhandled exceptions using the Error Report feature. 
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
sealed class ReportExceptionAttribute : Attribute {
public ReportExceptionAttribute() { }
}

/// <summary>
/// Force obfuscation of the annotated type or method.  See also: DoNotObfuscateControlFlowAttribute.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
sealed class ObfuscateControlFlowAttribute : Attribute {
public ObfuscateControlFlowAttribute() { }
}

/// <summary>
/// Exclude the annotated type or method from control flow obfuscation.  See also: ObfuscateControlFlowAttribute.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
sealed class DoNotObfuscateControlFlowAttribute : Attribute {
public DoNotObfuscateControlFlowAttribute() { }
}

/// <summary>
/// Change the name of an element in the obfuscated version of the assembly.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
sealed class ObfuscateToAttribute : Attribute {
public ObfuscateToAttribute(string newName) { }
}

/// <summary>
/// Change the name of a type's namespace in the obfuscated version of the assembly.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
sealed class ObfuscateNamespaceToAttribute : Attribute {
public ObfuscateNamespaceToAttribute(string newName) { }
}

/// <summary>
/// Exclude the annotated assembly/type or method from string encoding.  
/// See also: EncodeStringsAttribute.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
sealed class DoNotEncodeStringsAttribute : Attribute {
public DoNotEncodeStringsAttribute() { }
}

/// <summary>
/// Force string encoding for the annotated type or method.  
/// See also: DoNotEncodeStringsAttribute.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
sealed class EncodeStringsAttribute : Attribute {
public EncodeStringsAttribute() { }
}

/// <summary>
/// Exclude the annotated type or member from member reference proxy.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
sealed class ExcludeFromMemberRefsProxyAttribute : Attribute {
public ExcludeFromMemberRefsProxyAttribute() { }
}
}
