/*
 * An identifier that yields a value from first-pass data and parameters, and exposes a tag.
 */
namespace BELVIVAN.Report.ScriptEngine
{
	internal interface ITwoPassIdentifier
	{
		object GetFirstPassValue(ScriptEngine scriptEngine, object firstPassData, params object[] parameters);
		object GetTag();
	}
}
