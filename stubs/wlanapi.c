/*
 * Stand-in for the Windows Native Wi-Fi API (wlanapi.dll), for the WPS entry point of
 * WCNConfigure.dll and for the radio driver BravafenUtilsWrapper.dll (one library, reached under
 * those names through symbolic links). This machine has no wireless service or
 * adapter: the stand-in keeps one wireless interface, its connection and its saved profiles in
 * memory, and reads "the air" from a plain text file at each call: air.txt beside this file, or
 * the file named by the environment variable WLAN_AIR_FILE. Its lines:
 *     switch on|off
 *     ap SSID AUTH CIPHER KEY QUALITY WPS_METHODS WPS_PIN
 * AUTH: open shared WPA WPAPSK WPA2 WPA2PSK; CIPHER: none WEP40 TKIP AES WEP104 WEP;
 * KEY and WPS_PIN are "-" for none; WPS_METHODS is the WPS Config Methods bit mask (0 without WPS).
 * Functions keep Windows' names, signatures and structure layouts; strings are UTF-16.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t WCHAR;
typedef uint32_t DWORD;
typedef int32_t BOOL;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

#define ERROR_SUCCESS 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NOT_FOUND 1168
#define ERROR_BAD_PROFILE 1206
#define ERROR_ALREADY_EXISTS 183
#define ERROR_NOT_SUPPORTED 50

#define MAX_APS 32
#define MAX_PROFILES 32

typedef struct { char ssid[33]; int auth, cipher; char key[64]; int quality; unsigned wps; char pin[16]; } AccessPoint;
typedef struct { char name[256], ssid[33]; int auth, cipher; char key[64]; } Profile;

static AccessPoint air[MAX_APS];
static int airCount, switchOn = 1, softwareRadioOn = 1;
static Profile profiles[MAX_PROFILES];
static int profileCount;
static Profile current;   /* the connection's profile, a copy */
static int connected, temporary; /* temporary: connected with a profile that is not saved */
static const GUID interfaceGuid = { 0x4a1f5c2e, 0x1b2c, 0x4d3e, { 0x8f, 0x90, 0xa1, 0xb2, 0xc3, 0xd4, 0xe5, 0xf6 } };

static const char *authNames[] = { "", "open", "shared", "WPA", "WPAPSK", "WPANone", "WPA2", "WPA2PSK" };

static int AuthValue(const char *name)
{
    for (int i = 1; i < 8; i++)
        if (strcasecmp(name, authNames[i]) == 0) return i;
    return 1;
}

static int CipherValue(const char *name)
{
    if (strcasecmp(name, "WEP40") == 0) return 1;
    if (strcasecmp(name, "TKIP") == 0) return 2;
    if (strcasecmp(name, "AES") == 0 || strcasecmp(name, "CCMP") == 0) return 4;
    if (strcasecmp(name, "WEP104") == 0) return 5;
    if (strcasecmp(name, "WEP") == 0) return 0x101;
    return 0;
}

static void AirPath(char *path, size_t size)
{
    const char *env = getenv("WLAN_AIR_FILE");
    if (env && *env) { snprintf(path, size, "%s", env); return; }
    Dl_info info;
    dladdr((void *)AirPath, &info);
    snprintf(path, size, "%s", info.dli_fname);
    char *slash = strrchr(path, '/');
    if (slash) *slash = 0;
    slash = strrchr(path, '/'); /* the library lives in stubs/lib, the air in stubs/ */
    if (slash) *slash = 0; else snprintf(path, size, ".");
    strncat(path, "/air.txt", size - strlen(path) - 1);
}

static AccessPoint *FindAp(const char *ssid);

