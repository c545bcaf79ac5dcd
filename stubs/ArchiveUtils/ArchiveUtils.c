/*
 * Stand-in for the maker's native ArchiveUtils library (reached through 002_BelteViaArchiveUtils).
 * It exports only the entry points that 003's TranscodeService reaches. It cannot decode the
 * maker's recording format, so:
 *  - ArchiveFileUtils.GetFileMetadata reads the times from the recording's name, which the camera
 *    writes as <source>_<yyyy>_<MM>_<dd>_<HH>_<mm>_<ss>_<length in seconds>_<channel>.csx(s)
 *    (UTC); start and end are milliseconds since the Unix epoch, 0 when the name carries none.
 *    A .csxs recording is password encrypted. A missing file raises an IOException.
 *  - TranscodedStreamExportSession.StartExport writes the recording's bytes as given to
 *    <outputFolder>/<filePrefix>.mp4, reporting start, progress and completion (or the error, as a
 *    PlatformError) to the registered listeners, synchronously on the calling thread.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define EXPORT __attribute__((visibility("default")))

/* PlatformError values (002 PlatformError.cs) */
enum { PE_UNKNOWN = 1, PE_NOSPACE = 2, PE_NOFILE = 3, PE_IOFAIL = 4, PE_PERMISSION = 6,
       PE_READONLY = 16, PE_NAMETOOLONG = 17, PE_CORRUPT = 18, PE_PASSWORD = 19 };

/* ---- SWIG runtime callbacks ---- */
typedef void (*exception_cb)(const char *message);
typedef void (*exception_arg_cb)(const char *message, const char *param);
typedef char *(*string_cb)(const char *);
typedef void *(*wstring_cb)(const void *);

static exception_cb io_exception;

EXPORT void SWIGRegisterExceptionCallbacks_ArchiveUtils(exception_cb application, exception_cb arithmetic,
    exception_cb divide_by_zero, exception_cb index_out_of_range, exception_cb invalid_cast,
    exception_cb invalid_operation, exception_cb io, exception_cb null_reference, exception_cb out_of_memory,
    exception_cb overflow, exception_cb system)
{
    io_exception = io;
}

EXPORT void SWIGRegisterExceptionArgumentCallbacks_ArchiveUtils(exception_arg_cb argument, exception_arg_cb argument_null,
    exception_arg_cb argument_out_of_range)
{
}

EXPORT void SWIGRegisterStringCallback_ArchiveUtils(string_cb cb) { }

EXPORT void SWIGRegisterWStringCallback_ArchiveUtils(wstring_cb cb) { }

/* ---- ArchiveMetadata / ArchiveFileUtils ---- */
typedef struct { long long start_ms, end_ms; int encryption; } ArchiveMetadata;

EXPORT void *CSharp_BelteViafArchiveUtils_new_ArchiveMetadata___(void) { return calloc(1, sizeof(ArchiveMetadata)); }
EXPORT void CSharp_BelteViafArchiveUtils_delete_ArchiveMetadata___(void *self) { free(self); }
EXPORT long long CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetStartTimeUTC___(void *self) { return ((ArchiveMetadata *)self)->start_ms; }
EXPORT long long CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetEndTimeUTC___(void *self) { return ((ArchiveMetadata *)self)->end_ms; }
EXPORT int CSharp_BelteViafArchiveUtils_ArchiveMetadata_GetEncryptionMode___(void *self) { return ((ArchiveMetadata *)self)->encryption; }

EXPORT void *CSharp_BelteViafArchiveUtils_new_ArchiveFileUtils___(void) { return calloc(1, 1); }
EXPORT void CSharp_BelteViafArchiveUtils_delete_ArchiveFileUtils___(void *self) { free(self); }

static const char *base_name(const char *path)
{
    const char *slash = strrchr(path, '/');
    return slash ? slash + 1 : path;
}

static int ends_with(const char *text, const char *suffix)
{
    size_t n = strlen(text), m = strlen(suffix);
    return n >= m && strcmp(text + n - m, suffix) == 0;
}

