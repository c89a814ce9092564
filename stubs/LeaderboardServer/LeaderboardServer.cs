// Stands in for the game's leaderboard server: accounts, logins, level results and per-level top lists,
// kept in memory for one run. TLS 1.0 with its own certificate "PlanetX Test"; the client must show the
// project's client certificate. Reads hostName, hostPort, the client certificate, hashKey and hashIV from
// NetworkStuff.asset (next to the exe, or the path given as the first argument).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using PlanetXSerializableClasses;

public static class LeaderboardServer
{
	class Account
	{
		public int id;
		public string user, pass, playerName, email, session;
		public List<LevelData> results = new List<LevelData>();
	}

	static readonly List<Account> accounts = new List<Account>();
	static byte[] hashKey, hashIV;
	static X509Certificate2 serverCert, clientCert;

	static void Main(string[] args)
	{
		string assetPath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NetworkStuff.asset");
		Dictionary<string, string> asset = File.ReadAllLines(assetPath).Where(l => l.Contains(": "))
			.ToDictionary(l => l.Substring(0, l.IndexOf(": ")).Trim(), l => l.Substring(l.IndexOf(": ") + 2).Trim());
		hashKey = Convert.FromBase64String(asset["hashKey"]);
		hashIV = Convert.FromBase64String(asset["hashIV"]);
		byte[] certFile = Enumerable.Range(0, asset["certFile"].Length / 2).Select(i => Convert.ToByte(asset["certFile"].Substring(i * 2, 2), 16)).ToArray();
		clientCert = new X509Certificate2(certFile, asset["cert"]);
		serverCert = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlanetXTest.pfx"), "PlanetXServer");

		IPAddress address = Dns.GetHostAddresses(asset["hostName"]).First(a => a.AddressFamily == AddressFamily.InterNetwork);
		TcpListener listener = new TcpListener(address, int.Parse(asset["hostPort"]));
		listener.Start();
		Console.WriteLine("LeaderboardServer listening on " + address + ":" + asset["hostPort"]);
		while (true)
		{
			TcpClient tcp = listener.AcceptTcpClient();
			new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
		}
	}

	static void Serve(TcpClient _tcp)
	{
		string from = _tcp.Client.RemoteEndPoint.ToString();
		Account player = null;
		try
		{
			using (_tcp)
			using (SslStream ssl = new SslStream(_tcp.GetStream(), false, (s, cert, chain, errors) => cert != null && cert.GetCertHashString() == clientCert.GetCertHashString()))
			{
				ssl.AuthenticateAsServer(serverCert, true, SslProtocols.Tls, false);
				Console.WriteLine(from + " connected");
				byte[] buffer = new byte[4096], pending = new byte[0];
				int read;
				while ((read = ssl.Read(buffer, 0, buffer.Length)) > 0)
				{
					pending = pending.Concat(buffer.Take(read)).ToArray();
					int length;
					while (pending.Length >= 4 && pending.Length >= 4 + (length = BitConverter.ToInt32(pending, 0)))
					{
						LeaderboardHeaderInfo header = NetworkHelper.UnPackageDataWithLength<LeaderboardHeaderInfo>(pending.Take(4 + length).ToArray());
						pending = pending.Skip(4 + length).ToArray();
						List<LeaderboardHeaderInfo> answers;
						lock (accounts)
							answers = Handle(header, ref player, from);
						foreach (LeaderboardHeaderInfo answer in answers)
						{
							byte[] bytes = NetworkHelper.PackageDataWithLength(answer);
							ssl.Write(bytes, 0, bytes.Length);
						}
					}
				}
			}
			Console.WriteLine(from + " disconnected");
		}
		catch (Exception e) { Console.WriteLine(from + " dropped: " + e.GetType().Name + ": " + e.Message); }
	}

