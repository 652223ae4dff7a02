/*
 * Tests the client by routing messages to it as the corruptor would, then checking the spec, the
 * replies and what the client sends back to "CORRUPTCORE". xunit builds a new instance for each
 * test, and its constructor restarts the client. That replaces the static spec with a fresh one
 * and re-registers both endpoints by name, so each test starts clean and records only its own
 * messages.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RTCV.CorruptCore;
using RTCV.NetCore;
using Xunit;

// One class: the client's state is static, and xunit runs classes in parallel.
public class ClientTests
{
    /// <summary>
    /// Each entry is a domain's name and size in MemoryDomains.cs order; for example, 0x100000000
    /// is 4294967296 and 0x4000 is 16384.
    /// </summary>
    private static readonly string[] Five = { "System Bus 4294967296", "Scratchpad 16384", "VRAM 2097152", "Physical RAM 33554432", "Kernel Memory 8388608" };
    private readonly List<object> told = new List<object>();

    public ClientTests()
    {
        VanguardClient.StartClient();
        // Registering after StartClient replaces the previous test's handler, so told collects
        // only this instance's payloads.
        LocalNetCoreRouter.RegisterEndpoint(message => { told.Add(((NetCoreAdvancedMessage)message).objectValue); return null; }, "CORRUPTCORE");
    }

    /// <summary>
    /// The return value is the client's reply, which is null for every command except GET_DOMAINS.
    /// </summary>
    private static object Send(string type, object value = null)
    {
        return LocalNetCoreRouter.Route("VANGUARD", type, value, true);
    }

    private static IEnumerable<string> Domains(object domains)
    {
        return ((MemoryDomainProxy[])domains).Select(domain => domain.Name + " " + domain.Size);
    }

    private static object Spec(VSPEC key)
    {
        // A key that was never set reads as null.
        return AllSpec.VanguardSpec.Get<object>(key);
    }

    [Fact]
    public void AllSpecsSentPublishesTheFiveDomains()
    {
        Send("Remote_AllSpecSent");
        // Sent twice: the first AllSpecsSent tells the corruptor true and the second tells it
        // false, as the assertion below expects.
        Send("Remote_AllSpecSent");
        Assert.Equal(Five, Domains(Spec(VSPEC.MEMORYDOMAINS_INTERFACES)));
        Assert.Equal(new object[] { true, false }, told);
        Assert.Equal(Five, Domains(Send("Remote_DomainGetDomains")));
        Assert.Equal(VanguardClient.emuDir, Spec(VSPEC.EMUDIR));
        Assert.Equal(VanguardClient.configPaths, Spec(VSPEC.CONFIG_PATHS));
    }

    [Fact]
    public void CloseGameEmptiesTheDomainsAndLoadRomBringsThemBack()
    {
        Send("Remote_CloseGame");
        // Closing the game empties the domain list and sets the ROM name to "" rather than leaving
        // it unset.
        Assert.Empty(Domains(Spec(VSPEC.MEMORYDOMAINS_INTERFACES)));
        Assert.Equal("", Spec(VSPEC.OPENROMFILENAME));
        Send("Remote_LoadROM", "some.iso");
        Assert.Equal(Five, Domains(Spec(VSPEC.MEMORYDOMAINS_INTERFACES)));
        Assert.Equal("some.iso", Spec(VSPEC.OPENROMFILENAME));
        // Two messages reach the corruptor in this test, both carrying true.
        Assert.Equal(new object[] { true, true }, told);
    }

    [Fact]
    public void SyncSettingsLandInTheSpec()
    {
        Send("Remote_KeySetSyncSettings", "x");
        Assert.Equal("x", Spec(VSPEC.SYNCSETTINGS));
    }

    [Fact]
    public void CheckCommandMatchesExactlyAndTheFirstBranchWins()
    {
        Assert.Equal(COMMANDS.LOAD_ROM, Module1.CheckCommand("Remote_LoadROM"));
        // Command matching is case-sensitive, so the lowercase form is UNKNOWN.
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
        // No ini exists yet, so the position set above is unchanged.
        Assert.Equal((7, 8), (EmulatorWindow.X, EmulatorWindow.Y));

        Directory.CreateDirectory(Path.GetDirectoryName(ini));
        // The ini includes a section header, spaces around '=', and a negative value to exercise
        // the parsing.
        File.WriteAllText(ini, "[Graphics]\nWindowX = 120\nWindowY = -4\n");
        VanguardClient.LoadWindowPosition();
        // The file is deleted before the assertion runs, so a failure cannot leave behind an ini
        // that would break the first half of this test on later runs.
        File.Delete(ini);
        Assert.Equal((120, -4), (EmulatorWindow.X, EmulatorWindow.Y));
    }
}
