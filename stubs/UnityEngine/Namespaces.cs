// Stand-in for engine namespaces that the scripts name in a using but take no type from.
namespace UnityEngine.UI { }
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.EventSystems { }
