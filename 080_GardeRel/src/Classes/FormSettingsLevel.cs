/*
 * Two settings levels, Doc and Form; Doc, being zero, is default.
 */
namespace GardeRel.Classes
{
	public enum FormSettingsLevel
	{
		Doc,
		Form
	}
}
