/*
 * Static helpers for the network layer: casts between message purposes and numbers, protobuf
 * packing through ProtoBuf.PlanetX, random base64 strings, and Rijndael encryption of byte arrays.
 * The packing methods work in pairs, so bytes from PackageDataWithLength must be read by
 * UnPackageDataWithLength and plain bytes by UnPackageData.
 */
using System;
using System.IO;
using System.Security.Cryptography;

public class NetworkHelper
{
    // To try and keep everything in order
    public static ushort SetClientPurpose(Leaderboard_Data _purpose)
    {
        return (ushort)_purpose;
    }
    public static Leaderboard_Data GetClientPurpose(ushort _type) 
    {
        // A plain cast: any ushort gives a Leaderboard_Data value, whether the enum names it or
        // not.
        return (Leaderboard_Data)_type;
    }

    public static byte[] PackageData<T>(T _data)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            ProtoBuf.PlanetX.Serialize(stream, _data);
            return stream.ToArray();
        }
    }
    public static byte[] PackageDataWithLength<T>(T _data) // The header info includes the length of itself, so we can keep an eye on dataflow and split the information when needed
    {
        using (MemoryStream stream = new MemoryStream())
        {
            // Fixed32 puts a four-byte length before the body, so a 10-byte message comes out as
            // 14 bytes and a reader can split messages on a stream.
            ProtoBuf.PlanetX.SerializeWithLengthPrefix(stream, _data, ProtoBuf.PrefixStyle.Fixed32);
            return stream.ToArray();
        }
    }

    public static T UnPackageData<T>(byte[] _data)
    {
        using (MemoryStream stream = new MemoryStream(_data))
        {
            // Reads to the end of the array, so the array must hold exactly one unprefixed
            // message.
            return ProtoBuf.PlanetX.Deserialize<T>(stream);
        }
    }
    public static T UnPackageDataWithLength<T>(byte[] _data)
    {
        using (MemoryStream stream = new MemoryStream(_data))
        {
            // Reads the four-byte length first, then exactly that many bytes.
            return ProtoBuf.PlanetX.DeserializeWithLengthPrefix<T>(stream, ProtoBuf.PrefixStyle.Fixed32);
        }
    }
    public static string CreateHash(int _size)
    {
        RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider();
        var key = new byte[_size];
        rngCsp.GetBytes(key);
        // _size counts bytes before encoding: 32 random bytes give a 44-character string.
        return Convert.ToBase64String(key);
    }
    public static byte[] EncryptMessage(byte[] _message, byte[] _key, byte[] _iv)
    {
        using (var rijAlg = new RijndaelManaged())
        {
            // With RijndaelManaged defaults the block is 16 bytes and the mode is CBC with PKCS7
            // padding, so the key must be 16, 24 or 32 bytes and the IV 16.
            rijAlg.Key = _key;
            rijAlg.IV  = _iv;
            // Create an encryptor to perform the stream transform.
            var encryptor = rijAlg.CreateEncryptor();

            // Create the streams used for encryption.
            using (var msEncrypt = new MemoryStream())
            {
                using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                {
                       csEncrypt.Write(_message, 0, _message.Length);
                       // FlushFinalBlock writes the padded last block before ToArray reads the
                       // stream; a 20-byte message becomes 32 bytes.
                       csEncrypt.FlushFinalBlock();
                       return msEncrypt.ToArray();
                }
            }
        }
    }
    public static byte[] DecryptMessage(byte[] _message, byte[] _key, byte[] _iv)
    {
        using (var rijAlg = new RijndaelManaged())
        {
            rijAlg.Key = _key;
            rijAlg.IV  = _iv;

            // Create a decrytor to perform the stream transform.
            var decryptor = rijAlg.CreateDecryptor();

            // Create the streams used for decryption.
            using (var msDecrypt = new MemoryStream())
            {
                using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
                {
                    csDecrypt.Write(_message, 0, _message.Length);
                    // Flushing here removes the padding, and a wrong key or damaged data can make
                    // it throw.
                    csDecrypt.FlushFinalBlock();
                    return msDecrypt.ToArray();
                }
            }
        }
    }
}