/* Reads the air again; a connection whose access point left the air, or a switch turned off, ends. */
static void ReadAir(void)
{
    char path[1024], line[512];
    AirPath(path, sizeof path);
    airCount = 0;
    switchOn = 1;
    FILE *f = fopen(path, "r");
    if (f) {
        while (fgets(line, sizeof line, f)) {
            char word[16], ssid[64], auth[16], cipher[16], key[64], pin[16], wps[16];
            int quality;
            if (sscanf(line, "%15s", word) != 1 || word[0] == '#') continue;
            if (strcmp(word, "switch") == 0 && sscanf(line, "%*s %15s", word) == 1)
                switchOn = strcmp(word, "off") != 0;
            else if (strcmp(word, "ap") == 0 && airCount < MAX_APS &&
                     sscanf(line, "%*s %63s %15s %15s %63s %d %15s %15s", ssid, auth, cipher, key, &quality, wps, pin) == 7) {
                AccessPoint *ap = &air[airCount++];
                snprintf(ap->ssid, sizeof ap->ssid, "%.32s", ssid);
                ap->auth = AuthValue(auth);
                ap->cipher = CipherValue(cipher);
                snprintf(ap->key, sizeof ap->key, "%s", strcmp(key, "-") ? key : "");
                ap->quality = quality;
                ap->wps = (unsigned)strtoul(wps, NULL, 0);
                snprintf(ap->pin, sizeof ap->pin, "%s", strcmp(pin, "-") ? pin : "");
            }
        }
        fclose(f);
    }
    if (!switchOn || !softwareRadioOn) airCount = 0;
    if (connected && !FindAp(current.ssid)) connected = 0;
}

static AccessPoint *FindAp(const char *ssid)
{
    for (int a = 0; a < airCount; a++)
        if (strcmp(air[a].ssid, ssid) == 0) return &air[a];
    return NULL;
}

static Profile *FindProfile(const char *name)
{
    for (int p = 0; p < profileCount; p++)
        if (strcmp(profiles[p].name, name) == 0) return &profiles[p];
    return NULL;
}

/* WEP keys of any length are one encryption, "WEP", in a profile */
static int SameCipher(int a, int b)
{
    int wepA = a == 1 || a == 5 || a == 0x101, wepB = b == 1 || b == 5 || b == 0x101;
    return wepA ? wepB : a == b;
}

/* Connects with profile p when its access point is in the air with the profile's authentication,
 * cipher and, for a secured network, key; otherwise the interface ends up disconnected. */
static void ConnectWith(const Profile *p, int isTemporary)
{
    AccessPoint *ap = FindAp(p->ssid);
    connected = ap && ap->auth == p->auth && SameCipher(ap->cipher, p->cipher) && (!ap->key[0] || strcmp(ap->key, p->key) == 0);
    current = *p;
    temporary = isTemporary;
}

static void ToUtf8(const WCHAR *w, char *out, size_t size)
{
    size_t n = 0;
    for (; w && *w && n + 1 < size; w++) out[n++] = *w < 0x80 ? (char)*w : '?';
    out[n] = 0;
}

static void ToWide(const char *s, WCHAR *out, size_t count)
{
    size_t n = 0;
    for (; *s && n + 1 < count; s++) out[n++] = (unsigned char)*s;
    out[n] = 0;
}

static int IsOurs(void *handle, const GUID *guid)
{
    return handle != NULL && (guid == NULL || memcmp(guid, &interfaceGuid, sizeof(GUID)) == 0);
}

/* ---- wlanapi.dll ---- */

DWORD WlanOpenHandle(DWORD clientVersion, void *reserved, DWORD *negotiatedVersion, void **clientHandle)
{
    if (!clientHandle || !negotiatedVersion) return ERROR_INVALID_PARAMETER;
    *negotiatedVersion = clientVersion < 2 ? clientVersion : 2;
    *clientHandle = (void *)(intptr_t)1;
    return ERROR_SUCCESS;
}

DWORD WlanCloseHandle(void *clientHandle, void *reserved)
{
    return clientHandle ? ERROR_SUCCESS : ERROR_INVALID_HANDLE;
}

void WlanFreeMemory(void *memory)
{
    free(memory);
}

typedef struct { GUID InterfaceGuid; WCHAR strInterfaceDescription[256]; DWORD isState; } WLAN_INTERFACE_INFO;
typedef struct { DWORD dwNumberOfItems, dwIndex; WLAN_INTERFACE_INFO InterfaceInfo[1]; } WLAN_INTERFACE_INFO_LIST;

