/*
 * Stand-in of the native VNC viewer SDK of KVMView (vncamt.dll; libvncamt.so here, which Mono
 * finds for DllImport("vncamt.dll") beside KVMView.exe). A renderer that can't be had: this one
 * does the SDK's part of a session without drawing any remote screen.
 *
 * VNCViewerSDKInitialize fills the table of Native.SDK (022 Constants.cs): four version numbers,
 * then 30 function pointers in that order. A viewer made by ViewerCreate keeps the callback table
 * of Native.Callbacks (signatures in 022 VNCViewer.cs). ViewerStart connects, on a thread of its
 * own, to the server named "[user@]host[:port]" (5900 by default): a host that doesn't resolve,
 * refuses or can't be reached is reported through the status callback (DNSFailure,
 * ConnectionRefused, HostUnreachable, NetworkUnreachable, ConnectionTimedOut). A server that
 * accepts the connection gets a session: server init (a 1024x768 desktop), the pixel format the
 * client asked for, and a blank desktop (one colour) drawn with a fill rectangle. Key, pointer
 * and cut text events go to the server as RFB client messages; nothing the server sends is
 * decoded. The session ends with Disconnected when the server closes the connection and Stopped after
 * ViewerStop. The licence key of ViewerSetLicense is kept; the viewer runs the same without one.
 */
#include <errno.h>
#include <fcntl.h>
#include <netdb.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

#define DESKTOP_WIDTH 1024
#define DESKTOP_HEIGHT 768
#define CONNECT_TIMEOUT_MS 10000
#define MAX_PARAMETERS 32
#define UNCONVERTIBLE_KEY 0xffffffffu
#define DESKTOP_INDEX 81 /* the desktop's colour in the 3-3-2 colour map of colour-mapped formats */

/* VNCViewerStatus */
enum { STATUS_NONE, STATUS_DNS_FAILURE, STATUS_NETWORK_UNREACHABLE, STATUS_HOST_UNREACHABLE,
       STATUS_CONNECTION_TIMED_OUT, STATUS_CONNECTION_REFUSED, STATUS_SERVER_UNSUPPORTED,
       STATUS_AUTHENTICATION_FAILURE, STATUS_SERVER_SIGNATURE_FAILURE, STATUS_DISCONNECTED,
       STATUS_EXITED, STATUS_STOPPED, STATUS_CONNECTION_CLOSED };

/* VNCViewerProperty */
enum { PROPERTY_IS_RUNNING, PROPERTY_IS_CONNECTED, PROPERTY_RFB_VERSION_MAJOR, PROPERTY_RFB_VERSION_MINOR,
       PROPERTY_SERVER_DESKTOP_WIDTH, PROPERTY_SERVER_DESKTOP_HEIGHT, PROPERTY_LINE_SPEED_ESTIMATE,
       PROPERTY_SECURITY_TYPE, PROPERTY_LAST_USED_ENCODING, PROPERTY_DISPLAY_UPDATES_ENABLED };

typedef struct {
    uint8_t bitsPerPixel, depth, bigEndianFlag, trueColorFlag;
    uint16_t redMax, greenMax, blueMax;
    uint8_t redShift, greenShift, blueShift;
} PixelFormat;

typedef struct { int16_t x, y; } VNCPoint;
typedef struct { VNCPoint topLeft, bottomRight; } VNCRectangle;
typedef struct { uint8_t red, green, blue, padding; } VNCColor;

