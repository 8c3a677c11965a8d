/*
 * Makes faded or grayed copies of an image, and captures a control's client area from the screen.
 * GrayImage and LightImage each build ImageAttributes from their own color matrix and pass them to
 * ChangeImage. ChangeImage draws the source through that matrix onto a new 32bpp ARGB bitmap that
 * was first filled with white. GetSnapShort scales the client size and screen origin by the
 * control's DPI factors before copying screen pixels. Each public method returns a new Image that
 * the caller must dispose.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Security.Permissions;

namespace C1.Win.TouchToolKit
{
    internal class ImageHelper
    {
        public static Image GrayImage(Image image)
        {
            // The attributes are disposed once ChangeImage returns, because the finished bitmap no
            // longer needs them.
            using (ImageAttributes grayImageAsttribute = GetImageAttribute(GetGrayColorMatrix()))
            {
                return ChangeImage(image, grayImageAsttribute); 
            }
             
        }

        public static Image LightImage(Image image)
        {
            using (ImageAttributes lightImageAsttribute = GetImageAttribute(GetLightColorMatrix()))
            {
                return ChangeImage(image, lightImageAsttribute);
            }
        }

        private static Image ChangeImage(Image image, ImageAttributes imageAttribute)
        {
            Bitmap bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
            Graphics graphic = Graphics.FromImage(bitmap);
            // The white base shows through wherever the drawn pixels are transparent or partly
            // transparent, so faded results look lighter rather than see-through.
            graphic.FillRectangle(Brushes.White, new Rectangle(Point.Empty, image.Size));
            graphic.DrawImage(image,
                            new Rectangle(Point.Empty, image.Size),
                            0,
                            0,
                            image.Width,
                            image.Height,
                            GraphicsUnit.Pixel,
                            imageAttribute);

            graphic.Dispose();
            return bitmap;
        }

        public static Image GetSnapShort(Control control)
        {
           
            
            using (Graphics g = control.CreateGraphics())
            {
                PointF pf = User32.GetDPIScale(control);

                Size size = control.ClientSize;
                // Casting truncates the result, for example a 100x50 client area at scale 1.5
                // gives 150x75.
                size.Width = (int)(size.Width * pf.X);
                size.Height = (int)(size.Height * pf.Y);

                 
                Bitmap bmp = new Bitmap(size.Width, size.Height, g);              
                

                using (Graphics g2 = Graphics.FromImage(bmp))
                {
                    // The screen origin is scaled by the same factors as the size, so the copied
                    // rectangle matches the bitmap.
                    Point pt = control.PointToScreen(Point.Empty);
                    pt.X = (int)(pt.X * pf.X);
                    pt.Y = (int)(pt.Y * pf.Y);
                    g2.CopyFromScreen(pt.X, pt.Y, 0, 0, size);
                    return bmp;
                }
            }

            
            
        }

        private static ImageAttributes GetImageAttribute(ColorMatrix colorMatrix)
        {
            ImageAttributes images = new ImageAttributes();
            images.ClearColorKey();
            images.SetColorMatrix(colorMatrix);
            return images;
        }

        private static ColorMatrix GetGrayColorMatrix()
        {
            // Each color channel becomes 0.2125R+0.2577G+0.0361B+0.38, so black maps to 0.38 and
            // white to about 0.886, giving a light gray.
            float[][] floatColorMatrix = new float[][]
                {
                
                    new float[] {0.2125f, 0.2125f, 0.2125f, 0f, 0f},
                    new float[] {0.2577f, 0.2577f, 0.2577f, 0f, 0f},
                    new float[] {0.0361f,0.0361f,0.0361f,0,0f},
                    new float[] {0 ,0 ,0 ,1,0f},
                    new float[] {0.38f, 0.38f, 0.38f, 0f, 1f}     
            };

            return new ColorMatrix(floatColorMatrix);
        }

        private static ColorMatrix GetLightColorMatrix()
        { 
            ColorMatrix cm = new ColorMatrix();
            cm.Matrix00 = 1.0f;
            cm.Matrix11 = 1.0f;
            cm.Matrix22 = 1.0f;
            // Alpha is multiplied by 0.2, so the image is drawn at 20% opacity over the white
            // base.
            cm.Matrix33 = 0.2f;
            cm.Matrix44 = 1.0f;
            return cm;
        }

    }
}