enum { state_connected = 1, state_disconnected = 4 };

DWORD WlanEnumInterfaces(void *clientHandle, void *reserved, WLAN_INTERFACE_INFO_LIST **list)
{
    if (!clientHandle) return ERROR_INVALID_HANDLE;
    ReadAir();
    WLAN_INTERFACE_INFO_LIST *l = calloc(1, sizeof *l);
    l->dwNumberOfItems = 1;
    l->InterfaceInfo[0].InterfaceGuid = interfaceGuid;
    ToWide("Stand-in Wireless Adapter", l->InterfaceInfo[0].strInterfaceDescription, 256);
    l->InterfaceInfo[0].isState = connected ? state_connected : state_disconnected;
    *list = l;
    return ERROR_SUCCESS;
}

typedef struct { uint32_t uSSIDLength; uint8_t ucSSID[32]; } DOT11_SSID;
typedef struct {
    DOT11_SSID dot11Ssid; DWORD dot11BssType; uint8_t dot11Bssid[6]; DWORD dot11PhyType;
    uint32_t uDot11PhyIndex, wlanSignalQuality, ulRxRate, ulTxRate;
} WLAN_ASSOCIATION_ATTRIBUTES;
typedef struct { BOOL bSecurityEnabled, bOneXEnabled; DWORD dot11AuthAlgorithm, dot11CipherAlgorithm; } WLAN_SECURITY_ATTRIBUTES;
typedef struct {
    DWORD isState, wlanConnectionMode; WCHAR strProfileName[256];
    WLAN_ASSOCIATION_ATTRIBUTES wlanAssociationAttributes; WLAN_SECURITY_ATTRIBUTES wlanSecurityAttributes;
} WLAN_CONNECTION_ATTRIBUTES;
typedef struct { DWORD dwPhyIndex, dot11SoftwareRadioState, dot11HardwareRadioState; } WLAN_PHY_RADIO_STATE;
typedef struct { DWORD dwNumberOfPhys; WLAN_PHY_RADIO_STATE PhyRadioState[64]; } WLAN_RADIO_STATE;

enum { opcode_radio_state = 4, opcode_interface_state = 6, opcode_current_connection = 7 };
enum { radio_on = 1, radio_off = 2 };

static void SetSsid(DOT11_SSID *dot11, const char *ssid)
{
    dot11->uSSIDLength = (uint32_t)strlen(ssid);
    memcpy(dot11->ucSSID, ssid, dot11->uSSIDLength);
}

DWORD WlanQueryInterface(void *clientHandle, const GUID *guid, DWORD opCode, void *reserved,
                         DWORD *dataSize, void **data, DWORD *opcodeValueType)
{
    if (!IsOurs(clientHandle, guid)) return clientHandle ? ERROR_NOT_FOUND : ERROR_INVALID_HANDLE;
    ReadAir();
    if (opCode == opcode_interface_state) {
        DWORD *state = malloc(sizeof *state);
        *state = connected ? state_connected : state_disconnected;
        *dataSize = sizeof *state;
        *data = state;
    } else if (opCode == opcode_radio_state) {
        WLAN_RADIO_STATE *radio = calloc(1, sizeof *radio);
        radio->dwNumberOfPhys = 1;
        radio->PhyRadioState[0].dot11SoftwareRadioState = softwareRadioOn ? radio_on : radio_off;
        radio->PhyRadioState[0].dot11HardwareRadioState = switchOn ? radio_on : radio_off;
        *dataSize = sizeof *radio;
        *data = radio;
    } else if (opCode == opcode_current_connection) {
        AccessPoint *ap = connected ? FindAp(current.ssid) : NULL;
        if (!ap) return ERROR_INVALID_PARAMETER; /* as Windows answers when not connected */
        WLAN_CONNECTION_ATTRIBUTES *c = calloc(1, sizeof *c);
        c->isState = state_connected;
        c->wlanConnectionMode = temporary ? 1 : 0;
        ToWide(current.name, c->strProfileName, 256);
        SetSsid(&c->wlanAssociationAttributes.dot11Ssid, ap->ssid);
        c->wlanAssociationAttributes.dot11BssType = 1;
        c->wlanAssociationAttributes.wlanSignalQuality = (uint32_t)ap->quality;
        c->wlanSecurityAttributes.bSecurityEnabled = ap->auth != 1 || ap->cipher != 0;
        c->wlanSecurityAttributes.dot11AuthAlgorithm = (DWORD)ap->auth;
        c->wlanSecurityAttributes.dot11CipherAlgorithm = (DWORD)ap->cipher;
        *dataSize = sizeof *c;
        *data = c;
    } else {
        return ERROR_NOT_SUPPORTED;
    }
    if (opcodeValueType) *opcodeValueType = 0;
    return ERROR_SUCCESS;
}

