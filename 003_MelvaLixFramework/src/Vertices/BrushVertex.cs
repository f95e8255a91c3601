/*
 * Defines a 56-byte vertex holding a position, normal, texture coordinate, tangent and binormal.
 * The VertexElements table describes the same layout to the graphics device, and SizeInBytes gives
 * the stride. Equality compares every float component exactly, ordering looks only at the X
 * coordinate, and the position is also exposed through IPositionalVertex.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MelvaLix.Framework.Vertices
{
    public struct BrushVertex : IComparable<BrushVertex>, IPositionalVertex
    {
        /// <summary>
        /// Declaration order matters here: Position, Normal, TextureCoordinate, Tangent and
        /// Binormal sit at offsets 0, 12, 24, 32 and 44, as listed in VertexElements. Reordering
        /// these fields without updating those offsets would make the table describe the wrong
        /// memory.
        /// </summary>
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;
        public Vector3 Tangent;
        public Vector3 Binormal;

        /// <summary>
        /// All elements read from stream 0. Each offset is the previous offset plus that element's
        /// size, with a Vector3 taking 12 bytes and a Vector2 taking 8: 0, 12, 24, then 24+8=32,
        /// then 44, ending at 56.
        /// </summary>
        public static readonly VertexElement[] VertexElements =
            {
                new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default,
                                  VertexElementUsage.Position, 0),
                new VertexElement(0, 12, VertexElementFormat.Vector3,
                                  VertexElementMethod.Default, VertexElementUsage.Normal, 0),
                new VertexElement(0, 24, VertexElementFormat.Vector2, VertexElementMethod.Default, VertexElementUsage.TextureCoordinate, 0),
                new VertexElement(0, 32, VertexElementFormat.Vector3,
                                  VertexElementMethod.Default, VertexElementUsage.Tangent, 0),
                new VertexElement(0, 44, VertexElementFormat.Vector3,
                                  VertexElementMethod.Default, VertexElementUsage.Binormal, 0)
            };


        /// <summary>
        /// The parameter order differs from the field order, since the texture coordinate comes
        /// second, so callers must follow this signature rather than the memory layout.
        /// </summary>
        public BrushVertex(Vector3 position, Vector2 textureCoordinate, Vector3 normal, Vector3 tangent, Vector3 binormal)
        {
            Position = position;
            TextureCoordinate = textureCoordinate;
            Normal = normal;
            Tangent = tangent;
            Binormal = binormal;
        }

        /// <summary>
        /// This is the stride of one vertex: 14 floats of 4 bytes each, 56 bytes, which is where
        /// the last element ends (offset 44 plus 12).
        /// </summary>
        public static int SizeInBytes
        {
            get { return (3 + 3 + 2 + 3 + 3) * 4; }
        }

        /// <summary>
        /// Compares all fourteen float components with exact ==, so a vertex with a NaN component
        /// is unequal to itself, while 0 and -0 compare equal.
        /// </summary>
        public static bool operator ==(BrushVertex left, BrushVertex right)
        {
            return left.Position.X == right.Position.X && left.Position.Y == right.Position.Y &&
                   left.Position.Z == right.Position.Z && left.TextureCoordinate.X == right.TextureCoordinate.X &&
                   left.TextureCoordinate.Y == right.TextureCoordinate.Y && left.Normal.X == right.Normal.X && 
                   left.Normal.Y == right.Normal.Y && left.Normal.Z == right.Normal.Z &&
                   left.Tangent.X == right.Tangent.X && left.Tangent.Y == right.Tangent.Y && left.Tangent.Z == right.Tangent.Z &&
                   left.Binormal.X == right.Binormal.X && left.Binormal.Y == right.Binormal.Y && left.Binormal.Z== right.Binormal.Z;
        }


        public static bool operator !=(BrushVertex left, BrushVertex right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Only a boxed BrushVertex can be equal: null and any other type, including other vertex
        /// structs, return false before the unboxing cast.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            if (obj.GetType() != typeof(BrushVertex))
            {
                return false;
            }

            return this == (BrushVertex)obj;
        }

        /// <summary>
        /// A constant hash keeps equal vertices hashing alike, as Equals requires, but it also puts
        /// every vertex in the same bucket of a hash-based collection.
        /// </summary>
        public override int GetHashCode()
        {
            return 3456;
        }



        #region IComparable<BrushVertex> Members

        /// <summary>
        /// This is an explicit implementation, so it is reached only through
        /// IComparable&lt;BrushVertex&gt;, for example by Comparer&lt;BrushVertex&gt;.Default when
        /// sorting. Two vertices with the same X compare as 0 even when == says they differ.
        /// </summary>
        int IComparable<BrushVertex>.CompareTo(BrushVertex other)
        {
            // Vertices are ordered by X alone.
            return Position.X.CompareTo(other.Position.X);
        }

        #endregion

        #region IPositionalVertex Members

        /// <summary>
        /// This explicit member returns the public field, so code typed against IPositionalVertex
        /// can read the position without knowing the vertex struct.
        /// </summary>
        Vector3 IPositionalVertex.Position
        {
            get { return Position; }
        }

        #endregion
    }
}
