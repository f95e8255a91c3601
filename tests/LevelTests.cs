/*
 * Loads the Test02 level through a content manager. It checks which primitives the level draws for
 * a camera position, and how a BSP node sorts points against its dividing plane. It also covers
 * looking up entities by classname, materials refusing missing arguments, and the size, equality
 * and ordering of the two vertex formats. LoadTest02 applies the device manager before loading, so
 * a graphics device is already registered in the game's services. Entity builds an entity with a
 * single key and value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelvaLix.Framework;
using MelvaLix.Framework.Vertices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Tests
{
    public class LevelTests
    {
        private static Level LoadTest02(Game game, out ContentManager content)
        {
            new GraphicsDeviceManager(game).ApplyChanges();
            content = new ContentManager(game.Services);
            return content.Load<Level>(@"Content\Test02");
        }

        /// <summary>
        /// Builds an entity whose only item is the given pair, so each lookup case differs in just
        /// one key or value.
        /// </summary>
        private static Level.Entity Entity(string key, object value)
        {
            return new Level.Entity { Items = new[] { new KeyValuePair<string, object>(key, value) } };
        }

        [Fact]
        public void Test02IsReadAndDrawsThePrimitivesOfTheLeafHoldingTheCamera()
        {
            using (var game = new Game())
            {
                ContentManager content;
                Level level = LoadTest02(game, out content);
                GraphicsDevice device = Support.Device(game);

                // The head node splits at x = 100: the back leaf has wall 0, the front wall 1,
                // both the ground (terrain primitive 2, from vertex 0).
                level.Draw(new Vector3(0, 800, 0), null);
                Assert.Equal(new[] { 0, 0 }, device.Primitives.Select(p => p.StartVertex));
                // Both primitives start at vertex 0 but come from different vertex sources, one
                // for the wall and one for the terrain.
                Assert.NotSame(device.Primitives[0].Source, device.Primitives[1].Source);
                // The recorded primitives are restarted so that the second draw is checked on its
                // own.
                device.BeginFrame();
                // x = 150 lies past the split at 100, so the front leaf draws wall 1 from vertex 6
                // and then the same terrain from vertex 0.
                level.Draw(new Vector3(150, 800, 0), null);
                Assert.Equal(new[] { 6, 0 }, device.Primitives.Select(p => p.StartVertex));

                // After the level loads, the Standard effect's DiffuseTexture parameter holds a
                // texture.
                Assert.IsAssignableFrom<Texture2D>(content.Load<Effect>(@"Content\Effects\Standard").Parameters["DiffuseTexture"].Value);
                Assert.Equal(new Vector3(0, 800, 0), level.FindEntityByClassname("CameraPosition").Position);
                Assert.Equal(new Vector3(1, 800, 0), level.FindEntityByClassname("CameraTarget").Position);
            }
        }

        [Fact]
        public void FindLeafNodeSendsPointsOnThePlaneToTheFront()
        {
            var front = new BspNode { BrushPrimitiveIndices = new int[0] };
            var back = new BspNode { TerrainPrimitiveIndices = new int[0] };
            // The outcomes below treat y = 10 as the plane: (5, 10, 5) lies on it and goes to the
            // front, y = 11 goes to the front and y = 9.9 goes to the back.
            var head = new BspNode { DividingPlane = new Plane(Vector3.Up, 10f), FrontChild = front, BackChild = back };

            Assert.Same(front, head.FindLeafNode(new Vector3(5, 10, 5)));
            Assert.Same(front, head.FindLeafNode(new Vector3(0, 11, 0)));
            Assert.Same(back, head.FindLeafNode(new Vector3(0, 9.9f, 0)));
        }

        [Fact]
        public void EntitiesMatchTheirClassnameIgnoringCaseAndNonStringValues()
        {
            using (var game = new Game())
            {
                ContentManager content;
                Level level = LoadTest02(game, out content);
                Level.Entity upper = Entity("ClassName", "INFO_PLAYER");
                Level.Entity lower = Entity("classname", "info_player");
                // The keys "ClassName" and "classname" both count as the classname. An entity
                // whose value is the number 7 and one keyed "target" are skipped.
                level.Entities = new[] { upper, Entity("classname", 7), Entity("target", "info_player"), lower };

                // Matches keep the list's order, so upper comes before lower.
                Assert.Equal(new[] { upper, lower }, level.FindEntitiesByClassname("Info_Player"));
                // The single lookup returns the first match in list order.
                Assert.Same(upper, level.FindEntityByClassname("info_PLAYER"));
                Assert.Empty(level.FindEntitiesByClassname("light"));
                // A classname that is absent gives an empty sequence and a null entity, not an
                // exception.
                Assert.Null(level.FindEntityByClassname("light"));
            }
        }

        [Fact]
        public void MaterialRefusesAMissingTextureOrParameter()
        {
            var material = new Primitive.Material(@"Content\Textures\Wall", "DiffuseTexture");
            var texture = new Texture2D(new GraphicsDevice(800, 600), 1, 1);

            // ParamName shows which of the two arguments was refused.
            Assert.Equal("texture", Assert.Throws<ArgumentNullException>(() => material.SetCache(null, new EffectParameter())).ParamName);
            Assert.Equal("parameter", Assert.Throws<ArgumentNullException>(() => material.SetCache(texture, null)).ParamName);
        }

        [Fact]
        public void VertexFormatsSpanTheirElementsCompareEveryFieldAndSortByX()
        {
            // 56 bytes is 14 floats: position 3, texture coordinate 2, and normal, tangent and
            // binormal 3 each. Terrain adds a Vector4 of layer opacity, giving 18 floats or 72
            // bytes.
            Assert.Equal(56, BrushVertex.SizeInBytes);
            Assert.Equal(72, TerrainVertex.SizeInBytes);

            var brush = new BrushVertex(new Vector3(1, 2, 3), new Vector2(0, 1), Vector3.Up, new Vector3(1, 0, 0), new Vector3(0, 0, 1));
            // The vertices are structs, so other is a copy and changing it leaves brush as it was.
            BrushVertex other = brush;
            Assert.True(brush == other);
            // A change to only the last field, binormal Z, is enough to make the two unequal.
            other.Binormal.Z = 2;
            Assert.True(brush != other);

            BrushVertex[] byX = new[] { 0.9f, 0.1f, 0.5f }.Select(x => new BrushVertex(new Vector3(x, 0, 0), Vector2.Zero, Vector3.Up, Vector3.Up, Vector3.Up)).ToArray();
            // Array.Sort uses the vertices' own comparison, which orders them by position X.
            Array.Sort(byX);
            Assert.Equal(new[] { 0.1f, 0.5f, 0.9f }, byX.Select(v => v.Position.X));

            var terrain = new TerrainVertex(brush.Position, brush.TextureCoordinate, brush.Normal, brush.Tangent, brush.Binormal, new Vector4(1, 0, 0, 0));
            TerrainVertex layered = terrain;
            layered.LayerOpacity.W = 1;
            // Layer opacity takes part in equality, and a terrain vertex never equals a brush
            // vertex even when the fields they share are the same.
            Assert.False(terrain.Equals(layered));
            Assert.False(terrain.Equals(brush));
        }
    }
}
