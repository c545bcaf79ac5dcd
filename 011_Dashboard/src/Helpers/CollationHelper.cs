/*
 * Picks the SQL Server collation for a Windows culture name. It tries the full culture name first,
 * then the language part before the first hyphen, then a fixed default.
 */
using System;
using System.Collections.Generic;

namespace Dashboard.Helpers
{
    /// <summary>
    /// Every lookup ignores case, so "ZH-tw" finds the same entry as "zh-TW".
    /// </summary>
    public static class CollationHelper
    {
        /// <summary>
        /// Used for en-US and for any culture whose full name and language are both unlisted.
        /// </summary>
        private const string DefaultCollation = "SQL_Latin1_General_CP1_CI_AS";

        /// <summary>
        /// Server collations that SQL Server Setup chooses for a Windows locale, by culture name
        /// and, failing that, by language.
        /// </summary>
        private static readonly Dictionary<string, string> Collations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "en-US", DefaultCollation },
            { "zh-CN", "Chinese_PRC_CI_AS" },
            { "zh-SG", "Chinese_PRC_CI_AS" },
            { "zh-TW", "Chinese_Taiwan_Stroke_CI_AS" },
            { "zh-HK", "Chinese_Taiwan_Stroke_CI_AS" },
            { "en", "Latin1_General_CI_AS" },
            { "de", "Latin1_General_CI_AS" },
            { "fr", "French_CI_AS" },
            { "it", "Latin1_General_CI_AS" },
            { "nl", "Latin1_General_CI_AS" },
            { "pt", "Latin1_General_CI_AS" },
            { "es", "Modern_Spanish_CI_AS" },
            { "ja", "Japanese_CI_AS" },
            { "ko", "Korean_Wansung_CI_AS" },
            { "ru", "Cyrillic_General_CI_AS" },
            { "uk", "Ukrainian_CI_AS" },
            { "pl", "Polish_CI_AS" },
            { "cs", "Czech_CI_AS" },
            { "hu", "Hungarian_CI_AS" },
            { "tr", "Turkish_CI_AS" },
            { "el", "Greek_CI_AS" },
            { "he", "Hebrew_CI_AS" },
            { "ar", "Arabic_CI_AS" },
            { "th", "Thai_CI_AS" },
            { "vi", "Vietnamese_CI_AS" },
            { "sv", "Finnish_Swedish_CI_AS" },
            { "fi", "Finnish_Swedish_CI_AS" },
            { "da", "Danish_Norwegian_CI_AS" },
            { "nb", "Danish_Norwegian_CI_AS" }
        };

        /// <summary>
        /// E.g. "fr-FR" gives "French_CI_AS"; an unlisted culture gives SQL_Latin1_General_CP1_CI_AS.
        /// </summary>
        public static string GetSQLCollation(string cultureName)
        {
            string collation;
            // The full name is tried first so that regional entries win. For example, "zh-TW"
            // gives Chinese_Taiwan_Stroke_CI_AS, and "en-US" gives the default, not the "en"
            // entry. A null name throws from the dictionary lookup.
            if (Collations.TryGetValue(cultureName, out collation))
                return collation;
            // "en-GB" is not listed, so "en" gives Latin1_General_CI_AS. "zh-MO" reduces to "zh",
            // which is not listed either, so it falls to SQL_Latin1_General_CP1_CI_AS.
            var language = cultureName.Split('-')[0];
            return Collations.TryGetValue(language, out collation) ? collation : DefaultCollation;
        }
    }
}
