/*
 * Stand-in for the Windows Credential Manager calls of Advapi32.dll (CredReadW, CredWriteW, CredFree), which
 * this machine lacks. Credentials are kept in a plain file: $CREDENTIAL_STORE, else $HOME/.credentials.
 * One line a credential: type, persist, then target, user name and blob as hex of their UTF-16 bytes.
 * Not secure storage: it only lets the callers run here.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_NOT_FOUND 1168

typedef uint16_t wchar16;

/* CREDENTIALW as the callers marshal it */
typedef struct {
    int32_t Flags;
    int32_t Type;
    wchar16 *TargetName;
    wchar16 *Comment;
    int64_t LastWritten;
    int32_t CredentialBlobSize;
    uint8_t *CredentialBlob;
    int32_t Persist;
    int32_t AttributeCount;
    void *Attributes;
    wchar16 *TargetAlias;
    wchar16 *UserName;
} CREDENTIALW;

static const char *store_path(void)
{
    static char path[4096];
    const char *env = getenv("CREDENTIAL_STORE");
    if (env && *env) return env;
    snprintf(path, sizeof path, "%s/.credentials", getenv("HOME") ? getenv("HOME") : ".");
    return path;
}

static size_t wlen(const wchar16 *s)
{
    size_t n = 0;
    while (s && s[n]) n++;
    return n;
}

static void put_hex(FILE *f, const uint8_t *bytes, size_t len)
{
    fputc('\t', f);
    if (len == 0) fputc('-', f);
    for (size_t i = 0; i < len; i++) fprintf(f, "%02x", bytes[i]);
}

/* Decodes one hex field of line into a new buffer with two zero bytes after it */
static uint8_t *get_hex(char **line, size_t *len)
{
    char *field = strsep(line, "\t\n");
    size_t n = field && strcmp(field, "-") ? strlen(field) / 2 : 0;
    uint8_t *bytes = calloc(n + 2, 1);
    for (size_t i = 0; i < n; i++) sscanf(field + 2 * i, "%2hhx", &bytes[i]);
    *len = n;
    return bytes;
}

static int same_target(const char *line, int type, const wchar16 *target)
{
    int line_type, persist;
    char *copy = strdup(line), *rest = copy;
    size_t len;
    strsep(&rest, "\t");
    strsep(&rest, "\t");
    uint8_t *name = get_hex(&rest, &len);
    int same = sscanf(line, "%d\t%d", &line_type, &persist) == 2 && line_type == type
        && len == wlen(target) * 2 && memcmp(name, target, len) == 0;
    free(name);
    free(copy);
    return same;
}

int CredReadW(const wchar16 *target, int type, int flags, CREDENTIALW **credential)
{
    (void)flags;
    char line[16384];
    FILE *f = fopen(store_path(), "r");
    *credential = NULL;
    while (f && fgets(line, sizeof line, f)) {
        if (!same_target(line, type, target)) continue;
        CREDENTIALW *c = calloc(1, sizeof *c);
        char *rest = line;
        size_t len;
        c->Type = atoi(strsep(&rest, "\t"));
        c->Persist = atoi(strsep(&rest, "\t"));
        c->TargetName = (wchar16 *)get_hex(&rest, &len);
        c->UserName = (wchar16 *)get_hex(&rest, &len);
        c->CredentialBlob = get_hex(&rest, &len);
        c->CredentialBlobSize = (int32_t)len;
        *credential = c;
    }
    if (f) fclose(f);
    if (!*credential) errno = ERROR_NOT_FOUND;
    return *credential != NULL;
}

int CredWriteW(const CREDENTIALW *credential, uint32_t flags)
{
    (void)flags;
    const char *path = store_path();
    char tmp[4200], line[16384];
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    FILE *in = fopen(path, "r"), *out = fopen(tmp, "w");
    if (!out) {
        if (in) fclose(in);
        return 0;
    }
    /* the other credentials stay; one of the same type and target is replaced */
    while (in && fgets(line, sizeof line, in))
        if (!same_target(line, credential->Type, credential->TargetName)) fputs(line, out);
    if (in) fclose(in);
    fprintf(out, "%d\t%d", credential->Type, credential->Persist);
    put_hex(out, (const uint8_t *)credential->TargetName, wlen(credential->TargetName) * 2);
    put_hex(out, (const uint8_t *)credential->UserName, wlen(credential->UserName) * 2);
    put_hex(out, credential->CredentialBlob, (size_t)credential->CredentialBlobSize);
    fputc('\n', out);
    return fclose(out) == 0 && rename(tmp, path) == 0;
}

int CredFree(CREDENTIALW *credential)
{
    if (credential) {
        free(credential->TargetName);
        free(credential->UserName);
        free(credential->CredentialBlob);
        free(credential);
    }
    return 1;
}
