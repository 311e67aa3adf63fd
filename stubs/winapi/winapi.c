/*
 * Stand-in for the Windows API calls the code makes (winspool.drv, shell32.dll, USER32.dll),
 * which do not exist on Linux. One small native library, built by winapi.targets with gcc and
 * copied under the file names Mono looks up for those DLL names; it has exactly the calls the
 * DllImport declarations use, marshalled as Mono passes them (strings UTF-8, 64-bit pointers,
 * BOOL as int, the last error in errno).
 *
 * Spooler: its state is a text file named by the environment variable WINAPI_SPOOLER_FILE, lines
 *   printer<TAB>name<TAB>port<TAB>driver
 *   port<TAB>name
 * EnumPrinters/EnumPorts/GetPrinter read it, SetPrinter (level 2) writes the new port back.
 * Shell: IsUserAnAdmin (also as ordinal name "#680") answers geteuid()==0; SHGetFolderPath gives
 * $WINAPI_FOLDER_<csidl in decimal>, else /usr/share for COMMON_DOCUMENTS and COMMON_APPDATA.
 * Window menu: GetSystemMenu gives a per-window menu, InsertMenuItem adds items to it.
 */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_INVALID_LEVEL 124
#define ERROR_UNKNOWN_PORT 1796
#define ERROR_INVALID_PRINTER_NAME 1801
#define PRINTER_ACCESS_ADMINISTER 0x4
#define MAX_PATH 260

/* Layouts as the C# declarations marshal them (LayoutKind.Sequential, 64-bit). */
typedef struct {
    char *pServerName, *pPrinterName, *pShareName, *pPortName, *pDriverName, *pComment,
         *pLocation;
    void *pDevMode;
    char *pSepFile, *pPrintProcessor, *pDatatype, *pParameters;
    void *pSecurityDescriptor;
    unsigned int Attributes, Priority, DefaultPriority, StartTime, UntilTime, Status, cJobs,
         AveragePPM;
} PRINTER_INFO_2;

typedef struct {
    char *pPortName, *pMonitorName, *pDescription;
    unsigned int fPortType, Reserved;
} PORT_INFO_2;

typedef struct {
    char *pDatatype;
    void *pDevMode;
    int DesiredAccess;
} PRINTER_DEFAULTS;

typedef struct {
    unsigned int cbSize, fMask, fType, fState, wID;
    void *hSubMenu, *hbmpChecked, *hbmpUnchecked;
    unsigned int dwItemData;
    char *dwTypeData;
    unsigned int cch;
    void *hbmpItem;
} MENUITEMINFO;

/* ---- spooler file ---- */

#define MAX_ENTRIES 256
typedef struct { char *kind, *name, *port, *driver; } Entry;
typedef struct { Entry e[MAX_ENTRIES]; int n; char *text; } Spooler;

static void spooler_free(Spooler *s) { free(s->text); s->text = NULL; s->n = 0; }

/* Reads the spooler file into s; a missing variable or file is an empty spooler. */
static void spooler_read(Spooler *s)
{
    const char *path = getenv("WINAPI_SPOOLER_FILE");
    FILE *f = path ? fopen(path, "r") : NULL;
    long len;
    char *line, *save = NULL;

    s->n = 0;
    s->text = NULL;
    if (!f) return;
    fseek(f, 0, SEEK_END);
    len = ftell(f);
    fseek(f, 0, SEEK_SET);
    s->text = calloc(1, len + 1);
    len = (long)fread(s->text, 1, len, f);
    s->text[len] = 0;
    fclose(f);
    for (line = strtok_r(s->text, "\r\n", &save); line && s->n < MAX_ENTRIES;
         line = strtok_r(NULL, "\r\n", &save)) {
        Entry *e = &s->e[s->n];
        memset(e, 0, sizeof *e);
        e->kind = line;
        if ((e->name = strchr(line, '\t')) == NULL) continue;
        *e->name++ = 0;
        if ((e->port = strchr(e->name, '\t')) != NULL) {
            *e->port++ = 0;
            if ((e->driver = strchr(e->port, '\t')) != NULL) *e->driver++ = 0;
        }
        if (strcmp(e->kind, "printer") == 0 || strcmp(e->kind, "port") == 0) s->n++;
    }
}

static int spooler_write(Spooler *s)
{
    const char *path = getenv("WINAPI_SPOOLER_FILE");
    char tmp[4096];
    FILE *f;
    int i;

    if (!path) return 0;
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    if ((f = fopen(tmp, "w")) == NULL) return 0;
    for (i = 0; i < s->n; i++) {
        Entry *e = &s->e[i];
        if (strcmp(e->kind, "printer") == 0)
            fprintf(f, "printer\t%s\t%s\t%s\n", e->name, e->port ? e->port : "",
                    e->driver ? e->driver : "");
        else
            fprintf(f, "port\t%s\n", e->name);
    }
    fclose(f);
    return rename(tmp, path) == 0;
}

