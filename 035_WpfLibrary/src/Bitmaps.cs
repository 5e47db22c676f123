/*
 * Builds bitmaps by writing colours into a flat byte buffer that MakeBitmap copies into a WPF
 * WriteableBitmap. Pixel holds one RGBA colour and converts to and from System.Drawing.Color.
 * BitmapPixelMaker stores pixels row by row, four bytes each, in blue, green, red, alpha order, so
 * every accessor finds its byte as y * stride + x * 4.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace WpfLibrary;

public class Pixel {
    public byte Red { get; set; }
    public byte Green { get; set; }
    public byte Blue { get; set; }
    public byte Alpha { get; set; }

    /// <summary>
    /// Alpha comes first because FromArgb takes alpha, red, green, blue in that order.
    /// </summary>
    public System.Drawing.Color Color => System.Drawing.Color.FromArgb(Alpha, Red, Green, Blue);

    public Pixel(byte red, byte green, byte blue, byte alpha = 255) {
        Red = red;
        Green = green;
        Blue = blue;
        Alpha = alpha;
    }

    public Pixel(System.Drawing.Color c) {
        this.Red = c.R;
        this.Green = c.G;
        this.Blue = c.B;
        this.Alpha = c.A;
    }
}

/// <summary>
/// Class <c>BitmapPixelMaker</c> allows to make Bitmaps pixel per pixel.
/// </summary>
public class BitmapPixelMaker {
    private int bitmapWidth;
    private int bitmapHeight;
    /// <summary>
    /// A new byte array is zero-filled, so unset pixels stay transparent black until SetPixel or
    /// SetColor writes them.
    /// </summary>
    private byte[] pixels;
    private int stride;

    /// <summary>
    /// Bitmaps becomes BitmapPixelMaker, so it's possible to change its pixels.
    /// </summary>
    /// <param name="width">Width of the image.</param>
    /// <param name="height">Height of the image.</param>
    public BitmapPixelMaker(int width, int height) {
        this.bitmapWidth = width;
        this.bitmapHeight = height;
        pixels = new byte[width * height * 4];
        // Bytes per row; with width 10, pixel (3, 2) starts at 2 * 40 + 3 * 4 = 92.
        stride = width * 4;
    }

    public Pixel GetPixel(int x, int y) {
        int idx = y * stride + x * 4; //4 bytes per pixel B,G,R,A

        byte blue = pixels[idx++];
        byte green = pixels[idx++];
        byte red = pixels[idx++];
        byte alpha = pixels[idx];

        return new Pixel(red, green, blue, alpha);
    }

    #region Get functions

    /// <summary>
    /// Each getter reads one channel at its fixed offset within the pixel's four bytes: blue 0,
    /// green 1, red 2, alpha 3.
    /// </summary>
    public byte GetBlue(int x, int y) => pixels[y * stride + x * 4];
    public byte GetGreen(int x, int y) => pixels[y * stride + x * 4 + 1];
    public byte GetRed(int x, int y) => pixels[y * stride + x * 4 + 2];
    public byte GetAlpha(int x, int y) => pixels[y * stride + x * 4 + 3];

    #endregion

    public void SetPixel(int x, int y, Pixel p) {
        int idx = y * stride + x * 4; //4 bytes per pixel B,G,R,A

        pixels[idx++] = p.Blue;
        pixels[idx++] = p.Green;
        pixels[idx++] = p.Red;
        pixels[idx++] = p.Alpha;
    }

    #region Set functions

    public void SetBlue(int x, int y, byte blue) {
        pixels[y * stride + x * 4] = blue;
    }

    public void SetGreen(int x, int y, byte green) {
        pixels[y * stride + x * 4 + 1] = green;
    }

    public void SetRed(int x, int y, byte red) {
        pixels[y * stride + x * 4 + 2] = red;
    }

    public void SetAlpha(int x, int y, byte alpha) {
        pixels[y * stride + x * 4 + 3] = alpha;
    }

    #endregion

    public void SetColor(byte red, byte green, byte blue, byte alpha) {
        int max = bitmapWidth * bitmapHeight * 4;
        // Steps four bytes per pass and gives every pixel the same colour, overwriting anything
        // set before.
        for (int i = 0; i < max;) {
            pixels[i++] = blue;
            pixels[i++] = green;
            pixels[i++] = red;
            pixels[i++] = alpha;
        }
    }

    public void SetColor(byte red, byte green, byte blue) {
        SetColor(red, green, blue, 255);
    }

    public WriteableBitmap MakeBitmap(double dpiX = 96.0, double dpiY = 96.0) {
        //Bgra32 is a memory BitmapPixeFormat that matches the byte order in the pixel buffer.
        //Source: https://docs.microsoft.com/en-us/dotnet/desktop/wpf/graphics-multimedia/imaging-overview
        var bitmap = new WriteableBitmap(bitmapWidth, bitmapHeight, dpiX, dpiY, PixelFormats.Bgra32, null);
        Int32Rect rect = new Int32Rect(0, 0, bitmapWidth, bitmapHeight);
        // Copies the whole buffer from offset 0 with the same stride; its length of width * height
        // * 4 matches the rectangle exactly.
        bitmap.WritePixels(rect, pixels, stride, 0);
        return bitmap;
    }
}
