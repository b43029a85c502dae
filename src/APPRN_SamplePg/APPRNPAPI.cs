/*
 * A static facade over a native printer library. It holds the numeric codes that callers pass in
 * and get back, plus one static method per native call. Every wrapper first calls Is64Bit, then
 * passes its arguments unchanged to the call of the same name on APPRNPAPI_x64 or APPRNPAPI_x86
 * and returns that int untouched. The one exception is GetBitmapBuffer, which calls
 * GetPrintBitmapBuf. No state is kept here: any session, page mode or transaction lives in the
 * native library, and this class checks no call order or argument range.
 */
using System;

namespace APPRN_SamplePg
{
    /// <summary>
    /// Has no instance members, since everything is const or static, so it is only used through the
    /// type name.
    /// </summary>
    class APPRNPAPI
    {
        /// <summary>
        /// Values for SetPagemode. That method takes a long, so these int constants widen
        /// implicitly when passed.
        /// </summary>
        public const int _PRINTER_PAGEMODE_OUT = 0;  
        public const int _PRINTER_PAGEMODE_IN = 1;   
        /// <summary>
        /// Values for SetPagemodeDirection, running 0 to 3 with no gaps.
        /// </summary>
        public const int _PRINTER_PD_0 = 0;          	/* Print direction 0 degree (Normal)  */
        public const int _PRINTER_PD_LEFT90 = 1;     	/* 90 degree counterclockwise rotation*/
        public const int _PRINTER_PD_180 = 2;   	/* 180 degree counterclockwise rotation*/
        public const int _PRINTER_PD_RIGHT90 = 3;	/* 90 degree clockwise rotation*/
        /// <summary>
        /// OpenDrawer function arguments
        /// </summary>
        public const int _CASHDRAWER_PIN2 = 0x00;    //Drawer kick-out connector pin 2
        /// <summary>
        /// OpenDrawer's values are 0 and 1, not the pin numbers themselves, so pass these names
        /// rather than a literal 2 or 5.
        /// </summary>
        public const int _CASHDRAWER_PIN5 = 0x01;    //Darwer kick-out connector pin 5

        // Result and Error code
        /// <summary>
        /// return code of function..
        /// </summary>
        public const Int32 _SUCCESS = 0;
        /// <summary>
        /// Zero is success, and every other result code listed here is negative, grouped by
        /// hundreds (-1xx, -2xx, -3xx, -4xx, -5xx). Because the wrappers return the native int as
        /// is, a caller comparing against these must use the same constants rather than its own
        /// numbers.
        /// </summary>
        public const Int32 _READBUFFER_EMPTY = -1;
        public const Int32 _CANNOT_OPEN = -100;
        public const Int32 _NOT_OPENED = -101;
        public const Int32 _CREATE_ERROR = -102;
        public const Int32 _CONNECT_ERROR = -105;
        public const Int32 _NOT_SUPPORT = -107;
        public const Int32 _BAD_ARGUMENT = -108;
        public const Int32 _BUFFER_ERROR = -109;
        public const Int32 _NO_PRINT_DATA = -110;
        public const Int32 _COMPLETE_ERROR = -111;
        public const Int32 _NO_TRANSACTION_START = -112;
        public const Int32 _TEXT_ENCODING_ERROR = -120;
        /// <summary>
        /// These two codes are named for the page-mode state that SetPagemode switches.
        /// </summary>
        public const Int32 _PAGE_MODE_ALREADY_IN = -130;
        public const Int32 _NOT_IN_PAGE_MODE = -131;
        public const Int32 _REGISTRY_ERROR = -200;
        public const Int32 _WRITE_ERROR = -300;
        public const Int32 _READ_ERROR = -301;
        public const Int32 _BITMAPLOAD_ERROR = -400;
        public const Int32 _BITMAPDATA_ERROR = -401;
        public const Int32 _BC_DATA_ERROR = -500;
        public const Int32 _BC_NOT_SUPPORT = -501;