typedef struct {
    void (*status)(void *viewer, int status, const char *closeReason);
    void (*credentials)(void *viewer, int usernameRequired, char **username, int passwordRequired, char **password);
    void (*serverSignature)(void *viewer, const char *serverName, const uint8_t *fingerprint, uint32_t fingerprintLength,
                            const uint8_t *signature, uint32_t signatureLength);
    void (*serverInit)(void *viewer, int width, int height, const char *desktopName, const PixelFormat *format);
    void (*pixelFormatChanged)(void *viewer, const PixelFormat *format);
    void (*colorMapChanged)(void *viewer, const VNCColor *colors, int count);
    void (*imageRectangle)(void *viewer, const VNCRectangle *rectangle, const uint8_t *pixels, int length);
    void (*copyRectangle)(void *viewer, const VNCRectangle *destination, const VNCPoint *source);
    void (*fillRectangle)(void *viewer, const VNCRectangle *destination, const uint8_t *pixel, int length);
    void (*desktopResize)(void *viewer, int width, int height);
    void *preKeyEvent, *prePointerEvent, *extensionMessage, *rectangleDecode;
    void (*serverCutText)(void *viewer, const char *text, uint32_t length);
} Callbacks;

typedef struct {
    Callbacks callbacks;
    pthread_mutex_t lock;
    pthread_t thread;
    int joinable;        /* a session thread was started and not yet joined */
    int running;         /* from ViewerStart to the end of the session */
    int connected;       /* the server accepted the session */
    int stopping;        /* ViewerStop was called */
    int sock;
    int displayUpdates;
    PixelFormat format;  /* the client's pixel format */
    char server[512];
    char *names[MAX_PARAMETERS], *values[MAX_PARAMETERS];
    char *license;
} Viewer;

/* the desktop's own format: 32 bits true colour, little endian */
static const PixelFormat nativeFormat = { 32, 24, 0, 1, 255, 255, 255, 16, 8, 0 };

static char *copyString(const char *s, size_t length)
{
    char *copy = malloc(length + 1);
    if (copy != NULL) {
        memcpy(copy, s, length);
        copy[length] = '\0';
    }
    return copy;
}

/* ---- SDK functions ---- */

static void viewerSDKUninitialize(void) { }

static char *allocString(const char *s, uint32_t length) { return s == NULL ? NULL : copyString(s, length); }

static void freeString(char *s) { free(s); }

static char *generateRSAKeys(void) { return NULL; }

static uint32_t specialKeyToXKeySymbol(uint32_t key) { (void)key; return UNCONVERTIBLE_KEY; }

static uint32_t unicodeToXKeySymbol(uint32_t c)
{
    /* Latin-1 characters are their own key symbols; the rest of Unicode is offset by 0x01000000 */
    if ((c >= 0x20 && c <= 0x7e) || (c >= 0xa0 && c <= 0xff)) {
        return c;
    }
    return c < 0x100 ? UNCONVERTIBLE_KEY : 0x01000000u | c;
}

static void sendMessage(Viewer *v, const uint8_t *message, size_t length)
{
    pthread_mutex_lock(&v->lock);
    if (v->connected && v->sock >= 0) {
        send(v->sock, message, length, MSG_NOSIGNAL);
    }
    pthread_mutex_unlock(&v->lock);
}

static void putInt(uint8_t *p, uint32_t value)
{
    p[0] = value >> 24; p[1] = value >> 16; p[2] = value >> 8; p[3] = value;
}

