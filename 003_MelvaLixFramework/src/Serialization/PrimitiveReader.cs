/*
 * Reads one primitive's draw description from content, leaving effect and texture loading to
 * Level's reader.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MelvaLix.Framework.Serialization
{
    public sealed class PrimitiveReader : ContentTypeReader<Primitive>
    {
        protected override Primitive Read( ContentReader input, Primitive existingInstance )
        {
            var result = new Primitive();
            // The primitive type is stored as a single byte and cast to the enum.
            result.PrimitiveType = ( PrimitiveType )input.ReadByte();
            result.EffectAssetName = input.ReadString();
            // The count comes before the start index in the stream, which is the opposite of the
            // field order.
            result.PrimitiveCount = input.ReadInt32();
            result.StartIndex = input.ReadInt32();
            result.Materials = input.ReadObject<Primitive.Material[]>();
            return result;
        }
    }
}
