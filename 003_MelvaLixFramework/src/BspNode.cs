/*
 * Walks a binary space partition tree from a node down to the leaf that holds a point, choosing
 * the front or back child at each split.
 */
using Microsoft.Xna.Framework;

namespace MelvaLix.Framework
{
    public sealed class BspNode
    {
        public Plane DividingPlane;
        public BspNode FrontChild;
        public BspNode BackChild;
        public int[] BrushPrimitiveIndices;
        public int[] TerrainPrimitiveIndices;

        public BspNode FindLeafNode( Vector3 position )
        {
            // A node counts as a leaf as soon as either index array is present, so interior nodes
            // must leave both null.
            if( BrushPrimitiveIndices != null || TerrainPrimitiveIndices != null )
            {
                return this;
            }

            // Signed side test: with normal (0,1,0) and D 5, a point at y 5 gives 0 and goes
            // front, y 3 gives -2 and goes back.
            var result = Vector3.Dot( DividingPlane.Normal, position ) - DividingPlane.D;

            if( result >= 0f )
            {
                return FrontChild.FindLeafNode( position );
            }

            return BackChild.FindLeafNode( position );
        }
    }
}
