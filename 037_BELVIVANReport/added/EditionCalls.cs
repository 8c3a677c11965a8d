// Calls 037's files write in the form of another edition, where the class they call is built elsewhere (075, the core)
// with the same member in another form: C# extension members, so the callers and those classes stay as they are.
// - GraphicsHolder.FromDevice with the device and printer name actually used passed by ref (FlexReport.LoadAndSave.cs); 075's
//   takes them as out, and a method may not differ from it by ref/out alone.
// - ColorEx.TryGetColorByName with the colour as out (Utils.cs); the core's takes it by ref and leaves it as it is
//   when no colour has the name; here it is then the default colour.
// - RenderObject.SetValue (TextField.InternalRefreshBrick, on a brick's render object): a text render object's value,
//   text and format (RenderTextBase.SetValue); other render objects keep nothing of it.
using System.Windows.Media;
using BELVIVAN.Core;
using BELVIVAN.Document;

namespace BELVIVAN.Report
{
    internal static class EditionCalls
    {
        extension(GraphicsHolder)
        {
            public static GraphicsHolder FromDevice(MeasurementDevice device, string printerName, ref MeasurementDevice usedDevice, ref string usedPrinterName)
            {
                return GraphicsHolder.FromDevice(device, printerName, out usedDevice, out usedPrinterName);
            }
        }

        extension(ColorEx)
        {
            public static bool TryGetColorByName(string name, out Color color)
            {
                color = default(Color);
                return ColorEx.TryGetColorByName(name, ref color);
            }
        }

        public static void SetValue(this RenderObject renderObject, object value, string text, string format)
        {
            RenderTextBase renderText = renderObject as RenderTextBase;
            if (renderText != null)
                renderText.SetValue(value, text, format);
        }
    }
}
