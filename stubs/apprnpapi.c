/* Stand-in for the printer maker's native library APPRNPAPI, which can't be had here: it turns each
   call of the sample's bindings into ESC/POS bytes and writes them to the port PrinterOpen opened.
   stubs/Makefile builds it as bin/APPRNPAPI_x64.dll.so and bin/APPRNPAPI.dll.so. */
#define _GNU_SOURCE
#include <cairo.h>
#include <gdk-pixbuf/gdk-pixbuf.h>
#include <fcntl.h>
#include <iconv.h>
#include <math.h>
#include <netdb.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>
#include <sys/socket.h>

#define _SUCCESS 0
#define _READBUFFER_EMPTY -1
#define _CANNOT_OPEN -100
#define _NOT_OPENED -101
#define _CREATE_ERROR -102
#define _CONNECT_ERROR -105
#define _BAD_ARGUMENT -108
#define _BUFFER_ERROR -109
#define _COMPLETE_ERROR -111
#define _NO_TRANSACTION_START -112
#define _TEXT_ENCODING_ERROR -120
#define _PAGE_MODE_ALREADY_IN -130
#define _NOT_IN_PAGE_MODE -131
#define _WRITE_ERROR -300
#define _READ_ERROR -301
#define _BITMAPLOAD_ERROR -400
#define _BC_DATA_ERROR -500
#define _BC_NOT_SUPPORT -501
#define WAIT_MS 500

static int port = -1, print_width = 576, char_set, inter_chr_set, page_mode, holding;
static unsigned char *held;
static size_t held_length;
static pthread_mutex_t lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;
static __thread int write_failed;
#define OPENED if (port < 0) return _NOT_OPENED
#define OUT(v, lo, hi) ((v) < (lo) || (v) > (hi))

/* Writes to the port at once. */
static void out(const void *p, size_t n)
{
    for (ssize_t w; n > 0; n -= w, p = (const char *)p + w)
        if ((w = write(port, p, n)) <= 0) { write_failed = 1; break; }
}

/* Writes to the port, or holds the bytes in memory while a transaction is open. */
static void put(const void *p, size_t n)
{
    pthread_mutex_lock(&lock);
    if (holding) {
        held = realloc(held, held_length + n);
        memcpy(held + held_length, p, n);
        held_length += n;
    } else
        out(p, n);
    pthread_mutex_unlock(&lock);
}

/* Sends the command a b then n as one byte, or as two bytes low first when wide. */
static void command(int a, int b, int n, int wide)
{
    unsigned char c[] = { a, b, n & 255, n >> 8 };
    put(c, 3 + wide);
}

/* The result of the writes since the last call. */
static int sent(void)
{
    int failed = write_failed;
    write_failed = 0;
    return failed ? _WRITE_ERROR : _SUCCESS;
}

/* Reads up to n bytes, waiting ms for each part; all: go on until n bytes came. Returns the count. */
static int get(void *p, int n, int ms, int all)
{
    int got = 0;
    struct pollfd pf = { port, POLLIN, 0 };
    for (ssize_t r; got < n && poll(&pf, 1, ms) > 0 && (r = read(port, (char *)p + got, n - got)) > 0; ) {
        got += r;
        if (!all) break;
    }
    return got;
}

int PrinterClose(void);
int BidiCancelCallBack(void);

static void reset(void)
{
    print_width = 576;
    char_set = inter_chr_set = page_mode = 0;
}

