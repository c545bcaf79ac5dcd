/*
 * Wraps a list of notifications in a JSON object under the key "notifications".
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace WebService.Contracts.Results.Collections
{
    public class NotificationCollection
    {
        [JsonPropertyName("notifications")]
        public List<Notification> Notifications { get; set; }
    }
}