        /// <summary>
        /// struct of GetPrinterCurrentStatus function
        /// </summary>
        public const Int32 _STS_NORMAL = 0x00;
        /// <summary>
        /// The status flags are distinct single bits (0x01, 0x02, 0x10, 0x20, 0x200), so test each
        /// with AND. For example, 0x03 has both _STS_PAPEREMPTY and _STS_COVEROPEN set. _STS_NORMAL
        /// is 0, so it matches only when no bit is set. A negative int has its high bits set and
        /// would match every mask, so test for a value below zero before masking.
        /// </summary>
        public const Int32 _STS_PAPEREMPTY = 0x01;
        public const Int32 _STS_COVEROPEN = 0x02;
        public const Int32 _STS_CASHDRAWER_HIGH = 0x10;
        public const Int32 _STS_ERROR = 0x20;
        public const Int32 _STS_CASHDRAWER_LOW = 0x200;

        /// <summary>
        /// struct of PrintText function..
        /// </summary>
        public const Int32 _ALIGNMENT_LEFT = 0;         //Alignment
        /// <summary>
        /// Alignment values 0 to 2, used by PrintText and PrintTextW. Several other wrappers take
        /// an Alignment argument of the same int type.
        /// </summary>
        public const Int32 _ALIGNMENT_CENTER = 1;
        public const Int32 _ALIGNMENT_RIGHT = 2;

        /// <summary>
        /// Attribute values for PrintText and PrintTextW. _FT_DEFAULT is 0, so passing it carries
        /// none of the other attribute values.
        /// </summary>
        public const Int32 _FT_DEFAULT = 0x0;
        public const Int32 _FT_FONTB = 0x1;
        public const Int32 _FT_FONTC = 0x10;
        public const Int32 _FT_BOLD = 0x2;
        public const Int32 _FT_UNDERLINE = 0x4;
        public const Int32 _FT_UNDERTHICK = 0x6;
        public const Int32 _FT_REVERSE = 0x8;
        public const Int32 _FT_UPSIDEDOWN = 0xA;
        /// <summary>
        /// The _ExFT_ values go in the same Attribute argument as the _FT_ values.
        /// _ExFT_CHINA_FONTA is 0 like _FT_DEFAULT, and 0x20 sits above every _FT_ value.
        /// </summary>
        public const Int32 _ExFT_CHINA_FONTA = 0x0;
        public const Int32 _ExFT_CHINA_FONTB = 0x20;

        //for TextSize argument
        public const Int32 _TS_0WIDTH = 0x00;
        /// <summary>
        /// TextSize packs the width in the high nibble and the height in the low nibble, each
        /// ranging 0 to 7. One width and one height ORed together therefore keep both: _TS_2WIDTH |
        /// _TS_1HEIGHT gives 0x21.
        /// </summary>
        public const Int32 _TS_1WIDTH = 0x10;
        public const Int32 _TS_2WIDTH = 0x20;
        public const Int32 _TS_3WIDTH = 0x30;
        public const Int32 _TS_4WIDTH = 0x40;
        public const Int32 _TS_5WIDTH = 0x50;
        public const Int32 _TS_6WIDTH = 0x60;
        public const Int32 _TS_7WIDTH = 0x70;
        public const Int32 _TS_0HEIGHT = 0x0;
        public const Int32 _TS_1HEIGHT = 0x1;
        public const Int32 _TS_2HEIGHT = 0x2;
        public const Int32 _TS_3HEIGHT = 0x3;
        public const Int32 _TS_4HEIGHT = 0x4;
        public const Int32 _TS_5HEIGHT = 0x5;
        public const Int32 _TS_6HEIGHT = 0x6;
        public const Int32 _TS_7HEIGHT = 0x7;

        /// <summary>
        /// Both sentinels are negative, so neither can collide with a positive width passed in the
        /// same argument. GetBitmapBuffer also takes a Width argument.
        /// </summary>
        public const Int32 _WIDTH_FULL = -1; //PrintBitmap func. 'width' param.
        public const Int32 _WIDTH_NONE = -2;