DWORD WlanSetInterface(void *clientHandle, const GUID *guid, DWORD opCode, DWORD dataSize, const void *data, void *reserved)
{
    if (!IsOurs(clientHandle, guid)) return clientHandle ? ERROR_NOT_FOUND : ERROR_INVALID_HANDLE;
    if (opCode != opcode_radio_state || dataSize < sizeof(WLAN_PHY_RADIO_STATE)) return ERROR_NOT_SUPPORTED;
    softwareRadioOn = ((const WLAN_PHY_RADIO_STATE *)data)->dot11SoftwareRadioState == radio_on;
    if (!softwareRadioOn) connected = 0;
    return ERROR_SUCCESS;
}

typedef struct {
    WCHAR strProfileName[256]; DOT11_SSID dot11Ssid; DWORD dot11BssType; uint32_t uNumberOfBssids;
    BOOL bNetworkConnectable; DWORD wlanNotConnectableReason; uint32_t uNumberOfPhyTypes; DWORD dot11PhyTypes[8];
    BOOL bMorePhyTypes; uint32_t wlanSignalQuality; BOOL bSecurityEnabled;
    DWORD dot11DefaultAuthAlgorithm, dot11DefaultCipherAlgorithm, dwFlags, dwReserved;
} WLAN_AVAILABLE_NETWORK;
typedef struct { DWORD dwNumberOfItems, dwIndex; WLAN_AVAILABLE_NETWORK Network[1]; } WLAN_AVAILABLE_NETWORK_LIST;

#define WLAN_AVAILABLE_NETWORK_CONNECTED 1
#define WLAN_AVAILABLE_NETWORK_HAS_PROFILE 2

/* One entry for the access point ap: under its saved profile p, or, with p NULL, without a profile
 * (connected when a temporary profile joined it). */
static void AddNetwork(WLAN_AVAILABLE_NETWORK_LIST *l, const AccessPoint *ap, const Profile *p)
{
    WLAN_AVAILABLE_NETWORK *n = &l->Network[l->dwNumberOfItems++];
    if (p) ToWide(p->name, n->strProfileName, 256);
    SetSsid(&n->dot11Ssid, ap->ssid);
    n->dot11BssType = 1;
    n->uNumberOfBssids = 1;
    n->bNetworkConnectable = 1;
    n->uNumberOfPhyTypes = 1;
    n->dot11PhyTypes[0] = 7;
    n->wlanSignalQuality = (uint32_t)ap->quality;
    n->bSecurityEnabled = ap->auth != 1 || ap->cipher != 0;
    n->dot11DefaultAuthAlgorithm = (DWORD)ap->auth;
    n->dot11DefaultCipherAlgorithm = (DWORD)ap->cipher;
    if (p) n->dwFlags = WLAN_AVAILABLE_NETWORK_HAS_PROFILE;
    if (connected && (p ? !temporary && strcmp(current.name, p->name) == 0
                        : temporary && strcmp(current.ssid, ap->ssid) == 0))
        n->dwFlags |= WLAN_AVAILABLE_NETWORK_CONNECTED;
}

