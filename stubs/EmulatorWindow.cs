// Stand-in for the PSP emulator, a host program that can't run here: it holds only its window's
// position, which VanguardClient.LoadWindowPosition sets.
public static class EmulatorWindow
{
    public static int X;
    public static int Y;
}
