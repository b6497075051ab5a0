// Stand-in for the Unity engine's networking namespace (UnityEngine.Networking): imported, nothing in it is used.
namespace UnityEngine.Networking
{
}
