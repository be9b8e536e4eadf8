using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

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

static class GreyPages
{
    /// <summary>An 8-bit grey PGM page (white, a dark block placed by seed) for the card-reader stand-in.</summary>
    public static byte[,] Write(string folder, string name, int seed, int width = 101, int height = 90, int blockWidth = 55, int blockHeight = 50)
    {
        Directory.CreateDirectory(folder);
        var pixels = new byte[height, width];
        var data = new byte[width * height];
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
            {
                bool block = x >= 15 + seed * 5 && x < 15 + blockWidth + seed * 5 && y >= 10 + seed * 4 && y < 10 + blockHeight + seed * 4;
                pixels[y, x] = data[y * width + x] = (byte)(block ? 20 + y : 250);
            }
        using (var f = File.Create(Path.Combine(folder, name)))
        {
            byte[] header = System.Text.Encoding.ASCII.GetBytes("P5\n" + width + " " + height + "\n255\n");
            f.Write(header, 0, header.Length);
            f.Write(data, 0, data.Length);
        }
        return pixels;
    }

    /// <summary>Mean absolute grey difference between an image and an area of the page.</summary>
    public static double MeanDifference(Image image, byte[,] page, Rectangle area)
    {
        var bmp = new Bitmap(image);
        Assert.Equal(area.Size, bmp.Size);
        double sum = 0;
        for (int y = 0; y < bmp.Height; y++)
            for (int x = 0; x < bmp.Width; x++)
                sum += System.Math.Abs(bmp.GetPixel(x, y).R - page[area.Y + y, area.X + x]);
        return sum / (bmp.Width * bmp.Height);
    }
}
