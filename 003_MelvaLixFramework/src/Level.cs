/*
 * Holds a loaded level: its BSP tree, its primitives, its entities and the vertex buffers and
 * declarations that the GPU needs. Draw finds the leaf node that holds the given position and
 * renders only that leaf's primitives, brush geometry first and then terrain. Each category gets
 * its own vertex declaration and stream. The level owns its vertex buffers, declarations and state
 * block, and frees them in Dispose. Entity lookup matches the "classname" key and value without
 * regard to case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MelvaLix.Framework
{
    public class Level : IDisposable
    {
        /// <summary>
        /// Root of the BSP tree that Draw searches. It is set by the level reader after
        /// construction.
        /// </summary>
        internal BspNode HeadNode;
        /// <summary>
        /// Every level primitive, indexed by the integer arrays stored in leaf nodes.
        /// </summary>
        internal Primitive[] Primitives;
        public Entity[] Entities;

        private GraphicsDevice _device;
        private VertexBuffer _brushVertexBuffer;
        private VertexBuffer _terrainVertexBuffer;
        private VertexDeclaration _brushVertexDeclaration;
        private VertexDeclaration _terrainVertexDeclaration;
        /// <summary>
        /// Snapshot of device state, used only when a caller asks for state to be saved.
        /// </summary>
        private StateBlock _stateCache;

        /// <summary>
        /// Either vertex buffer may be null when the content has none of that kind; Draw then skips
        /// that category.
        /// </summary>
        internal Level( ContentManager manager, VertexBuffer brushVertexBuffer, VertexBuffer terrainVertexBuffer )
        {
            if( manager == null )
            {
                throw new ArgumentNullException( "manager" );
            }
            
            // The device comes from the content manager's service provider, so the manager must be
            // attached to a graphics service.
            var graphicsDeviceService = ( IGraphicsDeviceService )manager.ServiceProvider.GetService( typeof( IGraphicsDeviceService ) );
            _brushVertexDeclaration = new VertexDeclaration( graphicsDeviceService.GraphicsDevice, Vertices.BrushVertex.VertexElements );
            _terrainVertexDeclaration = new VertexDeclaration( graphicsDeviceService.GraphicsDevice, Vertices.TerrainVertex.VertexElements );
            _stateCache = new StateBlock( graphicsDeviceService.GraphicsDevice );

            _device = graphicsDeviceService.GraphicsDevice;
            _brushVertexBuffer = brushVertexBuffer;
            _terrainVertexBuffer = terrainVertexBuffer;
        }

        /// <summary>
        /// Draws without capturing or restoring device state, leaving whatever the primitives'
        /// effects set.
        /// </summary>
        public void Draw( Vector3 position, BoundingFrustum frustum )
        {
            Draw( position, frustum, SaveStateMode.None );
        }

        public void Draw( Vector3 position, BoundingFrustum frustum, SaveStateMode saveStateMode )
        {
            // Throws if no graphics device was obtained during construction.
            if( _device == null )
            {
                throw new InvalidOperationException();
            }

            // Capture happens before any device change and Apply after the last draw, so with
            // SaveState the caller's device state is back in place on return.
            SetState( saveStateMode );

            var node = HeadNode.FindLeafNode( position );
            // Brush primitives draw only when a brush buffer exists and the leaf lists at least
            // one brush primitive.
            if( _brushVertexBuffer != null && node.BrushPrimitiveIndices != null && node.BrushPrimitiveIndices.Length > 0 )
            {
                _device.VertexDeclaration = _brushVertexDeclaration;
                // Binds the buffer to stream 0 from offset 0 with the brush vertex stride, which
                // each primitive's DrawPrimitives call then reads.
                _device.Vertices[0].SetSource( _brushVertexBuffer, 0, Vertices.BrushVertex.SizeInBytes );
                foreach( int primitiveIndex in node.BrushPrimitiveIndices )
                {
                    Primitives[primitiveIndex].Draw();
                }
            }

            if( _terrainVertexBuffer != null && node.TerrainPrimitiveIndices != null && node.TerrainPrimitiveIndices.Length > 0 )
            {
                // The declaration and stream are switched before terrain primitives draw, because
                // their vertex layout and stride differ from brush vertices.
                _device.VertexDeclaration = _terrainVertexDeclaration;
                _device.Vertices[0].SetSource( _terrainVertexBuffer, 0, Vertices.TerrainVertex.SizeInBytes );
                foreach( int primitiveIndex in node.TerrainPrimitiveIndices )
                {
                    Primitives[primitiveIndex].Draw();
                }
            }

            ResetState( saveStateMode );
        }

        /// <summary>
        /// Returns the first match in Entities order, or null when none match.
        /// </summary>
        public Entity FindEntityByClassname( string classname )
        {
            var result = FindEntitiesByClassname( classname );
            if( result.Length > 0 )
            {
                return result[0];
            }

            return null;
        }

        public Entity[] FindEntitiesByClassname( string classname )
        {
            var result = new List<Entity>();

            foreach( var entity in Entities )
            {
                foreach( var item in entity.Items )
                {
                    // Both the key and the value are lower-cased before comparing, so "Light"
                    // matches "light"; values that are not strings are skipped.
                    if( item.Key.ToLower() == "classname" && item.Value is string && ( item.Value as string ).ToLower() == classname.ToLower() )
                    {
                        result.Add( entity );
                        // The break stops an entity from being added twice when it carries more
                        // than one matching classname item.
                        break;
                    }
                }
            }

            return result.ToArray();
        }

        private void SetState( SaveStateMode saveStateMode )
        {
            if( saveStateMode == SaveStateMode.SaveState )
            {
                _stateCache.Capture();
            }
        }

        private void ResetState( SaveStateMode saveStateMode )
        {
            if( saveStateMode == SaveStateMode.SaveState )
            {
                _stateCache.Apply();
            }
        }

        /// <summary>
        /// Each resource is nulled after disposal, so a second Dispose call does nothing. The
        /// graphics device is left alone.
        /// </summary>
        public void Dispose()
        {
            if( _stateCache != null )
            {
                _stateCache.Dispose();
                _stateCache = null;
            }

            if( _brushVertexBuffer != null )
            {
                _brushVertexBuffer.Dispose();
                _brushVertexBuffer = null;
            }

            if( _terrainVertexBuffer != null )
            {
                _terrainVertexBuffer.Dispose();
                _terrainVertexBuffer = null;
            }

            if( _brushVertexDeclaration != null )
            {
                _brushVertexDeclaration.Dispose();
                _brushVertexDeclaration = null;
            }

            if( _terrainVertexDeclaration != null )
            {
                _terrainVertexDeclaration.Dispose();
                _terrainVertexDeclaration = null;
            }

            GC.SuppressFinalize( this );
        }

        public class Entity
        {
            /// <summary>
            /// Raw key/value properties of the entity, including any "classname" entry that the
            /// lookups search.
            /// </summary>
            public KeyValuePair<string, object>[] Items;
            public Vector3 Position;
        }
    }
}
