// A stand-in for the writing side of XNA Framework 2.0's content pipeline: writes the .xnb files
// the programs load, in the layout the stand-in's ContentManager reads. The art is blank
// placeholders of plausible size; Test02 is a small real level.
// Usage: mono ContentWriter.exe <checkout folder>
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ContentWriter
{
    /// <summary>
    /// One .xnb file: the readers it uses are collected as objects are written, then put in front.
    /// </summary>
    internal sealed class Xnb
    {
        private readonly List<string> _readers = new List<string>();
        private readonly MemoryStream _body = new MemoryStream();
        public readonly BinaryWriter Writer;

        public Xnb()
        {
            Writer = new BinaryWriter(_body, Encoding.UTF8);
        }

        /// <summary>
        /// Starts an object read by the named reader.
        /// </summary>
        public void Object(string reader)
        {
            if (!_readers.Contains(reader))
            {
                _readers.Add(reader);
            }
            Write7BitEncodedInt(Writer, _readers.IndexOf(reader) + 1);
        }

        public void Null()
        {
            Write7BitEncodedInt(Writer, 0);
        }

        public void Floats(params float[] values)
        {
            foreach (float value in values)
            {
                Writer.Write(value);
            }
        }

        public void Save(string path)
        {
            var head = new MemoryStream();
            var writer = new BinaryWriter(head, Encoding.UTF8);
            Write7BitEncodedInt(writer, _readers.Count);
            foreach (string reader in _readers)
            {
                writer.Write(reader);
                writer.Write(0);
            }
            Write7BitEncodedInt(writer, 0);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var file = new BinaryWriter(File.Create(path)))
            {
                file.Write(Encoding.ASCII.GetBytes("XNBw"));
                file.Write((byte)2);
                file.Write((byte)0);
                file.Write((int)(10 + head.Length + _body.Length));
                file.Write(head.ToArray());
                file.Write(_body.ToArray());
            }
        }

        private static void Write7BitEncodedInt(BinaryWriter writer, int value)
        {
            for (; value >= 0x80; value >>= 7)
            {
                writer.Write((byte)(value | 0x80));
            }
            writer.Write((byte)value);
        }
    }

    internal static class Program
    {
        private const string Readers = "Microsoft.Xna.Framework.Content.";
        private const string LevelReaders = "MelvaLix.Framework.Serialization.";
        private static string _root;

        private static void Main(string[] args)
        {
            _root = args.Length > 0 ? args[0] : ".";

            Texture("002_NorvoMexGameFx/Content/AcheivementToast", 128, 128);
            Font("002_NorvoMexGameFx/Content/AcheivementToast-Title", 9, 18);
            Font("002_NorvoMexGameFx/Content/AcheivementToast-Description", 7, 15);

            Texture("004_MelvaLix/Content/Graphics/Loading", 1280, 720);
            foreach (string item in new[] { "Start", "Options", "Close" })
            {
                Texture("004_MelvaLix/Content/Graphics/" + item + "-Normal", 400, 100);
                Texture("004_MelvaLix/Content/Graphics/" + item + "-Active", 400, 100);
            }
            Texture("004_MelvaLix/Content/Graphics/In-Game Logo", 256, 64);
            Texture("004_MelvaLix/Content/Textures/Wall", 256, 256);
            Texture("004_MelvaLix/Content/Textures/Ground", 256, 256);
            Effect("004_MelvaLix/Content/Effects/Standard", "WorldViewProjection", "DiffuseTexture");
            Effect("004_MelvaLix/Content/Effects/Terrain", "WorldViewProjection", "GroundTexture");
            Level("004_MelvaLix/Content/Test02");
        }

        private static void Texture(string name, int width, int height)
        {
            TwoNumbers(name, "Texture2DReader", width, height);
        }

        /// <summary>
        /// A font whose every character advances the same width.
        /// </summary>
        private static void Font(string name, int advance, int lineSpacing)
        {
            TwoNumbers(name, "SpriteFontReader", advance, lineSpacing);
        }

        private static void TwoNumbers(string name, string reader, int first, int second)
        {
            var xnb = new Xnb();
            xnb.Object(Readers + reader);
            xnb.Writer.Write(first);
            xnb.Writer.Write(second);
            xnb.Save(Path.Combine(_root, name + ".xnb"));
        }

        /// <summary>
        /// An effect of one pass with the named parameters.
        /// </summary>
        private static void Effect(string name, params string[] parameters)
        {
            var xnb = new Xnb();
            xnb.Object(Readers + "EffectReader");
            xnb.Writer.Write(parameters.Length);
            foreach (string parameter in parameters)
            {
                xnb.Writer.Write(parameter);
            }
            xnb.Writer.Write(1);
            xnb.Save(Path.Combine(_root, name + ".xnb"));
        }

        /// <summary>
        /// Ground over the whole level, a wall in each of two leaves split by the plane x = 100:
        /// the camera starts at (0, 800, 0) in the back leaf and walks along +X into the front one.
        /// </summary>
        private static void Level(string name)
        {
            var xnb = new Xnb();
            BinaryWriter writer = xnb.Writer;
            xnb.Object(LevelReaders + "LevelReader");

            // Brush vertices: position, normal, texture coordinate, tangent, binormal.
            writer.Write(true);
            xnb.Object(Readers + "VertexBufferReader");
            var brush = new Xnb();
            Quad(brush, -200f, 50f, false);
            Quad(brush, 400f, 50f, false);
            byte[] brushBytes = ((MemoryStream)brush.Writer.BaseStream).ToArray();
            writer.Write(brushBytes.Length);
            writer.Write(brushBytes);

            // Terrain vertices: the same, then four layer opacities.
            writer.Write(true);
            xnb.Object(Readers + "VertexBufferReader");
            var terrain = new Xnb();
            Quad(terrain, 0f, 1000f, true);
            byte[] terrainBytes = ((MemoryStream)terrain.Writer.BaseStream).ToArray();
            writer.Write(terrainBytes.Length);
            writer.Write(terrainBytes);

            // The head node splits at x = 100, its front and back leaves follow; it lists no
            // primitives itself.
            xnb.Object(LevelReaders + "BspNodeReader");
            xnb.Floats(1f, 0f, 0f, 100f);
            Leaf(xnb, 1);
            Leaf(xnb, 0);
            xnb.Null();
            xnb.Null();

            xnb.Object(Readers + "ArrayReader`1[[MelvaLix.Framework.Primitive]]");
            writer.Write(3);
            Primitive(xnb, @"Content\Effects\Standard", 0, @"Content\Textures\Wall", "DiffuseTexture");
            Primitive(xnb, @"Content\Effects\Standard", 6, @"Content\Textures\Wall", "DiffuseTexture");
            Primitive(xnb, @"Content\Effects\Terrain", 0, @"Content\Textures\Ground", "GroundTexture");

            xnb.Object(Readers + "ArrayReader`1[[MelvaLix.Framework.Level+Entity]]");
            writer.Write(2);
            Entity(xnb, "CameraPosition", 0f, 800f, 0f);
            Entity(xnb, "CameraTarget", 1f, 800f, 0f);

            xnb.Save(Path.Combine(_root, name + ".xnb"));
        }

        /// <summary>
        /// Two triangles: a wall across Z at x = <paramref name="at"/>, or ground at y = 0 reaching
        /// <paramref name="size"/> from the origin.
        /// </summary>
        private static void Quad(Xnb vertices, float at, float size, bool ground)
        {
            float[][] corners = { new[] { -1f, -1f }, new[] { 1f, -1f }, new[] { 1f, 1f }, new[] { -1f, -1f }, new[] { 1f, 1f }, new[] { -1f, 1f } };
            foreach (float[] corner in corners)
            {
                if (ground)
                {
                    vertices.Floats(corner[0] * size, 0f, corner[1] * size, 0f, 1f, 0f);
                }
                else
                {
                    vertices.Floats(at, 800f + corner[1] * size, corner[0] * size, -1f, 0f, 0f);
                }
                vertices.Floats((corner[0] + 1f) / 2f, (1f - corner[1]) / 2f, 0f, 0f, 1f, 1f, 0f, 0f);
                if (ground)
                {
                    vertices.Floats(1f, 0f, 0f, 0f);
                }
            }
        }

        /// <summary>
        /// A leaf holding one wall and the ground.
        /// </summary>
        private static void Leaf(Xnb xnb, int wall)
        {
            xnb.Object(LevelReaders + "BspNodeReader");
            xnb.Floats(0f, 0f, 0f, 0f);
            xnb.Null();
            xnb.Null();
            Indices(xnb, wall);
            Indices(xnb, 2);
        }

        private static void Indices(Xnb xnb, params int[] indices)
        {
            xnb.Object(Readers + "ArrayReader`1[[System.Int32]]");
            xnb.Writer.Write(indices.Length);
            foreach (int index in indices)
            {
                xnb.Object(Readers + "Int32Reader");
                xnb.Writer.Write(index);
            }
        }

        /// <summary>
        /// Two triangles from the given vertex with one material.
        /// </summary>
        private static void Primitive(Xnb xnb, string effect, int startIndex, string texture, string parameter)
        {
            xnb.Object(LevelReaders + "PrimitiveReader");
            xnb.Writer.Write((byte)4);
            xnb.Writer.Write(effect);
            xnb.Writer.Write(2);
            xnb.Writer.Write(startIndex);
            xnb.Object(Readers + "ArrayReader`1[[MelvaLix.Framework.Primitive+Material]]");
            xnb.Writer.Write(1);
            xnb.Object(LevelReaders + "MaterialReader");
            xnb.Writer.Write(texture);
            xnb.Writer.Write(parameter);
        }

        private static void Entity(Xnb xnb, string classname, float x, float y, float z)
        {
            xnb.Object(LevelReaders + "EntityReader");
            xnb.Floats(x, y, z);
            xnb.Object(Readers + "ArrayReader`1[[System.Collections.Generic.KeyValuePair`2[[System.String],[System.Object]]]]");
            xnb.Writer.Write(1);
            xnb.Object(LevelReaders + "KeyValuePairReader`2[[System.String],[System.Object]]");
            xnb.Object(Readers + "StringReader");
            xnb.Writer.Write("classname");
            xnb.Object(Readers + "StringReader");
            xnb.Writer.Write(classname);
        }
    }
}
