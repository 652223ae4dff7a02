using RTCV.CorruptCore;

// The PSP's memory map: names and sizes are all that the corruptor is told.
internal class SystemBus : IMemoryDomain
{
    public string Name => "System Bus";
    public long Size => 0x100000000;
}

internal class Scratchpad : IMemoryDomain
{
    public string Name => "Scratchpad";
    public long Size => 0x4000;
}

internal class VRAM : IMemoryDomain
{
    public string Name => "VRAM";
    public long Size => 0x200000;
}

internal class PhysicalRAM : IMemoryDomain
{
    public string Name => "Physical RAM";
    public long Size => 0x2000000;
}

internal class KernelMemory : IMemoryDomain
{
    public string Name => "Kernel Memory";
    public long Size => 0x800000;
}