        /// <summary>
        /// struct of PrintQRCode funcion..
        /// </summary>
        public const Int32 _QRCODE_MODEL1 = 0x31;
        /// <summary>
        /// These Model values and the ECC values below overlap (0x31 and 0x32 appear in both
        /// lists). Since both arguments are plain ints, swapping Model and EccLevel in a
        /// PrintQRCode call compiles and passes valid-looking numbers.
        /// </summary>
        public const Int32 _QRCODE_MODEL2 = 0x32;

        public const Int32 _QRCODE_ECC_LEVEL_L = 0x30;    // ECC Level
        public const Int32 _QRCODE_ECC_LEVEL_M = 0x31;
        public const Int32 _QRCODE_ECC_LEVEL_Q = 0x32;
        public const Int32 _QRCODE_ECC_LEVEL_H = 0x33;

        /// <summary>
        /// struct of Print2DCode funcion..
        /// </summary>
        public const Int32 _PDF417_TYPE1 = 0x31;
        /// <summary>
        /// Values for PrintPDF417's Type argument. The ECC levels below are 0x30 plus the level
        /// number, so level 5 is 0x35 and level 8 is 0x38.
        /// </summary>
        public const Int32 _PDF417_TYPE2 = 0x32;

        public const Int32 _PDF417_ECC_LEVEL_0 = 0x30;    // ECC Level
        public const Int32 _PDF417_ECC_LEVEL_1 = 0x31;
        public const Int32 _PDF417_ECC_LEVEL_2 = 0x32;
        public const Int32 _PDF417_ECC_LEVEL_3 = 0x33;
        public const Int32 _PDF417_ECC_LEVEL_4 = 0x34;
        public const Int32 _PDF417_ECC_LEVEL_5 = 0x35;
        public const Int32 _PDF417_ECC_LEVEL_6 = 0x36;
        public const Int32 _PDF417_ECC_LEVEL_7 = 0x37;
        public const Int32 _PDF417_ECC_LEVEL_8 = 0x38;

        /// <summary>
        /// PrintBarcode function arguments
        /// </summary>
        public const Int32 _BCS_UPCA = 101;
        /// <summary>
        /// Symbology codes for PrintBarcode: eleven values running 101 to 111 with no gaps.
        /// </summary>
        public const Int32 _BCS_UPCE = 102;
        public const Int32 _BCS_EAN8 = 103;
        public const Int32 _BCS_EAN13 = 104;
        public const Int32 _BCS_JAN8 = 105;
        public const Int32 _BCS_JAN13 = 106;
        public const Int32 _BCS_ITF = 107;
        public const Int32 _BCS_CODABAR = 108;
        public const Int32 _BCS_CODE39 = 109;
        public const Int32 _BCS_CODE93 = 110;
        public const Int32 _BCS_CODE128 = 111;

        /// <summary>
        /// _BC_TEXT_BELOW is marked as the default, but PrintBarcode declares no default parameter,
        /// so a TextPosition value must always be passed explicitly.
        /// </summary>
        public const Int32 _BC_TEXT_NONE = 0;            // Position of HRI
        public const Int32 _BC_TEXT_ABOVE = 1;
        public const Int32 _BC_TEXT_BELOW = 2;          // Default setting

