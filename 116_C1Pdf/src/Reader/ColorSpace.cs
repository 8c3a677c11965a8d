/*
 * Turns PDF color-space arrays into objects that map component values to opaque System.Drawing
 * colors. Create reads an array whose first element names the family and builds either a
 * Separation (one tint) or a DeviceN (several named colorants). It then fills in the shared
 * alternate space and tint-transform function from elements 2 and 3. GetColor maps numeric
 * components and GetPaletteColor maps one entry of a byte palette; both fall back to black or a
 * gray ramp for cases they do not model. ToRgb is a shared CMYK-to-RGB approximation that DeviceN
 * uses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.Pdf.Reader
{
    /// <summary>
    /// ColorComponentCount tells callers how many numbers, or palette bytes, make up one color in
    /// the space.
    /// </summary>
    abstract class ColorSpaceBase
    {
        public abstract int ColorComponentCount { get; }
        public abstract Color GetPaletteColor(byte[] palette, int index);
        public abstract Color GetColor(double[] colorComponents);
        /// <summary>
        /// Each channel is 255.5 plus a quadratic polynomial in c, m, y and k, where the inputs are
        /// expected in 0..1; the sum is truncated to int and clamped to 0..255. With all inputs 0
        /// every term vanishes, so each channel truncates to 255 and the result is white. With only
        /// k = 1, red is 255.5 - 21.86 - 189.48, about 44.2, giving 44.
        /// </summary>
        public static void ToRgb(float c, float m, float y, float k, out int r, out int g, out int b)
        {
            r = Math.Max(0, Math.Min(255, (int)(255.5 + c * (-4.387332384609988 * c + 54.48615194189176 * m + 18.82290502165302 * y + 212.25662451639585 * k + -285.2331026137004) + m * (1.7149763477362134 * m - 5.6096736904047315 * y + -17.873870861415444 * k - 5.497006427196366) + y * (-2.5217340131683033 * y - 21.248923337353073 * k + 17.5119270841813) + k * (-21.86122147463605 * k - 189.48180835922747))));
            g = Math.Max(0, Math.Min(255, (int)(255.5 + c * (8.841041422036149 * c + 60.118027045597366 * m + 6.871425592049007 * y + 31.159100130055922 * k + -79.2970844816548) + m * (-15.310361306967817 * m + 17.575251261109482 * y + 131.35250912493976 * k - 190.9453302588951) + y * (4.444339102852739 * y + 9.8632861493405 * k - 24.86741582555878) + k * (-20.737325471181034 * k - 187.80453709719578))));
            b = Math.Max(0, Math.Min(255, (int)(255.5 + c * (0.8842522430003296 * c + 8.078677503112928 * m + 30.89978309703729 * y - 0.23883238689178934 * k + -14.183576799673286) + m * (10.49593273432072 * m + 63.02378494754052 * y + 50.606957656360734 * k - 112.23884253719248) + y * (0.03296041114873217 * y + 115.60384449646641 * k + -193.58209356861505) + k * (-22.33816807309886 * k - 180.12613974708367))));
        }

        /// <summary>
        /// Expects a resolved array such as [/Separation name alternate function]. A non-list, a
        /// missing leading name, or any other family yields null, so callers must handle null for
        /// every other color space.
        /// </summary>
        public static ColorSpaceBase Create(object po)
        {
            var l = PdfObject.AsList(po);
            if (l == null) return null;
            var cs = l[0] as string;
            if (string.IsNullOrEmpty(cs)) return null;

            SeparationBase colorSpace = null;
            switch (cs)
            {
                case "/Separation":
                    colorSpace = Separation.CreateSeparation(l);
                    break;
                case "/DeviceN":
                    colorSpace = DeviceN.CreateDeviceN(l);
                    break;
            }

            // The alternate space is kept only when element 2 is a plain name. An array-valued
            // alternate leaves AlternateColorSpace null, and GetColor then never evaluates the
            // tint transform.
            if (colorSpace != null && l.Count >= 3)
            {
                colorSpace.AlternateColorSpace = l[2] as string;
                if (l.Count >= 4)
                {
                    // A sampled (type 0) function needs its sample table, which lives in the
                    // stream data of the referenced object. The samples are therefore read only
                    // when element 3 is a PdfObject.
                    var po2 = l[3] as PdfObject;
                    colorSpace.Function = PdfFunction.getFunction(PdfObject.AsDict(l[3]));
                    if (colorSpace.Function is FunctionType0 && po2 != null)
                        ((FunctionType0)colorSpace.Function).readSamples(po2.GetStreamData());
                }
            }

            return colorSpace;
        }
    }

    /// <summary>
    /// Both fields are set by Create after construction and stay null when the array is shorter
    /// than 3 or 4 elements.
    /// </summary>
    abstract class SeparationBase : ColorSpaceBase
    {
        public string AlternateColorSpace = null;
        public PdfFunction Function = null;
    }

    class Separation : SeparationBase
    {
        public string Name = null;

        private Separation() { }

        /// <summary>
        /// Element 1 is the colorant name; an empty or non-name value makes Create return null.
        /// </summary>
        public static Separation CreateSeparation(List<object> l)
        {
            var name = l[1] as string;
            if (string.IsNullOrEmpty(name)) return null;
            return new Separation() { Name = name };
        }
        public override int ColorComponentCount { get { return 1; } }

        public override Color GetPaletteColor(byte[] palette, int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only a DeviceCMYK alternate with a type 0 or type 2 function is evaluated. The tint in
        /// colorComponents[0] is mapped to four CMYK values, and each channel becomes (1 - ink)(1 -
        /// k) * 255, written here as ink*(k-1)+1-k. Example: output (0, 1, 1, 0) gives red 255,
        /// green 0, blue 0. If evaluation throws, the result is black.
        /// </summary>
        public override Color GetColor(double[] colorComponents)
        {
            if (AlternateColorSpace == "/DeviceCMYK" && Function != null)
            {
                if (Function.Type == 0 || Function.Type == 2)
                {
                    try
                    {
                        double[] input = new double[] { colorComponents[0] };
                        double[] output = new double[4];
                        Function.calculate(input, 0, output, 0);

                        var k = output[3];
                        var y = output[2];
                        var m = output[1];
                        byte c = (byte)((output[0] * (k - 1.0) + 1.0 - k) * 255.0);
                        byte g = (byte)((m * (k - 1.0) + 1.0 - k) * 255.0);
                        byte b = (byte)((y * (k - 1.0) + 1.0 - k) * 255.0);
                        return Color.FromArgb(255, c, g, b);
                    }
                    catch
                    {
                        return C1.Win.Interop.C1Colors.Black;
                    }
                }
            }

            // All other cases render the tint as gray, with 0 as white and 1 as black; tint 0.5
            // gives (byte)127.5 = 127.
            byte val = (byte)((1.0 - colorComponents[0]) * 255.0);
            return Color.FromArgb(255, val, val, val);
        }
    }

    class DeviceN : SeparationBase
    {
        /// <summary>
        /// Component i of a color belongs to Names[i]; the array length is the component count.
        /// </summary>
        public string[] Names = null;

        private DeviceN() { }

        /// <summary>
        /// Element 1 must be a non-empty array of names. Each name is stored via ToString, and the
        /// /Cyan-style comparisons below match against these strings.
        /// </summary>
        public static DeviceN CreateDeviceN(List<object> l)
        {
            List<object> names = PdfObject.AsList(l[1]);
            if (names == null || names.Count <= 0) return null;

            var componentNames = new string[names.Count];
            for (int c = 0; c < componentNames.Length; c++)
                componentNames[c] = names[c].ToString();

            return new DeviceN() { Names = componentNames };
        }
        public override int ColorComponentCount { get { return Names.Length; } }
        /// <summary>
        /// Only three-colorant spaces built from the process names /Cyan, /Magenta, /Yellow and
        /// /Black are decoded; any other name or count gives black. Each palette entry occupies
        /// three bytes, so the colorant at position p of entry index is read from index*3+p and
        /// scaled to 0..1. A colorant that does not appear stays 0, and a repeated name takes its
        /// last position.
        /// </summary>
        public override Color GetPaletteColor(byte[] palette, int index)
        {
            if (Names.Length == 3)
            {
                int cyan = -1, magenta = -1, yellow = -1, black = -1;
                for (int i = 0; i < 3; i++)
                {
                    switch (Names[i])
                    {
                        case "/Cyan":
                            cyan = i;
                            break;
                        case "/Yellow":
                            yellow = i;
                            break;
                        case "/Black":
                            black = i;
                            break;
                        case "/Magenta":
                            magenta = i;
                            break;
                        default:
                            return C1.Win.Interop.C1Colors.Black;
                    }
                }

                float cv = cyan < 0 ? 0 : palette[index * ColorComponentCount + cyan] / 255f;
                float mv = magenta < 0 ? 0 : palette[index * ColorComponentCount + magenta] / 255f;
                float yv = yellow < 0 ? 0 : palette[index * ColorComponentCount + yellow] / 255f;
                float kv = black < 0 ? 0 : palette[index * ColorComponentCount + black] / 255f;

                // Each channel is 255 times one minus the combined ink c(1-k)+k, plus 0.5 so the
                // cast rounds. Example: c = 0, k = 0.5 gives 127.5 + 0.5, which becomes 128.
                byte r = (byte)((1.0 - (cv * (1.0 - kv) + kv)) * 255.0 + 0.50);
                byte g = (byte)((1.0 - (mv * (1.0 - kv) + kv)) * 255.0 + 0.50);
                byte b = (byte)((1.0 - (yv * (1.0 - kv) + kv)) * 255.0 + 0.50);

                return System.Drawing.Color.FromArgb(255, r, g, b);
            }

            return C1.Win.Interop.C1Colors.Black;
        }

        /// <summary>
        /// Two- or three-colorant spaces made only of process names go through ToRgb, with absent
        /// inks as 0. A spot name in such a space returns black, and the tint transform is not
        /// used. Spaces of other sizes evaluate a DeviceCMYK tint transform on the first component
        /// when one is available; otherwise they fall back to the gray ramp of the first component.
        /// </summary>
        public override Color GetColor(double[] colorComponents)
        {
            if (Names.Length == 3 || Names.Length == 2)
            {
                int cyan = -1, magenta = -1, yellow = -1, black = -1;
                for (int i = 0; i < Names.Length; i++)
                {
                    switch (Names[i])
                    {
                        case "/Cyan":
                            cyan = i;
                            break;
                        case "/Yellow":
                            yellow = i;
                            break;
                        case "/Black":
                            black = i;
                            break;
                        case "/Magenta":
                            magenta = i;
                            break;
                        default:
                            return C1.Win.Interop.C1Colors.Black;
                    }
                }

                float c = cyan < 0 ? 0 : (float)colorComponents[cyan];
                float m = magenta < 0 ? 0 : (float)colorComponents[magenta];
                float y = yellow < 0 ? 0 : (float)colorComponents[yellow];
                float k = black < 0 ? 0 : (float)colorComponents[black];

                int r, g, b;
                ColorSpaceBase.ToRgb(c, m, y, k, out r, out g, out b);
                return System.Drawing.Color.FromArgb(255, (byte)r, (byte)g, (byte)b);
            }
            else if (AlternateColorSpace == "/DeviceCMYK" && Function != null)
            {
                if (Function.Type == 0 || Function.Type == 2)
                {
                    try
                    {
                        double[] input = new double[] { colorComponents[0] };
                        double[] output = new double[4];
                        Function.calculate(input, 0, output, 0);

                        var k = output[3];
                        var y = output[2];
                        var m = output[1];
                        byte c = (byte)((output[0] * (k - 1.0) + 1.0 - k) * 255.0);
                        byte g = (byte)((m * (k - 1.0) + 1.0 - k) * 255.0);
                        byte b = (byte)((y * (k - 1.0) + 1.0 - k) * 255.0);
                        return System.Drawing.Color.FromArgb(255, c, g, b);
                    }
                    catch
                    {
                        return C1.Win.Interop.C1Colors.Black;
                    }
                }
            }

            byte val = (byte)((1.0 - colorComponents[0]) * 255.0);
            return System.Drawing.Color.FromArgb(255, val, val, val);
        }
    }
}