int PrinterOpen(int nInterface, const char *szPortName, int nBaudRate, int nDataBits, int nParity, int nStopBits)
{
    if (OUT(nInterface, 0, 5)) return _BAD_ARGUMENT;
    if (port >= 0) PrinterClose();
    reset();
    if (nInterface == 3 || nInterface == 4) {
        char service[16];
        struct addrinfo *ai, hints = { .ai_socktype = SOCK_STREAM };
        snprintf(service, sizeof service, "%d", nBaudRate);
        if (getaddrinfo(szPortName, service, &hints, &ai)) return _CONNECT_ERROR;
        port = socket(ai->ai_family, SOCK_STREAM, 0);
        if (connect(port, ai->ai_addr, ai->ai_addrlen)) { close(port); port = -1; }
        freeaddrinfo(ai);
        return port < 0 ? _CONNECT_ERROR : _SUCCESS;
    }
    if ((port = open(szPortName, O_RDWR | O_CREAT | O_APPEND | O_NOCTTY, 0644)) < 0) return _CANNOT_OPEN;
    struct termios t;
    if (tcgetattr(port, &t) == 0) {
        cfmakeraw(&t);
        cfsetspeed(&t, nBaudRate);
        t.c_cflag &= ~(CSIZE | PARENB | PARODD | CSTOPB);
        t.c_cflag |= (nDataBits == 7 ? CS7 : CS8) | (nParity ? PARENB : 0) | (nParity == 1 ? PARODD : 0) | (nStopBits == 2 ? CSTOPB : 0);
        tcsetattr(port, TCSANOW, &t);
    }
    return _SUCCESS;
}

int PrinterClose(void)
{
    OPENED;
    BidiCancelCallBack();
    holding = 0;
    close(port);
    port = -1;
    return _SUCCESS;
}

int InitializePrinter(void)
{
    OPENED;
    reset();
    put("\x1b@", 2);
    return sent();
}

int GetPrinterCurrentStatus(void)
{
    OPENED;
    unsigned char r[3], q[3] = { 0x10, 4, 1 };
    pthread_mutex_lock(&lock);
    int ok = 1;
    for (int i = 0; i < 3 && ok; i++, q[2] *= 2) {
        out(q, 3);
        ok = get(r + i, 1, WAIT_MS, 1) == 1;
    }
    pthread_mutex_unlock(&lock);
    if (sent() || !ok) return _READ_ERROR;
    return (r[0] & 4 ? 0x10 : 0) | (r[1] & 4 ? 0x02 : 0) | (r[1] & 0x40 ? 0x20 : 0) | (r[2] & 0x60 ? 0x01 : 0);
}

static int text(const char *s, size_t n, int Alignment, int Attribute, int TextSize)
{
    if (OUT(Alignment, 0, 2) || Attribute & ~0x3f || TextSize & ~0x77) return _BAD_ARGUMENT;
    int a = Attribute;
    unsigned char c[] = { 0x1b, 'a', Alignment, 0x1b, 'M', a & 1 ? 1 : a & 0x10 ? 2 : 0, 0x1b, 'E', !!(a & 2),
        0x1b, '-', (a & 6) == 6 ? 2 : !!(a & 4), 0x1d, 'B', !!(a & 8), 0x1b, '{', (a & 0xa) == 0xa, 0x1d, '!', TextSize };
    put(c, sizeof c);
    put(s, n);
    for (size_t i = 5; i < sizeof c; i += 3) c[i] = 0;
    put(c + 3, sizeof c - 3);
    return sent();
}

int PrintText(const char *Data, int Alignment, int Attribute, int TextSize)
{
    OPENED;
    return text(Data, strlen(Data), Alignment, Attribute, TextSize);
}

/* Converts the zero-terminated UTF-16 text s to code page to; returns a malloc'd string or NULL. */
static char *convert(const uint16_t *s, const char *to, size_t *len)
{
    iconv_t cd = iconv_open(to, "UTF-16LE");
    if (cd == (iconv_t)-1) return NULL;
    size_t n = 0;
    while (s[n]) n++;
    size_t in = n * 2, out = n * 4 + 4;
    char *src = (char *)s, *buf = malloc(out), *dst = buf;
    if (iconv(cd, &src, &in, &dst, &out) == (size_t)-1) { free(buf); buf = NULL; }
    else { *len = dst - buf; *dst = 0; }
    iconv_close(cd);
    return buf;
}

int PrintTextW(const uint16_t *Data, int Alignment, int Attribute, int TextSize, int lCodePage)
{
    OPENED;
    char page[16];
    size_t n;
    snprintf(page, sizeof page, "CP%d", lCodePage);
    char *s = convert(Data, page, &n);
    if (!s) return _TEXT_ENCODING_ERROR;
    int rc = text(s, n, Alignment, Attribute, TextSize);
    free(s);
    return rc;
}

int LineFeed(int nFeed)
{
    OPENED;
    if (OUT(nFeed, 0, 255)) return _BAD_ARGUMENT;
    command(0x1b, 'd', nFeed, 0);
    return sent();
}

