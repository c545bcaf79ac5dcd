/*
 * Works on JSON with System.Text.Json: it finds property names repeated within an object,
 * deep-merges two documents into indented text, and turns flat colon-separated key/value pairs
 * into nested JSON. Merge hands off to MergeObjects or MergeArrays. These recurse into each other,
 * write straight into one Utf8JsonWriter, and use the TryGetProperty extension to pair properties
 * with the chosen case rule.
 */
using SharedUtils.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace SharedUtils.Helpers;

public static class JsonUtils
{
    public static List<string> FindDuplicates(JsonElement root, bool ignoreCase = true, string separator = ":")
    {
        var result = new List<string>();
        // Paths are built up as lists of segments and joined with separator only when a duplicate
        // is recorded.
        FindDuplicates(root, ignoreCase, separator, result, new List<string>());
        return result;
    }

    private static void FindDuplicates(JsonElement root, bool ignoreCase, string separator, List<string> result, List<string> path)
    {
        switch (root.ValueKind)
        {
            case JsonValueKind.Array:
                foreach (var (child, index) in root.EnumerateArray().Select((x, i) => (x, i)))
                {
                    // Each child gets its own copy of the path, so siblings never see each other's
                    // segments.
                    var newPath = new List<string>(path);
                    if (newPath.Count > 0)
                    {
                        // Array indices are added to the last segment rather than as a new one;
                        // for example, path ["a","b"] with index 2 becomes "a:b[2]" when joined.
                        newPath[newPath.Count - 1] += $"[{index}]";
                    }
                    else
                    {
                        // A root array has no segment to extend, so its index becomes the first
                        // segment, for example "[0]".
                        newPath.Add($"[{index}]");
                    }
                    FindDuplicates(child, ignoreCase, separator, result, newPath);
                }
                break;

            case JsonValueKind.Object:
                var actual = new HashSet<string>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
                var nonDuplicated = new List<JsonProperty>();
                foreach (var property in root.EnumerateObject())
                {
                    // Every occurrence after the first is reported, so a name that appears three
                    // times yields two entries with the same path.
                    if (actual.Contains(property.Name))
                    {
                        var duplicatePath = new List<string>(path);
                        duplicatePath.Add(property.Name);
                        result.Add(string.Join(separator, duplicatePath));
                    }
                    else
                    {
                        nonDuplicated.Add(property);
                    }
                    actual.Add(property.Name);
                }

                // Only the first occurrence of each name is searched further; the values under
                // duplicate names are not.
                foreach (var property in nonDuplicated)
                {
                    var newPath = new List<string>(path);
                    newPath.Add(property.Name);
                    FindDuplicates(property.Value, ignoreCase, separator, result, newPath);
                }
                break;
        }
    }

    public static string Merge(string originalJson, string newContent, bool ignoreNull = false, bool ignoreCase = true)
    {
        using var doc1 = JsonDocument.Parse(originalJson);
        using var doc2 = JsonDocument.Parse(newContent);

        return Merge(doc1.RootElement, doc2.RootElement, ignoreNull, ignoreCase);
    }

