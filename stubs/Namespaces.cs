// Stands in for DOTween (DG.Tweening) and the Umbrella data library (Umbrella.Data.STR): the game
// only names their namespaces in `using` lines, and a namespace exists only with a type in it.
namespace DG.Tweening { internal static class Placeholder { } }
namespace Umbrella.Data.STR { internal static class Placeholder { } }
