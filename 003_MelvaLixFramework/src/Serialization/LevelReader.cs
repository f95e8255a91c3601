/*
 * Reads a Level from compiled content. It takes two optional vertex buffers, then the BSP tree,
 * primitives and entities, and finally loads each primitive's effect and textures.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MelvaLix.Framework.Serialization
{
    public sealed class LevelReader : ContentTypeReader<Level>
    {
        protected override Level Read( ContentReader input, Level existingInstance )
        {
            var brushVertexBuffer = default( VertexBuffer );
            // Each buffer is preceded by a presence flag: the flags false then true give only a
            // terrain buffer, and the brush draw path stays off.
            if( input.ReadBoolean() )
            {
                brushVertexBuffer = input.ReadObject<VertexBuffer>();
            }
            
            var terrainVertexBuffer = default( VertexBuffer );
            if( input.ReadBoolean() )
            {
                terrainVertexBuffer = input.ReadObject<VertexBuffer>();
            }
            
            // The Level is constructed before the tree and primitives are read, because its
            // constructor needs the content manager and buffers.
            var result = new Level( input.ContentManager, brushVertexBuffer, terrainVertexBuffer );
            result.HeadNode = input.ReadObject<BspNode>();
            result.Primitives = input.ReadObject<Primitive[]>();
            result.Entities = input.ReadObject<Level.Entity[]>();

            // Primitives load their effects and textures here, so they are ready before the first
            // Draw.
            foreach( var primitive in result.Primitives )
            {
                primitive.LoadContent( input.ContentManager );
            }
            
            return result;
        }
    }
}