	static List<LeaderboardHeaderInfo> Handle(LeaderboardHeaderInfo _header, ref Account _player, string _from)
	{
		List<LeaderboardHeaderInfo> answers = new List<LeaderboardHeaderInfo>();
		Leaderboard_Data type = NetworkHelper.GetClientPurpose(_header.typeOfData);
		switch (type)
		{
			case Leaderboard_Data.UserCreation:
				{
					ClientAccountCreation c = NetworkHelper.UnPackageData<ClientAccountCreation>(_header.data ?? new byte[0]);
					if (accounts.Any(a => string.Equals(a.user, c.user, StringComparison.OrdinalIgnoreCase) || string.Equals(a.email, c.email, StringComparison.OrdinalIgnoreCase)))
					{
						Console.WriteLine(_from + " UserCreation " + c.user + " <" + c.email + ">: refused, name or e-mail taken");
						answers.Add(new LeaderboardHeaderInfo(_header.typeOfData, null));
						break;
					}
					Account account = new Account { id = accounts.Count + 1, user = c.user, pass = c.pass, playerName = c.playerName, email = c.email, session = NetworkHelper.CreateHash(16) };
					accounts.Add(account);
					Console.WriteLine(_from + " UserCreation " + c.user + " <" + c.email + ">: id " + account.id + ", player " + c.playerName);
					answers.Add(new LeaderboardHeaderInfo(_header.typeOfData, NetworkHelper.PackageData(new ClientLoginInfo(account.id.ToString(), account.session))));
					break;
				}
			case Leaderboard_Data.Login:
				{
					ClientLoginInfo login = NetworkHelper.UnPackageData<ClientLoginInfo>(NetworkHelper.DecryptMessage(_header.data, hashKey, hashIV));
					_player = accounts.FirstOrDefault(a => a.user == login.user && a.pass == login.pass || a.id.ToString() == login.user && a.session == login.pass);
					Console.WriteLine(_from + " Login " + login.user + ": " + (_player == null ? "refused" : "id " + _player.id + ", " + _player.results.Count + " results"));
					answers.Add(new LeaderboardHeaderInfo(_header.typeOfData, _player == null ? null : NetworkHelper.PackageData(new ClientLoginInfo(_player.id.ToString(), _player.session))));
					if (_player != null && _player.results.Count > 0)
						answers.Add(new LeaderboardHeaderInfo(NetworkHelper.SetClientPurpose(Leaderboard_Data.UserHistory), NetworkHelper.PackageData(_player.results.ToArray())));
					break;
				}
			case Leaderboard_Data.LevelData:
				{
					LevelData data = NetworkHelper.UnPackageData<LevelData>(_header.data ?? new byte[0]);
					if (_player == null)
					{
						Console.WriteLine(_from + " LevelData " + data.PresentData() + ": refused, not logged in");
						break;
					}
					_player.results.Add(data);
					Console.WriteLine(_from + " LevelData from " + _player.user + ": " + data.PresentData());
					answers.Add(new LeaderboardHeaderInfo(_header.typeOfData, new byte[] { (byte)data.levelNumber }));
					break;
				}
			case Leaderboard_Data.Leaderboard:
				{
					var results = accounts.SelectMany(a => a.results.Select(r => new { a, r })).ToLookup(x => x.r.levelNumber);
					// one info for each of the game's 40 levels, with empty lists where nobody has a result
					for (int number = 1; number <= 40; number++)
					{
						var level = results[number];
						LeaderboardInfo info = new LeaderboardInfo { level = number, averageSuccessRate = level.Select(x => 1f / (1 + Math.Max(0, x.r.deathCount))).DefaultIfEmpty().Average() };
						info.speedChallenge = level.Where(x => x.r.challenge == LevelChallenge.SpeedChallenge).GroupBy(x => x.a)
							.Select(p => p.OrderBy(x => x.r.timeInSeconds).First()).OrderBy(x => x.r.timeInSeconds).Take(10)
							.Select(x => new LeaderboardElement(x.a.playerName, x.r.timeInSeconds, x.a.id)).ToList();
						info.platformChallenge = level.Where(x => x.r.challenge == LevelChallenge.PlatformChallenge).GroupBy(x => x.a)
							.Select(p => p.OrderBy(x => x.r.platforms).ThenBy(x => x.r.timeInSeconds).First()).OrderBy(x => x.r.platforms).ThenBy(x => x.r.timeInSeconds).Take(10)
							.Select(x => new LeaderboardElement(x.a.playerName, x.r.platforms, x.a.id)).ToList();
						answers.Add(new LeaderboardHeaderInfo(_header.typeOfData, NetworkHelper.PackageData(info)));
					}
					Console.WriteLine(_from + " Leaderboard: " + answers.Count + " levels, " + results.Sum(level => level.Count()) + " results");
					break;
				}
			case Leaderboard_Data.Logout:
				{
					Console.WriteLine(_from + " Logout " + (_player == null ? "(not logged in)" : _player.user));
					_player = null;
					answers.Add(new LeaderboardHeaderInfo(_header.typeOfData, null));
					break;
				}
			default:
				Console.WriteLine(_from + " " + type + ": ignored");
				break;
		}
		return answers;
	}
}
