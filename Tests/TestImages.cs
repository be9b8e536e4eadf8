using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

/// <summary>Card-like test pages and a pixel comparison.</summary>
static class TestImages
{
    /// <summary>A 24-bit page with a dark block whose place depends on seed, saved as a BMP file.</summary>
    public static string WritePage(string folder, string name, int seed, int width = 120, int height = 80)
    {
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, name);
        using (var bmp = new Bitmap(width, height, PixelFormat.Format24bppRgb))
        {
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, 10 + seed * 7, 10 + seed * 3, 40, 25);
            }
            bmp.Save(path, ImageFormat.Bmp);
        }
        return path;
    }

    public static bool SamePixels(Image a, Image b)
    {
        var x = new Bitmap(a);
        var y = new Bitmap(b);
        if (x.Size != y.Size) return false;
        for (int i = 0; i < x.Width; i++)
            for (int j = 0; j < x.Height; j++)
                if (x.GetPixel(i, j).ToArgb() != y.GetPixel(i, j).ToArgb()) return false;
        return true;
    }
}
