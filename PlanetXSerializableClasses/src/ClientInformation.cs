/*
 * Protobuf contracts for client identity and credentials. ClientInformation carries session, id
 * and display name, while ClientAccountCreation and ClientLoginInfo carry the strings sent to
 * create an account or log in. All three serialize every field implicitly and skip the constructor
 * when deserializing, so constructor defaults apply only to objects built in code.
 */
using System.Security.Cryptography.X509Certificates;
using ProtoBuf;

namespace PlanetXSerializableClasses
{
    [ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllFields, SkipConstructor = true)]
    public class ClientInformation
    {
        public string sessionID;
        public string id;
        public bool rememberMe;
        public string clientName;

        /// <summary>
        /// Kept out of the protobuf stream, so a deserialized instance has this field null.
        /// </summary>
        [ProtoIgnore]
        public X509Certificate2Collection certCollection;

        public ClientInformation()
        {
            rememberMe = false;
            id = "-1";
            sessionID = "";
            clientName = "";
        }
    }

    [ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllFields, SkipConstructor = true)]
    public class ClientAccountCreation
    {
        public string user, pass, playerName, email;

        public ClientAccountCreation() { }

        public ClientAccountCreation(string _name, string _word, string _playerName, string _email)
        {
            user = _name;
            pass = _word;
            playerName = _playerName;
            email = _email;
        }
    }

    [ProtoContract(ImplicitFields = ProtoBuf.ImplicitFields.AllFields, SkipConstructor = true)]
    public class ClientLoginInfo
    {
        public string user, pass;

        public ClientLoginInfo() { }

        public ClientLoginInfo(string _name, string _word)
        {
            user = _name;
            pass = _word;
        }
    }
}
