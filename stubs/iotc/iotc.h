/* Shared by the stand-ins for the vendor's IOTC and AV libraries (IOTCAPIs.dll, AVApis.dll):
   the structs as src/IOTC.cs marshals them, and the messages they exchange with the device
   (stubs/camera/p2p.py) over TCP: type byte, 4-byte big-endian length, payload.
   To the device: 'U' UID (session), 'P' "account\0password" (AV login), 'C' 4-byte IO control type.
   From it: 'U'/'P' one byte 0 ok, else refused; 'V' picture, 'S' sound: 4-byte ms timestamp, data. */
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>

typedef struct
{
    char Mode;                  /* 0 P2P, 1 relay, 2 LAN */
    char UID[21];
    char RemoteIP[17];
    unsigned short RemotePort;
    unsigned int IOTCVersion;
    unsigned char NatType;
} st_SInfo;

typedef struct
{
    unsigned int timestamp;     /* ms */
} FRAMEINFO_t;

int IOTC_Session_Check(int nIOTCSessionID, st_SInfo *psSessionInfo);

static int iotc_io(int fd, void *buf, int len, int sending)
{
    int done = 0;
    while (done < len)
    {
        int n = sending ? send(fd, (char *)buf + done, len - done, MSG_NOSIGNAL) : recv(fd, (char *)buf + done, len - done, 0);
        if (n <= 0)
            return -1;
        done += n;
    }
    return 0;
}

static int iotc_send(int fd, char type, const void *data, int len)
{
    unsigned char head[5] = { type, len >> 24, len >> 16, len >> 8, len };
    return iotc_io(fd, head, 5, 1) < 0 || iotc_io(fd, (void *)data, len, 1) < 0 ? -1 : 0;
}

/* Reads one message; returns its payload (malloc'd, freed by the caller) or NULL when the link ends. */
static unsigned char *iotc_recv(int fd, char *type, int *len)
{
    unsigned char head[5], *data;
    if (iotc_io(fd, head, 5, 0) < 0)
        return NULL;
    *type = head[0];
    *len = head[1] << 24 | head[2] << 16 | head[3] << 8 | head[4];
    data = malloc(*len + 1);
    if (data != NULL && iotc_io(fd, data, *len, 0) < 0)
    {
        free(data);
        return NULL;
    }
    return data;
}

/* Sends a login message and reads its one-byte answer: 0 accepted, -1 refused or link lost. */
static int iotc_login(int fd, char type, const void *data, int len)
{
    char t;
    int n, ok;
    unsigned char *reply;
    if (iotc_send(fd, type, data, len) < 0 || (reply = iotc_recv(fd, &t, &n)) == NULL)
        return -1;
    ok = t == type && n == 1 && reply[0] == 0;
    free(reply);
    return ok ? 0 : -1;
}
