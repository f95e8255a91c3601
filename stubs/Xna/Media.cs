// A stand-in for XNA Framework 2.0: the Media namespace, which MelvaLix imports and nothing calls.
namespace Microsoft.Xna.Framework.Media
{
    internal static class MediaNamespace
    {
    }
}
