/*
 * Stand-in for the device drivers' DLLs the project binds to (devices this machine lacks): the
 * utilities driver BravafenUtils.dll (reached through a dllmap of its absolute Windows path),
 * the activation helper ActivationWrap.dll, the connection-manager hook CCMHookWrapper.dll and the
 * Bluetooth stack TosBtWrap.dll. One library, reached as libActivationWrap, libCCMHookWrapper and
 * libTosBtWrap too. Each keeps its device's state in memory: a power state set is read back, the
 * Bluetooth name and paired devices come from the list below.
 */
#include <stdint.h>
#include <string.h>

typedef uint16_t WCHAR;
typedef uint32_t DWORD;
typedef int32_t BOOL;

static void CopyWide(WCHAR *out, const char *s)
{
    while ((*out++ = (unsigned char)*s++)) ;
}

/* ---- BravafenUtils.dll ---- */

typedef struct { DWORD dwSize; } SONY_UTILS_HANDLE;
typedef struct { int wFunction, wSelector; void *pInfo; DWORD unInfoSize; } SU_SXBIOS_ARGS;

static DWORD powerState = 1, defaultPowerState = 1, lastError;
static int opened;

SONY_UTILS_HANDLE SuOpen(int hWnd, DWORD request)
{
    SONY_UTILS_HANDLE h = { sizeof(SONY_UTILS_HANDLE) };
    opened = 1;
    return h;
}

BOOL SuClose(SONY_UTILS_HANDLE h) { opened = 0; return 1; }
DWORD SuGetLastErrorCode(SONY_UTILS_HANDLE h) { return lastError; }
BOOL SuSetPowerState(SONY_UTILS_HANDLE h, DWORD state) { powerState = state; return opened; }
BOOL SuSetDefaultPowerState(SONY_UTILS_HANDLE h, DWORD state) { defaultPowerState = state; return opened; }
BOOL SendDebugCommand(SONY_UTILS_HANDLE h, DWORD eventType, DWORD data) { return opened; }
BOOL SuGetMachineID(SONY_UTILS_HANDLE h, DWORD *id) { *id = 0x5A10; return opened; }
BOOL SuGetMachineInfo(SONY_UTILS_HANDLE h, DWORD number, DWORD *info) { *info = number == 0 ? powerState : 0; return opened; }
BOOL SuSetLogFilter(DWORD type) { return 1; }

/* Brightness and the other driver calls: the value set is the value read back. */
BOOL SuCallDriverDWORD(SONY_UTILS_HANDLE h, DWORD type, DWORD *params)
{
    static DWORD values[64];
    if (!opened || type >= 64) { lastError = 87; return 0; }
    if (type == 1) *params = values[2];
    else values[type] = *params;
    return 1;
}

uint8_t SuSXBIOS_Call(SONY_UTILS_HANDLE h, SU_SXBIOS_ARGS *args) { return 0; }

/* ---- ActivationWrap.dll ---- */

static int browserOpen;

int PromptForActivation(int mainUi, BOOL activated, char *esn, BOOL force)
{
    browserOpen = !activated || force;
    return browserOpen;
}

BOOL UpdateXMLHardwareInfo(char *esn) { return esn && *esn; }
void CloseActivationBrowser(void) { browserOpen = 0; }

/* ---- CCMHookWrapper.dll ---- */

static int64_t hooked, running;

void InitializeHook(int hwnd, int64_t *result) { hooked = 1; *result = 0; }
void UnInitializeHook(int64_t *result) { hooked = 0; *result = 0; }
void LaunchCCMHook(int64_t *show, int64_t *error) { running = hooked; *error = hooked ? 0 : 1; }
void CloseCCMHook(int64_t *force, int64_t *exitCode) { running = 0; *exitCode = 0; }
void IsCCMRunningHook(int64_t *result) { *result = running; }
void CancelProcessHook(void) { running = 0; }

/* ---- TosBtWrap.dll ---- */

static const char *btName = "PELVOVAN-PC", *btMac = "00-1B-DC-0F-2A-31";
static const char *paired[] = { "Headset", "Phone" };
static int btInitialized;

BOOL InitializeBt(int wnd, WCHAR *appName, int *result) { btInitialized = 1; *result = 0; return 1; }
BOOL UnInitializeBt(int *result) { btInitialized = 0; *result = 0; return 1; }
BOOL GetBtMacAddress(WCHAR *out, int *result) { *result = !btInitialized; if (btInitialized) CopyWide(out, btMac); return btInitialized; }
BOOL GetBtName(WCHAR *out, int *result) { *result = !btInitialized; if (btInitialized) CopyWide(out, btName); return btInitialized; }
BOOL GetBtPairedDeviceCount(int *count, int *result) { *count = btInitialized ? 2 : 0; *result = !btInitialized; return btInitialized; }
BOOL RefreshBtPairedDevices(int *result) { *result = !btInitialized; return btInitialized; }
BOOL LaunchBtCpl(int *result) { *result = 0; return 1; }
BOOL LaunchBtMng(int *result) { *result = 0; return 1; }

BOOL GetBtPairedDevice(int index, WCHAR *out, int *result)
{
    int ok = btInitialized && index >= 0 && index < 2;
    if (ok) CopyWide(out, paired[index]);
    *result = !ok;
    return ok;
}
