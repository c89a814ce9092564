/*
 * Encodes and decodes the game's data classes in the protobuf wire format, using explicit
 * per-field code rather than reflection. The library asks GetKeyImpl for a type's index in
 * knownTypes, then Serialize and Deserialize switch on that index to reach the matching static
 * Write or Read overload. Each Write emits members under fixed field numbers and leaves out nulls
 * and default values. Nested rows and lists are written recursively as length-delimited sub-items.
 * Each Read loops over field headers in any order, creates its object on the first field, and
 * skips numbers it does not know. The only shared state is the static knownTypes array, whose
 * order defines every key.
 */
using System;
using System.Collections.Generic;
using ProtoBuf.Meta;

/// <summary>
/// Subclasses the protobuf-net TypeModel, so the library's serialize and deserialize entry points
/// reach the overrides at the bottom of the class; it holds no instance state besides the static
/// knownTypes table.
/// </summary>
public sealed class PlanetXSerializer:TypeModel
{

	/// <summary>
	/// Emits ClientAccountCreation as fields 1 to 4 (email, pass, playerName, user), each as a
	/// length-prefixed string. A null member is left out entirely, so the reader later leaves that
	/// member untouched rather than setting it to null.
	/// </summary>
	private static void Write(global::PlanetXSerializableClasses.ClientAccountCreation item, global::ProtoBuf.ProtoWriter dest)
	{
		// Only the exact type is accepted: a derived instance makes ThrowUnexpectedSubtype raise
		// an error, because the field list below covers only the members of this type.
		if (item.GetType() != typeof(global::PlanetXSerializableClasses.ClientAccountCreation)) TypeModel.ThrowUnexpectedSubtype(typeof(global::PlanetXSerializableClasses.ClientAccountCreation), item.GetType());
		{ // email
			string val = item.email;
			if (val != null)
			{
				// The field number and wire type together form the tag that the reader's switch
				// matches on, so changing a number here without the same change in Read breaks
				// existing data.
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
				global::ProtoBuf.ProtoWriter.WriteString(val, dest);
			}
		}
		{ // pass
			string val = item.pass;
			if (val != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
				global::ProtoBuf.ProtoWriter.WriteString(val, dest);
			}
		}
		{ // playerName
			string val = item.playerName;
			if (val != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
				global::ProtoBuf.ProtoWriter.WriteString(val, dest);
			}
		}
		{ // user
			string val = item.user;
			if (val != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
				global::ProtoBuf.ProtoWriter.WriteString(val, dest);
			}
		}
	}
	/// <summary>
	/// Rebuilds a ClientAccountCreation from the reader. When instance is null, a new object is
	/// made on the first field seen, or at the end if the message is empty. When an object is
	/// passed in, incoming fields overwrite its members and members not in the data keep their
	/// current values.
	/// </summary>
	private static global::PlanetXSerializableClasses.ClientAccountCreation Read(global::PlanetXSerializableClasses.ClientAccountCreation instance, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		// ReadFieldHeader returns 0 at the end of the current message or sub-item, which ends the
		// loop; fields may arrive in any order, and a repeated number overwrites the earlier
		// value.
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		switch (fieldNumber)
		{
			case 1:
				// GetUninitializedObject makes the object without running a constructor or field
				// initialisers, so members absent from the data stay at their type defaults (null
				// here). NoteObject registers the new object with the reader straight after
				// creation, before any field is filled.
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientAccountCreation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientAccountCreation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					string val = source.ReadString();
					if (val != null) instance.email = val;
				}
				break;
			case 2:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientAccountCreation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientAccountCreation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					string val = source.ReadString();
					if (val != null) instance.pass = val;
				}
				break;
			case 3:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientAccountCreation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientAccountCreation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					string val = source.ReadString();
					if (val != null) instance.playerName = val;
				}
				break;
			case 4:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientAccountCreation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientAccountCreation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					string val = source.ReadString();
					if (val != null) instance.user = val;
				}
				break;
			default:
				// Unknown field numbers are skipped rather than rejected, so data carrying extra
				// fields still loads. The object is still created here, so the result is never
				// null.
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientAccountCreation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientAccountCreation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				source.SkipField();
				break;
		}
		// Covers an empty message: with no fields at all the loop never runs, and this line still
		// returns a blank object instead of null.
		if (instance == null) { instance = (global::PlanetXSerializableClasses.ClientAccountCreation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientAccountCreation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
		return instance;
	}
	/// <summary>
	/// Writes ClientInformation with clientName, id and sessionID as strings at fields 1, 2 and 4,
	/// and rememberMe as a varint boolean at field 3.
	/// </summary>
	private static void Write(global::PlanetXSerializableClasses.ClientInformation item, global::ProtoBuf.ProtoWriter dest)
	{
		if (item.GetType() != typeof(global::PlanetXSerializableClasses.ClientInformation)) TypeModel.ThrowUnexpectedSubtype(typeof(global::PlanetXSerializableClasses.ClientInformation), item.GetType());
		{ // clientName
			string val = item.clientName;
			if (val != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
				global::ProtoBuf.ProtoWriter.WriteString(val, dest);
			}
		}
		{ // id
			string val = item.id;
			if (val != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
				global::ProtoBuf.ProtoWriter.WriteString(val, dest);
			}
		}
		{ // rememberMe
			bool val = item.rememberMe;
			// A false rememberMe is not written at all. On read it then stays false on a fresh
			// object, but an object passed in for merging keeps whatever value it already had.
			if (val != default(bool))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteBoolean(val, dest);
			}
		}
		{ // sessionID
			string val = item.sessionID;
			if (val != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
				global::ProtoBuf.ProtoWriter.WriteString(val, dest);
			}
		}
	}
	/// <summary>
	/// Reads ClientInformation with the same lazy-create and skip-unknown pattern as the other
	/// readers; field 3 decodes a varint into rememberMe.
	/// </summary>
	private static global::PlanetXSerializableClasses.ClientInformation Read(global::PlanetXSerializableClasses.ClientInformation instance, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		switch (fieldNumber)
		{
			case 1:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientInformation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientInformation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					string val = source.ReadString();
					if (val != null) instance.clientName = val;
				}
				break;
			case 2:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientInformation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientInformation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					string val = source.ReadString();
					if (val != null) instance.id = val;
				}
				break;
			case 3:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientInformation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientInformation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					bool val = source.ReadBoolean();
					// Unlike the string members, the boolean is assigned without a null check
					// because a value-type read cannot be null.
					instance.rememberMe = val;
				}
				break;
			case 4:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientInformation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientInformation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					string val = source.ReadString();
					if (val != null) instance.sessionID = val;
				}
				break;
			default:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientInformation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientInformation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				source.SkipField();
				break;
		}
		if (instance == null) { instance = (global::PlanetXSerializableClasses.ClientInformation)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientInformation)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
		return instance;
	}
	/// <summary>
	/// Writes only pass and user, numbered the other way round from ClientAccountCreation: here
	/// pass is field 1 and user is field 2, so the two messages do not line up field for field on
	/// the wire.
	/// </summary>
	private static void Write(global::PlanetXSerializableClasses.ClientLoginInfo item, global::ProtoBuf.ProtoWriter dest)
	{
		if (item.GetType() != typeof(global::PlanetXSerializableClasses.ClientLoginInfo)) TypeModel.ThrowUnexpectedSubtype(typeof(global::PlanetXSerializableClasses.ClientLoginInfo), item.GetType());
		{ // pass
			string val = item.pass;
			if (val != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
				global::ProtoBuf.ProtoWriter.WriteString(val, dest);
			}
		}
		{ // user
			string val = item.user;
			if (val != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
				global::ProtoBuf.ProtoWriter.WriteString(val, dest);
			}
		}
	}
	/// <summary>
	/// Reads ClientLoginInfo fields 1 (pass) and 2 (user) back, creating the object lazily as the
	/// other readers do.
	/// </summary>
	private static global::PlanetXSerializableClasses.ClientLoginInfo Read(global::PlanetXSerializableClasses.ClientLoginInfo instance, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		switch (fieldNumber)
		{
			case 1:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientLoginInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientLoginInfo)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					string val = source.ReadString();
					if (val != null) instance.pass = val;
				}
				break;
			case 2:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientLoginInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientLoginInfo)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					string val = source.ReadString();
					if (val != null) instance.user = val;
				}
				break;
			default:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.ClientLoginInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientLoginInfo)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				source.SkipField();
				break;
		}
		if (instance == null) { instance = (global::PlanetXSerializableClasses.ClientLoginInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.ClientLoginInfo)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
		return instance;
	}
	/// <summary>
	/// Writes DataHeader as a raw byte payload at field 1 and a System.Type at field 2.
	/// </summary>
	private static void Write(global::PlanetXSerializableClasses.DataHeader item, global::ProtoBuf.ProtoWriter dest)
	{
		if (item.GetType() != typeof(global::PlanetXSerializableClasses.DataHeader)) TypeModel.ThrowUnexpectedSubtype(typeof(global::PlanetXSerializableClasses.DataHeader), item.GetType());
		{ // data
			byte[] val = item.data;
			if (val != null)
			{
global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
// Byte arrays go out length-prefixed and unchanged. An empty array is still written as a
// zero-length field; only null is left out.
global::ProtoBuf.ProtoWriter.WriteBytes(val, dest);

			}
		}
		{ // dataType
			System.Type val = item.dataType;
			if (val != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
				// WriteType stores the Type in text form under the length-delimited wire type; the
				// reader resolves it back through this model.
				global::ProtoBuf.ProtoWriter.WriteType(val, dest);
			}
		}
	}
	/// <summary>
	/// Reads DataHeader. This type, like LeaderboardElement, LeaderboardHeaderInfo, LevelData and
	/// OptionSettings, is created with new, so its parameterless constructor runs and any defaults
	/// set there remain for fields missing from the data.
	/// </summary>
	private static global::PlanetXSerializableClasses.DataHeader Read(global::PlanetXSerializableClasses.DataHeader instance, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		switch (fieldNumber)
		{
			case 1:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.DataHeader(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// AppendBytes adds the incoming bytes to whatever instance.data already holds.
					// If field 1 appears twice, say 3 bytes and then 2, the result is one 5-byte
					// array rather than only the last value.
					byte[] val = global::ProtoBuf.ProtoReader.AppendBytes(instance.data, source);
					if (val != null) instance.data = val;
				}
				break;
			case 2:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.DataHeader(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// ReadType reads the stored text and turns it back into a Type through this
					// model.
					System.Type val = source.ReadType();
					if (val != null) instance.dataType = val;
				}
				break;
			default:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.DataHeader(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				source.SkipField();
				break;
		}
		if (instance == null) { instance = new global::PlanetXSerializableClasses.DataHeader(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
		return instance;
	}
	/// <summary>
	/// Writes one leaderboard row: data as a 4-byte float at field 1, id as a varint at field 2 and
	/// playerName as a string at field 3.
	/// </summary>
	private static void Write(global::PlanetXSerializableClasses.LeaderboardElement item, global::ProtoBuf.ProtoWriter dest)
	{
		if (item.GetType() != typeof(global::PlanetXSerializableClasses.LeaderboardElement)) TypeModel.ThrowUnexpectedSubtype(typeof(global::PlanetXSerializableClasses.LeaderboardElement), item.GetType());
		{ // data
			float val = item.data;
			// A value of 0f is skipped like the other defaults. -0f compares equal to 0f here, so
			// a negative zero is not written either, while NaN compares unequal and is written.
			if (val != default(float))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, dest);
				global::ProtoBuf.ProtoWriter.WriteSingle(val, dest);
			}
		}
		{ // id
			int val = item.id;
			// An id of 0 is left out. Negative ids still go out as varints; protobuf int32
			// sign-extends to 64 bits, so each takes ten bytes.
			if (val != default(int))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
			}
		}
		{ // playerName
			string val = item.playerName;
			if (val != null)
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
				global::ProtoBuf.ProtoWriter.WriteString(val, dest);
			}
		}
	}
	/// <summary>
	/// Reads a leaderboard row. The LeaderboardInfo reader also calls this for each list element
	/// and passes null, so every row becomes a new object.
	/// </summary>
	private static global::PlanetXSerializableClasses.LeaderboardElement Read(global::PlanetXSerializableClasses.LeaderboardElement instance, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		switch (fieldNumber)
		{
			case 1:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LeaderboardElement(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// Reads back the four little-endian bytes that WriteSingle produced for field
					// 1.
					float val = source.ReadSingle();
					instance.data = val;
				}
				break;
			case 2:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LeaderboardElement(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					int val = source.ReadInt32();
					instance.id = val;
				}
				break;
			case 3:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LeaderboardElement(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					string val = source.ReadString();
					if (val != null) instance.playerName = val;
				}
				break;
			default:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LeaderboardElement(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				source.SkipField();
				break;
		}
		if (instance == null) { instance = new global::PlanetXSerializableClasses.LeaderboardElement(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
		return instance;
	}
	/// <summary>
	/// Writes LeaderboardHeaderInfo as a byte payload at field 1 and typeOfData, a ushort, as a
	/// varint at field 2.
	/// </summary>
	private static void Write(global::PlanetXSerializableClasses.LeaderboardHeaderInfo item, global::ProtoBuf.ProtoWriter dest)
	{
		if (item.GetType() != typeof(global::PlanetXSerializableClasses.LeaderboardHeaderInfo)) TypeModel.ThrowUnexpectedSubtype(typeof(global::PlanetXSerializableClasses.LeaderboardHeaderInfo), item.GetType());
		{ // data
			byte[] val = item.data;
			if (val != null)
			{
global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
global::ProtoBuf.ProtoWriter.WriteBytes(val, dest);

			}
		}
		{ // typeOfData
			ushort val = item.typeOfData;
			// A typeOfData of 0 is left out, so the reader gets zero only as the default of a
			// fresh object.
			if (val != default(ushort))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
				// As a varint, small numbers stay short; for example, 300 takes two bytes.
				global::ProtoBuf.ProtoWriter.WriteUInt16(val, dest);
			}
		}
	}
	/// <summary>
	/// Reads LeaderboardHeaderInfo. As with DataHeader, repeated field 1 entries are joined into
	/// one array by AppendBytes.
	/// </summary>
	private static global::PlanetXSerializableClasses.LeaderboardHeaderInfo Read(global::PlanetXSerializableClasses.LeaderboardHeaderInfo instance, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		switch (fieldNumber)
		{
			case 1:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LeaderboardHeaderInfo(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					byte[] val = global::ProtoBuf.ProtoReader.AppendBytes(instance.data, source);
					if (val != null) instance.data = val;
				}
				break;
			case 2:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LeaderboardHeaderInfo(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					ushort val = source.ReadUInt16();
					instance.typeOfData = val;
				}
				break;
			default:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LeaderboardHeaderInfo(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				source.SkipField();
				break;
		}
		if (instance == null) { instance = new global::PlanetXSerializableClasses.LeaderboardHeaderInfo(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
		return instance;
	}
	/// <summary>
	/// Writes LeaderboardInfo: averageSuccessRate as a float at field 1, level as an int at field
	/// 2, and the row lists platformChallenge at field 3 and speedChallenge at field 4. Each list
	/// element becomes its own field entry rather than one packed block.
	/// </summary>
	private static void Write(global::PlanetXSerializableClasses.LeaderboardInfo item, global::ProtoBuf.ProtoWriter dest)
	{
		if (item.GetType() != typeof(global::PlanetXSerializableClasses.LeaderboardInfo)) TypeModel.ThrowUnexpectedSubtype(typeof(global::PlanetXSerializableClasses.LeaderboardInfo), item.GetType());
		{ // averageSuccessRate
			float val = item.averageSuccessRate;
			if (val != default(float))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Fixed32, dest);
				global::ProtoBuf.ProtoWriter.WriteSingle(val, dest);
			}
		}
		{ // level
			int val = item.level;
			if (val != default(int))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
			}
		}
		{ // platformChallenge
			List<global::PlanetXSerializableClasses.LeaderboardElement> val = item.platformChallenge;
			// A null list and an empty list both write nothing, so on read both come back the same
			// way, with the member left as it was.
			if(val != null)
			{
				for(int i = 0; i < val.Count; i++)
				{
					// Each row is a length-delimited sub-message. StartSubItem opens it, the
					// nested Write fills it, and EndSubItem closes it and settles its length, so
					// these three calls must stay paired and in this order for every row.
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val[i], dest);
					// Overload resolution picks Write(LeaderboardElement, ...), which also rejects
					// subclasses of the row type.
					Write(val[i], dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		{ // speedChallenge
			List<global::PlanetXSerializableClasses.LeaderboardElement> val = item.speedChallenge;
			if(val != null)
			{
				for(int i = 0; i < val.Count; i++)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val[i], dest);
					Write(val[i], dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	/// <summary>
	/// Reads LeaderboardInfo. For the list fields, rows are appended to any list already on the
	/// instance, so merging into an existing object extends its lists rather than replacing them.
	/// </summary>
	private static global::PlanetXSerializableClasses.LeaderboardInfo Read(global::PlanetXSerializableClasses.LeaderboardInfo instance, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		switch (fieldNumber)
		{
			case 1:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.LeaderboardInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.LeaderboardInfo)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					float val = source.ReadSingle();
					instance.averageSuccessRate = val;
				}
				break;
			case 2:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.LeaderboardInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.LeaderboardInfo)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					int val = source.ReadInt32();
					instance.level = val;
				}
				break;
			case 3:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.LeaderboardInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.LeaderboardInfo)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// list and newList start as the same reference. Comparing them after the loop
					// shows whether a new list had to be created and therefore must be assigned
					// back.
					List<global::PlanetXSerializableClasses.LeaderboardElement> list = instance.platformChallenge, newList = list;
					if (list == null) list = new List<global::PlanetXSerializableClasses.LeaderboardElement>();
					// The current field number is kept so the loop below can go on consuming
					// entries that repeat it back to back.
					int field = source.FieldNumber;
					// This is a do-while because the outer loop has already read the first row's
					// header. TryReadFieldHeader then takes further headers only while they carry
					// the same number: headers 3, 3, 3, 4 give three rows here and leave field 4
					// to the outer switch.
					do
					{
						// StartSubItem and EndSubItem must bracket the nested Read, so its header
						// loop stops at the row's end instead of running on into the parent's
						// fields.
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
						global::PlanetXSerializableClasses.LeaderboardElement tmp = Read((global::PlanetXSerializableClasses.LeaderboardElement)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(token, source);
						list.Add(tmp);
					} while (source.TryReadFieldHeader(field));
					if (newList != list) instance.platformChallenge = list;
				}
				break;
			case 4:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.LeaderboardInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.LeaderboardInfo)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// speedChallenge follows the same append rule as platformChallenge above,
					// under field 4.
					List<global::PlanetXSerializableClasses.LeaderboardElement> list = instance.speedChallenge, newList = list;
					if (list == null) list = new List<global::PlanetXSerializableClasses.LeaderboardElement>();
					int field = source.FieldNumber;
					do
					{
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
						global::PlanetXSerializableClasses.LeaderboardElement tmp = Read((global::PlanetXSerializableClasses.LeaderboardElement)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(token, source);
						list.Add(tmp);
					} while (source.TryReadFieldHeader(field));
					if (newList != list) instance.speedChallenge = list;
				}
				break;
			default:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.LeaderboardInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.LeaderboardInfo)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				source.SkipField();
				break;
		}
		if (instance == null) { instance = (global::PlanetXSerializableClasses.LeaderboardInfo)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.LeaderboardInfo)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
		return instance;
	}
	/// <summary>
	/// Writes one level result: challenge as an enum varint at field 1; deathCount, levelNumber and
	/// platforms as varint ints at fields 2 to 4; and timeInSeconds as a 4-byte float at field 5.
	/// Zero values are left out throughout.
	/// </summary>
	private static void Write(global::PlanetXSerializableClasses.LevelData item, global::ProtoBuf.ProtoWriter dest)
	{
		if (item.GetType() != typeof(global::PlanetXSerializableClasses.LevelData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::PlanetXSerializableClasses.LevelData), item.GetType());
		{ // challenge
			global::PlanetXSerializableClasses.LevelChallenge val = item.challenge;
			// The enum member whose value is zero equals default and is therefore never written;
			// the reader gets it back only as the default of a new LevelData.
			if (val != default(global::PlanetXSerializableClasses.LevelChallenge))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
				// Each member maps to an explicit wire number (None 0, PlatformChallenge 1, SpeedChallenge 2), so
				// the stored numbers do not depend on the enum's own underlying values. The
				// Read(LevelChallenge) overload must use the same table.
				switch (val)
				{
					case global::PlanetXSerializableClasses.LevelChallenge.None:
						global::ProtoBuf.ProtoWriter.WriteInt32(0, dest);
						break;
					case global::PlanetXSerializableClasses.LevelChallenge.PlatformChallenge:
						global::ProtoBuf.ProtoWriter.WriteInt32(1, dest);
						break;
					case global::PlanetXSerializableClasses.LevelChallenge.SpeedChallenge:
						global::ProtoBuf.ProtoWriter.WriteInt32(2, dest);
						break;
					default:
						// A value other than the three named members, such as an integer cast to
						// the enum, raises an error through the writer instead of writing an
						// unmapped number.
						global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, val);
						break;
				}
			}
		}
		{ // deathCount
			int val = item.deathCount;
			if (val != default(int))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
			}
		}
		{ // levelNumber
			int val = item.levelNumber;
			if (val != default(int))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
			}
		}
		{ // platforms
			int val = item.platforms;
			if (val != default(int))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteInt32(val, dest);
			}
		}
		{ // timeInSeconds
			float val = item.timeInSeconds;
			if (val != default(float))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.Fixed32, dest);
				global::ProtoBuf.ProtoWriter.WriteSingle(val, dest);
			}
		}
	}
	/// <summary>
	/// Reads a LevelData, either directly or once per element from the PXData reader, which always
	/// passes null so each element is a new object.
	/// </summary>
	private static global::PlanetXSerializableClasses.LevelData Read(global::PlanetXSerializableClasses.LevelData instance, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		switch (fieldNumber)
		{
			case 1:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LevelData(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// Hands off to the enum reader, which takes the varint and maps 0, 1 and 2
					// back to None, PlatformChallenge and SpeedChallenge; the default passed in has no effect on
					// the result.
					global::PlanetXSerializableClasses.LevelChallenge val = Read(default(global::PlanetXSerializableClasses.LevelChallenge), source);
					instance.challenge = val;
				}
				break;
			case 2:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LevelData(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					int val = source.ReadInt32();
					instance.deathCount = val;
				}
				break;
			case 3:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LevelData(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					int val = source.ReadInt32();
					instance.levelNumber = val;
				}
				break;
			case 4:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LevelData(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					int val = source.ReadInt32();
					instance.platforms = val;
				}
				break;
			case 5:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LevelData(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					float val = source.ReadSingle();
					instance.timeInSeconds = val;
				}
				break;
			default:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.LevelData(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				source.SkipField();
				break;
		}
		if (instance == null) { instance = new global::PlanetXSerializableClasses.LevelData(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
		return instance;
	}
	/// <summary>
	/// Writes the three option switches music, sfx and vibration as varint booleans at fields 1 to
	/// 3. Only true values reach the wire, so settings that are all false serialize to zero bytes.
	/// </summary>
	private static void Write(global::PlanetXSerializableClasses.OptionSettings item, global::ProtoBuf.ProtoWriter dest)
	{
		if (item.GetType() != typeof(global::PlanetXSerializableClasses.OptionSettings)) TypeModel.ThrowUnexpectedSubtype(typeof(global::PlanetXSerializableClasses.OptionSettings), item.GetType());
		{ // music
			bool val = item.music;
			if (val != default(bool))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteBoolean(val, dest);
			}
		}
		{ // sfx
			bool val = item.sfx;
			if (val != default(bool))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteBoolean(val, dest);
			}
		}
		{ // vibration
			bool val = item.vibration;
			if (val != default(bool))
			{
				global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
				global::ProtoBuf.ProtoWriter.WriteBoolean(val, dest);
			}
		}
	}
	/// <summary>
	/// Reads OptionSettings. Because false is never written, a missing field leaves the member as
	/// the constructor or the passed-in instance set it; a round trip gives false only where that
	/// starting value is false.
	/// </summary>
	private static global::PlanetXSerializableClasses.OptionSettings Read(global::PlanetXSerializableClasses.OptionSettings instance, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		switch (fieldNumber)
		{
			case 1:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.OptionSettings(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					bool val = source.ReadBoolean();
					instance.music = val;
				}
				break;
			case 2:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.OptionSettings(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					bool val = source.ReadBoolean();
					instance.sfx = val;
				}
				break;
			case 3:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.OptionSettings(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					bool val = source.ReadBoolean();
					instance.vibration = val;
				}
				break;
			default:
				if(instance == null) { instance = new global::PlanetXSerializableClasses.OptionSettings(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				source.SkipField();
				break;
		}
		if (instance == null) { instance = new global::PlanetXSerializableClasses.OptionSettings(); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
		return instance;
	}
	/// <summary>
	/// Writes PXData: two LevelData lists at fields 1 and 2, two bool arrays at fields 3 and 4, and
	/// two LevelData arrays at fields 5 and 6, with each element as a separate repeated entry.
	/// </summary>
	private static void Write(global::PlanetXSerializableClasses.PXData item, global::ProtoBuf.ProtoWriter dest)
	{
		if (item.GetType() != typeof(global::PlanetXSerializableClasses.PXData)) TypeModel.ThrowUnexpectedSubtype(typeof(global::PlanetXSerializableClasses.PXData), item.GetType());
		{ // dataToSend
			List<global::PlanetXSerializableClasses.LevelData> val = item.dataToSend;
			if(val != null)
			{
				for(int i = 0; i < val.Count; i++)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val[i], dest);
					Write(val[i], dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		{ // dataUnhandled
			List<global::PlanetXSerializableClasses.LevelData> val = item.dataUnhandled;
			if(val != null)
			{
				for(int i = 0; i < val.Count; i++)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(2, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val[i], dest);
					Write(val[i], dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		{ // levelsAvailable
			bool[] val = item.levelsAvailable;
			if(val != null)
			{
				for(int i = 0; i < val.Length; i++)
				{
					// Array booleans are written with one header per element. Unlike single bool
					// members, false elements are written too, which keeps the array's length and
					// positions: {true, false, true} gives three field-3 entries.
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(3, global::ProtoBuf.WireType.Variant, dest);
					global::ProtoBuf.ProtoWriter.WriteBoolean(val[i], dest);
				}
			}
		}
		{ // levelsCompleted
			bool[] val = item.levelsCompleted;
			if(val != null)
			{
				for(int i = 0; i < val.Length; i++)
				{
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(4, global::ProtoBuf.WireType.Variant, dest);
					global::ProtoBuf.ProtoWriter.WriteBoolean(val[i], dest);
				}
			}
		}
		{ // personalBestPlatforms
			global::PlanetXSerializableClasses.LevelData[] val = item.personalBestPlatforms;
			if(val != null)
			{
				for(int i = 0; i < val.Length; i++)
				{
					// Null slots in these arrays are skipped, so the reader rebuilds a shorter
					// array with later entries moved down: [A, null, B] reads back as [A, B].
					if(val[i] == null) continue;
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(5, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val[i], dest);
					Write(val[i], dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
		{ // personalBestSpeed
			global::PlanetXSerializableClasses.LevelData[] val = item.personalBestSpeed;
			if(val != null)
			{
				for(int i = 0; i < val.Length; i++)
				{
					if(val[i] == null) continue;
					global::ProtoBuf.ProtoWriter.WriteFieldHeader(6, global::ProtoBuf.WireType.String, dest);
					global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoWriter.StartSubItem(val[i], dest);
					Write(val[i], dest);
					global::ProtoBuf.ProtoWriter.EndSubItem(token, dest);
				}
			}
		}
	}
	/// <summary>
	/// Reads PXData. Every repeated field appends to what the instance already has, lists by Add
	/// and arrays by building a new, longer array, so reading into a non-empty instance
	/// concatenates rather than replaces.
	/// </summary>
	private static global::PlanetXSerializableClasses.PXData Read(global::PlanetXSerializableClasses.PXData instance, global::ProtoBuf.ProtoReader source)
	{
		int fieldNumber;
		while ((fieldNumber = source.ReadFieldHeader()) > 0)
		switch (fieldNumber)
		{
			case 1:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.PXData)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.PXData)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// Same list-append pattern as in LeaderboardInfo, with LevelData elements
					// under field 1.
					List<global::PlanetXSerializableClasses.LevelData> list = instance.dataToSend, newList = list;
					if (list == null) list = new List<global::PlanetXSerializableClasses.LevelData>();
					int field = source.FieldNumber;
					do
					{
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
						global::PlanetXSerializableClasses.LevelData tmp = Read((global::PlanetXSerializableClasses.LevelData)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(token, source);
						list.Add(tmp);
					} while (source.TryReadFieldHeader(field));
					if (newList != list) instance.dataToSend = list;
				}
				break;
			case 2:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.PXData)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.PXData)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// dataUnhandled is read the same way under field 2.
					List<global::PlanetXSerializableClasses.LevelData> list = instance.dataUnhandled, newList = list;
					if (list == null) list = new List<global::PlanetXSerializableClasses.LevelData>();
					int field = source.FieldNumber;
					do
					{
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
						global::PlanetXSerializableClasses.LevelData tmp = Read((global::PlanetXSerializableClasses.LevelData)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(token, source);
						list.Add(tmp);
					} while (source.TryReadFieldHeader(field));
					if (newList != list) instance.dataUnhandled = list;
				}
				break;
			case 3:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.PXData)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.PXData)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// The previous contents are kept, and the newly read values are placed after
					// them.
					bool[] oldArr = instance.levelsAvailable;
					List<bool> value = new List<bool>();
					// Accepts both encodings: a length-delimited packed block holding many
					// varints, or the unpacked form with one header per value that the writer
					// above produces.
					if (source.WireType == global::ProtoBuf.WireType.String)
					{
global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
						// HasSubValue reports whether more varints remain before the packed
						// block's end, so the block's own length bounds this loop.
						while (global::ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, source))
						{
value.Add(source.ReadBoolean());
						}
global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					}
					else
					{
						// Unpacked form: the first value's header is already consumed, so the
						// value is read first, and reading continues while the next header repeats
						// this field number.
						int field = source.FieldNumber;
						do {
							value.Add(source.ReadBoolean());
						} while (source.TryReadFieldHeader(field));
					}
					// For example, an existing array of 2 plus 3 new values gives a new array of
					// 5, with the old values at indexes 0 and 1 and the new ones at 2 to 4.
					bool[] newArr = new bool[(oldArr == null ? 0 : oldArr.Length) + value.Count];
					int offset;
					if(oldArr != null) { offset = oldArr.Length; Array.Copy(oldArr, newArr, oldArr.Length); }
					else offset = 0;
					// The copy starts at offset, which is 0 when there was no earlier array.
					value.CopyTo(newArr, offset);
					oldArr = newArr;
					if (oldArr != null) instance.levelsAvailable = oldArr;
				}
				break;
			case 4:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.PXData)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.PXData)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// levelsCompleted uses the same packed-or-unpacked, append-to-existing logic
					// as levelsAvailable, under field 4.
					bool[] oldArr = instance.levelsCompleted;
					List<bool> value = new List<bool>();
					if (source.WireType == global::ProtoBuf.WireType.String)
					{
global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
						while (global::ProtoBuf.ProtoReader.HasSubValue(ProtoBuf.WireType.Variant, source))
						{
value.Add(source.ReadBoolean());
						}
global::ProtoBuf.ProtoReader.EndSubItem(token, source);
					}
					else
					{
						int field = source.FieldNumber;
						do {
							value.Add(source.ReadBoolean());
						} while (source.TryReadFieldHeader(field));
					}
					bool[] newArr = new bool[(oldArr == null ? 0 : oldArr.Length) + value.Count];
					int offset;
					if(oldArr != null) { offset = oldArr.Length; Array.Copy(oldArr, newArr, oldArr.Length); }
					else offset = 0;
					value.CopyTo(newArr, offset);
					oldArr = newArr;
					if (oldArr != null) instance.levelsCompleted = oldArr;
				}
				break;
			case 5:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.PXData)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.PXData)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// Personal-best arrays are read only in the unpacked form, because
					// sub-messages cannot be packed; each entry is a LevelData sub-item.
					global::PlanetXSerializableClasses.LevelData[] oldArr = instance.personalBestPlatforms;
					List<global::PlanetXSerializableClasses.LevelData> value = new List<global::PlanetXSerializableClasses.LevelData>();
					int field = source.FieldNumber;
					do {
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
						global::PlanetXSerializableClasses.LevelData tmp = Read((global::PlanetXSerializableClasses.LevelData)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(token, source);
						value.Add(tmp);
					} while (source.TryReadFieldHeader(field));
					// The new array is sized as the old length plus the rows read, and the old
					// rows are copied in front, exactly as for the bool arrays.
					global::PlanetXSerializableClasses.LevelData[] newArr = new global::PlanetXSerializableClasses.LevelData[(oldArr == null ? 0 : oldArr.Length) + value.Count];
					int offset;
					if(oldArr != null) { offset = oldArr.Length; Array.Copy(oldArr, newArr, oldArr.Length); }
					else offset = 0;
					value.CopyTo(newArr, offset);
					oldArr = newArr;
					if (oldArr != null) instance.personalBestPlatforms = oldArr;
				}
				break;
			case 6:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.PXData)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.PXData)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				{
					// personalBestSpeed repeats the same logic under field 6.
					global::PlanetXSerializableClasses.LevelData[] oldArr = instance.personalBestSpeed;
					List<global::PlanetXSerializableClasses.LevelData> value = new List<global::PlanetXSerializableClasses.LevelData>();
					int field = source.FieldNumber;
					do {
						global::ProtoBuf.SubItemToken token = global::ProtoBuf.ProtoReader.StartSubItem(source);
						global::PlanetXSerializableClasses.LevelData tmp = Read((global::PlanetXSerializableClasses.LevelData)null, source);
						global::ProtoBuf.ProtoReader.EndSubItem(token, source);
						value.Add(tmp);
					} while (source.TryReadFieldHeader(field));
					global::PlanetXSerializableClasses.LevelData[] newArr = new global::PlanetXSerializableClasses.LevelData[(oldArr == null ? 0 : oldArr.Length) + value.Count];
					int offset;
					if(oldArr != null) { offset = oldArr.Length; Array.Copy(oldArr, newArr, oldArr.Length); }
					else offset = 0;
					value.CopyTo(newArr, offset);
					oldArr = newArr;
					if (oldArr != null) instance.personalBestSpeed = oldArr;
				}
				break;
			default:
				if(instance == null) { instance = (global::PlanetXSerializableClasses.PXData)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.PXData)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
				source.SkipField();
				break;
		}
		if (instance == null) { instance = (global::PlanetXSerializableClasses.PXData)global::ProtoBuf.BclHelpers.GetUninitializedObject(typeof(global::PlanetXSerializableClasses.PXData)); global::ProtoBuf.ProtoReader.NoteObject(instance, source); }
		return instance;
	}
	/// <summary>
	/// Writes a bare LevelChallenge as the root object. It is wrapped as field 1 with the same
	/// 0/1/2 mapping used inside LevelData, and an unnamed value raises an error.
	/// </summary>
	private static void Write(global::PlanetXSerializableClasses.LevelChallenge value, global::ProtoBuf.ProtoWriter dest)
	{
		global::ProtoBuf.ProtoWriter.WriteFieldHeader(1, global::ProtoBuf.WireType.Variant, dest);
		switch (value)
		{
			case global::PlanetXSerializableClasses.LevelChallenge.None:
				global::ProtoBuf.ProtoWriter.WriteInt32(0, dest);
				break;
			case global::PlanetXSerializableClasses.LevelChallenge.PlatformChallenge:
				global::ProtoBuf.ProtoWriter.WriteInt32(1, dest);
				break;
			case global::PlanetXSerializableClasses.LevelChallenge.SpeedChallenge:
				global::ProtoBuf.ProtoWriter.WriteInt32(2, dest);
				break;
			default:
				global::ProtoBuf.ProtoWriter.ThrowEnumException(dest, value);
				break;
		}
	}
	/// <summary>
	/// Turns a varint into a LevelChallenge through the fixed table 0 None, 1 PlatformChallenge, 2 SpeedChallenge.
	/// The value argument only selects this overload and is never read.
	/// </summary>
	private static global::PlanetXSerializableClasses.LevelChallenge Read(global::PlanetXSerializableClasses.LevelChallenge value, global::ProtoBuf.ProtoReader source)
	{
		// Reads the number with no field header of its own, so the reader must already be
		// positioned on the value, as it is in the LevelData reader after field 1's header.
		int raw = source.ReadInt32();
		switch (raw)
		{
			case 0: return global::PlanetXSerializableClasses.LevelChallenge.None;
			case 1: return global::PlanetXSerializableClasses.LevelChallenge.PlatformChallenge;
			case 2: return global::PlanetXSerializableClasses.LevelChallenge.SpeedChallenge;
			// Any other number raises an error through the reader; the return after that call only
			// completes this path.
			default: source.ThrowEnumException(typeof(global::PlanetXSerializableClasses.LevelChallenge), raw); return default(global::PlanetXSerializableClasses.LevelChallenge);
		}
	}

	// array of known types (used to obtain a key)
	private static readonly Type[] knownTypes = new Type[]
	{
		typeof(PlanetXSerializableClasses.ClientAccountCreation),
		typeof(PlanetXSerializableClasses.ClientInformation),
		typeof(PlanetXSerializableClasses.ClientLoginInfo),
		typeof(PlanetXSerializableClasses.DataHeader),
		typeof(PlanetXSerializableClasses.LeaderboardElement),
		typeof(PlanetXSerializableClasses.LeaderboardHeaderInfo),
		typeof(PlanetXSerializableClasses.LeaderboardInfo),
		typeof(PlanetXSerializableClasses.LevelData),
		typeof(PlanetXSerializableClasses.OptionSettings),
		typeof(PlanetXSerializableClasses.PXData),
		typeof(PlanetXSerializableClasses.LevelChallenge)
	}
	;
	// get key for known type; <0 if not found
	protected override int GetKeyImpl(System.Type type)
	{
		// A type's key is its position in knownTypes; LevelData, for example, is 7. Array.IndexOf
		// matches exact types only, so subclasses and unlisted types get -1. The order of
		// knownTypes must match the case numbers in Serialize and Deserialize.
		return System.Array.IndexOf(knownTypes, type);
	}
	// serialize: first field is type key, second is object
	protected override void Serialize(int key, object value, ProtoBuf.ProtoWriter dest)
	{
		// key comes from GetKeyImpl. Each case casts value to the type at that index and calls
		// that type's Write overload.
		switch(key)
		{
			case 0: Write((global::PlanetXSerializableClasses.ClientAccountCreation)value, dest); break;
			case 1: Write((global::PlanetXSerializableClasses.ClientInformation)value, dest); break;
			case 2: Write((global::PlanetXSerializableClasses.ClientLoginInfo)value, dest); break;
			case 3: Write((global::PlanetXSerializableClasses.DataHeader)value, dest); break;
			case 4: Write((global::PlanetXSerializableClasses.LeaderboardElement)value, dest); break;
			case 5: Write((global::PlanetXSerializableClasses.LeaderboardHeaderInfo)value, dest); break;
			case 6: Write((global::PlanetXSerializableClasses.LeaderboardInfo)value, dest); break;
			case 7: Write((global::PlanetXSerializableClasses.LevelData)value, dest); break;
			case 8: Write((global::PlanetXSerializableClasses.OptionSettings)value, dest); break;
			case 9: Write((global::PlanetXSerializableClasses.PXData)value, dest); break;
			case 10: Write((global::PlanetXSerializableClasses.LevelChallenge)value, dest); break;
			// An unknown key writes nothing and raises no error.
			default: break;
		}
	}
	// deserialize: first field is type key, second is incomplete object
	protected override object Deserialize(int key, object value, ProtoBuf.ProtoReader source)
	{
		// value is either null, for a new object, or an existing object to merge into; each Read
		// either fills it or creates one.
		switch(key)
		{
			case 0: return Read((global::PlanetXSerializableClasses.ClientAccountCreation)value, source);
			case 1: return Read((global::PlanetXSerializableClasses.ClientInformation)value, source);
			case 2: return Read((global::PlanetXSerializableClasses.ClientLoginInfo)value, source);
			case 3: return Read((global::PlanetXSerializableClasses.DataHeader)value, source);
			case 4: return Read((global::PlanetXSerializableClasses.LeaderboardElement)value, source);
			case 5: return Read((global::PlanetXSerializableClasses.LeaderboardHeaderInfo)value, source);
			case 6: return Read((global::PlanetXSerializableClasses.LeaderboardInfo)value, source);
			case 7: return Read((global::PlanetXSerializableClasses.LevelData)value, source);
			case 8: return Read((global::PlanetXSerializableClasses.OptionSettings)value, source);
			case 9: return Read((global::PlanetXSerializableClasses.PXData)value, source);
			// The enum key goes through a helper because value is a boxed object that may be null,
			// and a null cannot be cast directly to a value type.
			case 10: return ReadLevelChallenge(value, source);
			// An unknown key gives null.
			default: return null;
		}
	}
	/// <summary>
	/// Unboxes value when one is present and otherwise uses the enum's default; either way the
	/// result comes from the data, since Read ignores this argument.
	/// </summary>
	internal static object ReadLevelChallenge(object value, ProtoBuf.ProtoReader source)
	{
		if (value != null) return Read((global::PlanetXSerializableClasses.LevelChallenge)value, source);
		return Read(default(global::PlanetXSerializableClasses.LevelChallenge), source);
	}

}
