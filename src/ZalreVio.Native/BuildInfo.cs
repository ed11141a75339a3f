/*
 * Formats the assembly version as major.minor.build for the window's version line.
 */
namespace ZalreVio.Native;

internal static class BuildInfo
{
    public static string Version => typeof(BuildInfo).Assembly.GetName().Version!.ToString(3);
}
