/* Stand-in for the vendor's IOTC P2P library (IOTCAPIs.dll), which no registry serves.
   Only the functions Form1 imports. The master servers given to IOTC_Initialize are never
   contacted: a UID is looked for at the address in IOTC_DEVICE_ADDR ("host:port", default
   127.0.0.1:32100), where the camera stand-in's device side (stubs/camera/p2p.py) answers. */
#include <stdio.h>
#include <unistd.h>
#include <pthread.h>
#include <arpa/inet.h>
#include "iotc.h"

#define IOTC_ER_NoERROR 0
#define IOTC_ER_NOT_INITIALIZED (-12)
#define IOTC_ER_INVALID_SID (-14)
#define IOTC_ER_EXCEED_MAX_SESSION (-18)
#define IOTC_ER_CAN_NOT_FIND_DEVICE (-19)
#define MAX_SESSION 16

static struct { int fd; char uid[21]; } g_sessions[MAX_SESSION];
static int g_initialized;
static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;

int IOTC_Initialize(unsigned short nUDPPort, const char *p1, const char *p2, const char *p3, const char *p4)
{
    pthread_mutex_lock(&g_lock);
    if (!g_initialized)
    {
        for (int i = 0; i < MAX_SESSION; i++)
            g_sessions[i].fd = -1;
        g_initialized = 1;
    }
    pthread_mutex_unlock(&g_lock);
    return IOTC_ER_NoERROR;
}

void IOTC_Session_Close(int nIOTCSessionID)
{
    int fd = -1;
    pthread_mutex_lock(&g_lock);
    if (nIOTCSessionID >= 0 && nIOTCSessionID < MAX_SESSION)
    {
        fd = g_sessions[nIOTCSessionID].fd;
        g_sessions[nIOTCSessionID].fd = -1;
    }
    pthread_mutex_unlock(&g_lock);
    if (fd >= 0)
        close(fd);
}

int IOTC_DeInitialize(void)
{
    for (int i = 0; i < MAX_SESSION && g_initialized; i++)
        IOTC_Session_Close(i);
    g_initialized = 0;
    return IOTC_ER_NoERROR;
}

int IOTC_Connect_ByUID(const char *szUID)
{
    char host[64] = "127.0.0.1";
    int port = 32100, fd, sid;
    const char *setting = getenv("IOTC_DEVICE_ADDR");
    struct sockaddr_in addr = { .sin_family = AF_INET };

    if (!g_initialized)
        return IOTC_ER_NOT_INITIALIZED;
    if (setting != NULL)
        sscanf(setting, "%63[^:]:%d", host, &port);
    addr.sin_port = htons(port);
    if (inet_pton(AF_INET, host, &addr.sin_addr) != 1 || (fd = socket(AF_INET, SOCK_STREAM, 0)) < 0)
        return IOTC_ER_CAN_NOT_FIND_DEVICE;
    if (connect(fd, (struct sockaddr *)&addr, sizeof addr) < 0 || iotc_login(fd, 'U', szUID, strlen(szUID)) < 0)
    {
        close(fd);
        return IOTC_ER_CAN_NOT_FIND_DEVICE;
    }
    pthread_mutex_lock(&g_lock);
    for (sid = 0; sid < MAX_SESSION && g_sessions[sid].fd >= 0; sid++)
        ;
    if (sid < MAX_SESSION)
    {
        g_sessions[sid].fd = fd;
        snprintf(g_sessions[sid].uid, sizeof g_sessions[sid].uid, "%s", szUID);
    }
    pthread_mutex_unlock(&g_lock);
    if (sid == MAX_SESSION)
    {
        close(fd);
        return IOTC_ER_EXCEED_MAX_SESSION;
    }
    return sid;
}

int IOTC_Session_Check(int nIOTCSessionID, st_SInfo *psSessionInfo)
{
    struct sockaddr_in peer;
    socklen_t len = sizeof peer;
    int rc = IOTC_ER_INVALID_SID;

    pthread_mutex_lock(&g_lock);
    if (nIOTCSessionID >= 0 && nIOTCSessionID < MAX_SESSION && g_sessions[nIOTCSessionID].fd >= 0
        && getpeername(g_sessions[nIOTCSessionID].fd, (struct sockaddr *)&peer, &len) == 0)
    {
        memset(psSessionInfo, 0, sizeof *psSessionInfo);
        psSessionInfo->Mode = 2;        /* the device is reached directly */
        memcpy(psSessionInfo->UID, g_sessions[nIOTCSessionID].uid, sizeof psSessionInfo->UID);
        inet_ntop(AF_INET, &peer.sin_addr, psSessionInfo->RemoteIP, sizeof psSessionInfo->RemoteIP);
        psSessionInfo->RemotePort = ntohs(peer.sin_port);
        psSessionInfo->IOTCVersion = 0x01000000;
        rc = IOTC_ER_NoERROR;
    }
    pthread_mutex_unlock(&g_lock);
    return rc;
}