/* Like Windows: one entry per saved profile in range, and one per access point without a profile. */
DWORD WlanGetAvailableNetworkList(void *clientHandle, const GUID *guid, DWORD flags, void *reserved,
                                  WLAN_AVAILABLE_NETWORK_LIST **list)
{
    if (!IsOurs(clientHandle, guid)) return clientHandle ? ERROR_NOT_FOUND : ERROR_INVALID_HANDLE;
    ReadAir();
    WLAN_AVAILABLE_NETWORK_LIST *l = calloc(1, sizeof *l + (size_t)(airCount + profileCount) * sizeof(WLAN_AVAILABLE_NETWORK));
    for (int a = 0; a < airCount; a++) {
        int withProfile = 0;
        for (int p = 0; p < profileCount; p++) {
            if (strcmp(profiles[p].ssid, air[a].ssid) == 0) {
                AddNetwork(l, &air[a], &profiles[p]);
                withProfile = 1;
            }
        }
        if (!withProfile) AddNetwork(l, &air[a], NULL);
    }
    *list = l;
    return ERROR_SUCCESS;
}

typedef struct { WCHAR strProfileName[256]; DWORD dwFlags; } WLAN_PROFILE_INFO;
typedef struct { DWORD dwNumberOfItems, dwIndex; WLAN_PROFILE_INFO ProfileInfo[1]; } WLAN_PROFILE_INFO_LIST;

DWORD WlanGetProfileList(void *clientHandle, const GUID *guid, void *reserved, WLAN_PROFILE_INFO_LIST **list)
{
    if (!IsOurs(clientHandle, guid)) return clientHandle ? ERROR_NOT_FOUND : ERROR_INVALID_HANDLE;
    WLAN_PROFILE_INFO_LIST *l = calloc(1, sizeof *l + (size_t)profileCount * sizeof(WLAN_PROFILE_INFO));
    for (int p = 0; p < profileCount; p++) ToWide(profiles[p].name, l->ProfileInfo[p].strProfileName, 256);
    l->dwNumberOfItems = (DWORD)profileCount;
    *list = l;
    return ERROR_SUCCESS;
}

/* The text of the first <tag> element after from, or "" */
static void XmlText(const char *xml, const char *from, const char *tag, char *out, size_t size)
{
    char open[64];
    snprintf(open, sizeof open, "<%s>", tag);
    const char *start = strstr(from ? from : xml, open);
    out[0] = 0;
    if (!start) return;
    start += strlen(open);
    const char *end = strchr(start, '<');
    size_t n = end ? (size_t)(end - start) : strlen(start);
    if (n >= size) n = size - 1;
    memcpy(out, start, n);
    out[n] = 0;
}

/* Reads a Windows wireless profile XML: its name, SSID, authentication, encryption and key; true
 * when it is complete. *autoMode tells whether Windows is to connect with it by itself. */
static int ParseProfile(const WCHAR *profileXml, Profile *p, int *autoMode)
{
    size_t len = 0;
    while (profileXml && profileXml[len]) len++;
    char *xml = malloc(len + 1), auth[32], cipher[32];
    ToUtf8(profileXml, xml, len + 1);
    memset(p, 0, sizeof *p);
    XmlText(xml, NULL, "name", p->name, sizeof p->name);
    XmlText(xml, strstr(xml, "<SSID>"), "name", p->ssid, sizeof p->ssid);
    XmlText(xml, NULL, "authentication", auth, sizeof auth);
    XmlText(xml, NULL, "encryption", cipher, sizeof cipher);
    XmlText(xml, NULL, "keyMaterial", p->key, sizeof p->key);
    if (autoMode) *autoMode = strstr(xml, "<connectionMode>auto</connectionMode>") != NULL;
    free(xml);
    p->auth = AuthValue(auth);
    p->cipher = CipherValue(cipher);
    return p->name[0] && p->ssid[0];
}

