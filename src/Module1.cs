/*
 * Builds the spec this emulator side advertises to the corruption core, decides which memory
 * domains exist, and keeps the shared spec's domain list in step with whether a game is open.
 * Refresh_Domains reads the open ROM file name from the shared VanguardSpec, and StopEmulation and
 * AllSpecsSent both go through Update_DomainList. Update_DomainList compares the stored domains
 * with a fresh set, writes the new set back and routes a domains-updated event. CheckCommand maps
 * incoming command strings to COMMANDS values, falling back to UNKNOWN.
 */
using System;
using RTCV.CorruptCore;
using RTCV.NetCore;

internal class Module1
{
    internal static PartialSpec CreateVanguardSpec()
    {
        PartialSpec spec = new PartialSpec("VanguardSpec");
        spec.Set(VSPEC.NAME, @"PPSSPP");
        spec.Set(VSPEC.SUPPORTS_RENDERING, false);
        spec.Set(VSPEC.SUPPORTS_CONFIG_MANAGEMENT, false);
        spec.Set(VSPEC.SUPPORTS_CONFIG_HANDOFF, true);
        spec.Set(VSPEC.SUPPORTS_KILLSWITCH, true);
        spec.Set(VSPEC.SUPPORTS_REALTIME, true);
        spec.Set(VSPEC.SUPPORTS_SAVESTATES, true);
        spec.Set(VSPEC.SUPPORTS_REFERENCES, true);
        spec.Set(VSPEC.SUPPORTS_MIXED_STOCKPILE, true);
        spec.Set(VSPEC.CONFIG_PATHS, VanguardClient.configPaths);
        spec.Set(VSPEC.SYSTEM, @"PSP");
        spec.Set(VSPEC.GAMENAME, string.Empty);
        spec.Set(VSPEC.SYSTEMPREFIX, string.Empty);
        // Refresh_Domains returns domains only while this value is not blank, so starting with a
        // non-empty value lets domains appear before any ROM name is sent.
        spec.Set(VSPEC.OPENROMFILENAME, @"IGNORE");
        spec.Set(VSPEC.OVERRIDE_DEFAULTMAXINTENSITY, 100000);
        spec.Set(VSPEC.SYNCSETTINGS, string.Empty);
        // Both names are passed on as blacklisted, yet Refresh_Domains still builds a domain for
        // each of them.
        string[] blacklistedDomains = new string[] { "System Bus", "VRAM" };
        spec.Set(VSPEC.MEMORYDOMAINS_BLACKLISTEDDOMAINS, blacklistedDomains);
        spec.Set(VSPEC.SYSTEM, @"PSP");
        spec.Set(VSPEC.LOADSTATE_USES_CALLBACKS, true);
        spec.Set(VSPEC.EMUDIR, VanguardClient.emuDir);
        return spec;
    }
    internal static MemoryDomainProxy[] Refresh_Domains()
    {
        // StopEmulation blanks this value, so after a stop the list comes back empty and
        // Update_DomainList sees a length change.
        if(string.IsNullOrWhiteSpace(AllSpec.VanguardSpec.Get<string>(VSPEC.OPENROMFILENAME)))
        {
            return new MemoryDomainProxy[0];
        }

        // Update_DomainList matches domains by index, so reordering these entries is reported as a
        // change.
        MemoryDomainProxy[] domains = new MemoryDomainProxy[5];
        domains[0] = new MemoryDomainProxy(new SystemBus());
        domains[1] = new MemoryDomainProxy(new Scratchpad());
        domains[2] = new MemoryDomainProxy(new VRAM());
        domains[3] = new MemoryDomainProxy(new PhysicalRAM());
        domains[4] = new MemoryDomainProxy(new KernelMemory());
        return domains;
    }
    internal static bool Update_DomainList(bool updateSpecs)
    {
        MemoryDomainProxy[] oldDomains = AllSpec.VanguardSpec.Get<MemoryDomainProxy[]>(VSPEC.MEMORYDOMAINS_INTERFACES);
        MemoryDomainProxy[] newDomains = Refresh_Domains();
        var domainsChanged = false;
        // A missing stored list counts as changed, for example on the first call before any
        // domains were stored.
        if(oldDomains == null)
        {
            domainsChanged = true;
        }
        else
        {
            // A length mismatch sets the flag before the loop, and the loop then breaks on its
            // first pass, so newDomains is never indexed past its end when the old list is longer.
            domainsChanged = oldDomains.Length != newDomains.Length;
            for (int i = 0; i < oldDomains.Length; i++)
            {
                if (domainsChanged)
                {
                    break;
                }

                // With equal lengths, each pair is compared by index on Name and Size; for
                // example, old [A,B] against new [A,C] sets the flag at i=1.
                if (oldDomains[i].Name != newDomains[i].Name)
                {
                    domainsChanged = true;
                }

                if (oldDomains[i].Size != newDomains[i].Size)
                {
                    domainsChanged = true;
                }
            }
        }

        // With updateSpecs false, the call only reports whether anything changed and leaves the
        // shared spec and listeners untouched.
        if (updateSpecs)
        {
            AllSpec.VanguardSpec.Update(VSPEC.MEMORYDOMAINS_INTERFACES, newDomains, true, true);
            // The event is sent even when nothing changed, and the flag tells the receiver which
            // case it is.
            LocalNetCoreRouter.Route("CORRUPTCORE", "Remote_EventDomainsUpdated", domainsChanged, true);
        }
        return domainsChanged;
    }
    /// <summary>
    /// The match is exact and case-sensitive, and any string not listed, including null, yields
    /// UNKNOWN.
    /// </summary>
    internal static COMMANDS CheckCommand(string inString)
    {
        if (inString == "Basic_LoadSavestate")
        {
            return COMMANDS.LOAD_STATE;
        }
        else if (inString == "Basic_SaveSavestate")
        {
            return COMMANDS.SAVE_STATE;
        }
        else if (inString == "Remote_LoadROM")
        {
            return COMMANDS.LOAD_ROM;
        }
        else if (inString == "Remote_CloseGame")
        {
            return COMMANDS.CLOSE_GAME;
        }
        else if (inString == "Remote_AllSpecSent")
        {
            return COMMANDS.ALL_SPECS_SENT;
        }
        else if (inString == "Remote_DomainGetDomains")
        {
            return COMMANDS.GET_DOMAINS;
        }
        else if(inString == "Remote_KeySetSyncSettings")
        {
            return COMMANDS.SET_SYNCSETTINGS;
        }
        else if (inString == "Remote_KeySetSystemCore")
        {
            return COMMANDS.SET_SYSTEMCORE;
        }
        else if (inString == "Remote_EventEmuMainFormClose")
        {
            return COMMANDS.CLOSED_EMULATOR;
        }
        else if (inString == "Remote_EventEmuStarted")
        {
            return COMMANDS.EVENT_EMUSTARTED;
        }
        else if (inString == "Remote_IsNormalAdvance")
        {
            return COMMANDS.IS_NORMAL_ADVANCE;
        }
        else if (inString == "Remote_EventCloseEmulator")
        {
            return COMMANDS.CLOSE_EMULATOR;
        }
        else if(inString == "Remote_EventCloseEmulator")
        {
            return COMMANDS.EVENT_CLOSEEMULATOR;
        }
        else if (inString == "Remote_ResumeEmulation")
        {
            return COMMANDS.RESUME_EMULATION;
        }
        return COMMANDS.UNKNOWN;
    }
    internal static void StopGame()
    {
        StopEmulation();
    }
    internal static void StopEmulation()
    {
        // Blanking the ROM name first makes the domain refresh that follows return an empty list.
        AllSpec.VanguardSpec.Update(VSPEC.OPENROMFILENAME, string.Empty, true, true);
        Update_DomainList(true);
    }
    internal static void Quit()
    {
        // Ends the process with exit code 0 and does no further cleanup here.
        Environment.Exit(0);
    }
    internal static void AllSpecsSent()
    {
        // This runs once the full spec has arrived, so the domain refresh reads the now-shared
        // spec values.
        VanguardClient.LoadWindowPosition();
        Update_DomainList(true);
    }
    internal static bool IsAdvancedMessage(NetCoreMessage message)
    {
        // Returns true only for the advanced message type or a subclass of it.
        return message is NetCoreAdvancedMessage;
    }
}
