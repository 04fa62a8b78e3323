/*
 * Checks the command-line entry point's usage errors and the rejection of badly formed licence
 * keys.
 */
using System;
using System.IO;
using SPAInternal;
using Xunit;

namespace SPA.Tests
{
    public class LicenceTests
    {
        [Fact]
        public void StartWithoutCommandPrintsUsage()
        {
            StringWriter error = new StringWriter();
            // Console.Error is swapped for a StringWriter so the usage text can be checked, and it
            // is restored in finally even when an assertion fails.
            TextWriter saved = Console.Error;
            Console.SetError(error);
            try
            {
                // No arguments, a command without a file and an unknown command each return exit
                // code 1.
                Assert.Equal(1, Program.Main(new string[0]));
                Assert.Equal(1, Program.Main(new[] { "score" }));
                Assert.Equal(1, Program.Main(new[] { "unknown", "plan.xml" }));
            }
            finally
            {
                Console.SetError(saved);
            }
            Assert.Contains("Usage: SPA.exe <command> [file]", error.ToString());
        }

        [Theory]
        [InlineData("")]
        [InlineData("Belrovel.Software")]
        [InlineData("Belrovel.XYZ.5.1A2B3C.204")]
        [InlineData("Belrovel.FFFF.5.1A2B3C.204")]
        public void MalformedKeysAndBadChecksumsAreRefused(string key)
        {
            // Each key is either malformed or fails its checksum, so every case must be refused.
            Assert.False(KeyManager.IsKeyValid(key));
        }
    }
}