int CutPaper(void)
{
    OPENED;
    put("\x1dV\x42\0", 4);
    return sent();
}

int PrintBarcode(const char *Data, int Symbology, int Height, int Width, int Alignment, int TextPosition)
{
    OPENED;
    static const char m[] = { 65, 66, 68, 67, 68, 67, 70, 71, 69, 72, 73 };
    if (OUT(Symbology, 101, 111)) return _BC_NOT_SUPPORT;
    if (OUT(Height, 1, 255) || OUT(Width, 1, 255) || OUT(Alignment, 0, 2) || OUT(TextPosition, 0, 2)) return _BAD_ARGUMENT;
    int sym = m[Symbology - 101], n = strlen(Data), code128 = sym == 73 && Data[0] != '{';
    if (n == 0 || n + 2 * code128 > 255 || ((sym <= 68 || sym == 70) && (strspn(Data, "0123456789") != (size_t)n
        || (sym == 65 && OUT(n, 11, 12)) || (sym == 67 && OUT(n, 12, 13)) || (sym == 68 && OUT(n, 7, 8)) || (sym == 70 && n % 2))))
        return _BC_DATA_ERROR;
    unsigned char c[] = { 0x1d, 'h', Height, 0x1d, 'w', Width, 0x1d, 'H', TextPosition,
        0x1b, 'a', Alignment, 0x1d, 'k', sym, n + 2 * code128, '{', 'B' };
    put(c, sizeof c - 2 + 2 * code128);
    put(Data, n);
    return sent();
}

/* Sends GS ( k pL pH cn fn m, then n bytes of p. */
static void code2d(int cn, int fn, int m, const void *p, int n)
{
    unsigned char c[] = { 0x1d, '(', 'k', (n + 3) & 255, (n + 3) >> 8, cn, fn, m };
    put(c, sizeof c);
    put(p, n);
}

/* Stores the zero-terminated data in symbol cn, prints it and returns the result of the writes. */
static int store_print(int cn, const char *Data)
{
    code2d(cn, 80, 48, Data, strlen(Data));
    code2d(cn, 81, 48, NULL, 0);
    return sent();
}

int PrintPDF417(const char *Data, int Type, int ColumnNumber, int RowNumber, int ModuleWidth, int ModuleHeight, int EccLevel, int Alignment)
{
    OPENED;
    if (OUT(Type, 0x31, 0x32) || OUT(EccLevel, 0x30, 0x38) || OUT(Alignment, 0, 2)) return _BAD_ARGUMENT;
    unsigned char ecc = EccLevel;
    command(0x1b, 'a', Alignment, 0);
    code2d(48, 65, ColumnNumber, NULL, 0);
    code2d(48, 66, RowNumber, NULL, 0);
    code2d(48, 67, ModuleWidth, NULL, 0);
    code2d(48, 68, ModuleHeight, NULL, 0);
    code2d(48, 69, 48, &ecc, 1);
    code2d(48, 70, Type == 0x32, NULL, 0);
    return store_print(48, Data);
}

int PrintQRCode(const char *Data, int Model, int ModuleSize, int EccLevel, int Alignment)
{
    OPENED;
    if (OUT(Model, 0x31, 0x32) || OUT(EccLevel, 0x30, 0x33) || OUT(Alignment, 0, 2)) return _BAD_ARGUMENT;
    command(0x1b, 'a', Alignment, 0);
    code2d(49, 65, Model, "", 1);
    code2d(49, 67, ModuleSize, NULL, 0);
    code2d(49, 69, EccLevel, NULL, 0);
    return store_print(49, Data);
}

int PrintDataMatrix(const char *Data, int ModuleSize, int Alignment)
{
    OPENED;
    if (OUT(Alignment, 0, 2)) return _BAD_ARGUMENT;
    command(0x1b, 'a', Alignment, 0);
    code2d(54, 67, ModuleSize, NULL, 0);
    return store_print(54, Data);
}

int SetCharacterSet(int Value)
{
    OPENED;
    if (OUT(Value, 0, 255) && Value != 932 && Value != 936 && Value != 949 && Value != 950) return _BAD_ARGUMENT;
    if (Value < 256) command(0x1b, 't', Value, 0);
    else put("\x1c&", 2);
    char_set = Value;
    return sent();
}