static Entry *spooler_find(Spooler *s, const char *kind, const char *name)
{
    int i;
    for (i = 0; name && i < s->n; i++)
        if (strcmp(s->e[i].kind, kind) == 0 && strcmp(s->e[i].name, name) == 0) return &s->e[i];
    return NULL;
}

/* Copies str into the string area that grows down from *top, and returns its address. */
static char *put_string(char **top, const char *str)
{
    size_t len = strlen(str ? str : "") + 1;
    *top -= len;
    memcpy(*top, str ? str : "", len);
    return *top;
}

static size_t printer_size(Entry *e)
{
    return sizeof(PRINTER_INFO_2) + strlen(e->name) + 1 + strlen(e->port ? e->port : "") + 1
         + strlen(e->driver ? e->driver : "") + 1 + sizeof "WinPrint" + sizeof "RAW";
}

/* Fills one level-2 record; its strings go below *top, at the end of the caller's buffer. */
static void printer_fill(PRINTER_INFO_2 *pi, Entry *e, char **top)
{
    memset(pi, 0, sizeof *pi);
    pi->pPrinterName = put_string(top, e->name);
    pi->pPortName = put_string(top, e->port);
    pi->pDriverName = put_string(top, e->driver);
    pi->pPrintProcessor = put_string(top, "WinPrint");
    pi->pDatatype = put_string(top, "RAW");
    pi->Priority = pi->DefaultPriority = 1;
}

static int fail(int error) { errno = error; return 0; }

/* ---- winspool.drv ---- */

int EnumPrinters(int Flags, const char *Name, unsigned int Level, unsigned char *pPrinterEnum,
                 unsigned int cbBuf, unsigned int *pcbNeeded, unsigned int *pcReturned)
{
    Spooler s;
    size_t need = 0;
    unsigned int n = 0;
    int i;
    char *top;

    if (Level != 2) return fail(ERROR_INVALID_LEVEL);
    spooler_read(&s);
    for (i = 0; i < s.n; i++)
        if (strcmp(s.e[i].kind, "printer") == 0) { need += printer_size(&s.e[i]); n++; }
    *pcbNeeded = (unsigned int)need;
    *pcReturned = 0;
    if (cbBuf < need || (need && !pPrinterEnum)) { spooler_free(&s); return fail(ERROR_INSUFFICIENT_BUFFER); }
    top = (char *)pPrinterEnum + need;
    for (i = 0, n = 0; i < s.n; i++)
        if (strcmp(s.e[i].kind, "printer") == 0)
            printer_fill((PRINTER_INFO_2 *)pPrinterEnum + n++, &s.e[i], &top);
    *pcReturned = n;
    spooler_free(&s);
    return 1;
}

int EnumPorts(const char *pName, int Level, unsigned char *pPorts, unsigned int cbBuf,
              unsigned int *pcbNeeded, unsigned int *pcReturned)
{
    Spooler s;
    size_t need = 0;
    unsigned int n = 0;
    int i;
    char *top;

    if (Level != 2) return fail(ERROR_INVALID_LEVEL);
    spooler_read(&s);
    for (i = 0; i < s.n; i++)
        if (strcmp(s.e[i].kind, "port") == 0)
            need += sizeof(PORT_INFO_2) + strlen(s.e[i].name) + 1 + sizeof "Local Port" * 2;
    *pcbNeeded = (unsigned int)need;
    *pcReturned = 0;
    if (cbBuf < need || (need && !pPorts)) { spooler_free(&s); return fail(ERROR_INSUFFICIENT_BUFFER); }
    top = (char *)pPorts + need;
    for (i = 0; i < s.n; i++) {
        PORT_INFO_2 *pi;
        if (strcmp(s.e[i].kind, "port") != 0) continue;
        pi = (PORT_INFO_2 *)pPorts + n++;
        memset(pi, 0, sizeof *pi);
        pi->pPortName = put_string(&top, s.e[i].name);
        pi->pMonitorName = put_string(&top, "Local Port");
        pi->pDescription = put_string(&top, "Local Port");
        pi->fPortType = 3; /* PORT_TYPE_WRITE | PORT_TYPE_READ */
    }
    *pcReturned = n;
    spooler_free(&s);
    return 1;
}

/* A printer handle holds the printer's name; the spooler file is read again on each call. */
int OpenPrinter(const char *pPrinterName, void **phPrinter, PRINTER_DEFAULTS *pDefault)
{
    Spooler s;
    int found;

    *phPrinter = NULL;
    spooler_read(&s);
    found = spooler_find(&s, "printer", pPrinterName) != NULL;
    spooler_free(&s);
    if (!found) return fail(ERROR_INVALID_PRINTER_NAME);
    if (pDefault && (pDefault->DesiredAccess & PRINTER_ACCESS_ADMINISTER) && geteuid() != 0)
        return fail(ERROR_ACCESS_DENIED);
    *phPrinter = strdup(pPrinterName);
    return 1;
}

