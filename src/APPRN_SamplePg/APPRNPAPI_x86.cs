/*
 * Platform-invoke bindings that the APPRNPAPI facade calls when Is64Bit returns false. Each static
 * extern method binds to the export of the same name in APPRNPAPI.dll. No attribute sets a calling
 * convention or character set, so the .NET defaults apply, while each string parameter has an
 * explicit LPStr or LPWStr. The DLL is loaded on the first call, so it must be a 32-bit build.
 */
using System;
using System.Runtime.InteropServices;

namespace APPRN_SamplePg
{
    /// <summary>
    /// Method names must match the DLL exports exactly: only PrinterOpen sets an EntryPoint, and
    /// that name equals the method name.
    /// </summary>
    class APPRNPAPI_x86
    {
        //common functions..
        [DllImport("APPRNPAPI.dll", EntryPoint =  "PrinterOpen")]
        public static extern int PrinterOpen(int nInterface, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string szPortName, Int32 nBaudRate, Int32 nDataBits, Int32 nParity, Int32 nStopBits);

        [DllImport("APPRNPAPI.dll")]
        public static extern int PrinterClose();

        [DllImport("APPRNPAPI.dll")]
        public static extern int InitializePrinter();

        [DllImport("APPRNPAPI.dll")]
        public static extern int GetPrinterCurrentStatus();

        /// <summary>
        /// Print function
        /// </summary>       
        [DllImport("APPRNPAPI.dll")]
        public static extern int PrintText([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string  Data, Int32 Alignment, Int32 Attribute, Int32 TextSize);

        /// <summary>
        /// PrintText's LPStr converts Data to the system ANSI code page, where characters the page
        /// lacks may be replaced or best-fit mapped. This W form marshals LPWStr as UTF-16, so the
        /// text reaches native code without that conversion.
        /// </summary>
        [DllImport("APPRNPAPI.dll")]
        public static extern int PrintTextW([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string Data, Int32 Alignment, Int32 Attribute, Int32 TextSize, Int32 lCodePage);

        /// <summary>
        /// Both strings here go as ANSI, while the W form below sends both as UTF-16. The three
        /// bool parameters use default marshaling, a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport("APPRNPAPI.dll")]
        public static extern int PrintTextInImage([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string Data, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string FontName, bool Italic, bool Bold, bool Underline, Int32 FontSize,Int32 Alignment);
        [DllImport("APPRNPAPI.dll")]
        public static extern int PrintTextInImageW([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string Data, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string FontName, bool Italic, bool Bold, bool Underline, Int32 FontSize, Int32 Alignment);

        [DllImport("APPRNPAPI.dll")]
        public static extern int LineFeed(Int32 nFeed);

        /// <summary>
        /// A byte[] parameter is passed as a pointer to its first element with no length attached,
        /// so native code learns nothing about the array size from the array itself.
        /// </summary>
        [DllImport("APPRNPAPI.dll")]
        public static extern int PrintBitmap(byte[] FileName, Int32 Width, Int32 Alignment, Int32 Level, bool bDithering);

        /// <summary>
        /// pcbNeeded by ref becomes a pointer to a uint that the native call can write.
        /// </summary>
        [DllImport("APPRNPAPI.dll")]
        public static extern int GetPrintBitmapBuf(byte[] FileName, Int32 Width, Int32 Level, bool bDithering, byte[] pOutBuffer, uint cbBuf, ref uint pcbNeeded);

        [DllImport("APPRNPAPI.dll")]
        public static extern int PrintBarcode(byte[] Data, Int32 Symbology, Int32 Height, Int32 Width, Int32 Alignment, Int32 TextPosition);

        [DllImport("APPRNPAPI.dll")]
        public static extern int PrintPDF417(byte[] Data, Int32 Type, Int32 ColumnNumber, Int32 RowNumber, Int32 ModuleWidth, Int32 ModuleHeight, Int32 EccLevel, Int32 Alignment);

        [DllImport("APPRNPAPI.dll")]
        public static extern int PrintQRCode(byte[] Data, Int32 Model, Int32 ModuleSize, Int32 EccLevel, Int32 Alignment);

        [DllImport("APPRNPAPI.dll")]
        public static extern int PrintDataMatrix(byte[] Data, Int32 ModuleSize, Int32 Alignment);

        [DllImport("APPRNPAPI.dll")]
        public static extern int SetCharacterSet(Int32 Value);

        [DllImport("APPRNPAPI.dll")]
        public static extern int SetInterChrSet(Int32 Value);

        [DllImport("APPRNPAPI.dll")]
        public static extern int GetCharacterSet();

        [DllImport("APPRNPAPI.dll")]
        public static extern int GetInterChrSet();

        [DllImport("APPRNPAPI.dll")]
        public static extern int SetUpsideDown(Int32 mode);

        [DllImport("APPRNPAPI.dll")]
        public static extern int SetLeftMargin(Int32 margin);

        [DllImport("APPRNPAPI.dll")]
        public static extern int SetPrintWidth(Int32 width);

        [DllImport("APPRNPAPI.dll")]
        public static extern int CutPaper();

        /// <summary>
        /// Direct I/O
        /// </summary>
        [DllImport("APPRNPAPI.dll")]
        public static extern int DirectIO(byte[] Data, uint uiWrite, ref byte pRequest, ref uint uiRead);

        /// <summary>
        /// The count parameters here and in ReadBuff are by ref, so native code writes the number
        /// of bytes moved straight into the caller's variable.
        /// </summary>
        [DllImport("APPRNPAPI.dll")]
        public static extern int WriteBuff(byte[] pBuffer, Int32 nNumberOfBytesToWrite, ref Int32 lWritten);

        [DllImport("APPRNPAPI.dll")]
        public static extern int ReadBuff(byte[] pBuffer, Int32 nNumberOfBytesToRead, ref Int32 lReaded);

        /// <summary>
        /// Extension
        /// </summary>
        [DllImport("APPRNPAPI.dll")]
        public static extern int OpenDrawer(Int32 pinNumber);

        [DllImport("APPRNPAPI.dll")]
        public static extern int SetPagemode(long pageMode);

        [DllImport("APPRNPAPI.dll")]
        public static extern int SetPagemodePrintArea(int x, int y, int width, int height);

        [DllImport("APPRNPAPI.dll")]
        public static extern int SetPagemodeDirection(int direction);

        [DllImport("APPRNPAPI.dll")]
        public static extern int SetPagemodePosition(int x, int y);

        [DllImport("APPRNPAPI.dll")]
        public static extern int BidiCancelCallBack();

        /// <summary>
        /// The delegate is marshaled as an unmanaged function pointer with the default Winapi
        /// convention. The runtime does not keep the delegate alive after this call returns.
        /// </summary>
        [DllImport("APPRNPAPI.dll")]
        public static extern int BidiSetCallBack(APPRNPAPI.CallBackDelegate callBack);

        [DllImport("APPRNPAPI.dll")]
        public static extern int TransactionStart();

        /// <summary>
        /// SendCompletedCheck, like the other bool parameters, marshals as a 4-byte BOOL.
        /// </summary>
        [DllImport("APPRNPAPI.dll")]
        public static extern int TransactionEnd(bool SendCompletedCheck, int Timeout);
    }
}
