/*
 * Adds a property lookup on JsonElement that compares names with a caller-chosen StringComparison,
 * which lets JsonUtils match keys case-insensitively.
 */
using System;
using System.Text.Json;

namespace SharedUtils.Extensions;

public static class JsonElementExtensions
{
    public static bool TryGetProperty(this JsonElement self, string propertyName, out JsonElement value, StringComparison comparison)
    {
        if (self.ValueKind != JsonValueKind.Object)
        {
            throw new InvalidOperationException($"Unexpected ValueKind instead of Object: {self.ValueKind}");
        }

        foreach (var property in self.EnumerateObject())
        {
            // The scan follows document order, so if several names match under the comparison, the
            // first one wins.
            if (string.Equals(property.Name, propertyName, comparison))
            {
                value = property.Value;
                return true;
            }
        }
        value = default;
        return false;
    }
}
