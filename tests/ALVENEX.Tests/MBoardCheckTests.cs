/*
 * Checks that SCPICommand.CommandTest runs a check named inside a colon-separated string and
 * answers OK, NO for a rejected value, or N/A for an unknown name.
 */
using Tool.MainBoardCheck.SCommandsCollection;
using Xunit;

namespace ALVENEX.Tests
{
    public class MBoardCheckTests
    {
        [Fact]
        public void TestCommandsAreDispatchedByName()
        {
            Assert.Equal("OK", SCPICommand.CommandTest("255:W:BACKLIGHT:80"));
            Assert.Equal("NO", SCPICommand.CommandTest("255:W:BACKLIGHT:-5"));
            Assert.Equal("N/A", SCPICommand.CommandTest("255:W:NOSUCHTEST"));
        }
    }
}
