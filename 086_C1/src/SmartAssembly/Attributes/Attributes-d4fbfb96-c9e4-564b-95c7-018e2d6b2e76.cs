using System;

namespace SmartAssembly.Attributes
{
		/// <summary>
		/// Indicates that this type must not be obfuscated.
		/// </summary>
		[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
		internal sealed class DoNotObfuscateTypeAttribute : Attribute
		{
			/// <summary>
			/// The attribute holds no state and only marks the type it is applied to.
			/// </summary>
			public DoNotObfuscateTypeAttribute() { }
		}

		/// <summary>
		/// Indicates that this type must not be pruned by SmartAssembly's 'ReferencePruningOption'.
		/// </summary>
		[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
		internal sealed class DoNotPruneTypeAttribute : Attribute
		{
			/// <summary>
			/// The attribute holds no state and only marks the type it is applied to.
			/// </summary>
			public DoNotPruneTypeAttribute() { }
		}
		/// <summary>
		/// Indicates that this type must not be sealed by SmartAssembly's 'SealClassesMarkedWithThisAttribute' option.
		/// </summary>
		[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
		internal sealed class DoNotSealTypeAttribute : Attribute
		{
			/// <summary>
			/// The attribute holds no state and only marks the type it is applied to.
			/// </summary>
			public DoNotSealTypeAttribute() { }
		}

		/// <summary>
		/// Indicates that this method should receive exception reporting.
		/// </summary>
		[AttributeUsage(AttributeTargets.Method)]
		internal sealed class ReportExceptionAttribute : Attribute
		{
			/// <summary>
			/// The attribute holds no state and only marks the method it is applied to.
			/// </summary>
			public ReportExceptionAttribute() { }
		}

		/// <summary>
		/// Indicates that control flow within this block of code should be obfuscated.
		/// </summary>
		[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
		internal sealed class ObfuscateControlFlowAttribute : Attribute
		{
			/// <summary>
			/// The attribute holds no state and only marks the element it is applied to.
			/// </summary>
			public ObfuscateControlFlowAttribute() { }
		}

		/// <summary>
		/// Indicates that control flow obfuscation must not happen within this block of code.
		/// </summary>
		[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
		internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
		{
			/// <summary>
			/// The attribute holds no state and only marks the element it is applied to.
			/// </summary>
			public DoNotObfuscateControlFlowAttribute() { }
		}

		/// <summary>
		/// Indicates that the specified element should be renamed to a new identifier in the obfuscation process.
		/// </summary>
		[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
		internal sealed class ObfuscateToAttribute : Attribute
		{
			/// <summary>
			/// The name is not stored, so it cannot be read back from the attribute instance at run
			/// time.
			/// </summary>
			public ObfuscateToAttribute(string newName) { }
		}

		/// <summary>
		/// Indicates that the specified namespace should be renamed to a new qualifier in the obfuscation process.
		/// </summary>
		[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
		internal sealed class ObfuscateNamespaceToAttribute : Attribute
		{
			/// <summary>
			/// The name is not stored, so it cannot be read back from the attribute instance at run
			/// time.
			/// </summary>
			public ObfuscateNamespaceToAttribute(string newName) { }
		}

		/// <summary>
		///  Indicates that string encoding must not happen within this block of code.
		/// </summary>
		[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
		internal sealed class EncodeStringsAttribute : Attribute
		{
			/// <summary>
			/// The attribute holds no state and only marks the element it is applied to.
			/// </summary>
			public EncodeStringsAttribute() { }
		}
}
