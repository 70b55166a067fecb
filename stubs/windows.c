/*
 * Stand-in for the calls the project makes into Windows itself: the window manager (user32.dll),
 * the wireless profile editor (wlanui.dll's WlanUIEditProfile), the taskbar (shell32.dll's
 * SHAppBarMessage) and the preferred UI languages (kernel32.dll). One library, reached as
 * libuser32, libwlanui and libSHELL32, and as kernel32 through a dllmap.
 * There are no windows here: a window handle other than 0 counts as a window, restored and in the
 * background; the only window the stand-in knows by title is the profile editor that
 * WlanUIEditProfile "opens" for about two seconds, titled "<profile> Wireless Network Properties".
 * FindWindowW finds it by that title, and SendMessageW's WM_SETTEXT retitles it (printed to
 * standard error).
 * The taskbar is 1920x1080 pixels' bottom edge, 40 pixels high, unless TASKBAR_EDGE (left, top,
 * right, bottom), TASKBAR_SIZE and TASKBAR_AUTOHIDE (1) say otherwise. A call whose APPBARDATA does
 * not give the structure's size in cbSize, as Windows asks, fails.
 * The user's UI languages come from LANGUAGE (colon-separated) or LANG, the system's are en-US.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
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

/* ---- user32.dll: the rest ---- */

void *GetWindow(void *hWnd, unsigned cmd)
{
    return hWnd;
}

int IsIconic(void *hWnd)
{
    return 0;
}

int ShowWindow(void *hWnd, int cmdShow)
{
    return hWnd != NULL;
}

int SetForegroundWindow(void *hWnd)
{
    return hWnd != NULL;
}

/* ---- shell32.dll ---- */

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { DWORD cbSize; void *hWnd; unsigned uCallbackMessage, uEdge; RECT rc; intptr_t lParam; } APPBARDATA;

#define ABM_GETSTATE 4
#define ABM_GETTASKBARPOS 5
#define ABS_AUTOHIDE 1
#define ABS_ALWAYSONTOP 2

uintptr_t SHAppBarMessage(DWORD message, APPBARDATA *data)
{
    const char *edge = getenv("TASKBAR_EDGE"), *size = getenv("TASKBAR_SIZE"), *hide = getenv("TASKBAR_AUTOHIDE");
    int n = size ? atoi(size) : 40;
    if (data->cbSize != sizeof *data) return 0;
    if (message == ABM_GETSTATE)
        return ABS_ALWAYSONTOP | (hide && strcmp(hide, "1") == 0 ? ABS_AUTOHIDE : 0);
    if (message != ABM_GETTASKBARPOS) return 0;
    RECT rc = { 0, 1080 - n, 1920, 1080 };
    data->uEdge = 3;
    if (edge && strcmp(edge, "left") == 0) { data->uEdge = 0; rc = (RECT){ 0, 0, n, 1080 }; }
    if (edge && strcmp(edge, "top") == 0) { data->uEdge = 1; rc = (RECT){ 0, 0, 1920, n }; }
    if (edge && strcmp(edge, "right") == 0) { data->uEdge = 2; rc = (RECT){ 1920 - n, 0, 1920, 1080 }; }
    data->rc = rc;
    return 1;
}

/* ---- kernel32.dll ---- */

#define ERROR_INSUFFICIENT_BUFFER 122

/* Writes the languages as Windows does: each name ends with a null, the list with one more. */
static int LanguageList(const char *names, DWORD *count, WCHAR *buffer, DWORD *size)
{
    WCHAR list[512];
    DWORD n = 0, languages = 0;
    char copy[512];
    snprintf(copy, sizeof copy, "%s", names);
    for (char *name = strtok(copy, ":"); name && n < 500; name = strtok(NULL, ":")) {
        name[strcspn(name, ".@")] = 0;
        if (!*name || strcmp(name, "C") == 0 || strcmp(name, "POSIX") == 0) continue;
        for (char *c = name; *c && n < 500; c++) list[n++] = *c == '_' ? '-' : *c;
        list[n++] = 0;
        languages++;
    }
    list[n++] = 0;
    if (count) *count = languages;
    if (buffer && *size < n) { *size = n; return 0; }
    if (buffer) memcpy(buffer, list, n * sizeof(WCHAR));
    *size = n;
    return 1;
}

int GetUserPreferredUILanguages(DWORD flags, DWORD *count, WCHAR *buffer, DWORD *size)
{
    const char *names = getenv("LANGUAGE");
    if (!names || !*names) names = getenv("LANG");
    return LanguageList(names ? names : "", count, buffer, size);
}

int GetSystemPreferredUILanguages(DWORD flags, DWORD *count, WCHAR *buffer, DWORD *size)
{
    return LanguageList("en-US", count, buffer, size);
}
