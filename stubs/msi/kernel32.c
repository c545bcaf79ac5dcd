/*
 * Stand-in for kernel32.dll's FormatMessageW on Linux, for the DTF assemblies
 * (Microsoft.Deployment.WindowsInstaller) that MSITool runs under mono: DTF asks it
 * for the system text of the error code an Msi* call returned (see msi.c) before
 * it throws. Only system messages are known, in English, for the codes msi.c returns.
 */
#include <string.h>
#include <glib.h>

#define FORMAT_MESSAGE_FROM_SYSTEM 0x1000

static const struct { guint code; const char *text; } messages[] = {
    { 5, "Access is denied." },
    { 6, "The handle is invalid." },
    { 8, "Not enough memory resources are available to process this command." },
    { 13, "The data is invalid." },
    { 14, "Not enough memory resources are available to complete this operation." },
    { 87, "The parameter is incorrect." },
    { 110, "The system cannot open the device or file specified." },
    { 120, "This function is not supported on this system." },
    { 234, "More data is available." },
    { 259, "No more data is available." },
    { 1168, "Element not found." },
    { 1246, "The operation should continue." },
    { 1608, "Unknown property." },
    { 1615, "The SQL query syntax is invalid or unsupported." },
    { 1616, "A record field does not exist." },
    { 1627, "Function failed during execution." },
    { 1628, "Invalid or unknown table specified." },
    { 1629, "Data supplied is of wrong type." },
    { 1804, "The specified datatype is invalid." },
};

/* Returns the length written without the terminator, or 0 if the code is unknown. */
guint FormatMessageW(guint flags, const void *source, guint id, guint lang,
                     gunichar2 *buf, guint size, void *args)
{
    guint i;
    glong len = 0;
    gunichar2 *w;

    if (!(flags & FORMAT_MESSAGE_FROM_SYSTEM) || !buf)
        return 0;
    for (i = 0; i < G_N_ELEMENTS(messages) && messages[i].code != id; i++)
        ;
    if (i == G_N_ELEMENTS(messages))
        return 0;
    w = g_utf8_to_utf16(messages[i].text, -1, NULL, &len, NULL);
    if (len >= (glong)size)
        len = 0;
    else
        memcpy(buf, w, (len + 1) * sizeof(gunichar2));
    g_free(w);
    return (guint)len;
}
