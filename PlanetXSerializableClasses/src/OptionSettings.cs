/*
 * Protobuf-serialized on/off flags for music, sound effects and vibration; a new instance has all
 * three off until DefaultSettings turns them on.
 */
namespace PlanetXSerializableClasses {
	[ProtoBuf.ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllFields)]
    public class OptionSettings
    {
        public bool music;
        public bool sfx;
        public bool vibration;

        public OptionSettings() { }

        public void DefaultSettings()
        {
            music = true;
            sfx = true;
            vibration = true;
        }
    }
}
