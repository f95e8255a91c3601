/*
 * Generic content reader for key/value pairs, so entity property arrays can be read; the key is
 * read before the value.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

namespace MelvaLix.Framework.Serialization
{
    public sealed class KeyValuePairReader<TKey, TValue> : ContentTypeReader<KeyValuePair<TKey, TValue>>
    {
        protected override KeyValuePair<TKey, TValue> Read( ContentReader input, KeyValuePair<TKey, TValue> existingInstance )
        {
            var key = input.ReadObject<TKey>();
            // ReadObject reads its own type header, so object-typed values come back as their
            // stored runtime type.
            var value = input.ReadObject<TValue>();
            return new KeyValuePair<TKey, TValue>( key, value );
        }
    }
}
