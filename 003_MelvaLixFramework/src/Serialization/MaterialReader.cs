/*
 * Reads a material as two strings, the texture asset name and then the effect parameter name.
 */
using Microsoft.Xna.Framework.Content;

namespace MelvaLix.Framework.Serialization
{
    public sealed class MaterialReader : ContentTypeReader<Primitive.Material>
    {
        protected override Primitive.Material Read( ContentReader input, Primitive.Material existingInstance )
        {
            return new Primitive.Material( input.ReadString(), input.ReadString() );
        }
    }
}