/* Draws the blank desktop in the client's pixel format (and, for a colour-mapped format, its 3-3-2 map). */
static void drawDesktop(Viewer *v)
{
    PixelFormat format;
    pthread_mutex_lock(&v->lock);
    format = v->format;
    int draw = v->connected && v->displayUpdates;
    pthread_mutex_unlock(&v->lock);
    if (!draw) {
        return;
    }
    if (!format.trueColorFlag && v->callbacks.colorMapChanged != NULL) {
        VNCColor colors[256];
        for (int i = 0; i < 256; i++) {
            colors[i].red = (uint8_t)((i & 7) * 255 / 7);
            colors[i].green = (uint8_t)(((i >> 3) & 7) * 255 / 7);
            colors[i].blue = (uint8_t)(((i >> 6) & 3) * 255 / 3);
            colors[i].padding = 0;
        }
        v->callbacks.colorMapChanged(v, colors, 256);
    }
    if (v->callbacks.fillRectangle != NULL) {
        /* the desktop's colour (slate blue: 0x20, 0x40, 0x60) as a pixel of the client's format */
        uint32_t value = DESKTOP_INDEX;
        uint8_t pixel[4];
        int size = format.bitsPerPixel / 8;
        if (format.trueColorFlag) {
            value = (uint32_t)(0x20 * format.redMax / 255) << format.redShift
                  | (uint32_t)(0x40 * format.greenMax / 255) << format.greenShift
                  | (uint32_t)(0x60 * format.blueMax / 255) << format.blueShift;
        }
        for (int i = 0; i < size; i++) {
            pixel[format.bigEndianFlag ? size - 1 - i : i] = (uint8_t)(value >> (8 * i));
        }
        VNCRectangle all = { { 0, 0 }, { DESKTOP_WIDTH, DESKTOP_HEIGHT } };
        v->callbacks.fillRectangle(v, &all, pixel, size);
    }
}

/* "[user@]host[:port]" or "[user@][v6-address]:port" */
static void splitServer(const char *server, char *host, size_t hostSize, char *port, size_t portSize)
{
    const char *at = strchr(server, '@');
    const char *h = at != NULL ? at + 1 : server;
    const char *colon = NULL;
    size_t length;
    snprintf(port, portSize, "5900");
    if (*h == '[') {
        const char *end = strchr(h, ']');
        h++;
        length = end != NULL ? (size_t)(end - h) : strlen(h);
        colon = end != NULL && end[1] == ':' ? end + 1 : NULL;
    } else {
        colon = strrchr(h, ':');
        if (colon != NULL && strchr(h, ':') != colon) {
            colon = NULL; /* a bare IPv6 address */
        }
        length = colon != NULL ? (size_t)(colon - h) : strlen(h);
    }
    if (length >= hostSize) {
        length = hostSize - 1;
    }
    memcpy(host, h, length);
    host[length] = '\0';
    if (colon != NULL) {
        snprintf(port, portSize, "%s", colon + 1);
    }
}

static int statusOfError(int error)
{
    switch (error) {
    case ECONNREFUSED: return STATUS_CONNECTION_REFUSED;
    case ETIMEDOUT: return STATUS_CONNECTION_TIMED_OUT;
    case ENETUNREACH: return STATUS_NETWORK_UNREACHABLE;
    default: return STATUS_HOST_UNREACHABLE;
    }
}

/* Connects with a time limit; the socket, or -1 with *error set. */
static int connectTo(const struct addrinfo *address, int *error)
{
    int sock = socket(address->ai_family, address->ai_socktype, address->ai_protocol);
    if (sock < 0) {
        *error = errno;
        return -1;
    }
    fcntl(sock, F_SETFL, fcntl(sock, F_GETFL) | O_NONBLOCK);
    if (connect(sock, address->ai_addr, address->ai_addrlen) != 0) {
        if (errno != EINPROGRESS) {
            *error = errno;
            close(sock);
            return -1;
        }
        struct pollfd wait = { sock, POLLOUT, 0 };
        int ready = poll(&wait, 1, CONNECT_TIMEOUT_MS);
        socklen_t size = sizeof(*error);
        *error = 0;
        if (ready <= 0) {
            *error = ETIMEDOUT;
        } else {
            getsockopt(sock, SOL_SOCKET, SO_ERROR, error, &size);
        }
        if (*error != 0) {
            close(sock);
            return -1;
        }
    }
    fcntl(sock, F_SETFL, fcntl(sock, F_GETFL) & ~O_NONBLOCK);
    return sock;
}

