/*
 * Protobuf envelope that holds a byte payload together with a System.Type value; both fields
 * serialize implicitly.
 */
using System;
using ProtoBuf;

namespace PlanetXSerializableClasses
{
    [ProtoContract(ImplicitFields=ImplicitFields.AllFields)]
    public class DataHeader
    {
        public byte[] data;
        public Type dataType;

        public DataHeader(Type _type, byte[] _data)
        {
            dataType = _type;
            data = _data;
        }
        public DataHeader() { }
    }

}
