/*
 * Defines a 72-byte terrain vertex that extends the position, normal, texture coordinate, tangent
 * and binormal layout with a Vector4 of per-layer opacities. That Vector4 reaches the device as a
 * second texture coordinate set. VertexElements describes the layout and SizeInBytes gives the
 * stride. Equality compares every float exactly, ordering uses X only, and IPositionalVertex
 * exposes the position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MelvaLix.Framework.Vertices
{
    public struct TerrainVertex : IComparable<TerrainVertex>, IPositionalVertex
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 TextureCoordinate;
        public Vector3 Tangent;
        public Vector3 Binormal;
        /// <summary>
        /// Holds four opacity weights, one per component X, Y, Z and W. It is declared last so that
        /// it sits at offset 56, which is the Binormal offset of 44 plus 12.
        /// </summary>
        public Vector4 LayerOpacity;

        /// <summary>
        /// The first five elements use the same offsets as BrushVertex. LayerOpacity reuses the
        /// TextureCoordinate usage with index 1, which lets a shader read it separately from the
        /// UVs at index 0, as TEXCOORD1 in HLSL.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[]
            {
                new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default,
                                  VertexElementUsage.Position, 0),
                new VertexElement(0, 12, VertexElementFormat.Vector3, VertexElementMethod.Default,
                                  VertexElementUsage.Normal, 0),
                new VertexElement(0, 24, VertexElementFormat.Vector2, VertexElementMethod.Default,
                                  VertexElementUsage.TextureCoordinate, 0),
                new VertexElement(0, 32, VertexElementFormat.Vector3, VertexElementMethod.Default,
                                  VertexElementUsage.Tangent, 0),
                new VertexElement(0, 44, VertexElementFormat.Vector3, VertexElementMethod.Default,
                                  VertexElementUsage.Binormal, 0),
                new VertexElement(0, 56, VertexElementFormat.Vector4, VertexElementMethod.Default,
                                  VertexElementUsage.TextureCoordinate, 1)
            };

        /// <summary>
        /// Every field must be assigned before a struct constructor returns. Note that the argument
        /// order, with the texture coordinate second and the opacity last, differs from the order
        /// in memory.
        /// </summary>
        public TerrainVertex(Vector3 position, Vector2 textureCoordinate, Vector3 normal, Vector3 tangent,
                             Vector3 binormal, Vector4 layerOpacity)
        {
            Position = position;
            TextureCoordinate = textureCoordinate;
            Normal = normal;
            Tangent = tangent;
            Binormal = binormal;
            LayerOpacity = layerOpacity;
        }

        /// <summary>
        /// 18 floats of 4 bytes give 72: 14 floats shared with BrushVertex plus 4 for LayerOpacity.
        /// This equals offset 56 plus the 16-byte Vector4.
        /// </summary>
        public static int SizeInBytes
        {
            get { return (3 + 3 + 2 + 3 + 3 + 4) * 4; }
        }

        /// <summary>
        /// Compares all eighteen float components exactly, LayerOpacity included, so any NaN
        /// component makes a vertex unequal to itself.
        /// </summary>
        public static bool operator ==(TerrainVertex left, TerrainVertex right)
        {
            return left.Position.X == right.Position.X && left.Position.Y == right.Position.Y &&
                   left.Position.Z == right.Position.Z && left.TextureCoordinate.X == right.TextureCoordinate.X &&
                   left.TextureCoordinate.Y == right.TextureCoordinate.Y && left.Normal.X == right.Normal.X &&
                   left.Normal.Y == right.Normal.Y && left.Normal.Z == right.Normal.Z &&
                   left.Tangent.X == right.Tangent.X && left.Tangent.Y == right.Tangent.Y && left.Tangent.Z == right.Tangent.Z &&
                   left.Binormal.X == right.Binormal.X && left.Binormal.Y == right.Binormal.Y &&
                   left.Binormal.Z == right.Binormal.Z &&
                   left.LayerOpacity.W == right.LayerOpacity.W && left.LayerOpacity.X == right.LayerOpacity.X &&
                   left.LayerOpacity.Y == right.LayerOpacity.Y && left.LayerOpacity.Z == right.LayerOpacity.Z;
        }

        public static bool operator !=(TerrainVertex left, TerrainVertex right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Returns false for null or for any boxed type other than TerrainVertex, so a BrushVertex
        /// with the same shared fields is never equal to it.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, null))
            {
                return false;
            }

            if (obj.GetType() != typeof (TerrainVertex))
            {
                return false;
            }

            return this == (TerrainVertex) obj;
        }

        /// <summary>
        /// Uses a constant hash as BrushVertex does, with a different value. It stays consistent
        /// with Equals because equal vertices always share it.
        /// </summary>
        public override int GetHashCode()
        {
            return 61584;
        }

        #region IComparable<TerrainVertex> Members

        /// <summary>
        /// Reachable only through IComparable&lt;TerrainVertex&gt;. Vertices with equal X compare
        /// as 0 whatever their other fields hold, so a sort gives them no defined order among
        /// themselves.
        /// </summary>
        int IComparable<TerrainVertex>.CompareTo(TerrainVertex other)
        {
            // Vertices are ordered by X alone.
            return Position.X.CompareTo(other.Position.X);
        }

        #endregion

        /// <summary>
        /// This explicit member returns the field, so code working with IPositionalVertex can read
        /// terrain vertex positions the same way as brush vertex positions.
        /// </summary>
        Vector3 IPositionalVertex.Position
        {
            get { return Position; }
        }
    }
}
