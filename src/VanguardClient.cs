using System;
using System.IO;

public static class VanguardClient
{
    internal static string emuDir = AppContext.BaseDirectory;
    internal static string[] configPaths = new string[] { Path.Combine(emuDir, "memstick", "PSP", "SYSTEM", "ppsspp.ini") };

    internal static void LoadWindowPosition()
    {
        if (!File.Exists(configPaths[0]))
        {
            return;
        }

        foreach (string line in File.ReadAllLines(configPaths[0]))
        {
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
}
