// Stand-ins for namespaces the game imports but does not use (UnityEngine.UI, TMPro, TrueSync, Hellmade.Sound, DG.Tweening, Firebase): one internal placeholder each so `using` compiles.
namespace UnityEngine.UI { internal static class UiNamespacePlaceholder { } }
namespace TMPro { internal static class TMProNamespacePlaceholder { } }
namespace TrueSync { internal static class TrueSyncNamespacePlaceholder { } }
namespace Hellmade.Sound { internal static class SoundNamespacePlaceholder { } }
namespace DG.Tweening { internal static class TweeningNamespacePlaceholder { } }
namespace Firebase { internal static class FirebaseNamespacePlaceholder { } }