DWORD WlanSetProfile(void *clientHandle, const GUID *guid, DWORD flags, const WCHAR *profileXml,
                     const WCHAR *security, BOOL overwrite, void *reserved, DWORD *reasonCode)
{
    if (!IsOurs(clientHandle, guid)) return clientHandle ? ERROR_NOT_FOUND : ERROR_INVALID_HANDLE;
    Profile p;
    int autoMode;
    if (reasonCode) *reasonCode = 0;
    if (!ParseProfile(profileXml, &p, &autoMode)) return ERROR_BAD_PROFILE;
    Profile *old = FindProfile(p.name);
    if (old && !overwrite) return ERROR_ALREADY_EXISTS;
    if (!old && profileCount == MAX_PROFILES) return ERROR_NOT_SUPPORTED;
    *(old ? old : &profiles[profileCount++]) = p;
    /* Like Windows' automatic configuration: an idle interface joins an automatic profile in range */
    ReadAir();
    if (!connected && autoMode && FindAp(p.ssid)) ConnectWith(&p, 0);
    return ERROR_SUCCESS;
}

DWORD WlanDeleteProfile(void *clientHandle, const GUID *guid, const WCHAR *name, void *reserved)
{
    if (!IsOurs(clientHandle, guid)) return clientHandle ? ERROR_NOT_FOUND : ERROR_INVALID_HANDLE;
    char n[256];
    ToUtf8(name, n, sizeof n);
    Profile *p = FindProfile(n);
    if (!p) return ERROR_NOT_FOUND;
    if (connected && !temporary && strcmp(current.name, n) == 0) connected = 0;
    *p = profiles[--profileCount];
    return ERROR_SUCCESS;
}

/* Writes the saved profile back as a Windows wireless profile XML */
DWORD WlanGetProfile(void *clientHandle, const GUID *guid, const WCHAR *name, void *reserved,
                     WCHAR **profileXml, DWORD *flags, DWORD *grantedAccess)
{
    if (!IsOurs(clientHandle, guid)) return clientHandle ? ERROR_NOT_FOUND : ERROR_INVALID_HANDLE;
    char n[256], xml[2048];
    ToUtf8(name, n, sizeof n);
    Profile *p = FindProfile(n);
    if (!p) return ERROR_NOT_FOUND;
    const char *cipher = p->cipher == 0 ? "none" : p->cipher == 2 ? "TKIP" : p->cipher == 4 ? "AES" : "WEP";
    snprintf(xml, sizeof xml, "<?xml version=\"1.0\"?><WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\">"
             "<name>%s</name><SSIDConfig><SSID><name>%s</name></SSID></SSIDConfig><connectionType>ESS</connectionType>"
             "<MSM><security><authEncryption><authentication>%s</authentication><encryption>%s</encryption></authEncryption>"
             "%s%s%s</security></MSM></WLANProfile>", p->name, p->ssid, authNames[p->auth], cipher,
             p->key[0] ? "<sharedKey><keyMaterial>" : "", p->key, p->key[0] ? "</keyMaterial></sharedKey>" : "");
    WCHAR *w = malloc((strlen(xml) + 1) * sizeof(WCHAR));
    ToWide(xml, w, strlen(xml) + 1);
    *profileXml = w;
    if (flags) *flags = 0;
    if (grantedAccess) *grantedAccess = 0;
    return ERROR_SUCCESS;
}

typedef struct {
    DWORD wlanConnectionMode; const WCHAR *strProfile; DOT11_SSID *pDot11Ssid; void *pDesiredBssidList;
    DWORD dot11BssType, dwFlags;
} WLAN_CONNECTION_PARAMETERS;

/* Connects at once, with a saved profile by name (mode 0) or with a temporary profile given as XML
 * (mode 1). A failed connection leaves the interface disconnected, as on Windows, where the result
 * comes later as a notification. */
DWORD WlanConnect(void *clientHandle, const GUID *guid, const WLAN_CONNECTION_PARAMETERS *params, void *reserved)
{
    if (!IsOurs(clientHandle, guid)) return clientHandle ? ERROR_NOT_FOUND : ERROR_INVALID_HANDLE;
    if (!params || params->wlanConnectionMode > 1 || !params->strProfile) return ERROR_INVALID_PARAMETER;
    Profile temp, *p = &temp;
    char name[256];
    ReadAir();
    if (params->wlanConnectionMode == 1) {
        if (!ParseProfile(params->strProfile, &temp, NULL)) return ERROR_BAD_PROFILE;
    } else {
        ToUtf8(params->strProfile, name, sizeof name);
        if (!(p = FindProfile(name))) return ERROR_NOT_FOUND;
    }
    ConnectWith(p, params->wlanConnectionMode == 1);
    return ERROR_SUCCESS;
}

