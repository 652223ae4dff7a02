/*
 * Connects the emulator to the corruptor through the local router. StartClient builds the shared
 * spec and registers OnMessageReceived as the "VANGUARD" endpoint. From then on, each routed
 * message is mapped to a command, and the command either updates the spec or calls into Module1.
 * StartClient must run before anything is routed to "VANGUARD"; until then Route finds no handler
 * and returns null.
 */
using System;
using System.IO;
using RTCV.CorruptCore;
using RTCV.NetCore;

public static class VanguardClient
{
    internal static string emuDir = AppContext.BaseDirectory;
    /// <summary>
    /// The only config path is the emulator's ini under the base directory; LoadWindowPosition
    /// reads it, and the tests check that the spec's CONFIG_PATHS holds this same array.
    /// </summary>
    internal static string[] configPaths = new string[] { Path.Combine(emuDir, "memstick", "PSP", "SYSTEM", "ppsspp.ini") };

    internal static void LoadWindowPosition()
    {
        // With no ini, EmulatorWindow keeps whatever position it already had.
        if (!File.Exists(configPaths[0]))
        {
            return;
        }

        foreach (string line in File.ReadAllLines(configPaths[0]))
        {
            // "WindowX = 120" splits into "WindowX " and " 120"; the key is trimmed, and int.Parse
            // accepts the surrounding spaces, giving 120. A line such as "[Graphics]" has no '=',
            // so its key matches neither name and pair[1] is never read.
            string[] pair = line.Split('=');
            if (pair[0].Trim() == "WindowX")
            {
                EmulatorWindow.X = int.Parse(pair[1]);
            }
            else if (pair[0].Trim() == "WindowY")
            {
                EmulatorWindow.Y = int.Parse(pair[1]);
            }
        }
    }

    // The emulator calls this once, when it starts.
    public static void StartClient()
    {
        AllSpec.VanguardSpec = new FullSpec(Module1.CreateVanguardSpec());
        LocalNetCoreRouter.RegisterEndpoint(OnMessageReceived, "VANGUARD");
    }

    private static object OnMessageReceived(NetCoreMessage message)
    {
        // Only an advanced message carries a payload; any other message gives null.
        object value = Module1.IsAdvancedMessage(message) ? ((NetCoreAdvancedMessage)message).objectValue : null;
        switch (Module1.CheckCommand(message.Type))
        {
            case COMMANDS.ALL_SPECS_SENT:
                Module1.AllSpecsSent();
                break;
            case COMMANDS.GET_DOMAINS:
                // This is the only command whose result goes back to the caller; every other case,
                // including an unknown type, ends with null.
                return Module1.Refresh_Domains();
            case COMMANDS.LOAD_ROM:
                // The ROM name is stored before the domain list is rebuilt.
                AllSpec.VanguardSpec.Update(VSPEC.OPENROMFILENAME, value, true, true);
                Module1.Update_DomainList(true);
                break;
            case COMMANDS.CLOSE_GAME:
                Module1.StopGame();
                break;
            case COMMANDS.SET_SYNCSETTINGS:
                AllSpec.VanguardSpec.Update(VSPEC.SYNCSETTINGS, value, true, true);
                break;
            // Both close messages lead to the same quit.
            case COMMANDS.CLOSE_EMULATOR:
            case COMMANDS.CLOSED_EMULATOR:
                Module1.Quit();
                break;
        }
        return null;
    }
}
