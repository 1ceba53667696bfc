using System;
using System.IO;

namespace QUADATO.Harness.Common.Persistence.Serialization
{
    public static class Serializer
    {
        public static void Serialize(object value, Stream stream)
        {
            throw new NotImplementedException();
        }

        public static void Serialize(object value, Stream stream, SerializeFormat format)
        {
            throw new NotImplementedException();
        }

        public static T Deserialize<T>(Stream stream)
        {
            throw new NotImplementedException();
        }

        public static T Deserialize<T>(Stream stream, SerializeFormat format)
        {
            throw new NotImplementedException();
        }
    }
}
