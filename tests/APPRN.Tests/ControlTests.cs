using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using APPRN_SamplePg;
using Xunit;

namespace APPRN.Tests
{
    public class ControlTests
    {
        [Fact]
        public void Character_sets_are_sent_and_read_back_until_initialize()
        {
            using var printer = new StandInPrinter();
            Assert.Equal(APPRNPAPI._CS_PC437, APPRNPAPI.GetCharacterSet());
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetCharacterSet(APPRNPAPI._CS_WPC1252));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetCharacterSet(APPRNPAPI._CS_KS5601));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetInterChrSet(APPRNPAPI._ICS_KOREA));
            // Refused values leave the setting alone: after 933 and 16 are turned down, the reads
            // still give KS5601 and Korea.
            Assert.Equal(APPRNPAPI._BAD_ARGUMENT, APPRNPAPI.SetCharacterSet(933));
            Assert.Equal(APPRNPAPI._BAD_ARGUMENT, APPRNPAPI.SetInterChrSet(16));
            Assert.Equal(APPRNPAPI._CS_KS5601, APPRNPAPI.GetCharacterSet());
            Assert.Equal(APPRNPAPI._ICS_KOREA, APPRNPAPI.GetInterChrSet());
            // InitializePrinter resets both sets to their defaults, PC437 and USA.
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.InitializePrinter());
            Assert.Equal(APPRNPAPI._CS_PC437, APPRNPAPI.GetCharacterSet());
            Assert.Equal(APPRNPAPI._ICS_USA, APPRNPAPI.GetInterChrSet());
            // Only the accepted calls and the initialize add bytes; the refused ones send nothing.
            Assert.StartsWith("\u001bt\u0010\u001c&\u001bR\u000d\u001b@", printer.Received());
        }

        [Fact]
        public void Layout_commands_are_sent()
        {
            using var printer = new StandInPrinter();
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetUpsideDown(1));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetLeftMargin(10));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetPrintWidth(400));
            Assert.Equal(APPRNPAPI._BAD_ARGUMENT, APPRNPAPI.SetUpsideDown(2));
            // Two-byte values go low byte first: a margin of 10 is sent as 0x0A 0x00, and a width
            // of 400 (0x0190) as 0x90 0x01. The refused upside-down 2 adds nothing.
            Assert.StartsWith("\u001b{\u0001\u001dL\u000a\u0000\u001dW\u0090\u0001\u0010", printer.Received());
        }

        [Fact]
        public void Raw_io_writes_and_reads_the_printers_answers()
        {
            using var printer = new StandInPrinter();
            int written = 0, read = 0;
            var buffer = new byte[16];
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.WriteBuff(new byte[] { 0x10, 4, 1 }, 3, ref written));
            Assert.Equal(3, written);
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.ReadBuff(buffer, buffer.Length, ref read));
            Assert.Equal((1, 0x12), (read, buffer[0]));
            Assert.Equal(APPRNPAPI._READBUFFER_EMPTY, APPRNPAPI.ReadBuff(buffer, buffer.Length, ref read));
            uint count = 4;
            buffer[0] = 0;
            // Writes and reads in one call. The count goes in as 4 and comes back as 1, with the
            // reply in buffer[0].
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.DirectIO(new byte[] { 0x10, 4, 2 }, 3, ref buffer[0], ref count));
            Assert.Equal((1u, 0x12), (count, buffer[0]));
        }

        [Fact]
        public void Drawer_kicks_on_either_pin_and_shows_in_the_status()
        {
            using var printer = new StandInPrinter();
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.OpenDrawer(APPRNPAPI._CASHDRAWER_PIN2));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.OpenDrawer(APPRNPAPI._CASHDRAWER_PIN5));
            Assert.Equal(APPRNPAPI._BAD_ARGUMENT, APPRNPAPI.OpenDrawer(2));
            Assert.Equal(APPRNPAPI._STS_CASHDRAWER_HIGH, APPRNPAPI.GetPrinterCurrentStatus());
            Assert.StartsWith("\u001bp\u0000\u0019\u00fa\u001bp\u0001\u0019\u00fa", printer.Received());
        }

        [Fact]
        public void Page_mode_calls_need_page_mode()
        {
            using var printer = new StandInPrinter();
            // Page-mode settings, and leaving page mode, are refused before page mode is entered;
            // entering twice is refused too.
            Assert.Equal(APPRNPAPI._NOT_IN_PAGE_MODE, APPRNPAPI.SetPagemodeDirection(APPRNPAPI._PRINTER_PD_180));
            Assert.Equal(APPRNPAPI._NOT_IN_PAGE_MODE, APPRNPAPI.SetPagemode(APPRNPAPI._PRINTER_PAGEMODE_OUT));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetPagemode(APPRNPAPI._PRINTER_PAGEMODE_IN));
            Assert.Equal(APPRNPAPI._PAGE_MODE_ALREADY_IN, APPRNPAPI.SetPagemode(APPRNPAPI._PRINTER_PAGEMODE_IN));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetPagemodePrintArea(1, 2, 300, 260));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetPagemodeDirection(APPRNPAPI._PRINTER_PD_180));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetPagemodePosition(5, 258));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.SetPagemode(APPRNPAPI._PRINTER_PAGEMODE_OUT));
            // The area 1, 2, 300, 260 goes out as low-first pairs (300 = 0x012C, 260 = 0x0104),
            // and the position 5, 258 the same way (258 = 0x0102).
            Assert.StartsWith("\u001bL\u001bW\u0001\u0000\u0002\u0000\u002c\u0001\u0004\u0001\u001bT\u0002\u001b$\u0005\u0000\u001d$\u0002\u0001\u000c\u0010", printer.Received());
        }

        [Fact]
        public void Status_callback_reports_changes_until_cancelled()
        {
            using var printer = new StandInPrinter();
            var seen = new ConcurrentQueue<int>();
            // A concurrent queue, since the test thread reads it while reports may still be added.
            APPRNPAPI.CallBackDelegate callback = status => { seen.Enqueue(status); return 0; };
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.BidiSetCallBack(callback));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.OpenDrawer(APPRNPAPI._CASHDRAWER_PIN2));
            // Waits up to 50 × 100 ms for the drawer bit, then 500 ms more so any later report
            // arrives before cancelling.
            for (int i = 0; i < 50 && !seen.Contains(APPRNPAPI._STS_CASHDRAWER_HIGH); i++)
                Thread.Sleep(100);
            Thread.Sleep(500);
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.BidiCancelCallBack());
            Assert.Equal(APPRNPAPI._STS_CASHDRAWER_HIGH, seen.Last());
            // The last report must be drawer-high, with at most one other before it.
            Assert.InRange(seen.Count, 1, 2);
            // After cancelling, the output file must not grow for 400 ms, so nothing more is sent
            // to the printer.
            var length = new FileInfo(printer.Out).Length;
            Thread.Sleep(400);
            Assert.Equal(length, new FileInfo(printer.Out).Length);
            // Keeps the delegate reachable to this point so it cannot be collected while native
            // code may still call it.
            GC.KeepAlive(callback);
        }

        [Fact]
        public void Transactions_hold_writes_until_their_end_and_check_completion()
        {
            // No printer is open yet, so starting a transaction fails.
            Assert.Equal(APPRNPAPI._NOT_OPENED, APPRNPAPI.TransactionStart());
            using (var printer = new StandInPrinter())
            {
                Assert.Equal(APPRNPAPI._NO_TRANSACTION_START, APPRNPAPI.TransactionEnd(false, 0));
                Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.TransactionStart());
                Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.LineFeed(1));
                // Only status requests have arrived; the LineFeed bytes are held until the
                // transaction ends.
                Assert.Equal("\u0010\u0004\u0001\u0010\u0004\u0002\u0010\u0004\u0004", printer.Received());
                Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.TransactionEnd(true, 1000));
                // After the end, the held line feed follows the three status requests, then a
                // completion check whose last four characters vary and are matched as digits.
                Assert.Matches("^(\u0010\u0004.){3}\u001bd\u0001\u001d\\(H\u0006\u000000\\d{4}", printer.Received());
            }
            var path = Path.GetTempFileName();
            // The serial path is a plain temp file, which never answers, so the completion check
            // waits out its 200 and returns _COMPLETE_ERROR; closing still succeeds.
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrinterOpen(APPRNPAPI._IF_SERIAL, path, 9600, 8, 0, 0));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.TransactionStart());
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.CutPaper());
            Assert.Equal(APPRNPAPI._COMPLETE_ERROR, APPRNPAPI.TransactionEnd(true, 200));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrinterClose());
            File.Delete(path);
        }
    }
}
