/*
 * One-way binding converter that turns a Bgra32 bitmap into a gray copy and keeps each pixel's
 * alpha; any other value is returned unchanged.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace PETWpf.ViewModels.Converters {
    class ImageToGrayScale : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (value is BitmapSource) {
                BitmapSource img = (BitmapSource)value;
                if (img.Format == PixelFormats.Bgra32) {
                    // The stride is width times 4 with no row padding, so the buffer holds exactly
                    // height × width × 4 bytes.
                    byte[] pixels = new byte[img.PixelHeight * img.PixelWidth * 4];
                    byte[] graypixels = new byte[pixels.Length];
                    img.CopyPixels(pixels, img.PixelWidth * 4, 0);

                    // i points at each pixel's alpha byte; blue, green and red are the three bytes
                    // before it.
                    for (int i = 3; i < pixels.Length; i += 4) {
                        // The sum is at most 765, so dividing by 3 fits a byte; for example blue
                        // 30, green 60 and red 90 give 180 / 3 = 60.
                        int average = pixels[i - 3] + pixels[i - 2] + pixels[i - 1];
                        if (average != 0) {
                            average /= 3;
                        }
                        graypixels[i] = pixels[i];
                        graypixels[i - 3] = (byte)average;
                        graypixels[i - 2] = (byte)average;
                        graypixels[i - 1] = (byte)average;
                    }

                    // The gray bitmap is always created at 96 DPI, whatever the source's DPI.
                    return BitmapSource.Create(img.PixelWidth, img.PixelHeight, 96, 96, PixelFormats.Bgra32, null, graypixels, img.PixelWidth * 4);
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
