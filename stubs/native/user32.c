/* Stand-in for Windows' user32.dll (the Windows DLL is not rebuilt): the calls the program makes,
   acting on the player's one window and saying so on standard output. */
#include <stdio.h>
#include <stdint.h>

typedef struct { int x, y; } POINT;

static intptr_t window = 1;  /* the player's window, at 0,0 on the screen */
static int show_state = 1;   /* SW_SHOWRESTORE */

intptr_t GetForegroundWindow(void)
{
    return window;
}

int ShowWindow(intptr_t hwnd, int cmd)
{
    int was_visible = show_state != 0;
    if (hwnd == window) show_state = cmd;
    printf("[user32] ShowWindow(%ld, %d)\n", (long)hwnd, cmd);
    fflush(stdout);
    return was_visible;
}

/* UTF-16 to UTF-8 on standard output. */
static void put_utf16(const uint16_t *s)
{
    for (; s && *s; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
        if (c < 0x80) putchar(c);
        else if (c < 0x800) { putchar(0xC0 | c >> 6); putchar(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) { putchar(0xE0 | c >> 12); putchar(0x80 | (c >> 6 & 0x3F)); putchar(0x80 | (c & 0x3F)); }
        else { putchar(0xF0 | c >> 18); putchar(0x80 | (c >> 12 & 0x3F)); putchar(0x80 | (c >> 6 & 0x3F)); putchar(0x80 | (c & 0x3F)); }
    }
}

int MessageBoxW(intptr_t hwnd, const uint16_t *text, const uint16_t *caption, unsigned type)
{
    printf("[user32] MessageBoxW ");
    put_utf16(caption);
    printf(": ");
    put_utf16(text);
    printf("\n");
    fflush(stdout);
    return 1;  /* IDOK */
}

int ClientToScreen(intptr_t hwnd, POINT *p)
{
    printf("[user32] ClientToScreen(%ld, %d, %d)\n", (long)hwnd, p->x, p->y);
    fflush(stdout);
    return hwnd == window;  /* the window's client area starts at 0,0 on the screen */
}

int SetCursorPos(int x, int y)
{
    printf("[user32] SetCursorPos(%d, %d)\n", x, y);
    fflush(stdout);
    return 1;
}
