using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using PrinterComponents;
using Xunit;

namespace Tests
{
    [Collection("server")]
    public class PrinterJobTests
    {
        /// <summary>
        /// A bet slip as the games hand it to the printer: the page its print handler draws carries
        /// the ticket's barcode, and the barcode reads back as the ticket id.
        /// </summary>
        [Fact]
        public void TicketPageCarriesTheBarcodeOfItsTicketId()
        {
            TestClient.Start();
            List<Bets> single = new List<Bets> { new Bets("7", 10, 0) };
            GameHistory ticket = new GameHistory("100DC0001", 10, 0, false, 100123, single, new List<Bets>(), new List<Bets>(),
                "", 1, "12:00:00", "2026-12-13 11:59:00", false, 0, new List<GroupBets>(), false);
            PrinterJob job = UIManager.Instance.printJob;
            job.CreateData(ticket, PrintType.BETSAVED);

            // The page as the print handler draws it, whether or not a printer took the job.
            BindingFlags own = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(PrinterJob).GetField("streamDataReader", own).SetValue(job, new StreamReader(new MemoryStream(new byte[0])));
            ((StreamReader)typeof(PrinterJob).GetField("barcodeReader", own).GetValue(job)).BaseStream.Position = 0;
            Bitmap page = new Bitmap(850, 1100);
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                PrintPageEventArgs args = new PrintPageEventArgs(g, new Rectangle(150, 150, 550, 800), new Rectangle(0, 0, 850, 1100), null);
                typeof(PrinterJob).GetMethod("pd_PrintPage", own).Invoke(job, new object[] { null, args });
            }
            ZXing.BarcodeReader reader = new ZXing.BarcodeReader { Options = new ZXing.Common.DecodingOptions { TryHarder = true } };
            ZXing.Result read = reader.Decode(page);
            Assert.NotNull(read);
            Assert.Equal("100123", read.Text);
        }
    }
}
