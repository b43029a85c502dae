using System;
using System.Globalization;
using System.IO;
using System.Text;
using APPRN_SamplePg;
using Xunit;

namespace APPRN.Tests
{
    public class ReceiptTests
    {
        static byte[] Z(string data) => Encoding.ASCII.GetBytes(data + "\0");

        [Fact]
        public void Start_prints_the_sample_receipt_or_a_usage_line()
        {
            // With two arguments, Main prints the usage line and exits with 1 before touching any
            // printer.
            Assert.Equal(1, Program.Main(new[] { "3", "127.0.0.1" }));
            using var printer = new StandInPrinter(open: false);
            Assert.Equal(0, Program.Main(new[] { "3", "127.0.0.1", printer.Port.ToString() }));
            // Reads the file directly rather than through Received(), because Main has already
            // closed the connection.
            var received = Encoding.Latin1.GetString(File.ReadAllBytes(printer.Out));
            Assert.StartsWith("\u001b@", received);
            Assert.Contains("SAMPLE RECEIPT", received);
            Assert.Contains("\u001dkC\u000d4901234567894", received);
            Assert.Contains("\u001d(k\u001a\u00001P0RECEIPT 0001 TOTAL 2.50\u001d(k\u0003\u00001Q0", received);
            Assert.Contains("\u001dVB\u0000", received);
        }

