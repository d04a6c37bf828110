// Stand-in for Master Audio (sound manager): the DarkTonic.MasterAudio namespace, imported by the game but none of it called
namespace DarkTonic.MasterAudio
{
    internal static class Namespace { }
}
