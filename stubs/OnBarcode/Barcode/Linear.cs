// Part of the OnBarcode replacement: a linear barcode drawn through ZXing.Net into a PNG image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ZXing;
using ZXing.OneD;

namespace OnBarcode.Barcode
{
    public class Linear
    {
        public BarcodeType Type { get; set; }

        public string Data { get; set; }

        public bool ShowText { get; set; }

        // Wide-to-narrow bar ratio; CODE128 has fixed bar widths, so it does not change the image.
        public float N { get; set; }

        public UnitOfMeasure UOM { get; set; }

        // Width of the narrowest bar.
        public float X { get; set; }

        // Height of the bars.
        public float Y { get; set; }

        public float LeftMargin { get; set; }

        public float RightMargin { get; set; }

        public float TopMargin { get; set; }

        public float BottomMargin { get; set; }

        // Dots per inch written into the image; with UnitOfMeasure.PIXEL sizes are already pixels.
        public int Resolution { get; set; }

        public Rotate Rotate { get; set; }

        public byte[] drawBarcodeAsBytes()
        {
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            hints[EncodeHintType.MARGIN] = 0;
            ZXing.Common.BitMatrix modules = new Code128Writer().encode(Data, BarcodeFormat.CODE_128, 1, 1, hints);

            // A bar is a whole number of pixels wide, or the bars come out uneven and don't scan.
            float x = (float)Math.Max(1, Math.Ceiling(X));
            int barsWidth = (int)Math.Ceiling(modules.Width * x);
            int barsHeight = (int)Math.Ceiling(Y);
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f, GraphicsUnit.Pixel))
            {
                int textHeight = ShowText ? font.Height : 0;
                int width = (int)Math.Ceiling(LeftMargin + barsWidth + RightMargin);
                int height = (int)Math.Ceiling(TopMargin + barsHeight + textHeight + BottomMargin);
                using (Bitmap bitmap = new Bitmap(width, height))
                {
                    if (Resolution > 0)
                    {
                        bitmap.SetResolution(Resolution, Resolution);
                    }
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                        for (int i = 0; i < modules.Width; i++)
                        {
                            if (modules[i, 0])
                            {
                                int left = (int)Math.Round(LeftMargin + i * x);
                                int right = (int)Math.Round(LeftMargin + (i + 1) * x);
                                g.FillRectangle(Brushes.Black, left, TopMargin, Math.Max(1, right - left), barsHeight);
                            }
                        }
                        if (ShowText)
                        {
                            StringFormat format = new StringFormat();
                            format.Alignment = StringAlignment.Center;
                            g.DrawString(Data, font, Brushes.Black, new RectangleF(LeftMargin, TopMargin + barsHeight, barsWidth, textHeight), format);
                        }
                    }
                    using (MemoryStream ms = new MemoryStream())
                    {
                        bitmap.Save(ms, ImageFormat.Png);
                        return ms.ToArray();
                    }
                }
            }
        }
    }
}
