/*
 * Exposes a vertex's position to code that only needs its location.
 */
using Microsoft.Xna.Framework;

namespace MelvaLix.Framework.Vertices
{
    public interface IPositionalVertex
    {
        Vector3 Position { get; }
    }
}