        /// <summary>
        /// SetCharacterSet function arguments
        /// </summary>
        public const Int32 _CS_PC437 = 0x00; // code page
        /// <summary>
        /// Single-byte selectors for SetCharacterSet. The numbering has gaps at 0x06–0x0F, 0x14,
        /// 0x20 and 0x2B–0x2E, so a value cannot be computed by counting entries.
        /// </summary>
        public const Int32 _CS_KATAKANA = 0x01;
        public const Int32 _CS_PC850 = 0x02;
        public const Int32 _CS_PC860 = 0x03;
        public const Int32 _CS_PC863 = 0x04;
        public const Int32 _CS_PC865 = 0x05;
        public const Int32 _CS_WPC1252 = 0x10;
        public const Int32 _CS_PC866 = 0x11;
        public const Int32 _CS_PC852 = 0x12;
        public const Int32 _CS_PC858 = 0x13;
        public const Int32 _CS_PC862 = 0x15;
        public const Int32 _CS_PC864 = 0x16;
        public const Int32 _CS_THAI42 = 0x17;
        public const Int32 _CS_WPC1253 = 0x18;
        public const Int32 _CS_WPC1254 = 0x19;
        public const Int32 _CS_WPC1257 = 0x1A;
        public const Int32 _CS_FARSI = 0x1B;
        public const Int32 _CS_WPC1251 = 0x1C;
        public const Int32 _CS_PC737 = 0x1D;
        public const Int32 _CS_PC775 = 0x1E;
        public const Int32 _CS_THAI14 = 0x1F;
        public const Int32 _CS_WPC1255 = 0x21;
        public const Int32 _CS_THAI11 = 0x22;
        public const Int32 _CS_THAI18 = 0x23;
        public const Int32 _CS_PC855 = 0x24;
        public const Int32 _CS_PC857 = 0x25;
        public const Int32 _CS_PC928 = 0x26;
        public const Int32 _CS_THAI16 = 0x27;
        public const Int32 _CS_WPC1256 = 0x28;
        public const Int32 _CS_PC1258 = 0x29;
        public const Int32 _CS_KHMER = 0x2A;
        public const Int32 _CS_PC1250 = 0x2F;
        public const Int32 _CS_LATIN9 = 0x30;
        public const Int32 _CS_TCVN = 0x31; // 49
        public const Int32 _CS_TCVN_CAPITAL = 0x32; // 50
        public const Int32 _CS_TCVN_VISCII = 0x33; // 51
        public const Int32 _CS_USER = 255;

        /// <summary>
        /// The double-byte sets use Windows code page numbers (949, 950, 936, 932) rather than the
        /// small selectors above, so the two groups can never collide.
        /// </summary>
        public const Int32 _CS_KS5601 = 949;
        public const Int32 _CS_BIG5 = 950;
        public const Int32 _CS_GB2312 = 936;
        public const Int32 _CS_SHIFT_JIS = 932;

        /// <summary>
        /// SetInterChrSet function arguments
        /// </summary>
        public const Int32 _ICS_USA = 0x00;
        /// <summary>
        /// Values for SetInterChrSet: sixteen entries, 0x00 to 0x0F, with no gaps.
        /// </summary>
        public const Int32 _ICS_FRANCE = 0x01;
        public const Int32 _ICS_GERMANY = 0x02;
        public const Int32 _ICS_UK = 0x03;
        public const Int32 _ICS_DENMARK1 = 0x04;
        public const Int32 _ICS_SWEDEN = 0x05;
        public const Int32 _ICS_ITALY = 0x06;
        public const Int32 _ICS_SPAIN = 0x07;
        public const Int32 _ICS_JAPAN = 0x08;
        public const Int32 _ICS_NORWAY = 0x09;
        public const Int32 _ICS_DENMARK2 = 0x0A;
        public const Int32 _ICS_SPAIN2 = 0x0B;
        public const Int32 _ICS_LATIN = 0x0C;
        public const Int32 _ICS_KOREA = 0x0D;
        public const Int32 _ICS_SLOVENIA = 0x0E;
        public const Int32 _ICS_CHINA = 0x0F;

        /// <summary>
        /// Interface codes for PrinterOpen's nInterface argument, 0 to 5.
        /// </summary>
        public const int _IF_SERIAL = 0;
        public const int _IF_PARALLEL = 1;
        public const int _IF_USB = 2;
        public const int _IF_LAN = 3;
        public const int _IF_WLAN = 4;
        public const int _IF_BLUETOOTH = 5;

        /// <summary>
        /// Signature of the status callback registered through BidiSetCallBack. The native side
        /// calls it after registration returns, so the caller must keep a reference to the delegate
        /// instance until BidiCancelCallBack. Otherwise the garbage collector may reclaim it while
        /// the native library still holds its function pointer.
        /// </summary>
        public delegate int CallBackDelegate(int status);

