/*
 * Declares an empty ArchiveUtils class with no members in this namespace.
 */
namespace BelteVia.ArchiveUtils {
public class ArchiveUtils {
}
}
