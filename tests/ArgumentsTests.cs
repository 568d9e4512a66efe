/*
 * Checks that Arguments reads switches written with -, -- or /. Values may be joined by = or :, or
 * follow as the next token; quotes are stripped and a bare switch reads "true".
 */
using Xunit;

namespace GetWeatherChangeSplash.Tests
{
    public class ArgumentsTests
    {
        [Fact]
        public void SwitchesAndValuesFollowTheRules()
        {
            Arguments arguments = new Arguments(new string[]
            {
                "-a", "one", "--b=two", "/c:three", "-d", "\"four five\"", "-e", "-a", "again",
                "-s", @"C:\Program Files (x86)\Images\Splash.png", "-F"
            });

            Assert.Equal("one", arguments["a"]);
            Assert.Equal("two", arguments["b"]);
            Assert.Equal("three", arguments["c"]);
            Assert.Equal("four five", arguments["d"]);
            Assert.Equal("true", arguments["e"]);
            Assert.Equal("true", arguments["f"]);
            // The second -a with "again" does not replace the first value. Upper-case A still
            // finds it, so key lookup ignores case.
            Assert.Equal("one", arguments["A"]);
            Assert.Null(arguments["g"]);
            Assert.Equal(@"C:\Program Files (x86)\Images\Splash.png", arguments["s"]);
        }
    }
}
