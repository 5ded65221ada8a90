/* Stand-in for the vendor's AV library (AVApis.dll), which no registry serves.
   Only the functions Form1 imports. An AV channel is a link of its own to the device of an
   IOTC session (found with IOTC_Session_Check): it logs in, sends IO controls, and a thread
   queues the pictures and sound the device sends until the reader takes them. */
#include <stdio.h>
#include <unistd.h>
#include <pthread.h>
#include <arpa/inet.h>
#include "iotc.h"

#define AV_ER_NoERROR 0
#define AV_ER_INVALID_ARG (-20000)
#define AV_ER_BUFPARA_MAXSIZE_INSUFF (-20001)
#define AV_ER_EXCEED_MAX_CHANNEL (-20002)
#define AV_ER_WRONG_VIEWACCorPWD (-20009)
#define AV_ER_INVALID_SID (-20010)
#define AV_ER_DATA_NOREADY (-20012)
#define AV_ER_SESSION_CLOSE_BY_REMOTE (-20015)
#define MAX_CHANNEL 16

struct frame { struct frame *next; unsigned int timestamp; int len; unsigned char *data; };
struct queue { struct frame *head, *tail; int count; unsigned int number; };
struct channel { int fd, closed; pthread_t reader; struct queue video, audio; };

static struct channel *g_channels[MAX_CHANNEL];
static int g_maxChannels;
static pthread_mutex_t g_lock = PTHREAD_MUTEX_INITIALIZER;

static void *read_frames(void *arg)
{
    struct channel *ch = arg;
    struct frame *f;
    unsigned char *msg;
    char type;
    int len;

    while ((msg = iotc_recv(ch->fd, &type, &len)) != NULL)
    {
        struct queue *q = type == 'V' ? &ch->video : type == 'S' ? &ch->audio : NULL;
        if (q == NULL || len < 4 || (f = malloc(sizeof *f)) == NULL)
        {
            free(msg);
            continue;
        }
        f->next = NULL;
        f->timestamp = msg[0] << 24 | msg[1] << 16 | msg[2] << 8 | msg[3];
        f->len = len - 4;
        f->data = msg;
        pthread_mutex_lock(&g_lock);
        if (q->tail != NULL)
            q->tail->next = f;
        else
            q->head = f;
        q->tail = f;
        q->count++;
        pthread_mutex_unlock(&g_lock);
    }
    pthread_mutex_lock(&g_lock);
    ch->closed = 1;
    pthread_mutex_unlock(&g_lock);
    return NULL;
}

int avInitialize(int nMaxChannelNum)
{
    g_maxChannels = nMaxChannelNum < MAX_CHANNEL ? nMaxChannelNum : MAX_CHANNEL;
    return g_maxChannels;
}

int avClientStart(int nIOTCSessionID, const char *szViewAccount, const char *szViewPassword,
                  unsigned int nTimeout, unsigned int *pnServType, unsigned char nIOTCChannelID)
{
    st_SInfo info;
    char login[256];
    int fd, av, n = snprintf(login, sizeof login, "%s%c%s", szViewAccount, 0, szViewPassword);
    struct sockaddr_in addr = { .sin_family = AF_INET };
    struct channel *ch;

    if (IOTC_Session_Check(nIOTCSessionID, &info) != 0)
        return AV_ER_INVALID_SID;
    addr.sin_port = htons(info.RemotePort);
    inet_pton(AF_INET, info.RemoteIP, &addr.sin_addr);
    if ((fd = socket(AF_INET, SOCK_STREAM, 0)) < 0)
        return AV_ER_INVALID_SID;
    if (connect(fd, (struct sockaddr *)&addr, sizeof addr) < 0 || iotc_login(fd, 'U', info.UID, strlen(info.UID)) < 0)
    {
        close(fd);
        return AV_ER_SESSION_CLOSE_BY_REMOTE;
    }
    if (iotc_login(fd, 'P', login, n) < 0)
    {
        close(fd);
        return AV_ER_WRONG_VIEWACCorPWD;
    }
    pthread_mutex_lock(&g_lock);
    for (av = 0; av < g_maxChannels && g_channels[av] != NULL; av++)
        ;
    ch = av < g_maxChannels ? calloc(1, sizeof *ch) : NULL;
    if (ch != NULL)
    {
        ch->fd = fd;
        g_channels[av] = ch;
        pthread_create(&ch->reader, NULL, read_frames, ch);
    }
    pthread_mutex_unlock(&g_lock);
    if (ch == NULL)
    {
        close(fd);
        return AV_ER_EXCEED_MAX_CHANNEL;
    }
    *pnServType = 0;
    return av;
}

