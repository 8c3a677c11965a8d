/*
 * Exposes a fixed set of message texts as static read-only properties. Each getter reads a member
 * of the resource class aliased as Res each time it is accessed. The class holds no state and
 * needs no setup, so properties can be read in any order. Strings forwards every property here
 * under the same name, so code elsewhere in the document, such as PageLayout, reads these texts
 * through Strings rather than through this class.
 */
using System.Reflection;
using System.Resources;
using System.Windows;
using Res = BELVIVAN.Document.Resources.C1_Document_DevStrings;

namespace BELVIVAN.Document
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateTypeAttribute]
	static internal class DevStrings
	{
		public static string HtmlFilterFileNameIsEmpty
		{
			get { return Res.DocumentSourceBusy; }
		}

		/// <summary>
		/// Looks up a localized string similar to Document source is busy..
		/// </summary>
		public static string DocumentSourceBusy
		{
			get { return Res.DocumentSourceBusy; }
		}

		/// <summary>
		/// InvalidString and the properties after it follow the same pattern: a getter without a
		/// backing field that returns one Res member.
		/// </summary>
		public static string InvalidString
		{
			get { return Res.InvalidString; }
		}
		/// <summary>
		/// Through Strings, PageLayout uses this text for the ArgumentException thrown when a
		/// render object already has an owner.
		/// </summary>
		public static string ObjectAlreadyAddedToDocument
		{
			get { return Res.ObjectAlreadyAddedToDocument; }
		}
		public static string NameAlreadyExists
		{
			get { return Res.NameAlreadyExists; }
		}
		public static string NameCantBeNullOrEmpty
		{
			get { return Res.NameCantBeNullOrEmpty; }
		}
		public static string ItemAlreadyHasOwner
		{
			get { return Res.ItemAlreadyHasOwner; }
		}
		public static string AliasAlreadyUsed
		{
			get { return Res.AliasAlreadyUsed; }
		}
		public static string IdAlreadyUsed
		{
			get { return Res.IdAlreadyUsed; }
		}
		public static string TypeAlreadyAliased
		{
			get { return Res.TypeAlreadyAliased; }
		}
		public static string InvalidBarCodeNone
		{
			get { return Res.InvalidBarCodeNone; }
		}

		public static string CanNotResolveType
		{
			get { return Res.CanNotResolveType; }
		}

		public static string TypeNameNotSpecified
		{
			get { return Res.TypeNameNotSpecified; }
		}

		public static string CannotSerializeObject
		{
			get { return Res.CannotSerializeObject; }
		}

		public static string NoParameterlessConstructor
		{
			get { return Res.NoParameterlessConstructor; }
		}

		public static string ReferenceAlreadyResolved
		{
			get { return Res.ReferenceAlreadyResolved; }
		}

		public static string IC1SerializableNotSupported
		{
			get { return Res.IC1SerializableNotSupported; }
		}

		public static string ExpectedEnumerationType
		{
			get { return Res.ExpectedEnumerationType; }
		}

		public static string IListNotSupported
		{
			get { return Res.IListNotSupported; }
		}

		public static string ReadObjectError
		{
			get { return Res.ReadObjectError; }
		}

		public static string UnknownType
		{
			get { return Res.UnknownType; }
		}

		public static string PaginatedNotSupported
		{
			get { return Res.PaginatedNotSupported; }
		}

		public static string NonPaginatedNotSupported
		{
			get { return Res.NonPaginatedNotSupported; }
		}

		public static string CanNoCreatePrintJob
		{
			get { return Res.CanNoCreatePrintJob; }
		}

		public static string PrintError
		{
			get { return Res.PrintError; }
		}
		public static string DocumentLocationNotSpecified
		{
			get { return Res.DocumentLocationNotSpecified; }
		}
		public static string ChildRecNotFound
		{
			get { return Res.ChildRecNotFound; }
		}
		public static string InvalidPaperSize
		{
			get { return Res.InvalidPaperSize; }
		}

		/// <summary>
		/// Every property here is declared public but can be seen only inside the assembly, because
		/// the class itself is internal.
		/// </summary>
		public static string XlsFilterInvalidToleranceValue
		{
			get { return Res.XlsFilterInvalidToleranceValue; }
		}
	}
}
