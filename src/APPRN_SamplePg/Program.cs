/*
 * Reads an interface number, a port name and a baud rate or TCP port from the command line, then
 * opens the printer. It prints two text blocks, an EAN-13 barcode and a QR code, feeds, cuts,
 * reads the status and closes, printing every result code through Show. It returns 1 on a usage
 * error or a failed open, and 0 otherwise, whatever the later calls return.
 */
using System;
using System.Text;

namespace APPRN_SamplePg
{
    /// <summary>
    /// The sample's start: opens the printer named on the command line, prints a short receipt
    /// through the facade, shows each result code and the status, and closes.
    /// </summary>
    class Program
    {
        public static int Main(string[] args)
        {
            int nInterface = 0, nBaudRate = 0;
            // Exactly three arguments are required. The third always goes in as nBaudRate, so for
            // LAN it carries the TCP port, which is how the tests pass it.
            if (args.Length != 3 || !int.TryParse(args[0], out nInterface) || !int.TryParse(args[2], out nBaudRate))
            {
                Console.WriteLine("usage: APPRN_SamplePg INTERFACE PORTNAME BAUDRATE|TCPPORT  (INTERFACE: 0 serial, 1 parallel, 2 USB, 3 LAN, 4 WLAN, 5 Bluetooth)");
                return 1;
            }
            // Data bits 8, parity 0 and stop bits 0 are fixed; nothing else runs unless the open
            // succeeds.
            if (Show("PrinterOpen", APPRNPAPI.PrinterOpen(nInterface, args[1], nBaudRate, 8, 0, 0)) != APPRNPAPI._SUCCESS)
                return 1;
            Show("InitializePrinter", APPRNPAPI.InitializePrinter());
            Show("PrintText", APPRNPAPI.PrintText("SAMPLE RECEIPT\n", APPRNPAPI._ALIGNMENT_CENTER, APPRNPAPI._FT_BOLD, APPRNPAPI._TS_1WIDTH | APPRNPAPI._TS_1HEIGHT));
            Show("PrintText", APPRNPAPI.PrintText("Coffee            2.50\nTotal             2.50\n", APPRNPAPI._ALIGNMENT_LEFT, APPRNPAPI._FT_DEFAULT, APPRNPAPI._TS_0WIDTH));
            // The barcode and QR data are passed as bytes with a trailing NUL because these calls
            // take NUL-terminated byte strings.
            Show("PrintBarcode", APPRNPAPI.PrintBarcode(Encoding.ASCII.GetBytes("4901234567894\0"), APPRNPAPI._BCS_EAN13, 80, 3, APPRNPAPI._ALIGNMENT_CENTER, APPRNPAPI._BC_TEXT_BELOW));
            Show("PrintQRCode", APPRNPAPI.PrintQRCode(Encoding.ASCII.GetBytes("RECEIPT 0001 TOTAL 2.50\0"), APPRNPAPI._QRCODE_MODEL2, 6, APPRNPAPI._QRCODE_ECC_LEVEL_M, APPRNPAPI._ALIGNMENT_CENTER));
            Show("LineFeed", APPRNPAPI.LineFeed(4));
            Show("CutPaper", APPRNPAPI.CutPaper());
            Show("GetPrinterCurrentStatus", APPRNPAPI.GetPrinterCurrentStatus());
            Show("PrinterClose", APPRNPAPI.PrinterClose());
            return 0;
        }

        /// <summary>
        /// Returns its result unchanged so a call can be shown and tested in the same expression.
        /// </summary>
        static int Show(string name, int result)
        {
            Console.WriteLine("{0}: {1}", name, result);
            return result;
        }
    }
}