static struct channel *channel(int av)
{
    return av >= 0 && av < MAX_CHANNEL ? g_channels[av] : NULL;
}

static void free_frames(struct frame *f)
{
    for (struct frame *next; f != NULL; f = next)
    {
        next = f->next;
        free(f->data);
        free(f);
    }
}

void avClientStop(int nAVChannelID)
{
    struct channel *ch;

    pthread_mutex_lock(&g_lock);
    ch = channel(nAVChannelID);
    if (ch != NULL)
        g_channels[nAVChannelID] = NULL;
    pthread_mutex_unlock(&g_lock);
    if (ch == NULL)
        return;
    shutdown(ch->fd, SHUT_RDWR);
    pthread_join(ch->reader, NULL);
    close(ch->fd);
    free_frames(ch->video.head);
    free_frames(ch->audio.head);
    free(ch);
}

int avDeInitialize(void)
{
    for (int i = 0; i < MAX_CHANNEL; i++)
        avClientStop(i);
    return AV_ER_NoERROR;
}

/* The client's IO control data is an empty string; the device needs only the type. */
int avSendIOCtrl(int nAVChannelID, unsigned int nIOCtrlType, const char *abIOCtrlData, int nIOCtrlDataSize)
{
    unsigned char type[4] = { nIOCtrlType >> 24, nIOCtrlType >> 16, nIOCtrlType >> 8, nIOCtrlType };
    int fd;

    pthread_mutex_lock(&g_lock);
    fd = channel(nAVChannelID) != NULL ? channel(nAVChannelID)->fd : -1;
    pthread_mutex_unlock(&g_lock);
    if (fd < 0)
        return AV_ER_INVALID_ARG;
    return iotc_send(fd, 'C', type, 4) < 0 ? AV_ER_SESSION_CLOSE_BY_REMOTE : AV_ER_NoERROR;
}

/* Takes the oldest frame of a queue: its length, or DATA_NOREADY while none waits.
   A frame longer than the caller's buffer is dropped. */
static int take(int av, int audio, unsigned char *buf, int max, FRAMEINFO_t *info, int infoSize, unsigned int *number)
{
    struct channel *ch;
    struct queue *q;
    struct frame *f = NULL;
    int rc;

    pthread_mutex_lock(&g_lock);
    ch = channel(av);
    q = ch == NULL ? NULL : audio ? &ch->audio : &ch->video;
    if (q == NULL)
        rc = AV_ER_INVALID_ARG;
    else if (q->head == NULL)
        rc = ch->closed ? AV_ER_SESSION_CLOSE_BY_REMOTE : AV_ER_DATA_NOREADY;
    else
    {
        FRAMEINFO_t fi = { q->head->timestamp };
        f = q->head;
        q->head = f->next;
        if (q->head == NULL)
            q->tail = NULL;
        q->count--;
        *number = q->number++;
        rc = f->len > max ? AV_ER_BUFPARA_MAXSIZE_INSUFF : f->len;
        if (rc > 0)
            memcpy(buf, f->data + 4, f->len);
        memcpy(info, &fi, infoSize < (int)sizeof fi ? infoSize : (int)sizeof fi);
    }
    pthread_mutex_unlock(&g_lock);
    if (f != NULL)
    {
        free(f->data);
        free(f);
    }
    return rc;
}

int avRecvFrameData(int nAVChannelID, unsigned char *abFrameData, int nFrameDataMaxSize,
                    FRAMEINFO_t *abFrameInfo, int nFrameInfoMaxSize, unsigned int *pnFrameIdx)
{
    return take(nAVChannelID, 0, abFrameData, nFrameDataMaxSize, abFrameInfo, nFrameInfoMaxSize, pnFrameIdx);
}

int avRecvAudioData(int nAVChannelID, unsigned char *abFrameData, int nFrameDataMaxSize,
                    FRAMEINFO_t *abFrameInfo, int nFrameInfoMaxSize, unsigned int *pnFrameIdx)
{
    return take(nAVChannelID, 1, abFrameData, nFrameDataMaxSize, abFrameInfo, nFrameInfoMaxSize, pnFrameIdx);
}

int avCheckAudioBuf(int nAVChannelID)
{
    int rc;
    pthread_mutex_lock(&g_lock);
    rc = channel(nAVChannelID) == NULL ? AV_ER_INVALID_ARG : channel(nAVChannelID)->audio.count;
    pthread_mutex_unlock(&g_lock);
    return rc;
}
