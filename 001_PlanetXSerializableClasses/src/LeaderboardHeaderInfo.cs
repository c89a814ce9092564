using ProtoBuf;

namespace PlanetXSerializableClasses
{
    [ProtoContract(ImplicitFields=ProtoBuf.ImplicitFields.AllFields)]
    public class LeaderboardHeaderInfo
    {
        public ushort typeOfData;
        public byte[] data;

        public LeaderboardHeaderInfo() { }

        public LeaderboardHeaderInfo(ushort _type, byte[] _data)
        {
            typeOfData = _type;
            data = _data;
        }
    }
}
