/*
 * Checks that an option value holding a newline, a tab and a backslash survives a reload
 * unchanged, and that a removed option gives the caller's default.
 */
using Xunit;

public class SettingsTests
{
    [Fact]
    public void OptionValueWrittenByOneRunIsReadByTheNext()
    {
        TorbeLio.SetOptionValue("Test option", "first line\nsecond\tline \\ end");
        TorbeLio.Reload();
        Assert.Equal("first line\nsecond\tline \\ end", TorbeLio.GetOptionValue("Test option", ""));
        TorbeLio.RemoveOptionValue("Test option");
        TorbeLio.Reload();
        Assert.Equal("gone", TorbeLio.GetOptionValue("Test option", "gone"));
    }
}
