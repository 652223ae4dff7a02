using System;
using RTCV.CorruptCore;
using RTCV.NetCore;

// Does the hosts' part: a corruptor that prints what it is told, and an emulator that starts the
// client and routes it each line of standard input, "Type" or "Type value".
LocalNetCoreRouter.RegisterEndpoint(message =>
{
    Console.WriteLine(message.Type + " " + ((NetCoreAdvancedMessage)message).objectValue);
    foreach (MemoryDomainProxy domain in AllSpec.VanguardSpec.Get<MemoryDomainProxy[]>(VSPEC.MEMORYDOMAINS_INTERFACES))
    {
        Console.WriteLine("  " + domain.Name + ": " + domain.Size);
    }
    return null;
}, "CORRUPTCORE");
VanguardClient.StartClient();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] parts = line.Split(' ', 2);
    LocalNetCoreRouter.Route("VANGUARD", parts[0], parts.Length > 1 ? parts[1] : null, true);
    Console.WriteLine("ROM: " + AllSpec.VanguardSpec.Get<string>(VSPEC.OPENROMFILENAME) + ", sync settings: "
        + AllSpec.VanguardSpec.Get<string>(VSPEC.SYNCSETTINGS) + ", window: " + EmulatorWindow.X + ", " + EmulatorWindow.Y);
}
