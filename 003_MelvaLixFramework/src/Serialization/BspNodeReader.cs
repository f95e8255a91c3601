/*
 * Reads one BSP node from compiled content, rebuilding the tree recursively through the nested
 * child reads.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MelvaLix.Framework.Serialization
{
    public sealed class BspNodeReader : ContentTypeReader<BspNode>
    {
        protected override BspNode Read( ContentReader input, BspNode existingInstance )
        {
            var result = new BspNode();
            // The plane is read as a normal vector followed by its distance. The read order must
            // match what the writer stored.
            result.DividingPlane = new Plane( input.ReadVector3(), input.ReadSingle() );
            // The children are read as shared-type objects, so a leaf's children can come back
            // null.
            result.FrontChild = input.ReadObject<BspNode>();
            result.BackChild = input.ReadObject<BspNode>();
            result.BrushPrimitiveIndices = input.ReadObject<int[]>();
            result.TerrainPrimitiveIndices = input.ReadObject<int[]>();
            return result;
        }
    }
}
