// A stand-in for XNA Framework 2.0: the content runtime. It reads .xnb containers: a header, the
// names of the type readers the file uses, then the root object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        private readonly IServiceProvider _serviceProvider;
        private readonly Dictionary<string, object> _assets = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }
            _serviceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider
        {
            get { return _serviceProvider; }
        }

        /// <summary>
        /// Loads the asset once per name, relative to the program's folder; '\' is read as '/'.
        /// </summary>
        public T Load<T>(string assetName)
        {
            // A null name throws NullReferenceException in this stub, where XNA's
            // ContentManager.Load throws ArgumentNullException for a null or empty asset name.
            string name = assetName.Replace('\\', '/');
            object asset;
            if (!_assets.TryGetValue(name, out asset))
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".xnb");
                // A missing file surfaces as FileNotFoundException here, where XNA wraps a failed
                // load in ContentLoadException.
                using (var input = new ContentReader(this, File.OpenRead(path), assetName))
                {
                    asset = input.ReadAsset<T>();
                }
                _assets.Add(name, asset);
            }
            // Loading a cached name as a different type fails with InvalidCastException here,
            // where XNA reports it as ContentLoadException.
            return (T)asset;
        }

        /// <summary>
        /// Disposes every loaded asset that can be disposed and forgets them all.
        /// </summary>
        public void Unload()
        {
            foreach (object asset in _assets.Values)
            {
                var disposable = asset as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            _assets.Clear();
        }
    }

    public sealed class ContentReader : BinaryReader
    {
        private readonly ContentManager _contentManager;
        private readonly string _assetName;
        private ContentTypeReader[] _readers;

        internal ContentReader(ContentManager contentManager, Stream input, string assetName)
            : base(input, Encoding.UTF8)
        {
            _contentManager = contentManager;
            _assetName = assetName;
        }

        public ContentManager ContentManager
        {
            get { return _contentManager; }
        }

        internal GraphicsDevice GraphicsDevice
        {
            get
            {
                var service = (IGraphicsDeviceService)_contentManager.ServiceProvider.GetService(typeof(IGraphicsDeviceService));
                if (service == null)
                {
                    throw new InvalidOperationException("Loading " + _assetName + " needs a graphics device service.");
                }
                return service.GraphicsDevice;
            }
        }

        /// <summary>
        /// Header: "XNB", platform, version, flags and the file's size; then the type readers,
        /// each a type name and a version; then the count of shared resources (none here).
        /// </summary>
        internal T ReadAsset<T>()
        {
            if (ReadByte() != 'X' || ReadByte() != 'N' || ReadByte() != 'B')
            {
                throw new InvalidDataException(_assetName + " is not an XNB file.");
            }
            // Platform, version and flags are skipped without checks, so a file whose flags byte
            // marks it compressed, which XNA decompresses, is misread here.
            ReadBytes(3);
            if (ReadInt32() != BaseStream.Length)
            {
                throw new InvalidDataException(_assetName + " is truncated.");
            }
            _readers = new ContentTypeReader[Read7BitEncodedInt()];
            for (int i = 0; i < _readers.Length; ++i)
            {
                string readerName = ReadString();
                ReadInt32();
                _readers[i] = (ContentTypeReader)Activator.CreateInstance(ContentTypeReader.FindType(readerName));
            }
            // XNA reads shared resources after the root object; this stub rejects any file that
            // declares one.
            if (Read7BitEncodedInt() != 0)
            {
                throw new InvalidDataException(_assetName + " has shared resources, which are not read.");
            }
            return ReadObject<T>();
        }

        /// <summary>
        /// A reader index, 0 for null, then the object as that reader reads it.
        /// </summary>
        public T ReadObject<T>()
        {
            int index = Read7BitEncodedInt();
            if (index == 0)
            {
                return default(T);
            }
            if (index > _readers.Length)
            {
                // XNA reports a bad reader index as ContentLoadException; this stub throws
                // InvalidDataException.
                throw new InvalidDataException(_assetName + " names reader " + index + " of " + _readers.Length + ".");
            }
            return (T)_readers[index - 1].ReadBoxed(this);
        }

        public Vector3 ReadVector3()
        {
            float x = ReadSingle();
            float y = ReadSingle();
            return new Vector3(x, y, ReadSingle());
        }
    }

    public abstract class ContentTypeReader
    {
        internal abstract object ReadBoxed(ContentReader input);

        /// <summary>
        /// Finds a type by its full name in the loaded assemblies; generic arguments follow in
        /// brackets, as in KeyValuePairReader`2[[System.String],[System.Object]].
        /// </summary>
        internal static Type FindType(string name)
        {
            int open = name.IndexOf('[');
            Type type = FindPlainType(open < 0 ? name : name.Substring(0, open));
            if (open < 0)
            {
                return type;
            }
            var arguments = new List<Type>();
            int depth = 0, start = 0;
            for (int i = open + 1; i < name.Length - 1; ++i)
            {
                if (name[i] == '[' && depth++ == 0)
                {
                    start = i + 1;
                }
                else if (name[i] == ']' && --depth == 0)
                {
                    arguments.Add(FindType(name.Substring(start, i - start)));
                }
            }
            return type.MakeGenericType(arguments.ToArray());
        }

        private static Type FindPlainType(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name);
                if (type != null)
                {
                    return type;
                }
            }
            throw new InvalidDataException("No type named " + name + " is loaded.");
        }
    }

    public abstract class ContentTypeReader<T> : ContentTypeReader
    {
        internal override object ReadBoxed(ContentReader input)
        {
            return Read(input, default(T));
        }

        protected abstract T Read(ContentReader input, T existingInstance);
    }

    internal sealed class ArrayReader<T> : ContentTypeReader<T[]>
    {
        protected override T[] Read(ContentReader input, T[] existingInstance)
        {
            var result = new T[input.ReadInt32()];
            for (int i = 0; i < result.Length; ++i)
            {
                result[i] = input.ReadObject<T>();
            }
            return result;
        }
    }

    internal sealed class Int32Reader : ContentTypeReader<int>
    {
        protected override int Read(ContentReader input, int existingInstance)
        {
            return input.ReadInt32();
        }
    }

    internal sealed class StringReader : ContentTypeReader<string>
    {
        protected override string Read(ContentReader input, string existingInstance)
        {
            return input.ReadString();
        }
    }

    /// <summary>
    /// The size in bytes, then the bytes.
    /// </summary>
    internal sealed class VertexBufferReader : ContentTypeReader<VertexBuffer>
    {
        protected override VertexBuffer Read(ContentReader input, VertexBuffer existingInstance)
        {
            return new VertexBuffer(input.GraphicsDevice, input.ReadBytes(input.ReadInt32()));
        }
    }

    /// <summary>
    /// The stand-in's own layout: width and height.
    /// </summary>
    internal sealed class Texture2DReader : ContentTypeReader<Texture2D>
    {
        protected override Texture2D Read(ContentReader input, Texture2D existingInstance)
        {
            int width = input.ReadInt32();
            return new Texture2D(input.GraphicsDevice, width, input.ReadInt32());
        }
    }

    /// <summary>
    /// The stand-in's own layout: the advance of every character, then the line spacing.
    /// </summary>
    internal sealed class SpriteFontReader : ContentTypeReader<SpriteFont>
    {
        protected override SpriteFont Read(ContentReader input, SpriteFont existingInstance)
        {
            int advance = input.ReadInt32();
            return new SpriteFont(advance, input.ReadInt32());
        }
    }

    /// <summary>
    /// The stand-in's own layout: a count and the parameter names, then a count of passes.
    /// </summary>
    internal sealed class EffectReader : ContentTypeReader<Effect>
    {
        protected override Effect Read(ContentReader input, Effect existingInstance)
        {
            var names = new string[input.ReadInt32()];
            for (int i = 0; i < names.Length; ++i)
            {
                names[i] = input.ReadString();
            }
            var passes = new List<EffectPass>();
            int count = input.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                passes.Add(new EffectPass());
            }
            return new Effect(input.GraphicsDevice, names, passes);
        }
    }
}
