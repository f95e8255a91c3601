/*
 * Rebuilds a level entity from content, reading its position and then its key/value property
 * array.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace MelvaLix.Framework.Serialization
{
    public sealed class EntityReader : ContentTypeReader<Level.Entity>
    {
        protected override Level.Entity Read( ContentReader input, Level.Entity existingInstance )
        {
            var result = new Level.Entity();
            result.Position = input.ReadVector3();
            // The items array element type relies on KeyValuePairReader being available for
            // string/object pairs.
            result.Items = input.ReadObject<KeyValuePair<string, object>[]>();
            return result;
        }
    }
}