int ClosePrinter(void *hPrinter)
{
    if (!hPrinter) return fail(ERROR_INVALID_PARAMETER);
    free(hPrinter);
    return 1;
}

int GetPrinterW(void *hPrinter, int Level, unsigned char *pPrinter, unsigned int cbBuf,
                unsigned int *pcbNeeded)
{
    Spooler s;
    Entry *e;
    char *top;

    if (Level != 2) return fail(ERROR_INVALID_LEVEL);
    spooler_read(&s);
    if ((e = spooler_find(&s, "printer", hPrinter)) == NULL) {
        spooler_free(&s);
        return fail(ERROR_INVALID_PRINTER_NAME);
    }
    *pcbNeeded = (unsigned int)printer_size(e);
    if (cbBuf < *pcbNeeded || !pPrinter) { spooler_free(&s); return fail(ERROR_INSUFFICIENT_BUFFER); }
    top = (char *)pPrinter + *pcbNeeded;
    printer_fill((PRINTER_INFO_2 *)pPrinter, e, &top);
    spooler_free(&s);
    return 1;
}

int GetPrinter(void *hPrinter, int Level, unsigned char *pPrinter, unsigned int cbBuf,
               unsigned int *pcbNeeded)
{
    return GetPrinterW(hPrinter, Level, pPrinter, cbBuf, pcbNeeded);
}

/* Level 2 with no command writes the record's port back; the port must be one the spooler has. */
int SetPrinter(void *hPrinter, int Level, PRINTER_INFO_2 *pPrinter, int Command)
{
    Spooler s;
    Entry *e;
    int ok;

    if (Level != 2 || Command != 0 || !pPrinter) return fail(ERROR_INVALID_PARAMETER);
    spooler_read(&s);
    if ((e = spooler_find(&s, "printer", hPrinter)) == NULL) {
        spooler_free(&s);
        return fail(ERROR_INVALID_PRINTER_NAME);
    }
    if (!spooler_find(&s, "port", pPrinter->pPortName)) {
        spooler_free(&s);
        return fail(ERROR_UNKNOWN_PORT);
    }
    e->port = pPrinter->pPortName;
    ok = spooler_write(&s);
    spooler_free(&s);
    return ok ? 1 : fail(ERROR_ACCESS_DENIED);
}

/* ---- shell32.dll ---- */

int IsUserAnAdmin(void) { return geteuid() == 0; }

/* The ordinal import "#680" is looked up by that name. */
__asm__(".globl \"#680\"\n.set \"#680\", IsUserAnAdmin");

int SHGetFolderPath(void *hwndOwner, int nFolder, void *hToken, unsigned int dwFlags, char *pszPath)
{
    char name[64];
    const char *dir;
    int csidl = nFolder & 0xff;

    snprintf(name, sizeof name, "WINAPI_FOLDER_%d", csidl);
    dir = getenv(name);
    if (!dir && (csidl == 0x2e || csidl == 0x23)) dir = "/usr/share";
    if (!dir) { pszPath[0] = 0; return (int)0x80070057; /* E_INVALIDARG */ }
    if (nFolder & 0x8000) mkdir(dir, 0777); /* CSIDL_FLAG_CREATE */
    snprintf(pszPath, MAX_PATH, "%s", dir);
    return 0;
}

/* ---- USER32.dll ---- */

#define MAX_MENUS 16
#define MAX_ITEMS 32
typedef struct { unsigned int id, type; char *text; } MenuItem;
typedef struct { void *hwnd; MenuItem items[MAX_ITEMS]; int n; } Menu;
static Menu menus[MAX_MENUS];

void *GetSystemMenu(void *hWnd, unsigned int bRevert)
{
    int i;
    for (i = 0; i < MAX_MENUS; i++)
        if (menus[i].hwnd == hWnd || menus[i].hwnd == NULL) {
            menus[i].hwnd = hWnd;
            return &menus[i];
        }
    errno = ERROR_INVALID_PARAMETER;
    return NULL;
}

/* Inserts before the item whose id (or position, with fByPosition) is uItem, else at the end. */
int InsertMenuItem(void *hMenu, unsigned int uItem, int fByPosition, MENUITEMINFO *lpmii)
{
    Menu *m = hMenu;
    int at, i;

    if (!m || !lpmii || lpmii->cbSize != sizeof(MENUITEMINFO) || m->n == MAX_ITEMS)
        return fail(ERROR_INVALID_PARAMETER);
    for (at = 0; !fByPosition && at < m->n && m->items[at].id != uItem; at++)
        ;
    if (fByPosition) at = uItem < (unsigned int)m->n ? (int)uItem : m->n;
    for (i = m->n++; i > at; i--) m->items[i] = m->items[i - 1];
    m->items[at].id = (lpmii->fMask & 0x2) ? lpmii->wID : 0;
    m->items[at].type = lpmii->fType;
    m->items[at].text = (lpmii->fMask & 0x50) && lpmii->dwTypeData ? strdup(lpmii->dwTypeData) : NULL;
    return 1;
}