    public static string Merge(JsonElement root1, JsonElement root2, bool ignoreNull = false, bool ignoreCase = true)
    {
        if (root1.ValueKind != JsonValueKind.Array && root1.ValueKind != JsonValueKind.Object)
            throw new InvalidOperationException($"The first JSON root must be a container type. Instead it is {root1.ValueKind}.");

        if (root1.ValueKind != root2.ValueKind)
            throw new InvalidOperationException($"JSON container type mismatch ({root1.ValueKind} vs {root2.ValueKind})");

        using var stream = new MemoryStream();
        // The writer is disposed at the end of this inner block so it flushes into the stream
        // before the bytes are read.
        using (var jsonWriter = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
        {
            if (root1.ValueKind == JsonValueKind.Array)
            {
                MergeArrays(jsonWriter, root1, root2);
            }
            else
            {
                MergeObjects(jsonWriter, root1, root2, ignoreNull, ignoreCase);
            }
        }

        stream.Seek(0, SeekOrigin.Begin);
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    public static string Process(IEnumerable<KeyValuePair<string, string>> data, bool ignoreCase = true)
    {
        // For example, the pairs ("A:B","1") and ("A:C","2") produce {"A":{"B":"1","C":"2"}}.
        var result = new Dictionary<string, object>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
        foreach (var pair in data)
        {
            // Empty components are dropped, so "A::B" and "A:B" map to the same path. A key with
            // no components at all makes the final index -1, which throws.
            var keyComponents = pair.Key.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

            var current = result;
            for (var ix = 0; ix < keyComponents.Length - 1; ix++)
            {
                // If an intermediate key holds a plain string, it is replaced by a new dictionary,
                // so later nested keys win over an earlier plain value.
                if (!current.TryGetValue(keyComponents[ix], out var obj) || obj is not Dictionary<string, object> subDictionary)
                {
                    subDictionary = new Dictionary<string, object>(ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
                    current[keyComponents[ix]] = subDictionary;
                }
                current = subDictionary;
            }
            // Assigning the last component overwrites any earlier value, including a subtree built
            // by earlier pairs.
            current[keyComponents[keyComponents.Length - 1]] = pair.Value;
        }

        return JsonSerializer.Serialize(result, new JsonSerializerOptions { WriteIndented = true });
    }

    private static void MergeObjects(Utf8JsonWriter jsonWriter, JsonElement root1, JsonElement root2, bool ignoreNull, bool ignoreCase)
    {
        var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

        jsonWriter.WriteStartObject();
        // Write all the properties of the first document.
        // If a property exists in both documents either:
        // * Merge them, if the value kinds match (e.g. both are objects or arrays).
        // * Completely override the value of the first with the second, if the value kinds do not match.
        // This avoids invalid JSON due to duplicate properties (e.g. merging a string with an object).
        foreach (var property in root1.EnumerateObject())
        {
            string propertyName = property.Name;

            // A property present in both documents is taken from root2 unless that value is null
            // and ignoreNull is set; in that case root1's value is written through the else
            // branch.
            if (root2.TryGetProperty(propertyName, out var newValue, comparison) && (newValue.ValueKind != JsonValueKind.Null || !ignoreNull))
            {
                // The name is written with root1's casing, so a case-insensitive match keeps the
                // original spelling.
                jsonWriter.WritePropertyName(propertyName);
                var originalValue = property.Value;

                var originalValueKind = originalValue.ValueKind;
                var newValueKind = newValue.ValueKind;

                if (originalValueKind == JsonValueKind.Object && newValueKind == JsonValueKind.Object)
                {
                    MergeObjects(jsonWriter, originalValue, newValue, ignoreNull, ignoreCase);
                }
                else if (originalValueKind == JsonValueKind.Array && newValueKind == JsonValueKind.Array)
                {
                    MergeArrays(jsonWriter, originalValue, newValue);
                }
                else
                {
                    // When the kinds differ or are scalars, the second value replaces the first
                    // entirely.
                    newValue.WriteTo(jsonWriter);
                }
            }
            else
            {
                property.WriteTo(jsonWriter);
            }
        }

        // Write all the properties of the second document that are unique.
        // Properties that existed in both have already been written above.
        foreach (var property in root2.EnumerateObject())
        {
            // Keys are checked with the same comparison, so with ignoreCase a key that differs
            // only in case is not written twice.
            if (!root1.TryGetProperty(property.Name, out _, comparison))
            {
                property.WriteTo(jsonWriter);
            }
        }

        jsonWriter.WriteEndObject();
    }

    private static void MergeArrays(Utf8JsonWriter jsonWriter, JsonElement root1, JsonElement root2)
    {
        jsonWriter.WriteStartArray();

        // Write all the elements from both JSON arrays
        foreach (var element in root1.EnumerateArray())
        {
            element.WriteTo(jsonWriter);
        }

        foreach (var element in root2.EnumerateArray())
        {
            element.WriteTo(jsonWriter);
        }

        jsonWriter.WriteEndArray();
    }
}
