/*
 * Serializes objects with protobuf-net in two shapes that must not be mixed. Serialize<T> and
 * Deserialize<T> handle one bare message, while Serialize(params) and Deserialize(bytes, types)
 * handle a sequence of length-prefixed messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace SelreFen.MqttR.Client.Serialization
{
    /// <summary>
    /// <see cref="ISerializer"/> with protobuf-net: one message as it is, several as length-prefixed messages
    /// one after another.
    /// </summary>
    public class ProtobufSerializer : ISerializer
    {
        public byte[] Serialize(params object[] elements)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                for (int i = 0; i < elements.Length; i++)
                {
                    // Each message carries field number i + 1 in its prefix, so the reader maps
                    // tag 1 to elementTypes[0], tag 2 to elementTypes[1], and so on.
                    Serializer.NonGeneric.SerializeWithLengthPrefix(stream, elements[i], PrefixStyle.Base128, i + 1);
                }
                return stream.ToArray();
            }
        }

        public byte[] Serialize<T>(T instance)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                Serializer.Serialize(stream, instance);
                return stream.ToArray();
            }
        }

        public T Deserialize<T>(byte[] bytes)
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }

        public object[] Deserialize(byte[] bytes, Type[] elementTypes)
        {
            List<object> elements = new List<object>();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                object element;
                // Stops after as many elements as there are types, or when the stream ends, so a
                // short payload yields a shorter array.
                while (elements.Count < elementTypes.Length
                    && Serializer.NonGeneric.TryDeserializeWithLengthPrefix(stream, PrefixStyle.Base128, tag => elementTypes[tag - 1], out element))
                {
                    elements.Add(element);
                }
            }
            return elements.ToArray();
        }
    }
}
