// The game's own namespaces that some scripts name in a `using` line but that hold nothing they take.
namespace Data { internal static class NamespaceAnchor { } }
namespace Balls { internal static class NamespaceAnchor { } }
namespace Assets.Scripts.JournalistPuzzle { internal static class NamespaceAnchor { } }
namespace Assets.Scripts.Dialogue { internal static class NamespaceAnchor { } }
namespace Assets.Scripts.GameState { internal static class NamespaceAnchor { } }