        /// <summary>
        /// Reads PROCESSOR_ARCHITECTURE on every call. Any value other than "x86", including a
        /// missing variable (null), selects the x64 imports. In a 32-bit process on 64-bit Windows
        /// the variable reads "x86", so the choice follows the running process, which can only load
        /// a native DLL of its own bitness.
        /// </summary>
        public static bool Is64Bit()
        {
            return System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE") != "x86";
        }
        /// <summary>
        /// All six arguments are passed through whatever interface nInterface names. This wrapper
        /// neither checks nor converts the serial settings.
        /// </summary>
        public static int PrinterOpen(int nInterface, string szPortName, int nBaudRate, int nDataBits, int nParity, int nStopBits)
        {
            if(Is64Bit ()  == true)
                return APPRNPAPI_x64.PrinterOpen(nInterface, szPortName, nBaudRate, nDataBits, nParity, nStopBits);
            else
                return APPRNPAPI_x86.PrinterOpen(nInterface, szPortName, nBaudRate, nDataBits, nParity, nStopBits);
        }
        public static int PrinterClose()
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.PrinterClose();
            else
                return APPRNPAPI_x86.PrinterClose();
        }
        public static int InitializePrinter()
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.InitializePrinter();
            else
                return APPRNPAPI_x86.InitializePrinter();
        }
        public static int GetPrinterCurrentStatus()
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.GetPrinterCurrentStatus();
            else
                return APPRNPAPI_x86.GetPrinterCurrentStatus();
        }
        /// <summary>
        /// Alignment, Attribute and TextSize take the _ALIGNMENT_, _FT_/_ExFT_ and _TS_ values
        /// above.
        /// </summary>
        public static int PrintText(string Data, int Alignment, int Attribute, int TextSize)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.PrintText(Data, Alignment, Attribute, TextSize);
            else
                return APPRNPAPI_x86.PrintText(Data, Alignment, Attribute, TextSize);
        }
        /// <summary>
        /// Differs from PrintText by the extra lCodePage argument, which is passed through
        /// unchanged.
        /// </summary>
        public static int PrintTextW(string Data, int Alignment, int Attribute, int TextSize, int lCodePage)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.PrintTextW(Data, Alignment, Attribute, TextSize, lCodePage);
            else
                return APPRNPAPI_x86.PrintTextW(Data, Alignment, Attribute, TextSize, lCodePage);
        }
        public static int PrintTextInImage(string Data, string FontName, bool Italic, bool Bold, bool Underline, int FontSize, int Alignment)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.PrintTextInImage(Data, FontName, Italic, Bold, Underline, FontSize, Alignment);
            else
                return APPRNPAPI_x86.PrintTextInImage(Data, FontName, Italic, Bold, Underline, FontSize, Alignment);
        }
        public static int PrintTextInImageW(string Data, string FontName, bool Italic, bool Bold, bool Underline, int FontSize, int Alignment)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.PrintTextInImageW(Data, FontName, Italic, Bold, Underline, FontSize, Alignment);
            else
                return APPRNPAPI_x86.PrintTextInImageW(Data, FontName, Italic, Bold, Underline, FontSize, Alignment);
        }
        public static int LineFeed(int nFeed)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.LineFeed(nFeed);
            else
                return APPRNPAPI_x86.LineFeed(nFeed);
        }
        /// <summary>
        /// FileName is raw bytes rather than a string, so no string marshaling happens here;
        /// encoding the path, and adding any terminator, is up to the caller. Width accepts the
        /// _WIDTH_FULL and _WIDTH_NONE sentinels.
        /// </summary>
        public static int PrintBitmap(byte[] FileName, int Width, int Alignment, int Level, bool bDithering)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.PrintBitmap(FileName, Width, Alignment, Level, bDithering);
            else
                return APPRNPAPI_x86.PrintBitmap(FileName, Width, Alignment, Level, bDithering);
        }
        /// <summary>
        /// The only wrapper whose name differs from its target: it calls GetPrintBitmapBuf.
        /// pcbNeeded is passed by reference, so the native call can write a size back into the
        /// caller's variable. cbBuf is the size passed alongside pOutBuffer.
        /// </summary>
        public static int GetBitmapBuffer(byte[] FileName, int Width, int Level, bool bDithering, byte[] pOutBuffer, uint cbBuf, ref uint pcbNeeded)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.GetPrintBitmapBuf(FileName, Width, Level, bDithering, pOutBuffer, cbBuf, ref pcbNeeded);
            else
                return APPRNPAPI_x86.GetPrintBitmapBuf(FileName, Width, Level, bDithering, pOutBuffer,  cbBuf, ref pcbNeeded);            
        }
        /// <summary>
        /// Symbology takes a _BCS_ code and TextPosition a _BC_TEXT_ value. Data is raw bytes, so
        /// its encoding is chosen by the caller.
        /// </summary>
        public static int PrintBarcode(byte[] Data, int Symbology, int Height, int Width, int Alignment, int TextPosition)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.PrintBarcode(Data, Symbology, Height, Width, Alignment, TextPosition);
            else
                return APPRNPAPI_x86.PrintBarcode(Data, Symbology, Height, Width, Alignment, TextPosition);
        }
        /// <summary>
        /// Type takes a _PDF417_TYPE value and EccLevel a _PDF417_ECC_LEVEL value. All other
        /// arguments are passed through unchanged.
        /// </summary>
        public static int PrintPDF417(byte[] Data, int Type, int ColumnNumber, int RowNumber, int ModuleWidth, int ModuleHeight, int EccLevel, int Alignment)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.PrintPDF417(Data, Type, ColumnNumber, RowNumber, ModuleWidth, ModuleHeight, EccLevel, Alignment);
            else
                return APPRNPAPI_x86.PrintPDF417(Data, Type, ColumnNumber, RowNumber, ModuleWidth, ModuleHeight, EccLevel, Alignment);
        }
        public static int PrintQRCode(byte[] Data, int Model, int ModuleSize, int EccLevel, int Alignment)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.PrintQRCode(Data, Model, ModuleSize, EccLevel, Alignment);
            else
                return APPRNPAPI_x86.PrintQRCode(Data, Model, ModuleSize, EccLevel, Alignment);
        }
        public static int PrintDataMatrix(byte[] Data, int ModuleSize, int Alignment)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.PrintDataMatrix(Data, ModuleSize, Alignment);
            else
                return APPRNPAPI_x86.PrintDataMatrix(Data, ModuleSize, Alignment);
        }
        /// <summary>
        /// Takes a _CS_ value. Nothing here restricts Value to the listed constants.
        /// </summary>
        public static int SetCharacterSet(int Value)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.SetCharacterSet(Value);
            else
                return APPRNPAPI_x86.SetCharacterSet(Value);
        }
        public static int SetInterChrSet(int Value)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.SetInterChrSet(Value);
            else
                return APPRNPAPI_x86.SetInterChrSet(Value);
        }
        public static int GetCharacterSet()
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.GetCharacterSet();
            else
                return APPRNPAPI_x86.GetCharacterSet();
        }
        public static int GetInterChrSet()
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.GetInterChrSet();
            else
                return APPRNPAPI_x86.GetInterChrSet();
        }
        public static int SetUpsideDown(int mode)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.SetUpsideDown(mode);
            else
                return APPRNPAPI_x86.SetUpsideDown(mode);
        }
        public static int SetLeftMargin(int margin)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.SetLeftMargin(margin);
            else
                return APPRNPAPI_x86.SetLeftMargin(margin);
        }
        public static int SetPrintWidth(int width)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.SetPrintWidth(width);
            else
                return APPRNPAPI_x86.SetPrintWidth(width);
        }
        public static int CutPaper()
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.CutPaper();
            else
                return APPRNPAPI_x86.CutPaper();
        }
        /// <summary>
        /// Both pRequest (one byte) and uiRead are passed by reference, so the native call can
        /// overwrite them. Data and uiWrite describe the outgoing bytes.
        /// </summary>
        public static int DirectIO(byte[] Data, uint uiWrite, ref byte pRequest, ref uint uiRead)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.DirectIO(Data, uiWrite, ref pRequest, ref uiRead);
            else
                return APPRNPAPI_x86.DirectIO(Data, uiWrite, ref pRequest, ref uiRead);
        }
        /// <summary>
        /// A byte array reaches native code as a pointer without its length, so
        /// nNumberOfBytesToWrite must not exceed pBuffer.Length. lWritten is by reference so the
        /// native call can report a count.
        /// </summary>
        public static int WriteBuff(byte[] pBuffer, int nNumberOfBytesToWrite, ref int lWritten)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.WriteBuff(pBuffer, nNumberOfBytesToWrite, ref lWritten);
            else
                return APPRNPAPI_x86.WriteBuff(pBuffer, nNumberOfBytesToWrite, ref lWritten);
        }
        /// <summary>
        /// nNumberOfBytesToRead is the read buffer capacity; lReaded returns
        /// the number of bytes actually read.
        /// </summary>
        public static int ReadBuff(byte[] pBuffer, int nNumberOfBytesToRead, ref int lReaded)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.ReadBuff(pBuffer, nNumberOfBytesToRead, ref lReaded);
            else
                return APPRNPAPI_x86.ReadBuff(pBuffer, nNumberOfBytesToRead, ref lReaded);
        }
        public static int OpenDrawer(int pinNumber)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.OpenDrawer(pinNumber);
            else
                return APPRNPAPI_x86.OpenDrawer(pinNumber);
        }
        /// <summary>
        /// Takes _PRINTER_PAGEMODE_IN or _PRINTER_PAGEMODE_OUT. The print area, direction and
        /// position calls below are named for page mode.
        /// </summary>
        public static int SetPagemode(long pageMode)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.SetPagemode(pageMode);
            else
                return APPRNPAPI_x86.SetPagemode(pageMode);
        }
        public static int SetPagemodePrintArea(int x, int y, int width, int height)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.SetPagemodePrintArea(x, y, width, height);
            else
                return APPRNPAPI_x86.SetPagemodePrintArea(x, y, width, height);
        }
        public static int SetPagemodeDirection(int direction)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.SetPagemodeDirection(direction);
            else
                return APPRNPAPI_x86.SetPagemodeDirection(direction);
        }
        public static int SetPagemodePosition(int x, int y)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.SetPagemodePosition(x, y);
            else
                return APPRNPAPI_x86.SetPagemodePosition(x, y);
        }
        /// <summary>
        /// Passes the delegate straight through. The keep-alive rule on CallBackDelegate applies
        /// from here until BidiCancelCallBack.
        /// </summary>
        public static int BidiSetCallBack(CallBackDelegate callBack)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.BidiSetCallBack(callBack);
            else
                return APPRNPAPI_x86.BidiSetCallBack(callBack);
        }
        public static int BidiCancelCallBack()
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.BidiCancelCallBack();
            else
                return APPRNPAPI_x86.BidiCancelCallBack();
        }
        /// <summary>
        /// TransactionStart and TransactionEnd form a pair. The return codes include
        /// _NO_TRANSACTION_START and _COMPLETE_ERROR, named for this pairing.
        /// </summary>
        public static int TransactionStart()
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.TransactionStart();
            else
                return APPRNPAPI_x86.TransactionStart();
        }
        /// <summary>
        /// SendCompletedCheck and Timeout are passed through unchanged; no unit for Timeout is
        /// defined in this class.
        /// </summary>
        public static int TransactionEnd(bool SendCompletedCheck, int Timeout)
        {
            if (Is64Bit() == true)
                return APPRNPAPI_x64.TransactionEnd(SendCompletedCheck, Timeout);
            else
                return APPRNPAPI_x86.TransactionEnd(SendCompletedCheck,Timeout);
        }
    }
}
