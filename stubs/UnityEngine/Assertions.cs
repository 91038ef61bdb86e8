// Stand-in for the Unity engine's UnityEngine.Assertions: the scripts import it but use no type of it.
namespace UnityEngine.Assertions { }