EXPORT void CSharp_BelteViafArchiveUtils_ArchiveFileUtils_GetFileMetadata___(void *self, const char *filename, void *metadata)
{
    ArchiveMetadata *md = metadata;
    struct stat st;
    char source[256];
    int year, month, day, hour, minute, second, length, channel;

    md->start_ms = md->end_ms = 0;
    md->encryption = ends_with(filename, ".csxs") ? 1 : 0;
    if (stat(filename, &st) != 0) {
        char message[512];
        snprintf(message, sizeof message, "Cannot open recording '%s': %s", filename, strerror(errno));
        if (io_exception)
            io_exception(message);
        return;
    }

    if (sscanf(base_name(filename), "%255[^_]_%d_%d_%d_%d_%d_%d_%d_%d.", source, &year, &month, &day, &hour, &minute, &second,
               &length, &channel) != 9)
        return;

    struct tm tm = { 0 };
    tm.tm_year = year - 1900; tm.tm_mon = month - 1; tm.tm_mday = day;
    tm.tm_hour = hour; tm.tm_min = minute; tm.tm_sec = second;
    md->start_ms = (long long)timegm(&tm) * 1000;
    md->end_ms = md->start_ms + (long long)length * 1000;
}

/* ---- IStreamExportSessionListener (director) ---- */
typedef void (*progress_cb)(int percentage);
typedef void (*void_cb)(void);
typedef void (*error_cb)(int error, unsigned long long timestamp, const uint16_t *message);
typedef void (*progess_cb)(long long exported, long long total);

typedef struct {
    progress_cb progress; void_cb complete; void_cb started; void_cb cancelled; error_cb error; progess_cb progess;
} Listener;

EXPORT void *CSharp_BelteViafArchiveUtils_new_IStreamExportSessionListener___(void) { return calloc(1, sizeof(Listener)); }
EXPORT void CSharp_BelteViafArchiveUtils_delete_IStreamExportSessionListener___(void *self) { free(self); }
EXPORT void CSharp_BelteViafArchiveUtils_IStreamExportSessionListener_director_connect___(void *self, progress_cb d0, void_cb d1,
    void_cb d2, void_cb d3, error_cb d4, progess_cb d5)
{
    Listener *l = self;
    l->progress = d0; l->complete = d1; l->started = d2; l->cancelled = d3; l->error = d4; l->progess = d5;
}

/* ---- TranscodedStreamExportSession ---- */
#define MAX_LISTENERS 8

typedef struct {
    char *filepath;
    char *password;
    int mode;
    volatile int cancel;
    Listener *listeners[MAX_LISTENERS];
} Session;

static char *copy_string(const char *text) { return text ? strdup(text) : NULL; }

static void *new_session(const char *filepath, int mode, const char *password)
{
    Session *s = calloc(1, sizeof(Session));
    s->filepath = copy_string(filepath);
    s->password = copy_string(password);
    s->mode = mode;
    return s;
}

EXPORT void *CSharp_BelteViafArchiveUtils_new_TranscodedStreamExportSession__SWIG_0___(const char *filepath, int mode, int channel,
    const char *source_name, const char *channel_name, const char *password)
{
    return new_session(filepath, mode, password);
}

EXPORT void *CSharp_BelteViafArchiveUtils_new_TranscodedStreamExportSession__SWIG_1___(const char *filepath, int mode, int channel,
    const char *source_name, const char *channel_name)
{
    return new_session(filepath, mode, NULL);
}

EXPORT void CSharp_BelteViafArchiveUtils_delete_TranscodedStreamExportSession___(void *self)
{
    Session *s = self;
    free(s->filepath);
    free(s->password);
    free(s);
}

EXPORT void CSharp_BelteViafArchiveUtils_TranscodedStreamExportSession_RegisterListener___(void *self, void *listener)
{
    Session *s = self;
    for (int i = 0; i < MAX_LISTENERS && listener; i++)
        if (!s->listeners[i]) { s->listeners[i] = listener; return; }
}

EXPORT void CSharp_BelteViafArchiveUtils_TranscodedStreamExportSession_UnregisterListener___(void *self, void *listener)
{
    Session *s = self;
    for (int i = 0; i < MAX_LISTENERS; i++)
        if (s->listeners[i] == listener) s->listeners[i] = NULL;
}

EXPORT int CSharp_BelteViafArchiveUtils_TranscodedStreamExportSession_CancelExport___(void *self)
{
    ((Session *)self)->cancel = 1;
    return 1;
}

