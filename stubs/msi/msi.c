/*
 * Stand-in for msi.dll (Windows Installer) on Linux, for the DTF assemblies
 * (Microsoft.Deployment.WindowsInstaller) that MSITool runs under mono.
 * It exports the Msi* database, view and record calls that DTF makes to open a
 * package, query and edit its tables and commit, and carries them out with
 * Debian's libmsi. Strings cross as UTF-16, as DTF marshals them (CharSet.Unicode).
 * Handles are small numbers into a table of libmsi objects.
 */
#include <string.h>
#include <libmsi.h>

typedef unsigned int UINT;
typedef unsigned int MSIHANDLE;
typedef gunichar2 WCHAR;

#define ERROR_SUCCESS               0
#define ERROR_INVALID_HANDLE        6
#define ERROR_INVALID_PARAMETER     87
#define ERROR_MORE_DATA             234
#define ERROR_NO_MORE_ITEMS         259
#define ERROR_FUNCTION_FAILED       1627

/* MsiOpenDatabase persist modes (passed as small numbers in place of a path). */
#define MSIDBOPEN_READONLY      0
#define MSIDBOPEN_TRANSACT      1

/* MsiDatabaseIsTablePersistent answers. */
#define MSICONDITION_FALSE  0
#define MSICONDITION_TRUE   1
#define MSICONDITION_NONE   2
#define MSICONDITION_ERROR  3

/* Windows error codes in the order of LibmsiResultError. */
static const UINT result_codes[] = {
    0, 5, 6, 8, 13, 14, 87, 110, 120, 234, 1168, 1246, 1608, 1615, 1616, 1627, 1628, 1629, 1804
};

static GMutex lock;
static GPtrArray *handles;

static MSIHANDLE alloc_handle(gpointer obj)
{
    MSIHANDLE h = 0;
    guint i;

    if (!obj)
        return 0;
    g_mutex_lock(&lock);
    if (!handles)
        handles = g_ptr_array_new();
    for (i = 0; i < handles->len && g_ptr_array_index(handles, i); i++)
        ;
    if (i == handles->len)
        g_ptr_array_add(handles, obj);
    else
        g_ptr_array_index(handles, i) = obj;
    h = i + 1;
    g_mutex_unlock(&lock);
    return h;
}

/* The object of a handle if it is of the given type, else NULL (no reference added). */
static gpointer get_object(MSIHANDLE h, GType type)
{
    gpointer obj = NULL;

    g_mutex_lock(&lock);
    if (handles && h > 0 && h <= handles->len)
        obj = g_ptr_array_index(handles, h - 1);
    g_mutex_unlock(&lock);
    return obj && G_TYPE_CHECK_INSTANCE_TYPE(obj, type) ? obj : NULL;
}

#define DATABASE(h) ((LibmsiDatabase *)get_object(h, LIBMSI_TYPE_DATABASE))
#define QUERY(h)    ((LibmsiQuery *)get_object(h, LIBMSI_TYPE_QUERY))
#define RECORD(h)   ((LibmsiRecord *)get_object(h, LIBMSI_TYPE_RECORD))

static UINT error_code(GError *err)
{
    UINT code = ERROR_FUNCTION_FAILED;

    if (!err)
        return ERROR_FUNCTION_FAILED;
    if (err->domain == LIBMSI_RESULT_ERROR && err->code > 0 &&
        err->code < (gint)G_N_ELEMENTS(result_codes))
        code = result_codes[err->code];
    g_error_free(err);
    return code;
}

static gchar *to_utf8(const WCHAR *s)
{
    return s ? g_utf16_to_utf8(s, -1, NULL, NULL, NULL) : NULL;
}

/* Copies a UTF-8 string into a caller's UTF-16 buffer of *size characters, the
   Windows way: *size gets the length without the terminator, ERROR_MORE_DATA if
   it does not fit. */
static UINT copy_out(const gchar *value, WCHAR *buf, UINT *size)
{
    glong len = 0;
    WCHAR *w = g_utf8_to_utf16(value ? value : "", -1, NULL, &len, NULL);
    UINT rc = ERROR_SUCCESS;

    if (!w)
        return ERROR_FUNCTION_FAILED;
    if (buf && size && *size > 0) {
        glong n = len < (glong)*size ? len : (glong)*size - 1;
        memcpy(buf, w, n * sizeof(WCHAR));
        buf[n] = 0;
    }
    if (size) {
        if (buf && (glong)*size <= len)
            rc = ERROR_MORE_DATA;
        *size = (UINT)len;
    }
    g_free(w);
    return rc;
}

UINT MsiCloseHandle(MSIHANDLE h)
{
    gpointer obj = NULL;

    g_mutex_lock(&lock);
    if (handles && h > 0 && h <= handles->len) {
        obj = g_ptr_array_index(handles, h - 1);
        g_ptr_array_index(handles, h - 1) = NULL;
    }
    g_mutex_unlock(&lock);
    if (!obj)
        return h ? ERROR_INVALID_HANDLE : ERROR_SUCCESS;
    g_object_unref(obj);
    return ERROR_SUCCESS;
}

/* libmsi keeps no error record: there is none to give, so DTF words the error itself. */
MSIHANDLE MsiGetLastErrorRecord(void)
{
    return 0;
}

/* The persist argument is a mode number: read-only or transacted. libmsi is given
   no output path: with one it deletes that file when the database is freed without
   a commit; without one it commits to the package itself and leaves the package as
   it was otherwise. */
