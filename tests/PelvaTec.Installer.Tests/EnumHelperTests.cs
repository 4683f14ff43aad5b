/*
 * Checks EnumHelper on an enum where only Full has a Description: GetDescription gives that text
 * or else the member name, and ParseEnum takes either.
 */
using System;
using System.ComponentModel;
using EnumHelpers;
using Xunit;

namespace PelvaTec.Installer.Tests
{
    public class EnumHelperTests
    {
        private enum Edition
        {
            [Description("Full Install")]
            Full,
            Minimal
        }

        [Fact]
        public void DescribesAndParsesByDescriptionOrName()
        {
            Assert.Equal("Full Install", EnumHelper.GetDescription(Edition.Full));
            Assert.Equal("Minimal", EnumHelper.GetDescription(Edition.Minimal));
            Assert.Equal(Edition.Full, EnumHelper.ParseEnum(typeof(Edition), "Full Install"));
            Assert.Equal(Edition.Full, EnumHelper.ParseEnum(typeof(Edition), "Full"));
            // With true as the last argument, ParseEnumByDescription matched text that differs
            // from the description only in case.
            Assert.Equal(Edition.Full, EnumHelper.ParseEnumByDescription(typeof(Edition), "FULL install", true));
        }

        [Fact]
        public void UnknownTextThrows()
        {
            // Without that flag, text differing only in case matched nothing and threw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => EnumHelper.ParseEnum(typeof(Edition), "full install"));
        }
    }
}
