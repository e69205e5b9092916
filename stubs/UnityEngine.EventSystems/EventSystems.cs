// Stand-in for UnityEngine.EventSystems: the game only imports the namespace, so it holds just the
// scene's EventSystem component.
namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour { }
}
