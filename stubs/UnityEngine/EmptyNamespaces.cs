// Stand-in for two engine namespaces that scripts import but take nothing from
// (UnityEngine.UIElements, UnityEngine.Serialization); each holds one empty marker so it exists.
namespace UnityEngine.UIElements
{
    public static class NamespaceMarker { }
}

namespace UnityEngine.Serialization
{
    public static class NamespaceMarker { }
}