static void *session(void *argument)
{
    Viewer *v = argument;
    char host[256], port[32], reason[600];
    struct addrinfo hints, *addresses = NULL;
    int status, error = 0, sock = -1;

    splitServer(v->server, host, sizeof(host), port, sizeof(port));
    memset(&hints, 0, sizeof(hints));
    hints.ai_family = AF_UNSPEC;
    hints.ai_socktype = SOCK_STREAM;
    if (getaddrinfo(host, port, &hints, &addresses) != 0) {
        snprintf(reason, sizeof(reason), "%s could not be resolved", host);
        status = STATUS_DNS_FAILURE;
    } else {
        for (struct addrinfo *a = addresses; a != NULL && sock < 0; a = a->ai_next) {
            sock = connectTo(a, &error);
        }
        freeaddrinfo(addresses);
        if (sock < 0) {
            snprintf(reason, sizeof(reason), "%s:%s: %s", host, port, strerror(error));
            status = statusOfError(error);
        }
    }

    if (sock >= 0) {
        pthread_mutex_lock(&v->lock);
        int stopping = v->stopping;
        if (!stopping) {
            v->sock = sock;
            v->connected = 1;
        }
        PixelFormat format = v->format;
        pthread_mutex_unlock(&v->lock);

        if (!stopping) {
            char name[300];
            snprintf(name, sizeof(name), "%s", host);
            if (v->callbacks.serverInit != NULL) {
                v->callbacks.serverInit(v, DESKTOP_WIDTH, DESKTOP_HEIGHT, name, &nativeFormat);
            }
            if (memcmp(&format, &nativeFormat, sizeof(format)) != 0 && v->callbacks.pixelFormatChanged != NULL) {
                v->callbacks.pixelFormatChanged(v, &format);
            }
            drawDesktop(v);

            /* the session lasts until the server closes it or ViewerStop shuts the socket */
            uint8_t buffer[4096];
            ssize_t received;
            do {
                received = recv(sock, buffer, sizeof(buffer), 0);
            } while (received > 0 || (received < 0 && errno == EINTR));
        }

        pthread_mutex_lock(&v->lock);
        v->connected = 0;
        v->sock = -1;
        stopping = v->stopping;
        pthread_mutex_unlock(&v->lock);
        close(sock);
        status = stopping ? STATUS_STOPPED : STATUS_DISCONNECTED;
        snprintf(reason, sizeof(reason), stopping ? "The viewer was stopped" : "The server closed the connection");
    } else if (v->stopping) {
        status = STATUS_STOPPED;
    }

    pthread_mutex_lock(&v->lock);
    v->running = 0;
    pthread_mutex_unlock(&v->lock);
    if (v->callbacks.status != NULL) {
        v->callbacks.status(v, status, reason);
    }
    return NULL;
}

/* Ends the session (if any) and waits for its thread. */
static void stopSession(Viewer *v)
{
    pthread_mutex_lock(&v->lock);
    if (v->running) {
        v->stopping = 1;
        if (v->sock >= 0) {
            shutdown(v->sock, SHUT_RDWR);
        }
    }
    int joinable = v->joinable;
    v->joinable = 0;
    pthread_mutex_unlock(&v->lock);
    if (joinable) {
        pthread_join(v->thread, NULL);
    }
}

static Viewer *viewerCreate(const Callbacks *callbacks, uint32_t size, int createDesktopWindow)
{
    (void)createDesktopWindow; /* the viewer draws through the callbacks only */
    Viewer *v = calloc(1, sizeof(Viewer));
    if (v == NULL) {
        return NULL;
    }
    memcpy(&v->callbacks, callbacks, size < sizeof(Callbacks) ? size : sizeof(Callbacks));
    pthread_mutex_init(&v->lock, NULL);
    v->sock = -1;
    v->displayUpdates = 1;
    v->format = nativeFormat;
    return v;
}

static void viewerDestroy(Viewer *v)
{
    if (v == NULL) {
        return;
    }
    stopSession(v);
    for (int i = 0; i < MAX_PARAMETERS; i++) {
        free(v->names[i]);
        free(v->values[i]);
    }
    free(v->license);
    pthread_mutex_destroy(&v->lock);
    free(v);
}

