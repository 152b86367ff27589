// Stand-in for outside libraries that the scripts only name in a `using` line and take nothing from:
// XInputDotNetPure (gamepad input), PixelCrushers.Wrappers (a dialogue asset) and Team.VertScroller (a scroller asset).
namespace XInputDotNetPure { internal static class NamespaceAnchor { } }
namespace PixelCrushers.Wrappers { internal static class NamespaceAnchor { } }
namespace Team.VertScroller { internal static class NamespaceAnchor { } }
// UnityEngine.PlayerLoop (Unity's player-loop API) is named the same way.
namespace UnityEngine.PlayerLoop { internal static class NamespaceAnchor { } }
