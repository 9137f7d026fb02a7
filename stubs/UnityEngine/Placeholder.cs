// Stand-in for Unity: the engine's assembly, filled as the game's files come into the build.
namespace UnityEngine { }