UINT MsiOpenDatabaseW(const WCHAR *path, const WCHAR *persist, MSIHANDLE *handle)
{
    guintptr mode = (guintptr)persist;
    GError *err = NULL;
    LibmsiDatabase *db;
    gchar *file;

    if (!path || !handle || (mode != MSIDBOPEN_READONLY && mode != MSIDBOPEN_TRANSACT))
        return ERROR_INVALID_PARAMETER;
    file = to_utf8(path);
    db = libmsi_database_new(file, mode == MSIDBOPEN_TRANSACT ? LIBMSI_DB_FLAGS_TRANSACT
                             : LIBMSI_DB_FLAGS_READONLY, NULL, &err);
    g_free(file);
    if (!db)
        return error_code(err);
    *handle = alloc_handle(db);
    return ERROR_SUCCESS;
}

UINT MsiDatabaseCommit(MSIHANDLE hdb)
{
    LibmsiDatabase *db = DATABASE(hdb);
    GError *err = NULL;

    if (!db)
        return ERROR_INVALID_HANDLE;
    return libmsi_database_commit(db, &err) ? ERROR_SUCCESS : error_code(err);
}

UINT MsiDatabaseOpenViewW(MSIHANDLE hdb, const WCHAR *query, MSIHANDLE *view)
{
    LibmsiDatabase *db = DATABASE(hdb);
    GError *err = NULL;
    LibmsiQuery *q;
    gchar *sql;

    if (!db)
        return ERROR_INVALID_HANDLE;
    if (!query || !view)
        return ERROR_INVALID_PARAMETER;
    sql = to_utf8(query);
    q = libmsi_query_new(db, sql, &err);
    g_free(sql);
    if (!q)
        return error_code(err);
    *view = alloc_handle(q);
    return ERROR_SUCCESS;
}

UINT MsiDatabaseGetPrimaryKeysW(MSIHANDLE hdb, const WCHAR *table, MSIHANDLE *record)
{
    LibmsiDatabase *db = DATABASE(hdb);
    GError *err = NULL;
    LibmsiRecord *rec;
    gchar *name;

    if (!db)
        return ERROR_INVALID_HANDLE;
    if (!table || !record)
        return ERROR_INVALID_PARAMETER;
    name = to_utf8(table);
    rec = libmsi_database_get_primary_keys(db, name, &err);
    g_free(name);
    if (!rec)
        return error_code(err);
    *record = alloc_handle(rec);
    return ERROR_SUCCESS;
}

int MsiDatabaseIsTablePersistentW(MSIHANDLE hdb, const WCHAR *table)
{
    LibmsiDatabase *db = DATABASE(hdb);
    GError *err = NULL;
    gboolean persistent;
    gchar *name;

    if (!db || !table)
        return MSICONDITION_ERROR;
    name = to_utf8(table);
    persistent = libmsi_database_is_table_persistent(db, name, &err);
    g_free(name);
    if (err) {
        g_error_free(err);
        return MSICONDITION_NONE;
    }
    return persistent ? MSICONDITION_TRUE : MSICONDITION_FALSE;
}

UINT MsiViewExecute(MSIHANDLE hview, MSIHANDLE hrec)
{
    LibmsiQuery *q = QUERY(hview);
    LibmsiRecord *rec = hrec ? RECORD(hrec) : NULL;
    GError *err = NULL;

    if (!q || (hrec && !rec))
        return ERROR_INVALID_HANDLE;
    return libmsi_query_execute(q, rec, &err) ? ERROR_SUCCESS : error_code(err);
}

UINT MsiViewFetch(MSIHANDLE hview, MSIHANDLE *record)
{
    LibmsiQuery *q = QUERY(hview);
    GError *err = NULL;
    LibmsiRecord *rec;

    if (!q)
        return ERROR_INVALID_HANDLE;
    if (!record)
        return ERROR_INVALID_PARAMETER;
    rec = libmsi_query_fetch(q, &err);
    if (!rec)
        return err ? error_code(err) : ERROR_NO_MORE_ITEMS;
    *record = alloc_handle(rec);
    return ERROR_SUCCESS;
}

UINT MsiViewGetColumnInfo(MSIHANDLE hview, UINT info, MSIHANDLE *record)
{
    LibmsiQuery *q = QUERY(hview);
    GError *err = NULL;
    LibmsiRecord *rec;

    if (!q)
        return ERROR_INVALID_HANDLE;
    if (!record || info > LIBMSI_COL_INFO_TYPES)
        return ERROR_INVALID_PARAMETER;
    rec = libmsi_query_get_column_info(q, info, &err);
    if (!rec)
        return error_code(err);
    *record = alloc_handle(rec);
    return ERROR_SUCCESS;
}

MSIHANDLE MsiCreateRecord(UINT count)
{
    return alloc_handle(libmsi_record_new(count));
}

UINT MsiRecordGetFieldCount(MSIHANDLE hrec)
{
    LibmsiRecord *rec = RECORD(hrec);

    return rec ? libmsi_record_get_field_count(rec) : (UINT)-1;
}

UINT MsiRecordGetStringW(MSIHANDLE hrec, UINT field, WCHAR *buf, UINT *size)
{
    LibmsiRecord *rec = RECORD(hrec);
    gchar *value;
    UINT rc;

    if (!rec)
        return ERROR_INVALID_HANDLE;
    value = libmsi_record_get_string(rec, field);
    rc = copy_out(value, buf, size);
    g_free(value);
    return rc;
}

UINT MsiRecordSetStringW(MSIHANDLE hrec, UINT field, const WCHAR *value)
{
    LibmsiRecord *rec = RECORD(hrec);
    gchar *s;
    gboolean ok;

    if (!rec)
        return ERROR_INVALID_HANDLE;
    s = to_utf8(value);
    ok = libmsi_record_set_string(rec, field, s);
    g_free(s);
    return ok ? ERROR_SUCCESS : ERROR_INVALID_PARAMETER;
}
