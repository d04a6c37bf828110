// Stand-in for UnityEngine (Unity engine): the UnityEngine.UI namespace (uGUI), imported by the game but none of it used
namespace UnityEngine.UI
{
    internal static class Namespace { }
}