static void viewerStart(Viewer *v, const char *server)
{
    stopSession(v);
    pthread_mutex_lock(&v->lock);
    snprintf(v->server, sizeof(v->server), "%s", server != NULL ? server : "");
    v->stopping = 0;
    v->running = 1;
    v->joinable = pthread_create(&v->thread, NULL, session, v) == 0;
    if (!v->joinable) {
        v->running = 0;
    }
    pthread_mutex_unlock(&v->lock);
}

static void viewerStop(Viewer *v) { stopSession(v); }

static int viewerGetProperty(Viewer *v, int property)
{
    int value = 0;
    pthread_mutex_lock(&v->lock);
    switch (property) {
    case PROPERTY_IS_RUNNING: value = v->running; break;
    case PROPERTY_IS_CONNECTED: value = v->connected; break;
    case PROPERTY_RFB_VERSION_MAJOR: value = 3; break;
    case PROPERTY_RFB_VERSION_MINOR: value = 8; break;
    case PROPERTY_SERVER_DESKTOP_WIDTH: value = v->connected ? DESKTOP_WIDTH : 0; break;
    case PROPERTY_SERVER_DESKTOP_HEIGHT: value = v->connected ? DESKTOP_HEIGHT : 0; break;
    case PROPERTY_SECURITY_TYPE: value = v->connected ? 1 : 0; break;   /* None */
    case PROPERTY_LAST_USED_ENCODING: value = 0; break;                  /* Raw */
    case PROPERTY_DISPLAY_UPDATES_ENABLED: value = v->displayUpdates; break;
    }
    pthread_mutex_unlock(&v->lock);
    return value;
}

static char *viewerGetParameter(Viewer *v, const char *name)
{
    char *value = NULL;
    pthread_mutex_lock(&v->lock);
    for (int i = 0; i < MAX_PARAMETERS && name != NULL; i++) {
        if (v->names[i] != NULL && strcmp(v->names[i], name) == 0) {
            value = copyString(v->values[i], strlen(v->values[i]));
            break;
        }
    }
    pthread_mutex_unlock(&v->lock);
    return value;
}

static int viewerSetParameter(Viewer *v, const char *name, const char *value)
{
    int done = 0;
    if (name == NULL || value == NULL) {
        return 0;
    }
    pthread_mutex_lock(&v->lock);
    for (int i = 0; i < MAX_PARAMETERS && !done; i++) {
        if (v->names[i] == NULL || strcmp(v->names[i], name) == 0) {
            if (v->names[i] == NULL) {
                v->names[i] = copyString(name, strlen(name));
            }
            free(v->values[i]);
            v->values[i] = copyString(value, strlen(value));
            done = 1;
        }
    }
    pthread_mutex_unlock(&v->lock);
    return done;
}

static void viewerSetPixelFormat(Viewer *v, const PixelFormat *format)
{
    pthread_mutex_lock(&v->lock);
    v->format = *format;
    int connected = v->connected;
    pthread_mutex_unlock(&v->lock);
    if (connected) {
        /* the server draws in the new format from now on */
        if (v->callbacks.pixelFormatChanged != NULL) {
            v->callbacks.pixelFormatChanged(v, format);
        }
        drawDesktop(v);
    }
}

static void viewerSendKeyEvent(Viewer *v, uint8_t keyDown, uint32_t keySymbol)
{
    uint8_t message[8] = { 4, keyDown, 0, 0 };
    putInt(message + 4, keySymbol);
    sendMessage(v, message, sizeof(message));
}

static void viewerSendPointerEvent(Viewer *v, int buttonMask, uint16_t x, uint16_t y)
{
    uint8_t message[6] = { 5, (uint8_t)buttonMask, x >> 8, x & 0xff, y >> 8, y & 0xff };
    sendMessage(v, message, sizeof(message));
}

