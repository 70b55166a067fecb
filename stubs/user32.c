/*
 * Stand-in for the Windows window manager calls the project makes (user32.dll) and for Windows'
 * wireless profile editor (wlanui.dll's WlanUIEditProfile): one library, reached under both names.
 * There are no windows here; the only window is the profile editor that WlanUIEditProfile "opens"
 * for about two seconds, titled "<profile> Wireless Network Properties". FindWindowW finds it by
 * that title, and SendMessageW's WM_SETTEXT retitles it and is printed to standard error.
 */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

typedef uint16_t WCHAR;
typedef uint32_t DWORD;

#define EDITOR_WINDOW ((void *)(intptr_t)0x1000)
#define WM_SETTEXT 0x000C

static char editorTitle[512]; /* "" while no editor is open */

static void ToUtf8(const WCHAR *w, char *out, size_t size)
{
    size_t n = 0;
    for (; w && *w && n + 1 < size; w++) out[n++] = *w < 0x80 ? (char)*w : '?';
    out[n] = 0;
}

DWORD WlanUIEditProfile(DWORD clientVersion, const WCHAR *profileName, const void *interfaceGuid,
                        void *hWnd, int startPage, void *reserved, DWORD *reasonCode)
{
    char name[256];
    ToUtf8(profileName, name, sizeof name);
    snprintf(editorTitle, sizeof editorTitle, "%s Wireless Network Properties", name);
    fprintf(stderr, "wlanui stand-in: profile editor open: %s\n", editorTitle);
    usleep(2000 * 1000);
    editorTitle[0] = 0;
    if (reasonCode) *reasonCode = 0;
    return 0;
}

void *FindWindowW(const WCHAR *className, const WCHAR *windowName)
{
    char title[512];
    ToUtf8(windowName, title, sizeof title);
    return editorTitle[0] && strcmp(title, editorTitle) == 0 ? EDITOR_WINDOW : NULL;
}

intptr_t SendMessageW(void *hWnd, unsigned msg, uintptr_t wParam, const WCHAR *lParam)
{
    if (hWnd != EDITOR_WINDOW || !editorTitle[0]) return 0;
    if (msg == WM_SETTEXT) {
        ToUtf8(lParam, editorTitle, sizeof editorTitle);
        fprintf(stderr, "wlanui stand-in: profile editor text: %s\n", editorTitle);
    }
    return 1;
}