int GetCharacterSet(void)
{
    OPENED;
    return char_set;
}

int SetInterChrSet(int Value)
{
    OPENED;
    if (OUT(Value, 0, 15)) return _BAD_ARGUMENT;
    command(0x1b, 'R', Value, 0);
    inter_chr_set = Value;
    return sent();
}

int GetInterChrSet(void)
{
    OPENED;
    return inter_chr_set;
}

int SetUpsideDown(int mode)
{
    OPENED;
    if (OUT(mode, 0, 1)) return _BAD_ARGUMENT;
    command(0x1b, '{', mode, 0);
    return sent();
}

int SetLeftMargin(int margin)
{
    OPENED;
    if (OUT(margin, 0, 65535)) return _BAD_ARGUMENT;
    command(0x1d, 'L', margin, 1);
    return sent();
}

int SetPrintWidth(int width)
{
    OPENED;
    if (OUT(width, 1, 65535)) return _BAD_ARGUMENT;
    command(0x1d, 'W', width, 1);
    print_width = width;
    return sent();
}

int DirectIO(const void *Data, unsigned uiWrite, unsigned char *pRequest, unsigned *uiRead)
{
    OPENED;
    pthread_mutex_lock(&lock);
    put(Data, uiWrite);
    *uiRead = get(pRequest, *uiRead, WAIT_MS, 0);
    pthread_mutex_unlock(&lock);
    return sent();
}

int WriteBuff(const void *pBuffer, int nNumberOfBytesToWrite, int *lWritten)
{
    OPENED;
    if (nNumberOfBytesToWrite < 0) return _BAD_ARGUMENT;
    put(pBuffer, nNumberOfBytesToWrite);
    int rc = sent();
    *lWritten = rc ? 0 : nNumberOfBytesToWrite;
    return rc;
}

int ReadBuff(void *pBuffer, int nNumberOfBytesToRead, int *lReaded)
{
    OPENED;
    pthread_mutex_lock(&lock);
    *lReaded = get(pBuffer, nNumberOfBytesToRead, WAIT_MS, 0);
    pthread_mutex_unlock(&lock);
    return *lReaded ? _SUCCESS : _READBUFFER_EMPTY;
}

int OpenDrawer(int pinNumber)
{
    OPENED;
    if (OUT(pinNumber, 0, 1)) return _BAD_ARGUMENT;
    unsigned char c[] = { 0x1b, 'p', pinNumber, 25, 250 };
    put(c, 5);
    return sent();
}

int SetPagemode(int64_t pageMode)
{
    OPENED;
    if (OUT(pageMode, 0, 1)) return _BAD_ARGUMENT;
    if (pageMode == page_mode) return pageMode ? _PAGE_MODE_ALREADY_IN : _NOT_IN_PAGE_MODE;
    put(pageMode ? "\x1bL" : "\f", 2 - !pageMode);
    page_mode = pageMode;
    return sent();
}

int SetPagemodePrintArea(int x, int y, int width, int height)
{
    OPENED;
    if (!page_mode) return _NOT_IN_PAGE_MODE;
    unsigned char c[] = { 0x1b, 'W', x, x >> 8, y, y >> 8, width, width >> 8, height, height >> 8 };
    put(c, sizeof c);
    return sent();
}

int SetPagemodeDirection(int direction)
{
    OPENED;
    if (!page_mode) return _NOT_IN_PAGE_MODE;
    if (OUT(direction, 0, 3)) return _BAD_ARGUMENT;
    command(0x1b, 'T', direction, 0);
    return sent();
}

int SetPagemodePosition(int x, int y)
{
    OPENED;
    if (!page_mode) return _NOT_IN_PAGE_MODE;
    command(0x1b, '$', x, 1);
    command(0x1d, '$', y, 1);
    return sent();
}

static int (*callback)(int);
static pthread_t watcher;
static volatile int watching;

/* Asks the status every 200 ms and hands it to the callback whenever it changes. */
static void *watch(void *unused)
{
    for (int last = 1 << 30; watching; usleep(200000)) {
        int status = GetPrinterCurrentStatus();
        if (status != last) callback(last = status);
    }
    return NULL;
}