static void viewerEnableDisplayUpdates(Viewer *v, uint8_t enable)
{
    pthread_mutex_lock(&v->lock);
    int redraw = enable && !v->displayUpdates;
    v->displayUpdates = enable != 0;
    pthread_mutex_unlock(&v->lock);
    if (redraw) {
        drawDesktop(v);
    }
}

static void viewerSendClientCutText(Viewer *v, const char *text, uint32_t length)
{
    uint8_t *message = malloc(8 + (size_t)length);
    if (message == NULL) {
        return;
    }
    memset(message, 0, 8);
    message[0] = 6;
    putInt(message + 4, length);
    memcpy(message + 8, text, length);
    sendMessage(v, message, 8 + (size_t)length);
    free(message);
}

static void viewerSetLicense(Viewer *v, const char *key, uint32_t length)
{
    pthread_mutex_lock(&v->lock);
    free(v->license);
    v->license = key != NULL ? copyString(key, length) : NULL;
    pthread_mutex_unlock(&v->lock);
}

/* Native.SDK, in its order */
typedef struct {
    int32_t versionMajor, versionMinor, versionPatch, versionBuild;
    void *viewerSDKUninitialize, *allocString, *freeString, *generateRSAKeys;
    void *viewerCreate, *viewerDestroy, *viewerStart, *viewerStop;
    void *viewerGetProperty, *viewerGetParameter, *viewerSetParameter, *viewerIterateParameterNames;
    void *viewerSetContext, *viewerGetContext, *viewerSetPixelFormat, *specialKeyToXKeySymbol;
    void *xKeySymbolToSpecialKey, *unicodeToXKeySymbol, *xKeySymbolToUnicode, *viewerSendKeyEvent;
    void *viewerSendPointerEvent, *viewerEnableDisplayUpdates, *viewerRegisterProtocolExtension,
         *viewerUnregisterProtocolExtension;
    void *viewerGetProtocolExtensionByName, *viewerSendExtensionMessage, *viewerRegisterRectangleDecoder,
         *viewerSendClientCutText;
    void *viewerTransportEvent, *viewerSetLicense;
} SDK;

EXPORT int VNCViewerSDKInitialize(SDK *sdk, int size)
{
    if (sdk == NULL || size < (int)sizeof(SDK)) {
        return -1;
    }
    memset(sdk, 0, (size_t)size);
    sdk->versionMajor = 1;
    sdk->versionMinor = 0;
    sdk->viewerSDKUninitialize = (void *)viewerSDKUninitialize;
    sdk->allocString = (void *)allocString;
    sdk->freeString = (void *)freeString;
    sdk->generateRSAKeys = (void *)generateRSAKeys;
    sdk->viewerCreate = (void *)viewerCreate;
    sdk->viewerDestroy = (void *)viewerDestroy;
    sdk->viewerStart = (void *)viewerStart;
    sdk->viewerStop = (void *)viewerStop;
    sdk->viewerGetProperty = (void *)viewerGetProperty;
    sdk->viewerGetParameter = (void *)viewerGetParameter;
    sdk->viewerSetParameter = (void *)viewerSetParameter;
    sdk->viewerSetPixelFormat = (void *)viewerSetPixelFormat;
    sdk->specialKeyToXKeySymbol = (void *)specialKeyToXKeySymbol;
    sdk->unicodeToXKeySymbol = (void *)unicodeToXKeySymbol;
    sdk->viewerSendKeyEvent = (void *)viewerSendKeyEvent;
    sdk->viewerSendPointerEvent = (void *)viewerSendPointerEvent;
    sdk->viewerEnableDisplayUpdates = (void *)viewerEnableDisplayUpdates;
    sdk->viewerSendClientCutText = (void *)viewerSendClientCutText;
    sdk->viewerSetLicense = (void *)viewerSetLicense;
    return 0;
}
