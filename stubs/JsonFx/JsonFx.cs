// Stand-in for JsonFx (JSON library): the game only imports `JsonFx` and `JsonFx.Json`; this marker makes both namespaces exist.
namespace JsonFx.Json
{
    internal static class JsonFxNamespace
    {
    }
}
