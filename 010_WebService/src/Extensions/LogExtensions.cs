/*
 * Turns values into log text and writes a Debug entry for an incoming controller request with its
 * method, path and remote IP. The object overload renders each public property as an indented '-
 * Name: value' entry, and the sequence overload joins the entries with ', '.
 */
using System.Linq;

namespace WebService.Extensions
{
	using System.Collections.Generic;
	using System.Reflection;
	using Microsoft.AspNetCore.Mvc;
	using Microsoft.Extensions.Logging;
	using WebService.Helpers;

	public static class LogExtensions
	{
		public static string ToLogString<T> (this IEnumerable<T> self)
		{
			if (self == null)
				return null;
			return string.Join(", ", self);
		}

		public static string ToLogString (this object self, int indent = 0, bool includeNull = true)
		{
			if (self == null)
				return null;

			var indentStr = new string(' ', indent);

			var lines = new List<string>();
			foreach (var prop in self.GetType().GetProperties())
			{
				var val = prop.GetValue(self);
				// With includeNull true (the default), a null property prints with an empty value.
				if (val != null || includeNull)
					lines.Add ($"{indentStr}- {prop.Name}: {val}");
			}

			// No properties, or only null ones when they are excluded, yield null rather than
			// empty text.
			if (lines.Count <= 0)
				return null;
			return lines.ToLogString();
		}

		public static void LogRequest (this ILogger self, ControllerBase controller)
		{
			// Method and path are interpolated into the template itself, while {remoteIp} stays a
			// structured placeholder filled by the next argument.
			var message = $"{controller.Request.Method} {controller.Request.Path.Value}\n" +
				"Remote IP: {remoteIp}";

			self.LogDebug (EventIds.RequestReceived, message, controller.HttpContext.Connection.RemoteIpAddress);
		}

		public static void LogRequest (this ControllerBase controller, ILogger self) => self.LogRequest (controller);

		public static void LogRequest (this ControllerBase controller, ILogger self, string message, params object[] args) => self.LogRequest (controller, message, args);

		public static void LogRequest (this ILogger self, ControllerBase controller, string message, params object[] args)
		{
			var message2 = $"{controller.Request.Method} {controller.Request.Path.Value}\n" +
				"Remote IP: {remoteIp}\n" +
				message;

			// The remote IP goes first so it fills {remoteIp}; the caller's arguments then fill
			// the placeholders in message in order.
			var args1 = new List<object>() { controller.HttpContext.Connection.RemoteIpAddress };
			args1.AddRange (args);

			self.LogDebug (EventIds.RequestReceived, message2, args1.ToArray());
		}
	}
}
