/*
 * Protobuf envelope that tags a byte payload with a numeric typeOfData code; the payload may stay
 * null when only the code matters.
 */
using ProtoBuf;

namespace PlanetXSerializableClasses
{
    [ProtoContract(ImplicitFields=ProtoBuf.ImplicitFields.AllFields)]
    public class LeaderboardHeaderInfo
    {
        public ushort typeOfData;
        public byte[] data;

        public LeaderboardHeaderInfo() { }

        public LeaderboardHeaderInfo(ushort typeOfData, byte[] data = null)
        {
            this.typeOfData = typeOfData;
            this.data = data;
        }
    }
}
