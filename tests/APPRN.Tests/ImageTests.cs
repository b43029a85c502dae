/*
 * Tests the image calls. A 48 × 16 BMP is printed with and without scaling and dithering, and the
 * buffer form is checked against what printing sends. Text drawn into an image is checked for its
 * underlines. Rasters cuts each image out of the received text into a Raster record, whose Black
 * reads single pixels, so the assertions work on pixels rather than bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using APPRN_SamplePg;
using Xunit;

namespace APPRN.Tests
{
    public class ImageTests
    {
        record Raster(int Row, int Height, string Bits)
        {
            public int Width => Row * 8;
            /// <summary>
            /// Each row is Row bytes, eight pixels to a byte, high bit first. Because &gt;&gt;
            /// binds tighter than &amp;, the mask is 0x80 &gt;&gt; (x % 8). For example, with Row
            /// 6, x 10 and y 1, it reads byte 7 with mask 0x20.
            /// </summary>
            public bool Black(int x, int y) => (Bits[y * Row + x / 8] & 0x80 >> x % 8) != 0;
        }

        /// <summary>The GS v 0 images in what the printer received.</summary>
        static List<Raster> Rasters(string received)
        {
            var rasters = new List<Raster>();
            for (int i = received.IndexOf("\u001dv0\u0000"); i >= 0; i = received.IndexOf("\u001dv0\u0000", i))
            {
                // The row byte count and the height follow the four-byte marker, each as two bytes
                // low first, followed by row × height pixel bytes.
                int row = received[i + 4] | received[i + 5] << 8, height = received[i + 6] | received[i + 7] << 8;
                rasters.Add(new Raster(row, height, received.Substring(i + 8, row * height)));
                // Moves past this image's pixels so the next search cannot match inside them.
                i += 8 + row * height;
            }
            return rasters;
        }

        /// <summary>A 48 x 16 BMP: black, white and grey (128) columns, 16 pixels wide each.</summary>
        static byte[] Bmp()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bmp");
            using (var bmp = new BinaryWriter(File.Create(path)))
            {
                bmp.Write(Encoding.ASCII.GetBytes("BM"));
                // The header fields are written as 32-bit values: file size 54 + 48 × 3 × 16 =
                // 2358, pixel offset 54, header size 40, then 48 × 16, then planes 1 and 24 bits
                // per pixel packed into one int as two 16-bit halves.
                foreach (var value in new[] { 54 + 48 * 3 * 16, 0, 54, 40, 48, 16, 1 | 24 << 16, 0, 0, 0, 0, 0, 0 })
                    bmp.Write(value);
                for (int i = 0; i < 48 * 16; i++)
                    bmp.Write(Enumerable.Repeat((byte)(i % 48 < 16 ? 0 : i % 48 < 32 ? 255 : 128), 3).ToArray());
            }
            // Returns the path as UTF-8 with a NUL, the form PrintBitmap takes.
            return Encoding.UTF8.GetBytes(path + "\0");
        }

        [Fact]
        public void Bitmap_is_scaled_thresholded_and_dithered()
        {
            var file = Bmp();
            using var printer = new StandInPrinter();
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintBitmap(file, APPRNPAPI._WIDTH_NONE, APPRNPAPI._ALIGNMENT_CENTER, 50, false));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintBitmap(file, APPRNPAPI._WIDTH_NONE, APPRNPAPI._ALIGNMENT_LEFT, 50, true));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintBitmap(file, 24, APPRNPAPI._ALIGNMENT_LEFT, 50, false));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetPrintWidth(96));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintBitmap(file, APPRNPAPI._WIDTH_FULL, APPRNPAPI._ALIGNMENT_LEFT, 50, false));
            Assert.Equal(APPRNPAPI._BITMAPLOAD_ERROR, APPRNPAPI.PrintBitmap(Encoding.UTF8.GetBytes("/missing.bmp\0"), APPRNPAPI._WIDTH_NONE, 0, 50, false));
            Assert.Equal(APPRNPAPI._BAD_ARGUMENT, APPRNPAPI.PrintBitmap(file, APPRNPAPI._WIDTH_NONE, 0, 101, false));
            var received = printer.Received();
            Assert.StartsWith("\u001ba\u0001\u001dv0\u0000", received);
            var rasters = Rasters(received);
            // _WIDTH_NONE keeps 48 × 16, width 24 halves both sides, and _WIDTH_FULL after
            // SetPrintWidth(96) scales to 96 × 32.
            Assert.Equal(new[] { (48, 16), (48, 16), (24, 8), (96, 32) }, rasters.Select(r => (r.Width, r.Height)));
            foreach (var r in rasters)
                for (int y = 0; y < r.Height; y++)
                    for (int x = 0; x < r.Width * 2 / 3; x++)
                        Assert.Equal(x < r.Width / 3, r.Black(x, y));
            // In the dithered raster, the grey third (16 × 16 = 256 pixels) must be a mix, between
            // a quarter and three quarters black.
            var grey = Enumerable.Range(0, 16 * 16).Select(i => rasters[1].Black(32 + i % 16, i / 16)).ToList();
            Assert.InRange(grey.Count(black => black), 64, 192);
            // Without dithering, grey 128 at level 50 comes out white.
            Assert.False(rasters[0].Black(40, 8));
        }

        [Fact]
        public void Bitmap_buffer_tells_its_size_then_holds_what_PrintBitmap_sends()
        {
            var file = Bmp();
            uint needed = 0;
            Assert.Equal(APPRNPAPI._BUFFER_ERROR, APPRNPAPI.GetBitmapBuffer(file, APPRNPAPI._WIDTH_NONE, 50, false, null, 0, ref needed));
            // The size is an 8-byte header plus 6 bytes per row (48 / 8) for 16 rows, which is
            // 104.
            Assert.Equal(8u + 6 * 16, needed);
            var buffer = new byte[needed];
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.GetBitmapBuffer(file, APPRNPAPI._WIDTH_NONE, 50, false, buffer, needed, ref needed));
            using var printer = new StandInPrinter();
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintBitmap(file, APPRNPAPI._WIDTH_NONE, APPRNPAPI._ALIGNMENT_RIGHT, 50, false));
            // The buffer must equal the image PrintBitmap sends after the alignment bytes.
            Assert.StartsWith("\u001ba\u0002" + Encoding.Latin1.GetString(buffer) + "\u0010", printer.Received());
        }

        [Fact]
        public void Text_in_an_image_is_drawn_across_the_print_width_with_its_underlines()
        {
            using var printer = new StandInPrinter();
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintTextInImage("Größe\nÅngström", "DejaVu Sans", false, true, true, 24, APPRNPAPI._ALIGNMENT_CENTER));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintTextInImageW("Größe\nÅngström", "DejaVu Sans", false, true, true, 24, APPRNPAPI._ALIGNMENT_CENTER));
            var rasters = Rasters(printer.Received());
            Assert.Equal(2, rasters.Count);
            Assert.Equal(rasters[0], rasters[1]);
            var r = rasters[0];
            // 576 pixels, or 72 bytes per row.
            Assert.Equal(576, r.Width);
            // An underline is a row with a long run of black pixels, centred on the width.
            var underlined = Enumerable.Range(0, r.Height).Where(y =>
            {
                var black = Enumerable.Range(0, r.Width).Where(x => r.Black(x, y)).ToList();
                // A row is an underline when it has over 50 black pixels in one unbroken run (the
                // count equals the span) whose ends sum to within 8 of the width, so the run is
                // centred.
                return black.Count > 50 && black.Count == black[^1] - black[0] + 1 && Math.Abs(black[0] + black[^1] - r.Width) < 8;
            }).ToList();
            // One underline in each half, one under each of the two text lines.
            Assert.Contains(underlined, y => y < r.Height / 2);
            Assert.Contains(underlined, y => y >= r.Height / 2);
        }
    }
}