int BidiSetCallBack(int (*callBack)(int))
{
    OPENED;
    BidiCancelCallBack();
    callback = callBack;
    watching = 1;
    if (pthread_create(&watcher, NULL, watch, NULL) == 0) return _SUCCESS;
    watching = 0;
    return _CREATE_ERROR;
}

int BidiCancelCallBack(void)
{
    OPENED;
    if (watching) {
        watching = 0;
        pthread_join(watcher, NULL);
    }
    return _SUCCESS;
}

int TransactionStart(void)
{
    OPENED;
    holding = 1;
    held_length = 0;
    return _SUCCESS;
}

int TransactionEnd(int SendCompletedCheck, int Timeout)
{
    OPENED;
    if (!holding) return _NO_TRANSACTION_START;
    static unsigned checks;
    unsigned char q[12] = "\x1d(H\x06\x00\x30\x30", r[7];
    pthread_mutex_lock(&lock);
    holding = 0;
    out(held, held_length);
    int rc = sent();
    if (rc == _SUCCESS && SendCompletedCheck) {
        snprintf((char *)q + 7, 5, "%04u", ++checks % 10000);
        out(q, 11);
        if (sent() || get(r, 7, Timeout, 1) != 7 || memcmp(r, "\x37\x22", 2) || memcmp(r + 2, q + 7, 5))
            rc = _COMPLETE_ERROR;
    }
    pthread_mutex_unlock(&lock);
    return rc;
}

/* Turns w x h luminances (0 black to 255 white) into GS v 0, black below level * 255 / 100, with
   Floyd-Steinberg dithering when asked. Returns the malloc'd command; its length goes to *n. */
static unsigned char *raster(int *lum, int w, int h, int level, int dither, size_t *n)
{
    int row = (w + 7) / 8, limit = level * 255 / 100;
    unsigned char *c = calloc(*n = 8 + (size_t)row * h, 1);
    memcpy(c, (unsigned char[]){ 0x1d, 'v', '0', 0, row, row >> 8, h, h >> 8 }, 8);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            int *v = lum + y * w + x, black = *v < limit, e = black ? *v : *v - 255;
            if (black) c[8 + y * row + x / 8] |= 0x80 >> x % 8;
            if (!dither) continue;
            if (x + 1 < w) v[1] += e * 7 / 16;
            if (y + 1 == h) continue;
            if (x > 0) v[w - 1] += e * 3 / 16;
            v[w] += e * 5 / 16;
            if (x + 1 < w) v[w + 1] += e / 16;
        }
    return c;
}

/* Loads the image file, scales it to Width and makes it a GS v 0 command in *c. */
static int bitmap(const char *FileName, int Width, int Level, int bDithering, unsigned char **c, size_t *n)
{
    if (OUT(Level, 0, 100) || (Width < 1 && Width != -1 && Width != -2)) return _BAD_ARGUMENT;
    GdkPixbuf *image = gdk_pixbuf_new_from_file(FileName, NULL);
    if (!image) return _BITMAPLOAD_ERROR;
    int w = gdk_pixbuf_get_width(image), h = gdk_pixbuf_get_height(image);
    int to = Width == -1 || Width > print_width ? print_width : Width == -2 ? MIN(w, print_width) : Width;
    int to_h = MAX(1, h * to / w), stride, channels, alpha, *lum = malloc(sizeof(int) * to * to_h);
    GdkPixbuf *scaled = gdk_pixbuf_scale_simple(image, to, to_h, GDK_INTERP_BILINEAR);
    const guchar *pixels = gdk_pixbuf_read_pixels(scaled);
    stride = gdk_pixbuf_get_rowstride(scaled), channels = gdk_pixbuf_get_n_channels(scaled), alpha = gdk_pixbuf_get_has_alpha(scaled);
    for (int y = 0; y < to_h; y++)
        for (int x = 0; x < to; x++) {
            const guchar *p = pixels + y * stride + x * channels;
            int v = (299 * p[0] + 587 * p[1] + 114 * p[2]) / 1000;
            lum[y * to + x] = alpha ? 255 - (255 - v) * p[3] / 255 : v;
        }
    g_object_unref(image);
    g_object_unref(scaled);
    *c = raster(lum, to, to_h, Level, bDithering, n);
    free(lum);
    return _SUCCESS;
}