static void notify_error(Session *s, int error, const char *message)
{
    uint16_t wide[512];
    size_t i;
    for (i = 0; message[i] && i < 511; i++)
        wide[i] = (unsigned char)message[i];
    wide[i] = 0;
    for (int l = 0; l < MAX_LISTENERS; l++)
        if (s->listeners[l] && s->listeners[l]->error)
            s->listeners[l]->error(error, (unsigned long long)time(NULL) * 1000, wide);
}

static int errno_to_platform_error(int err)
{
    switch (err) {
    case ENOSPC: return PE_NOSPACE;
    case ENOENT: return PE_NOFILE;
    case EACCES: case EPERM: return PE_PERMISSION;
    case EROFS: return PE_READONLY;
    case ENAMETOOLONG: return PE_NAMETOOLONG;
    default: return PE_IOFAIL;
    }
}

#define NOTIFY(s, member, ...) \
    for (int l = 0; l < MAX_LISTENERS; l++) \
        if ((s)->listeners[l] && (s)->listeners[l]->member) (s)->listeners[l]->member(__VA_ARGS__)

static int start_export(Session *s, long long start_time, long long end_time, const char *output_folder, const char *file_prefix)
{
    char output[4096], message[4352], prefix[1024];
    if (!output_folder || end_time < start_time)
        return 0;

    if (file_prefix && *file_prefix) {
        snprintf(prefix, sizeof prefix, "%s", file_prefix);
    } else {
        snprintf(prefix, sizeof prefix, "%s", base_name(s->filepath));
        char *dot = strrchr(prefix, '.');
        if (dot) *dot = 0;
    }
    snprintf(output, sizeof output, "%s/%s.mp4", output_folder, prefix);

    s->cancel = 0;
    NOTIFY(s, started);

    if (s->mode == 1 && (!s->password || !*s->password)) {
        notify_error(s, PE_PASSWORD, "The recording is encrypted and no password was given");
        return 1;
    }

    FILE *in = fopen(s->filepath, "rb");
    if (!in) {
        int err = errno;
        snprintf(message, sizeof message, "Cannot read '%s': %s", s->filepath, strerror(err));
        notify_error(s, errno_to_platform_error(err), message);
        return 1;
    }
    fseek(in, 0, SEEK_END);
    long long total = ftell(in);
    fseek(in, 0, SEEK_SET);
    if (total <= 0) {
        fclose(in);
        snprintf(message, sizeof message, "The recording '%s' holds no data", s->filepath);
        notify_error(s, PE_CORRUPT, message);
        return 1;
    }

    FILE *out = fopen(output, "wb");
    if (!out) {
        int err = errno;
        fclose(in);
        snprintf(message, sizeof message, "Cannot write '%s': %s", output, strerror(err));
        notify_error(s, errno_to_platform_error(err), message);
        return 1;
    }

    char buffer[65536];
    long long done = 0;
    int last_percent = -1, write_error = 0;
    size_t n;
    while (!s->cancel && (n = fread(buffer, 1, sizeof buffer, in)) > 0) {
        if (fwrite(buffer, 1, n, out) != n) { write_error = errno; break; }
        done += n;
        int percent = (int)(done * 100 / total);
        NOTIFY(s, progess, done, total);
        if (percent != last_percent) { NOTIFY(s, progress, percent); last_percent = percent; }
    }
    fclose(in);
    if (fclose(out) != 0 && !write_error)
        write_error = errno;

    if (s->cancel || write_error) {
        remove(output);
        if (s->cancel) {
            NOTIFY(s, cancelled);
        } else {
            snprintf(message, sizeof message, "Cannot write '%s': %s", output, strerror(write_error));
            notify_error(s, errno_to_platform_error(write_error), message);
        }
        return 1;
    }

    NOTIFY(s, complete);
    return 1;
}

EXPORT int CSharp_BelteViafArchiveUtils_TranscodedStreamExportSession_StartExport__SWIG_0___(void *self, long long start_time,
    long long end_time, const char *output_folder)
{
    return start_export(self, start_time, end_time, output_folder, NULL);
}

EXPORT int CSharp_BelteViafArchiveUtils_TranscodedStreamExportSession_StartExport__SWIG_1___(void *self, long long start_time,
    long long end_time, const char *output_folder, const char *file_prefix)
{
    return start_export(self, start_time, end_time, output_folder, file_prefix);
}
