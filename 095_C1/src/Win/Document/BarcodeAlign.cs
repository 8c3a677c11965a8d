/*
 * Three barcode alignments, near, center and far, numbered 0 to 2.
 */
using SmartAssembly.Attributes;

namespace C1.Win.Document
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum BarcodeAlign
	{
		Near = 0,
		Center = 1,
		Far = 2
	}
}
