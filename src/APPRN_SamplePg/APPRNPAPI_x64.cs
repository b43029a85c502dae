/*
 * Declares P/Invoke entry points into the 64-bit native printer library, each returning an int
 * result code that the APPRNPAPI facade passes back to its callers. The facade checks Is64Bit and
 * forwards each call either here or to the x86 class. The native library keeps the printer
 * connection itself: PrinterOpen creates it and PrinterClose releases it, and the tests show calls
 * made without an open connection giving _NOT_OPENED. Each binding keeps its own connection, so
 * open, the calls in between, and close must all go through the same binding. LPStr strings are
 * marshalled as ANSI text and LPWStr strings as UTF-16.
 */
using System;
using System.Runtime.InteropServices;

namespace APPRN_SamplePg
{
    /// <summary>
    /// Binds APPRNPAPI_x64.dll, the 64-bit build, with the same signatures as APPRNPAPI_x86; the
    /// facade picks this class when Is64Bit is true.
    /// </summary>
    class APPRNPAPI_x64
    {
        //common functions..
        [DllImport("APPRNPAPI_x64.dll", EntryPoint =  "PrinterOpen")]
        public static extern int PrinterOpen(int nInterface, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string szPortName, Int32 nBaudRate, Int32 nDataBits, Int32 nParity, Int32 nStopBits);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int PrinterClose();
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int InitializePrinter();
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int GetPrinterCurrentStatus();
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int PrintText([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string  Data, Int32 Alignment, Int32 Attribute, Int32 TextSize);
        /// <summary>
        /// The wide string is encoded in the code page the caller passes; in the tests an unknown
        /// code page gives _TEXT_ENCODING_ERROR.
        /// </summary>
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int PrintTextW([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string Data, Int32 Alignment, Int32 Attribute, Int32 TextSize, Int32 lCodePage);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int PrintTextInImage([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string Data, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string FontName, bool Italic, bool Bold, bool Underline, Int32 FontSize,Int32 Alignment);
        /// <summary>
        /// The wide form of PrintTextInImage; in the tests the same text through either form gives
        /// an identical raster.
        /// </summary>
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int PrintTextInImageW([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string Data, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string FontName, bool Italic, bool Bold, bool Underline, Int32 FontSize, Int32 Alignment);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int LineFeed(Int32 nFeed);
        /// <summary>
        /// FileName is a NUL-terminated path in bytes, as the tests build it. Level is a threshold,
        /// and 101 is refused.
        /// </summary>
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int PrintBitmap(byte[] FileName, Int32 Width, Int32 Alignment, Int32 Level, bool bDithering);
        /// <summary>
        /// Works in two calls: called with no buffer and cbBuf 0, it fails with a buffer error and
        /// writes the required size to pcbNeeded. Called again with a buffer of that size, it fills
        /// the buffer.
        /// </summary>
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int GetPrintBitmapBuf(byte[] FileName, Int32 Width, Int32 Level, bool bDithering, byte[] pOutBuffer, uint cbBuf, ref uint pcbNeeded);
        /// <summary>
        /// Data, like the other byte[] data arguments here, is a NUL-terminated byte string.
        /// </summary>
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int PrintBarcode(byte[] Data, Int32 Symbology, Int32 Height, Int32 Width, Int32 Alignment, Int32 TextPosition);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int PrintPDF417(byte[] Data, Int32 Type, Int32 ColumnNumber, Int32 RowNumber, Int32 ModuleWidth, Int32 ModuleHeight, Int32 EccLevel, Int32 Alignment);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int PrintQRCode(byte[] Data, Int32 Model, Int32 ModuleSize, Int32 EccLevel, Int32 Alignment);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int PrintDataMatrix(byte[] Data, Int32 ModuleSize, Int32 Alignment);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int SetCharacterSet(Int32 Value);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int SetInterChrSet(Int32 Value);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int GetCharacterSet();
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int GetInterChrSet();
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int SetUpsideDown(Int32 mode);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int SetLeftMargin(Int32 margin);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int SetPrintWidth(Int32 width);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int CutPaper();
        /// <summary>
        /// Writes uiWrite bytes from Data. pRequest, passed by ref, receives the reply; uiRead goes
        /// in as the capacity and comes back as the number of bytes read.
        /// </summary>
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int DirectIO(byte[] Data, uint uiWrite, ref byte pRequest, ref uint uiRead);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int WriteBuff(byte[] pBuffer, Int32 nNumberOfBytesToWrite, ref Int32 lWritten);
        /// <summary>
        /// lReaded returns the number of bytes read; the call gives _READBUFFER_EMPTY when no reply
        /// is waiting.
        /// </summary>
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int ReadBuff(byte[] pBuffer, Int32 nNumberOfBytesToRead, ref Int32 lReaded);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int OpenDrawer(Int32 pinNumber);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int SetPagemode(long pageMode);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int SetPagemodePrintArea(int x, int y, int width, int height);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int SetPagemodeDirection(int direction);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int SetPagemodePosition(int x, int y);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int BidiCancelCallBack();
        /// <summary>
        /// The delegate is marshalled to a native function pointer, so the caller must keep it
        /// reachable until BidiCancelCallBack, as the callback test does with GC.KeepAlive.
        /// </summary>
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int BidiSetCallBack(APPRNPAPI.CallBackDelegate callBack);
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int TransactionStart();
        /// <summary>
        /// With SendCompletedCheck, the call asks the printer to confirm completion and waits up to
        /// Timeout; if nothing answers, the result is _COMPLETE_ERROR.
        /// </summary>
        [DllImport("APPRNPAPI_x64.dll")]
        public static extern int TransactionEnd(bool SendCompletedCheck, int Timeout);
    }
}