int PrintBitmap(const char *FileName, int Width, int Alignment, int Level, int bDithering)
{
    OPENED;
    if (OUT(Alignment, 0, 2)) return _BAD_ARGUMENT;
    unsigned char *c;
    size_t n;
    int rc = bitmap(FileName, Width, Level, bDithering, &c, &n);
    if (rc) return rc;
    command(0x1b, 'a', Alignment, 0);
    put(c, n);
    free(c);
    return sent();
}

int GetPrintBitmapBuf(const char *FileName, int Width, int Level, int bDithering, unsigned char *pOutBuffer, unsigned cbBuf, unsigned *pcbNeeded)
{
    unsigned char *c;
    size_t n;
    int rc = bitmap(FileName, Width, Level, bDithering, &c, &n);
    if (rc) return rc;
    *pcbNeeded = n;
    if (cbBuf < n) rc = _BUFFER_ERROR;
    else memcpy(pOutBuffer, c, n);
    free(c);
    return rc;
}

/* Draws the UTF-8 text, lines split at \n, across the print width and sends it as a raster image. */
static int text_image(const char *Data, const char *FontName, int Italic, int Bold, int Underline, int FontSize, int Alignment)
{
    if (OUT(Alignment, 0, 2) || FontSize < 1) return _BAD_ARGUMENT;
    int lines = 1, w = print_width;
    for (const char *p = Data; *p; p++) lines += *p == '\n';
    int room = lines * FontSize * 2;
    cairo_surface_t *surface = cairo_image_surface_create(CAIRO_FORMAT_A8, w, room);
    cairo_t *cr = cairo_create(surface);
    cairo_font_extents_t font;
    cairo_text_extents_t extents;
    cairo_select_font_face(cr, FontName, Italic ? CAIRO_FONT_SLANT_ITALIC : CAIRO_FONT_SLANT_NORMAL, Bold ? CAIRO_FONT_WEIGHT_BOLD : CAIRO_FONT_WEIGHT_NORMAL);
    cairo_set_font_size(cr, FontSize);
    cairo_font_extents(cr, &font);
    char *text = strdup(Data), *line = text, *end;
    for (int i = 0; i < lines; i++, line = end) {
        double baseline = i * font.height + font.ascent;
        if ((end = strchr(line, '\n'))) *end++ = 0;
        cairo_text_extents(cr, line, &extents);
        double x = (w - extents.x_advance) * Alignment / 2;
        cairo_move_to(cr, x, baseline);
        cairo_show_text(cr, line);
        if (Underline) {
            cairo_rectangle(cr, x, baseline + FontSize / 10.0, extents.x_advance, FontSize / 15.0 + 1);
            cairo_fill(cr);
        }
    }
    cairo_surface_flush(surface);
    int h = MIN(ceil(lines * font.height), room), stride = cairo_image_surface_get_stride(surface), *lum = malloc(sizeof(int) * w * h);
    unsigned char *alpha = cairo_image_surface_get_data(surface);
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++)
            lum[y * w + x] = 255 - alpha[y * stride + x];
    size_t n;
    unsigned char *c = raster(lum, w, h, 50, 0, &n);
    put(c, n);
    free(c);
    free(lum);
    free(text);
    cairo_destroy(cr);
    cairo_surface_destroy(surface);
    return sent();
}

int PrintTextInImage(const char *Data, const char *FontName, int Italic, int Bold, int Underline, int FontSize, int Alignment)
{
    OPENED;
    return text_image(Data, FontName, Italic, Bold, Underline, FontSize, Alignment);
}

int PrintTextInImageW(const uint16_t *Data, const uint16_t *FontName, int Italic, int Bold, int Underline, int FontSize, int Alignment)
{
    OPENED;
    size_t n;
    char *text = convert(Data, "UTF-8", &n), *font = convert(FontName, "UTF-8", &n);
    int rc = text && font ? text_image(text, font, Italic, Bold, Underline, FontSize, Alignment) : _TEXT_ENCODING_ERROR;
    free(text);
    free(font);
    return rc;
}
