/*
 * Checks how CommandLineParser.ParseArgumentList turns raw arguments into Arguments: which
 * switches are kept, how the options after a feature switch attach to it as sub-arguments, and how
 * one switch splits into name and value at a colon or a trailing plus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dashboard.Helpers;
using Dashboard.Models;
using Xunit;

namespace Dashboard.Tests
{
    public class CommandLineTests
    {
        /// <summary>
        /// The parser fills a list the caller passes in, so each call starts with a fresh one.
        /// </summary>
        private static List<Argument> Parse(params string[] args)
        {
            var arguments = new List<Argument>();
            new CommandLineParser().ParseArgumentList(args, arguments);
            return arguments;
        }

        [Fact]
        public void FeatureSwitchCarriesItsParameters()
        {
            // The program path and -Orphan:1 leave no entry. The -VasServer and -RootFolder
            // options attach to the first /F, and the value with a space is kept whole.
            var arguments = Parse("Dashboard.exe", "-Orphan:1", "/F:victorclient", "-VasServer:vas01", @"-RootFolder:C:\Setup Files", "/F:NoSuchProduct");

            Assert.Equal(2, arguments.Count);
            Assert.Equal(new[] { "F", "victorclient" }, new[] { arguments[0].Name, arguments[0].Value });
            Assert.Equal(new[] { "VasServer=vas01", @"RootFolder=C:\Setup Files" }, arguments[0].SubArguments.Select(a => a.Name + "=" + a.Value));
            Assert.Empty(arguments[1].SubArguments);
        }

        /// <summary>
        /// With no separator the value is null, and "/F:" gives an empty string, not null.
        /// </summary>
        [Theory]
        [InlineData("/UPGRADE", "UPGRADE", null)]
        [InlineData("/debug+", "debug", "+")]
        [InlineData(@"/SOURCE:D:\ISO", "SOURCE", @"D:\ISO")]
        [InlineData("/F:", "F", "")]
        public void SwitchNameAndValue(string text, string name, string value)
        {
            var argument = Parse(text).Single();
            Assert.Equal(name, argument.Name);
            Assert.Equal(value, argument.Value);
        }
    }
}
