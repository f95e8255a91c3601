/*
 * Describes one drawable batch: a primitive type, a vertex range, an effect and the textures that
 * are bound to that effect's parameters. LoadContent must run before Draw. It resolves the device,
 * loads the effect and caches each material's texture and effect parameter. Draw pushes those
 * textures into the effect and issues a non-indexed draw in every pass of the current technique.
 * The draw reads whatever vertex stream Level.Draw has bound.
 */
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MelvaLix.Framework
{
    public sealed class Primitive
    {
        public PrimitiveType PrimitiveType;
        public string EffectAssetName;
        public Material[] Materials;
        public int StartIndex;
        public int PrimitiveCount;

        private GraphicsDevice _device;
        private Effect _effect;

        internal void LoadContent( ContentManager manager )
        {
            var graphicsDeviceService = ( IGraphicsDeviceService )manager.ServiceProvider.GetService( typeof( IGraphicsDeviceService ) );

            _device = graphicsDeviceService.GraphicsDevice;
            // The effect and textures are loaded by asset name through the content manager.
            _effect = manager.Load<Effect>( EffectAssetName );

            foreach( var material in Materials )
            {
                var texture = manager.Load<Texture>( material.AssetName );
                // If the effect has no parameter of this name and the lookup yields null, SetCache
                // throws, which fails the load.
                var parameter = _effect.Parameters[material.ParameterName];
                material.SetCache( texture, parameter );
            }
        }

        internal void Draw()
        {
            foreach( var material in Materials )
            {
                material.SetParameterValue();
            }

            _effect.Begin();
            foreach( var pass in _effect.CurrentTechnique.Passes )
            {
                pass.Begin();
                // Non-indexed draw starting at vertex StartIndex: a TriangleList with StartIndex
                // 30 and PrimitiveCount 4 reads vertices 30 to 41.
                _device.DrawPrimitives( PrimitiveType, StartIndex, PrimitiveCount );
                pass.End();
            }
            _effect.End();
        }

        /// <summary>
        /// Pairs a texture asset name with the name of the effect parameter it feeds.
        /// </summary>
        public sealed class Material
        {
            public readonly string AssetName;
            public readonly string ParameterName;

            private Texture _texture;
            private EffectParameter _parameter;

            public Material( string assetName, string parameterName )
            {
                AssetName = assetName;
                ParameterName = parameterName;
            }

            public void SetCache( Texture texture, EffectParameter parameter )
            {
                if( texture == null )
                {
                    throw new ArgumentNullException( "texture" );
                }

                if( parameter == null )
                {
                    throw new ArgumentNullException( "parameter" );
                }

                _texture = texture;
                _parameter = parameter;
            }

            /// <summary>
            /// Needs SetCache to have run first, or _parameter is null.
            /// </summary>
            public void SetParameterValue()
            {
                _parameter.SetValue( _texture );
            }
        }
    }
}
