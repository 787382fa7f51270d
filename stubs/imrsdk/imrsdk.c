/*
 * Stand-in of the native IDE-R (media redirection) library of KVMView (imrsdk.dll; libimrsdk.so
 * here, found by Mono for DllImport("imrsdk.dll") beside KVMView.exe). A device that can't be had:
 * this one keeps the library's state (initialised, clients, their IDE-R sessions and device states)
 * and opens no connection to the device.
 *
 * The functions that KVMView calls (Intel.Manageability.IMR.IMRLibSDK in 022 EldaLio.cs), with the
 * results of its IMRResult numbering: IMR_Init reads the settings file it is given (its LogFile
 * key, as Resources.mc_ini_1 / mc_ini_2 write it; a relative path is taken beside the settings
 * file) and logs each later call there; IMR_AddClient, IMR_SetCertificateInfo,
 * IMR_IDEROpenTCPSessionEx (each image named must be readable; a TLS client needs a certificate
 * file), IMR_IDERGetDeviceState, IMR_IDERSetDeviceState, IMR_IDERGetSessionStatistics,
 * IMR_IDERCloseSession, IMR_Close.
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))
#define MAX_CLIENTS 16

/* IMRResult */
enum { IMR_RES_OK = 0, IMR_RES_ERROR, IMR_RES_INVALID_PARAMETER, IMR_RES_NOT_INITIALIZED,
       IMR_RES_ALREADY_INITIALIZED, IMR_RES_CLIENT_NOT_FOUND = 7, IMR_RES_SESSION_ALREADY_OPEN = 11,
       IMR_RES_SESSION_CLOSED = 12, IMR_RES_STORAGE_FAILURE = 23, IMR_RES_CLIENT_TYPE_UNKNOWN = 26,
       IMR_RES_TLS_CONNECTION_FAILED = 32 };

enum { CLI_TCP = 1, CLI_TLS };
enum { IDER_ENABLE = 0, IDER_DISABLE, IDER_NOP };
enum { IDER_REJECTED = 0, IDER_DONE };

#pragma pack(push, 1)
typedef struct { uint16_t major, minor; } IMRVersion;
typedef struct { uint16_t rx_timeout, tx_timeout, hb_timeout; } IDERTout;
typedef struct { int32_t pri_default, pri_current, sec_default, sec_current; } IDERDeviceState;
typedef struct { int32_t pri_op, pri_timing, sec_op, sec_timing; } IDERDeviceCmd;
typedef struct { int32_t pri_res, sec_res; } IDERDeviceResult;
typedef struct {
    int32_t error_state, data_transfer;
    uint16_t num_reopen;
    uint32_t num_error, num_reset, last_cmd_length, data_sent, data_received, packets_sent, packets_received;
} IDERStatistics;
typedef struct {
    int32_t version;
    char user_name[128], user_pswd[128];
    int32_t proxy_type;
    char proxy_server[128];
    int32_t proxy_port;
    char proxy_user[128], proxy_pswd[128];
} TCPSessionParamsEx;
#pragma pack(pop)

typedef struct {
    int used, type, sessionOpen;
    char ip[128];
    IDERDeviceState state;
} Client;

static int initialized;
static char logFile[1024];
static char certificateFile[1024];
static Client clients[MAX_CLIENTS];

static void logLine(const char *format, ...)
{
    FILE *log = logFile[0] != '\0' ? fopen(logFile, "a") : NULL;
    if (log == NULL) {
        return;
    }
    char stamp[32];
    time_t now = time(NULL);
    strftime(stamp, sizeof(stamp), "%Y-%m-%d %H:%M:%S", localtime(&now));
    fprintf(log, "%s imrsdk: ", stamp);
    va_list arguments;
    va_start(arguments, format);
    vfprintf(log, format, arguments);
    va_end(arguments);
    fputc('\n', log);
    fclose(log);
}

static int readable(const char *file)
{
    FILE *f = fopen(file, "rb");
    if (f == NULL) {
        return 0;
    }
    fclose(f);
    return 1;
}

/* LogFile=<path> of the settings file, relative to the settings file's folder */
static void readSettings(const char *iniFile)
{
    FILE *ini = iniFile != NULL ? fopen(iniFile, "r") : NULL;
    char line[1024];
    logFile[0] = '\0';
    while (ini != NULL && fgets(line, sizeof(line), ini) != NULL) {
        line[strcspn(line, "\r\n")] = '\0';
        if (strncmp(line, "LogFile=", 8) == 0 && line[8] != '\0') {
            const char *slash = strrchr(iniFile, '/');
            if (line[8] == '/' || slash == NULL) {
                snprintf(logFile, sizeof(logFile), "%s", line + 8);
            } else {
                snprintf(logFile, sizeof(logFile), "%.*s%s", (int)(slash - iniFile + 1), iniFile, line + 8);
            }
        }
    }
    if (ini != NULL) {
        fclose(ini);
    }
}

static Client *clientOf(uint32_t id)
{
    return initialized && id < MAX_CLIENTS && clients[id].used ? &clients[id] : NULL;
}

EXPORT int IMR_Init(IMRVersion *version, const char *iniFile)
{
    if (initialized) {
        return IMR_RES_ALREADY_INITIALIZED;
    }
    readSettings(iniFile);
    initialized = 1;
    memset(clients, 0, sizeof(clients));
    if (version != NULL) {
        version->major = 2;
        version->minor = 1;
    }
    logLine("initialized with %s", iniFile != NULL ? iniFile : "(no settings)");
    return IMR_RES_OK;
}

