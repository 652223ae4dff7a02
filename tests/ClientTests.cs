using System.IO;
using RTCV.NetCore;
using Xunit;

// One class: the client's state is static, and xunit runs classes in parallel.
public class ClientTests
{
    [Fact]
    public void CheckCommandMatchesExactlyAndTheFirstBranchWins()
    {
        Assert.Equal(COMMANDS.LOAD_ROM, Module1.CheckCommand("Remote_LoadROM"));
        Assert.Equal(COMMANDS.UNKNOWN, Module1.CheckCommand("remote_loadrom"));
        Assert.Equal(COMMANDS.CLOSE_EMULATOR, Module1.CheckCommand("Remote_EventCloseEmulator"));
    }

    [Fact]
    public void NullIsNotAnAdvancedMessage()
    {
        Assert.False(Module1.IsAdvancedMessage(null));
    }

    [Fact]
    public void LoadWindowPositionReadsTheIniOrLeavesTheWindow()
    {
        string ini = VanguardClient.configPaths[0];
        EmulatorWindow.X = 7;
        EmulatorWindow.Y = 8;
        VanguardClient.LoadWindowPosition();
        Assert.Equal((7, 8), (EmulatorWindow.X, EmulatorWindow.Y));

        Directory.CreateDirectory(Path.GetDirectoryName(ini));
        File.WriteAllText(ini, "[Graphics]\nWindowX = 120\nWindowY = -4\n");
        VanguardClient.LoadWindowPosition();
        File.Delete(ini);
        Assert.Equal((120, -4), (EmulatorWindow.X, EmulatorWindow.Y));
    }
}
