/*
 * Pulls an app-settings payload out of the command-line arguments, writes it into the app
 * settings, and returns the remaining arguments. Outcomes are queued as logging actions and
 * replayed once LogPendingMessages receives a logger or service provider. Any exception during
 * processing becomes a queued warning instead of ending startup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SharedUtils.Helpers;
using WebService.Contracts.Configuration;

namespace WebService.Helpers
{
	public class StartupArgumentParser
	{
		private readonly List<Action<ILogger>> _logActions = new List<Action<ILogger>>();

		public string[] ParseArguments (string[] args)
		{
			List<string> argsList = args.ToList();

			try
			{
				ProcessAppSettings (argsList);
			}
			catch (Exception ex)
			{
				_logActions.Add(logger => logger.LogWarning(EventIds.SystemConfigIssue, ex, "There was a problem processing the system configuration. Some / all settings might have been ignored; see exception for more details"));
			}

			return argsList.ToArray();
		}

		private void ProcessAppSettings (List<string> args)
		{
			// Both arguments are removed from the list even if the payload is rejected later.
			string settingsString = ExtractArgument (args, "--appSettings", true);
			string timestamp = ExtractArgument (args, "--timestamp", true);

			if (settingsString == null || timestamp == null)
				return;

			// The timestamp is a Windows file time in UTC. A stamp older than five minutes, such
			// as one from ten minutes ago, returns without changes. A future stamp gives a
			// negative age and passes.
			if (!long.TryParse (timestamp, out var timestampLong))
				return;
			var timestampDate = DateTime.FromFileTimeUtc (timestampLong);

			if (DateTime.UtcNow - timestampDate > TimeSpan.FromMinutes(5))
				return;

			// --plainText is consumed only once the timestamp checks pass; otherwise it stays in
			// the returned arguments.
			var plainText = ExtractSwitch (args, "--plainText", true);

			string settingsStringDecrypted = plainText
				? settingsString
				: EncryptionUtils.DecryptText (settingsString, EncryptionUtils.DefaultSettingsKey);

			if (string.IsNullOrWhiteSpace (settingsStringDecrypted))
				return;

			var settingsPairs = new Dictionary<string, string>();

			// Pairs are separated by ';'. An entry without '=' is skipped, a value may contain
			// further '=', and a repeated key keeps its last value. For example, 'A=1;B=x=y' gives
			// A→1 and B→x=y.
			var settingPairsSplit = settingsStringDecrypted.Split(";");
			foreach (var item in settingPairsSplit)
			{
				int idx = item.IndexOf('=');
				if (idx < 0)
					continue;
				settingsPairs[item[..idx]] = item[(idx+1)..];
			}

			string settingsJson = JsonUtils.Process (settingsPairs);
		
			FileUtils.UpdateAppSettings (settingsJson, WebServiceOptions.DefaultMediaLocation, true, (ex, msg) =>
			{
				_logActions.Add(logger => logger.LogWarning(EventIds.SystemConfigIssue, ex, msg));
			});

			_logActions.Add(logger => logger.LogInformation (EventIds.SystemConfigChanged, "The system configuration has been updated based on the startup arguments"));
		}

		private static string ExtractArgument (List<string> args, string name, bool remove = true)
		{
			int argIdx = args.IndexOf(name);
			if (argIdx < 0 || argIdx + 1 >= args.Count)
				return null;

			string result = args[argIdx + 1];

			if (remove)
				args.RemoveRange(argIdx, 2);
			return result;
		}

		private static bool ExtractSwitch (List<string> args, string name, bool remove = true)
		{
			int argIdx = args.IndexOf(name);
			if (argIdx < 0)
				return false;

			if (remove)
				args.RemoveAt(argIdx);

			return true;
		}

		public void LogPendingMessages (IServiceProvider serviceProvider)
		{
			if (_logActions.Count == 0)
				return;

			using var scope = serviceProvider.CreateScope();
			var logger = serviceProvider.GetRequiredService<ILogger<StartupArgumentParser>>();
			LogPendingMessages (logger);
		}

		public void LogPendingMessages (ILogger logger)
		{
			foreach (var action in _logActions)
				action (logger);
			// Clearing the queue means a second call logs nothing.
			_logActions.Clear();
		}
	}
}