EXPORT int IMR_Close(void)
{
    if (!initialized) {
        return IMR_RES_NOT_INITIALIZED;
    }
    logLine("closed");
    initialized = 0;
    memset(clients, 0, sizeof(clients));
    return IMR_RES_OK;
}

EXPORT int IMR_AddClient(int type, const char *ip, void *guid, uint32_t *id)
{
    (void)guid;
    if (!initialized) {
        return IMR_RES_NOT_INITIALIZED;
    }
    if (type != CLI_TCP && type != CLI_TLS) {
        return IMR_RES_CLIENT_TYPE_UNKNOWN;
    }
    if (ip == NULL || ip[0] == '\0' || id == NULL) {
        return IMR_RES_INVALID_PARAMETER;
    }
    for (uint32_t i = 0; i < MAX_CLIENTS; i++) {
        if (!clients[i].used) {
            memset(&clients[i], 0, sizeof(Client));
            clients[i].used = 1;
            clients[i].type = type;
            snprintf(clients[i].ip, sizeof(clients[i].ip), "%s", ip);
            *id = i;
            logLine("client %u: %s (%s)", i, ip, type == CLI_TLS ? "TLS" : "TCP");
            return IMR_RES_OK;
        }
    }
    return IMR_RES_ERROR;
}

EXPORT int IMR_SetCertificateInfo(const char *rootCertificate, const char *privateCertificate, const char *password)
{
    (void)privateCertificate;
    (void)password;
    if (!initialized) {
        return IMR_RES_NOT_INITIALIZED;
    }
    snprintf(certificateFile, sizeof(certificateFile), "%s", rootCertificate != NULL ? rootCertificate : "");
    return IMR_RES_OK;
}

EXPORT int IMR_IDEROpenTCPSessionEx(uint32_t id, TCPSessionParamsEx *parameters, IDERTout *timeouts,
                                    const char *drive0, const char *drive1)
{
    Client *client = clientOf(id);
    if (client == NULL) {
        return initialized ? IMR_RES_CLIENT_NOT_FOUND : IMR_RES_NOT_INITIALIZED;
    }
    if (parameters == NULL || timeouts == NULL) {
        return IMR_RES_INVALID_PARAMETER;
    }
    if (client->sessionOpen) {
        return IMR_RES_SESSION_ALREADY_OPEN;
    }
    if ((drive0 != NULL && drive0[0] != '\0' && !readable(drive0)) || (drive1 != NULL && drive1[0] != '\0' && !readable(drive1))) {
        logLine("client %u: an image can't be read (%s, %s)", id, drive0 ? drive0 : "", drive1 ? drive1 : "");
        return IMR_RES_STORAGE_FAILURE;
    }
    if (client->type == CLI_TLS && !readable(certificateFile)) {
        logLine("client %u: no certificate file for TLS", id);
        return IMR_RES_TLS_CONNECTION_FAILED;
    }
    client->sessionOpen = 1;
    memset(&client->state, 0, sizeof(client->state));
    logLine("client %u: IDE-R session for %s as %s, floppy %s, CD %s", id, client->ip, parameters->user_name,
            drive0 ? drive0 : "", drive1 ? drive1 : "");
    return IMR_RES_OK;
}

EXPORT int IMR_IDERGetDeviceState(uint32_t id, IDERDeviceState *state)
{
    Client *client = clientOf(id);
    if (client == NULL || !client->sessionOpen) {
        return client == NULL ? IMR_RES_CLIENT_NOT_FOUND : IMR_RES_SESSION_CLOSED;
    }
    *state = client->state;
    return IMR_RES_OK;
}

static void apply(int32_t operation, int32_t *current, int32_t *result)
{
    if (operation == IDER_ENABLE) {
        *current = 1;
    } else if (operation == IDER_DISABLE) {
        *current = 0;
    }
    *result = operation == IDER_NOP ? IDER_REJECTED : IDER_DONE;
}

EXPORT int IMR_IDERSetDeviceState(uint32_t id, IDERDeviceCmd *command, IDERDeviceResult *result)
{
    Client *client = clientOf(id);
    if (client == NULL || !client->sessionOpen) {
        return client == NULL ? IMR_RES_CLIENT_NOT_FOUND : IMR_RES_SESSION_CLOSED;
    }
    apply(command->pri_op, &client->state.pri_current, &result->pri_res);
    apply(command->sec_op, &client->state.sec_current, &result->sec_res);
    logLine("client %u: devices %s, %s", id, client->state.pri_current ? "enabled" : "disabled",
            client->state.sec_current ? "enabled" : "disabled");
    return IMR_RES_OK;
}

EXPORT int IMR_IDERGetSessionStatistics(uint32_t id, IDERStatistics *statistics)
{
    Client *client = clientOf(id);
    if (client == NULL || !client->sessionOpen) {
        return client == NULL ? IMR_RES_CLIENT_NOT_FOUND : IMR_RES_SESSION_CLOSED;
    }
    memset(statistics, 0, sizeof(*statistics));
    return IMR_RES_OK;
}

EXPORT int IMR_IDERCloseSession(uint32_t id)
{
    Client *client = clientOf(id);
    if (client == NULL || !client->sessionOpen) {
        return client == NULL ? IMR_RES_CLIENT_NOT_FOUND : IMR_RES_SESSION_CLOSED;
    }
    client->sessionOpen = 0;
    logLine("client %u: IDE-R session closed", id);
    return IMR_RES_OK;
}
