/*
 * Round-trips the game's data classes through the project's serializer in memory and checks that
 * fields, lists, arrays, enums and length-prefixed frames come back intact. Each test writes to a
 * MemoryStream, rewinds it and reads the same type back.
 */
using System.Collections.Generic;
using System.IO;
using PlanetXSerializableClasses;
using ProtoBuf;
using Xunit;

public class SerializerTests
{
	static T RoundTrip<T>(T value)
	{
		var stream = new MemoryStream();
		PlanetX.Serialize(stream, value);
		// Rewound so that Deserialize reads from the first byte written.
		stream.Position = 0;
		return PlanetX.Deserialize<T>(stream);
	}

	[Fact]
	public void PXDataKeepsItsListsAndArrays()
	{
		var data = new PXData();
		data.dataUnhandled.Add(new LevelData(5, 2, LevelChallenge.SpeedChallenge, 12.5f, 3));
		data.levelsCompleted[4] = true;
		data.personalBestPlatforms[7].platforms = 4;
		var back = RoundTrip(data);
		Assert.Single(back.dataUnhandled);
		Assert.Equal(LevelChallenge.SpeedChallenge, back.dataUnhandled[0].challenge);
		Assert.Equal(12.5f, back.dataUnhandled[0].timeInSeconds);
		Assert.True(back.levelsCompleted[4]);
		// A new PXData has index 3 available and index 4 not, and 41 entries per personal-best
		// array; the round trip keeps these defaults next to the changed values.
		Assert.True(back.levelsAvailable[3]);
		Assert.False(back.levelsAvailable[4]);
		Assert.Equal(41, back.personalBestSpeed.Length);
		Assert.Equal(4, back.personalBestPlatforms[7].platforms);
	}

	[Fact]
	public void OptionSettingsAndSavedHeadersRoundTrip()
	{
		var options = RoundTrip(new OptionSettings { music = false, sfx = true, vibration = false });
		Assert.False(options.music);
		Assert.True(options.sfx);
		Assert.False(options.vibration);

		// A DataHeader keeps the type it was made for and its bytes, which lets one save file hold
		// several types.
		var headers = RoundTrip(new List<DataHeader> { new DataHeader(typeof(OptionSettings), new byte[] { 1, 2 }), new DataHeader(typeof(PXData), new byte[] { 3 }) });
		Assert.Equal(2, headers.Count);
		Assert.Equal(typeof(OptionSettings), headers[0].dataType);
		Assert.Equal(typeof(PXData), headers[1].dataType);
		Assert.Equal(new byte[] { 3 }, headers[1].data);
	}

	[Fact]
	public void LevelDataArrayKeepsEveryChallenge()
	{
		var rows = RoundTrip(new[] { new LevelData(1, 0), new LevelData(2, 1, LevelChallenge.PlatformChallenge, 3f, 6), new LevelData(3, -1, LevelChallenge.SpeedChallenge, 8f, 1) });
		Assert.Equal(new[] { LevelChallenge.None, LevelChallenge.PlatformChallenge, LevelChallenge.SpeedChallenge }, new[] { rows[0].challenge, rows[1].challenge, rows[2].challenge });
		Assert.Equal(6, rows[1].platforms);
		// A negative value survives the round trip.
		Assert.Equal(-1, rows[2].deathCount);
	}

	[Fact]
	public void LengthPrefixedFramesAreReadOneAfterTheOther()
	{
		var stream = new MemoryStream();
		PlanetX.SerializeWithLengthPrefix(stream, new LeaderboardHeaderInfo(3, new byte[] { 9, 8, 7 }), PrefixStyle.Fixed32);
		PlanetX.SerializeWithLengthPrefix(stream, new LeaderboardHeaderInfo(5, null), PrefixStyle.Fixed32);
		stream.Position = 0;
		int length;
		Assert.True(PlanetX.TryReadLengthPrefix(stream, PrefixStyle.Fixed32, out length));
		// The stream holds both frames, so the first body's length is the total minus its own
		// 4-byte Fixed32 prefix and the 6 bytes of the second frame, 4 of prefix and 2 of body.
		Assert.Equal(stream.Length - 4 - 6, length);
		// TryReadLengthPrefix moved past the first prefix, so the stream is rewound before the
		// frames are read.
		stream.Position = 0;
		var first = PlanetX.DeserializeWithLengthPrefix<LeaderboardHeaderInfo>(stream, PrefixStyle.Fixed32);
		var second = PlanetX.DeserializeWithLengthPrefix<LeaderboardHeaderInfo>(stream, PrefixStyle.Fixed32);
		Assert.Equal(3, first.typeOfData);
		Assert.Equal(new byte[] { 9, 8, 7 }, first.data);
		Assert.Equal(5, second.typeOfData);
		// The two reads must use up the stream exactly, leaving no bytes behind.
		Assert.Equal(stream.Length, stream.Position);
	}

	[Fact]
	public void LeaderboardInfoKeepsBothTopLists()
	{
		var info = new LeaderboardInfo { level = 12, averageSuccessRate = 0.5f };
		info.speedChallenge.Add(new LeaderboardElement("ann", 14.2f, 3));
		info.platformChallenge.Add(new LeaderboardElement("bob", 5f, 4));
		var back = RoundTrip(info);
		Assert.Equal(12, back.level);
		Assert.Equal(0.5f, back.averageSuccessRate);
		Assert.Equal("ann", back.speedChallenge[0].playerName);
		Assert.Equal(14.2f, back.speedChallenge[0].data);
		Assert.Equal(4, back.platformChallenge[0].id);
	}
}