DWORD WlanDisconnect(void *clientHandle, const GUID *guid, void *reserved)
{
    if (!IsOurs(clientHandle, guid)) return clientHandle ? ERROR_NOT_FOUND : ERROR_INVALID_HANDLE;
    connected = 0;
    return ERROR_SUCCESS;
}

/* ---- WCNConfigure.dll ----
 * Command(argc, argv) runs one WPS step against the air, the access point named by its SSID:
 *   argv = { "query", SSID }        returns the access point's WPS Config Methods (0: no WPS)
 *   argv = { "pbc", SSID }          push button; 0 on success
 *   argv = { "pin", SSID, PIN }     PIN; 0 on success
 * Success stores the access point's profile (named as its SSID) and connects to it. -1: not in the air;
 * 1: the access point refused. */
int Command(int argc, char **argv)
{
    ReadAir();
    if (argc < 2 || !argv[0] || !argv[1]) return -1;
    AccessPoint *ap = FindAp(argv[1]);
    if (!ap) return -1;
    if (strcmp(argv[0], "query") == 0) return (int)ap->wps;
    int ok = strcmp(argv[0], "pbc") == 0 ? (ap->wps & 0x0080) != 0
           : strcmp(argv[0], "pin") == 0 && argc > 2 && argv[2] && (ap->wps & 0x0108) && ap->pin[0] && strcmp(argv[2], ap->pin) == 0;
    if (!ok) return 1;
    Profile *p = FindProfile(ap->ssid);
    if (!p && profileCount < MAX_PROFILES) p = &profiles[profileCount++];
    if (!p) return 1;
    snprintf(p->name, sizeof p->name, "%s", ap->ssid);
    snprintf(p->ssid, sizeof p->ssid, "%s", ap->ssid);
    p->auth = ap->auth;
    p->cipher = ap->cipher;
    snprintf(p->key, sizeof p->key, "%s", ap->key);
    ConnectWith(p, 0);
    return 0;
}

/* ---- BravafenUtilsWrapper.dll: the hardware wireless switch and the radios' power ----
 * WLAN power is the interface's software radio; the other radios keep their state here. */

BOOL IsHardwareSwitchOn(void)
{
    ReadAir();
    return switchOn;
}

static BOOL wwanPower, btPower = 1, wimaxPower;

BOOL IsBravafenUtilsInstalled(void) { return 1; }
BOOL GetWLANPowerState(void) { return softwareRadioOn; }
BOOL SetWLANPowerState(BOOL on) { softwareRadioOn = on != 0; if (!on) connected = 0; return 1; }
BOOL SetWLANAutoPower(BOOL on) { return SetWLANPowerState(on); }
BOOL GetWWANPowerState(void) { return wwanPower; }
BOOL SetWWANPowerState(BOOL on) { wwanPower = on != 0; return 1; }
BOOL SetWWANAutoPower(BOOL on) { return SetWWANPowerState(on); }
BOOL GetBTPowerState(void) { return btPower; }
BOOL SetBTPowerState(BOOL on) { btPower = on != 0; return 1; }
BOOL SetBTAutoPower(BOOL on) { return SetBTPowerState(on); }
BOOL GetWIMAXPowerState(void) { return wimaxPower; }
BOOL SetWIMAXPowerState(BOOL on) { wimaxPower = on != 0; return 1; }
BOOL SetWIMAXAutoPower(BOOL on) { return SetWIMAXPowerState(on); }

/* Which devices are present, one bit each: WLAN 1, Bluetooth 2 (no WWAN, no WiMAX here) */
DWORD GetDevicePresence(void) { return 1 | 2; }
DWORD GetMachineID2(void) { return 0x5A10; }

static void *eventWindow;
BOOL RegisterForBravafenUtilsEvents(void *hWnd) { eventWindow = hWnd; return hWnd != NULL; }
void UnregisterForBravafenUtilsEvents(void) { eventWindow = NULL; }
