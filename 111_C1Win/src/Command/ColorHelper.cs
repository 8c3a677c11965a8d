/*
 * Converts a color from hue, saturation and lightness to red, green and blue values from 0 to 255.
 * The hue is split into sectors of 60 degrees. V is used as lightness to derive a minimum and
 * maximum channel value, and each channel is then set to the minimum, the maximum or a linear
 * blend between them.
 */
using System;

namespace C1.Win.Command
{
	/// <summary>
	/// Helper class
	/// </summary>
    class ColorHelper
    {
        /// <summary>
        /// H is in degrees. S and V are fractions, and the results are rounded to whole numbers but
        /// kept as floats. Example: H 120, S 1, V 0.5 gives input 2, min 0 and max 1, so the result
        /// is (0, 255, 0).
        /// </summary>
        public static void HSVtoRGB(float H,float S,float V, out float R,out float G,out float B)
        {
            float min;
            float max;
            float input = H/60;

            // Hues past 300 degrees are shifted down by 6 sectors. For example, 330 degrees
            // becomes -0.5, which lands in the red sector with a blue component.
            if(input > 5)
            {
                input = -(1+(5-input));
            }

            // With zero saturation, every channel equals V, giving a gray.
            if(S == 0)
            {
                R = G = B = V;
            }
            else
            {    
                // The minimum depends on which half of the lightness range V is in. At V 0.5 and S
                // 1 it is 0, and max = 2V - min is then 1.
                if(V <= 0.5)
                {
                    min = (V)*(1.0f-S);
                }
                else
                {
                    min = V - S*(1.0f-V);
                }
                
                max = 2.0f*V-min;

                // Within each sector the maximum goes to its main channel. Example: input -0.5
                // gives R max, G min and B = min + 0.5 × (max - min).
                if(input < 1.0)
                {
                    R = max;
                    if(input < 0.0)
                    {
                        G = min;
                        B = G - input*(max - min);
                    }
                    else
                    {
                        B = min;
                        G = input*(max - min) + B;
                    }
                }
                else if(input < 3.0)
                {
                    G = max;
                    if(input < 2.0)
                    {
                        B = min;
                        R = B - (input-2.0f)*(max-min);
                    }
                    else
                    {
                        R = min;
                        B = (input-2.0f)*(max-min) + R;
                    }
                }
                else
                {
                    B = max;
                    if(input < 4.0)
                    {
                        R = min;
                        G = R - (input-4.0f)*(max-min);
                    }
                    else
                    {
                        G = min;
                        R = (input-4.0f)*(max-min) + G;
                    }
                }
            }
            // Scaling to 0-255 applies to both the gray and the colored paths.
            R = (float)Math.Round(R*255.0);
            G = (float)Math.Round(G*255.0);
            B = (float)Math.Round(B*255.0);
        }
    }
}
