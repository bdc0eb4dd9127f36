/*
 * Stand-in for slcan.dll, the driver library of the SLCAN USB-CAN adapter.
 * It is no driver: it plays one adapter whose CAN bus is two text files,
 * named by the environment settings SLCAN_RX (frames the bus sends to us)
 * and SLCAN_TX (frames we send), one frame a line in the trace's format:
 *   EXT ID:002444AC ,DLC:8, DATA: 02 00 20 00 10 00 01 00
 * Only the entry points that SlCan's callers use are here.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define CBO_DEVICE_ARRIVAL 1    /* SlCan.DeviceCallBackOperation */
#define DP_INFO_TYPE 2          /* SlCan.DeviceProperty */
#define EVT_TYPE_RX 0
#define MES_INFO_EXT 0x01
#define MES_INFO_RTR 0x02

#pragma pack(push, 1)
typedef struct { uint8_t Info; uint32_t ID; uint8_t DataCount; uint8_t Data[8]; } Message;
typedef struct { uint8_t EventType; uint32_t TimeStampLo; uint8_t Info; uint32_t ID; uint8_t DataCount; uint8_t Data[8]; } Event;
typedef struct { uint8_t bModes, bTXModes, bMaxEventLevel, bController, bPhysical, bPhysicalLoad, bBitrates, bAdvancedModes;
                 uint32_t dwCanBaseClk, dwTimeStampClk; uint16_t wMaxBRP; } Capability;
#pragma pack(pop)

typedef void (*DeviceCallBack)(void *hDevice, uint32_t dwIndex, uint32_t dwOperation, void *pContext, uint32_t dwContextSize);
typedef void (*DeviceListCallBack)(void *hDevice, uint32_t dwIndex, void *pContext, uint32_t dwContextSize);

static int adapter;                     /* its address is the adapter's handle */
static volatile int loaded, opened;
static volatile int openings;           /* a read begun before a reopening ends with it */
static long rxOffset;                   /* how far SLCAN_RX has been read */

static int IsAdapter(void *hDevice) { return loaded && hDevice == &adapter; }

int SlCan_Load(DeviceCallBack deviceProc, DeviceListCallBack deviceListProc)
{
    (void)deviceListProc;
    loaded = 1;
    if (deviceProc) deviceProc(&adapter, 0, CBO_DEVICE_ARRIVAL, NULL, 0);
    return 1;
}

int SlCan_Free(int bDoCallBack)
{
    (void)bDoCallBack;
    loaded = opened = 0;
    return 1;
}

uint32_t SlCan_DeviceGetProperty(void *hDevice, uint32_t dwIndex, char *pInfo, int32_t dwSize)
{
    const char *text = dwIndex == DP_INFO_TYPE ? "SLCAN stand-in (1)" : "";
    if (!IsAdapter(hDevice) || dwSize <= 0) return 0;
    snprintf(pInfo, (size_t)dwSize, "%s", text);
    return (uint32_t)strlen(pInfo);
}

int SlCan_DeviceOpen(void *hDevice)
{
    if (!IsAdapter(hDevice)) return 0;
    rxOffset = 0;
    openings++;
    opened = 1;
    return 1;
}

int SlCan_DeviceClose(void *hDevice) { opened = 0; return IsAdapter(hDevice); }

int SlCan_DeviceGetCapabilities(void *hDevice, Capability *cap)
{
    memset(cap, 0, sizeof *cap);
    cap->bMaxEventLevel = 5;
    return IsAdapter(hDevice);
}

int SlCan_DeviceSetBitRate(void *hDevice, void *bitrate) { (void)bitrate; return IsAdapter(hDevice); }
int SlCan_DeviceSetEventLevel(void *hDevice, uint8_t bValue) { (void)bValue; return IsAdapter(hDevice); }
int SlCan_DeviceSetTXTimeOut(void *hDevice, uint32_t dwMilliseconds) { (void)dwMilliseconds; return IsAdapter(hDevice); }
int SlCan_DeviceSetMode(void *hDevice, uint32_t dwMode) { (void)dwMode; return IsAdapter(hDevice); }

int SlCan_DeviceWriteMessages(void *hDevice, Message *pMsg, uint32_t dwCount, uint8_t *pbStatus)
{
    const char *path = getenv("SLCAN_TX");
    FILE *f;
    memset(pbStatus, 0, dwCount);
    if (!IsAdapter(hDevice) || !opened || !path || !(f = fopen(path, "a"))) return 0;
    for (uint32_t i = 0; i < dwCount; i++) {
        const Message *m = &pMsg[i];
        if (m->Info & MES_INFO_EXT) fprintf(f, "EXT ID:%08X", m->ID);
        else fprintf(f, "STD ID:%03X", m->ID);
        fprintf(f, " ,DLC:%u,", m->DataCount);
        if (m->Info & MES_INFO_RTR) fprintf(f, " RTR");
        else {
            fprintf(f, " DATA:");
            for (int d = 0; d < m->DataCount && d < 8; d++) fprintf(f, " %02X", m->Data[d]);
        }
        fputc('\n', f);
    }
    fclose(f);
    return 1;
}

/* Parses one line of SLCAN_RX into an RX event; 0 if it holds no frame. */
static int ParseFrame(const char *line, Event *evt)
{
    const char *p = strstr(line, "ID:");
    unsigned int value;
    int used;
    memset(evt, 0, sizeof *evt);
    if (!p || sscanf(p + 3, "%x", &value) != 1) return 0;
    evt->EventType = EVT_TYPE_RX;
    evt->Info = strstr(line, "STD ID:") ? 0 : MES_INFO_EXT;
    evt->ID = value;
    if (!(p = strstr(p, "DLC:")) || sscanf(p + 4, "%u", &value) != 1 || value > 8) return 0;
    evt->DataCount = (uint8_t)value;
    if (!(p = strstr(p, "DATA:"))) return 0;
    p += 5;
    for (int d = 0; d < evt->DataCount; d++, p += used) {
        if (sscanf(p, "%x%n", &value, &used) != 1) return 0;
        evt->Data[d] = (uint8_t)value;
    }
    return 1;
}

/* Hands on the complete lines appended to SLCAN_RX since the last call. */
static uint32_t ReadFrames(Event *pEvent, uint32_t dwCount)
{
    const char *path = getenv("SLCAN_RX");
    char line[1024];
    uint32_t n = 0;
    FILE *f;
    if (!path || !(f = fopen(path, "r"))) return 0;
    fseek(f, rxOffset, SEEK_SET);
    while (n < dwCount && fgets(line, sizeof line, f) && strchr(line, '\n')) {
        rxOffset = ftell(f);
        if (ParseFrame(line, &pEvent[n])) n++;
    }
    fclose(f);
    return n;
}

int SlCan_DeviceReadEvents(void *hDevice, uint32_t dwTimeOut, Event *pEvent, uint32_t dwCount, uint32_t *pdwCount)
{
    struct timespec pause = { 0, 5 * 1000000 };
    int opening = openings;
    *pdwCount = 0;
    for (uint32_t waited = 0; IsAdapter(hDevice) && opened && opening == openings; waited += 5) {
        if ((*pdwCount = ReadFrames(pEvent, dwCount)) > 0 || waited >= dwTimeOut) return 1;
        nanosleep(&pause, NULL);
    }
    return 0;
}