        [Fact]
        public void Connect_by_LAN_and_to_a_serial_path_and_fail_where_nothing_answers()
        {
            // Nothing is open yet, so a call that needs a connection gives _NOT_OPENED.
            Assert.Equal(APPRNPAPI._NOT_OPENED, APPRNPAPI.InitializePrinter());
            using (var printer = new StandInPrinter())
            {
                Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.InitializePrinter());
                Assert.Equal("\u001b@", printer.Received()[..2]);
            }
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prn");
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrinterOpen(APPRNPAPI._IF_SERIAL, path, 9600, 8, 0, 0));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.InitializePrinter());
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrinterClose());
            // With the serial interface and a file path, the bytes land in the file, which holds
            // exactly what InitializePrinter sent.
            Assert.Equal("\u001b@", File.ReadAllText(path));
            File.Delete(path);
            // A path beneath a deleted file cannot be opened.
            Assert.Equal(APPRNPAPI._CANNOT_OPEN, APPRNPAPI.PrinterOpen(APPRNPAPI._IF_USB, path + "/missing", 9600, 8, 0, 0));
            int closedPort;
            using (var printer = new StandInPrinter(open: false))
                closedPort = printer.Port;
            Assert.Equal(APPRNPAPI._CONNECT_ERROR, APPRNPAPI.PrinterOpen(APPRNPAPI._IF_LAN, "127.0.0.1", closedPort, 8, 0, 0));
            // Interface 6 is outside the 0–5 listed in the usage line and is refused.
            Assert.Equal(APPRNPAPI._BAD_ARGUMENT, APPRNPAPI.PrinterOpen(6, path, 9600, 8, 0, 0));
            // None of the failed opens left a connection to close.
            Assert.Equal(APPRNPAPI._NOT_OPENED, APPRNPAPI.PrinterClose());
        }

        [Fact]
        public void Status_holds_the_bits_of_the_printers_replies()
        {
            using (new StandInPrinter())
                Assert.Equal(APPRNPAPI._STS_NORMAL, APPRNPAPI.GetPrinterCurrentStatus());
            using (new StandInPrinter(true, "--paper-empty", "--cover-open"))
                Assert.Equal(APPRNPAPI._STS_PAPEREMPTY | APPRNPAPI._STS_COVEROPEN, APPRNPAPI.GetPrinterCurrentStatus());
        }

        [Fact]
        public void Text_is_sent_with_its_attributes_and_in_the_code_page_asked()
        {
            using var printer = new StandInPrinter();
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintText("Hi", APPRNPAPI._ALIGNMENT_RIGHT, APPRNPAPI._FT_FONTB | APPRNPAPI._FT_UNDERTHICK, APPRNPAPI._TS_2WIDTH | APPRNPAPI._TS_1HEIGHT));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintTextW("Café", APPRNPAPI._ALIGNMENT_LEFT, APPRNPAPI._FT_UPSIDEDOWN, 0, 437));
            // An unknown code page cannot encode the text.
            Assert.Equal(APPRNPAPI._TEXT_ENCODING_ERROR, APPRNPAPI.PrintTextW("Café", 0, 0, 0, 12345));
            // Alignment 3 and, below, text size 0x80 are out of range and add no bytes.
            Assert.Equal(APPRNPAPI._BAD_ARGUMENT, APPRNPAPI.PrintText("Hi", 3, 0, 0));
            Assert.Equal(APPRNPAPI._BAD_ARGUMENT, APPRNPAPI.PrintText("Hi", 0, 0, 0x80));
            // The settings sent after each print, returning every attribute to its default so
            // nothing carries into the next call.
            var reset = "\u001bM\u0000\u001bE\u0000\u001b-\u0000\u001dB\u0000\u001b{\u0000\u001d!\u0000";
            // In code page 437, é is the single byte 0x82. The received text ends with the status
            // request from Received().
            Assert.StartsWith("\u001ba\u0002\u001bM\u0001\u001bE\u0001\u001b-\u0002\u001dB\u0000\u001b{\u0000\u001d!\u0021Hi" + reset
                + "\u001ba\u0000\u001bM\u0000\u001bE\u0001\u001b-\u0000\u001dB\u0001\u001b{\u0001\u001d!\u0000Caf\u0082" + reset
                + "\u0010\u0004\u0001", printer.Received());
        }

        [Fact]
        public void Feed_and_cut()
        {
            using var printer = new StandInPrinter();
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.LineFeed(3));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.CutPaper());
            // LineFeed(3) carries its count as a single byte.
            Assert.StartsWith("\u001bd\u0003\u001dVB\u0000", printer.Received());
        }

        [Fact]
        public void Barcodes_are_sent_by_symbology_and_wrong_data_is_refused()
        {
            using var printer = new StandInPrinter();
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintBarcode(Z("12345670"), APPRNPAPI._BCS_JAN8, 60, 2, APPRNPAPI._ALIGNMENT_CENTER, APPRNPAPI._BC_TEXT_ABOVE));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintBarcode(Z("AB-12"), APPRNPAPI._BCS_CODE128, 50, 3, APPRNPAPI._ALIGNMENT_LEFT, APPRNPAPI._BC_TEXT_NONE));
            // The data is checked before sending: a letter in EAN-8, five digits for UPC-A and
            // three for ITF are refused, and symbology 112 is unsupported.
            Assert.Equal(APPRNPAPI._BC_DATA_ERROR, APPRNPAPI.PrintBarcode(Z("1234567A"), APPRNPAPI._BCS_EAN8, 60, 2, 0, 0));
            Assert.Equal(APPRNPAPI._BC_DATA_ERROR, APPRNPAPI.PrintBarcode(Z("12345"), APPRNPAPI._BCS_UPCA, 60, 2, 0, 0));
            Assert.Equal(APPRNPAPI._BC_DATA_ERROR, APPRNPAPI.PrintBarcode(Z("123"), APPRNPAPI._BCS_ITF, 60, 2, 0, 0));
            Assert.Equal(APPRNPAPI._BC_NOT_SUPPORT, APPRNPAPI.PrintBarcode(Z("123"), 112, 60, 2, 0, 0));
            // Heights 60 and 50 appear as 0x3C and 0x32. The length byte is 8 for JAN-8 and 7 for
            // CODE128, which is the five data bytes plus a two-byte prefix.
            Assert.StartsWith("\u001dh\u003c\u001dw\u0002\u001dH\u0001\u001ba\u0001\u001dkD\u000812345670"
                + "\u001dh\u0032\u001dw\u0003\u001dH\u0000\u001ba\u0000\u001dkI\u0007{BAB-12\u0010", printer.Received());
        }

        [Fact]
        public void Two_dimensional_codes_are_set_stored_and_printed()
        {
            using var printer = new StandInPrinter();
            // Each code sends its settings, stores the data, then prints. PDF417's 4 columns, 10
            // rows and 3 × 5 module show up as 0x04, 0x0A, 0x03 and 0x05.
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintPDF417(Z("P"), APPRNPAPI._PDF417_TYPE2, 4, 10, 3, 5, APPRNPAPI._PDF417_ECC_LEVEL_2, APPRNPAPI._ALIGNMENT_CENTER));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintQRCode(Z("Q"), APPRNPAPI._QRCODE_MODEL2, 6, APPRNPAPI._QRCODE_ECC_LEVEL_H, APPRNPAPI._ALIGNMENT_RIGHT));
            Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrintDataMatrix(Z("D"), 4, APPRNPAPI._ALIGNMENT_LEFT));
            // QR model 0x33 is refused and adds no bytes.
            Assert.Equal(APPRNPAPI._BAD_ARGUMENT, APPRNPAPI.PrintQRCode(Z("Q"), 0x33, 6, APPRNPAPI._QRCODE_ECC_LEVEL_H, 2));
            var k = "\u001d(k\u0003\u0000";
            Assert.StartsWith("\u001ba\u0001" + k + "0A\u0004" + k + "0B\u000a" + k + "0C\u0003" + k + "0D\u0005\u001d(k\u0004\u00000E02" + k + "0F\u0001"
                + "\u001d(k\u0004\u00000P0P" + k + "0Q0"
                + "\u001ba\u0002\u001d(k\u0004\u00001A2\u0000" + k + "1C\u0006" + k + "1E3\u001d(k\u0004\u00001P0Q" + k + "1Q0"
                + "\u001ba\u0000" + k + "6C\u0004\u001d(k\u0004\u00006P0D" + k + "6Q0\u0010", printer.Received());
        }

        [Fact]
        public void Is64Bit_routes_to_the_x64_binding_unless_the_process_is_x86()
        {
            // The test host must run 64-bit.
            Assert.True(APPRNPAPI.Is64Bit());
            using var printer = new StandInPrinter(open: false);
            // With PROCESSOR_ARCHITECTURE set to x86, Is64Bit is false, so the open goes through
            // the x86 binding.
            Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "x86");
            try
            {
                Assert.False(APPRNPAPI.Is64Bit());
                Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrinterOpen(APPRNPAPI._IF_LAN, "127.0.0.1", printer.Port, 8, 0, 0));
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", null);
                // Once the variable is cleared, calls go to the x64 binding, which has no open
                // connection, showing that each binding keeps its own.
                Assert.Equal(APPRNPAPI._NOT_OPENED, APPRNPAPI.InitializePrinter());
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", "x86");
                // Switched back so the close reaches the binding that holds the connection.
                Assert.Equal(APPRNPAPI._SUCCESS, APPRNPAPI.PrinterClose());
            }
            finally
            {
                // Cleared whatever happens, so later tests use the x64 binding again.
                Environment.SetEnvironmentVariable("PROCESSOR_ARCHITECTURE", null);
            }
        }

        [Fact]
        public void DalraVia_resources_are_found()
        {
            // createIfNotExists true loads the set, and tryParents false means only the invariant
            // set itself counts.
            Assert.NotNull(DalraVia.Properties.Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false));
        }
    }
}
