/*
 * Runs the game as a separate process against a local leaderboard server and a mail sink, and
 * checks account creation, login, level results and mailed reports end to end. Services starts
 * both processes once for the whole class through the xUnit class fixture, collects their output
 * into locked logs, and kills them on Dispose. Each test feeds Game.Play a script of typed,
 * clicked, waited and shown steps. It then reads the captured screens through Game.Shows and the
 * server or mail log through Services.Once. Because the server outlives each test, every test
 * registers a user name of its own.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>The leaderboard server stand-in and a mail sink on this machine, for the tests that need them.</summary>
public sealed class Services : IDisposable
{
	readonly Process server, mail;
	/// <summary>
	/// Filled from the processes' output events, which arrive on other threads, so every append and
	/// every read locks the builder it touches.
	/// </summary>
	readonly StringBuilder serverLog = new StringBuilder(), mailLog = new StringBuilder();

	public Services()
	{
		server = Game.Start(Game.Exe("stubs/LeaderboardServer", "LeaderboardServer.exe"));
		mail = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-u -m aiosmtpd -n -l localhost:2525") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
		// Pairs each process with its own builder, so its stdout and stderr lines land in one log
		// and never in the other process's.
		foreach (var pair in new[] { Tuple.Create(server, serverLog), Tuple.Create(mail, mailLog) })
		{
			var log = pair.Item2;
			pair.Item1.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
			pair.Item1.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
			// The handlers are attached before asynchronous reading starts, so the first lines
			// already reach the logs.
			pair.Item1.BeginOutputReadLine();
			pair.Item1.BeginErrorReadLine();
		}
		// Polls for the server's "listening" line for up to 100 × 100 ms = 10 s; if it never
		// comes, the tests still run and fail on their own asserts. The extra half second after is
		// the only wait the mail sink gets, since its output is not checked.
		for (var i = 0; i < 100 && !ServerLog.Contains("listening"); i++)
			Thread.Sleep(100);
		Thread.Sleep(500);
	}

	/// <summary>
	/// Takes a snapshot under the same lock the output handlers take, so a reader never sees a
	/// half-appended line.
	/// </summary>
	public string ServerLog { get { lock (serverLog) return serverLog.ToString(); } }
	public string MailLog { get { lock (mailLog) return mailLog.ToString(); } }

	/// <summary>The log once it holds the text, or as it is after five seconds: their lines come in on their own threads.</summary>
	public static string Once(Func<string> log, string text)
	{
		// Up to 50 polls of 100 ms; the log is returned whether or not the text arrived, so the
		// caller's assert is what fails, with the whole log in its message.
		for (var i = 0; i < 50 && !log().Contains(text); i++)
			Thread.Sleep(100);
		return log();
	}

	public void Dispose()
	{
		foreach (var process in new[] { server, mail })
		{
			// Kill throws InvalidOperationException when the process has already exited; that case
			// is ignored, and WaitForExit caps the wait at 5 s per process.
			try { process.Kill(); } catch (InvalidOperationException) { }
			process.WaitForExit(5000);
		}
	}
}

/// <summary>
/// xUnit builds one Services for the whole class and hands it to every test's constructor, so the
/// server's accounts and the mail log carry over between tests.
/// </summary>
public class OnlineTests : IClassFixture<Services>
{
	readonly Services services;
	// Frames run faster than real time: the connect may end after the first wait, and the handshake then starts in the
	// second, so a third after a pause finds it done (and sends a remembered login).
	static readonly string[] Connect = { "wait 0.5", "pause 2.5", "wait 0.5", "pause 1", "wait 0.5" };

	public OnlineTests(Services services)
	{
		this.services = services;
	}

	/// <summary>
	/// One account attempt as a script; the player name is the user name upper-cased, which is why
	/// the leaderboard later shows CID. After the result settles, show captures the message box and
	/// Hide Error closes it, so each call adds one screen and shows[i] belongs to the i-th call.
	/// </summary>
	static string[] CreateAccount(string user, string password, string confirmPassword, string email, string confirmEmail)
	{
		return new[] { "type Username " + user, "type Password " + password, "type Confirm Password " + confirmPassword, "type Email " + email,
			"type Confirm Email " + confirmEmail, "type Player Name " + user.ToUpper(), "click Create Account", "wait 0.2", "pause 1", "wait 0.5", "show", "click Hide Error", "wait 0.5" };
	}

	/// <summary>
	/// Same shape as CreateAccount for the login form: one show per call, then the message box is
	/// closed for the next step.
	/// </summary>
	static string[] LogIn(string user, string password)
	{
		return new[] { "type Login Username " + user, "type Login Password " + password, "click Log In", "wait 0.2", "pause 2", "wait 0.5", "show", "click Hide Error", "wait 0.5" };
	}

	[Fact]
	public void AccountCreationChecksItsFieldsAndRefusesATakenName()
	{
		// Five attempts in order: mismatched passwords, mismatched emails, an address the game
		// rejects as invalid, a good one, and the same user name again with another email, refused
		// because the name is taken.
		var output = Game.Play(Game.NewData(), Game.Join(Connect, new[] { "click Account", "wait 1" },
			CreateAccount("ann", "pw1", "pw2", "ann@example.com", "ann@example.com"),
			CreateAccount("ann", "pw1", "pw1", "ann@example.com", "ann@example.org"),
			CreateAccount("ann", "pw1", "pw1", "ann@example", "ann@example"),
			CreateAccount("ann", "pw1", "pw1", "ann@example.com", "ann@example.com"),
			CreateAccount("ann", "pw1", "pw1", "other@example.com", "other@example.com")));
		var shows = Game.Shows(output);
		Assert.Contains("Error: Password doesn't equal the confirmation password", shows[0]);
		Assert.Contains("Error: Email doesn't equal the confirmation email", shows[1]);
		Assert.Contains("Error: The email entered doesn't seem to be valid", shows[2]);
		Assert.Contains("Error: Account successfully created!", shows[3]);
		Assert.Contains("Error: Account creation failed: username or email already exist", shows[4]);
		Assert.Contains("UserCreation ann <ann@example.com>: id", Services.Once(() => services.ServerLog, "UserCreation ann"));
	}

	[Fact]
	public void LoginRemembersThePlayerAndBringsBackTheirHistory()
	{
		var data = Game.NewData();
		// shows[0] is the account creation, shows[1] the wrong password and shows[2] the right
		// one. Remember Me is ticked before the second login so the session is kept in
		// ClientInfo.bin, and level 1-1 is then finished in the platform challenge while logged
		// in.
		var output = Game.Play(data, Game.Join(Connect, new[] { "click Account", "wait 1" }, CreateAccount("bob", "pw", "pw", "bob@example.com", "bob@example.com"),
			new[] { "click Login", "wait 1" }, LogIn("bob", "wrong"), new[] { "click Remember Me" }, LogIn("bob", "pw"),
			Game.Level("Surface", "1-1", "Platforms"), Game.CrossLevel, new[] { "wait 0.2", "pause 2", "wait 0.5" }));
		var shows = Game.Shows(output);
		Assert.Contains("Error: Login failed : wrong username or password", shows[1]);
		Assert.Contains("Error: Login succesful!", shows[2]);

		// a new device: only the remembered session is there, no saved progress
		var device = Game.NewData();
		// Only the session file is copied, so the completed 1-1 seen afterwards can only have come
		// back from the server.
		File.Copy(Path.Combine(data, "ClientInfo.bin"), Path.Combine(device, "ClientInfo.bin"));
		var again = Game.Play(device, Game.Join(Connect, new[] { "pause 2", "wait 0.5", "click Surface", "wait 1", "show" }));
		Assert.Contains("Logged IN", again);
		Assert.Contains("Level 1-1: 1-1 [Level completed]", again);

		// a server whose certificate this machine does not trust gets no password
		Game.ConfigHome = Game.NewData();
		try
		{
			var untrusted = Game.Play(Game.NewData(), Game.Join(Connect, new[] { "click Login", "wait 1" }, LogIn("bob", "pw")));
			Assert.DoesNotContain("Login succesful!", untrusted);
		}
		finally
		{
			// Restored even when the assert throws, since ConfigHome is shared by every later
			// Game.Play in the process.
			Game.ConfigHome = Game.Trusting;
		}
	}

	[Fact]
	public void LevelResultsReachTheServerAndTheLeaderboardShowsThem()
	{
		var data = Game.NewData();
		// The level is played in the speed challenge, then come the title screen, the leaderboard
		// and Next Board; the second-to-last show is level 1-1's board and the last one is level
		// 1-2's.
		var output = Game.Play(data, Game.Join(Connect, new[] { "click Account", "wait 1" }, CreateAccount("cid", "pw", "pw", "cid@example.com", "cid@example.com"),
			new[] { "click Login", "wait 1" }, LogIn("cid", "pw"), Game.Level("Surface", "1-1", "Speed"), Game.CrossLevel,
			new[] { "wait 0.2", "pause 2", "wait 0.5", "click To Title", "wait 2", "click Leaderboard", "wait 0.5", "pause 2", "wait 1", "show", "click Next Board", "wait 0.5", "show" }));
		Assert.Contains("Level 1 was handled by server", output);
		Assert.Contains("LevelData from cid: Level: 1", Services.Once(() => services.ServerLog, "LevelData from cid"));
		var shows = Game.Shows(output);
		// The speed list may hold other players' entries, each followed by " | ", but it must end
		// with this player's upper-cased name and a time. The personal best must start with a
		// digit from 1 to 9, so a missing or zero best fails.
		Assert.Matches(@"Speed Top: (\d\. \w+ - [\d.]+ \| )*\d\. CID - [\d.]+", shows[shows.Length - 2]);
		Assert.Matches(@"Speed Best: Your best: [1-9][\d.]*", shows[shows.Length - 2]);
		Assert.Contains("Leaderboard Level: LEVEL 1-2", shows[shows.Length - 1]);
		// nobody has a result in level 1-2: its lists are empty (the empty lists arrive as none), not the level before's
		Assert.DoesNotMatch(@"\d\. \w+ - ", shows[shows.Length - 1]);
	}

	[Fact]
	public void ErrorsShowTheErrorBoxAndBugReportsAndStatisticsAreMailed()
	{
		var data = Game.NewData();
		// A single byte that the save loader cannot read; the mailed report asserted below names
		// PlanetXSaving.LoadFromFile and a ProtoException.
		File.WriteAllBytes(Path.Combine(data, "GameData.bin"), new byte[] { 0x0f });
		// The script has no Connect steps: it shows the bug box at start, hides it, plays level
		// 1-1 and sends statistics from the title screen.
		var output = Game.Play(data, Game.Join(new[] { "wait 1", "show", "click Hide Error", "wait 2", "show" }, Game.Level("Surface", "1-1", "Explore"), Game.CrossLevel,
			new[] { "click To Title", "wait 2", "click Send Statistics", "pause 1" }));
		var shows = Game.Shows(output);
		Assert.Contains("Error: Bug occured!", shows[0]);
		Assert.DoesNotContain("Error: Bug occured!", shows[1]);
		Assert.DoesNotContain("Hide Error", shows[1]);
		// Waits for the statistics text, then reads the log afresh for both mails.
		Services.Once(() => services.MailLog, "Level: 1, Seconds: ");
		Assert.Contains("Subject: PlanetX bug report", services.MailLog);
		Assert.Contains("PlanetXSaving.LoadFromFile, ProtoException", services.MailLog);
		Assert.Contains("Subject: PlanetX level statistics", services.MailLog);
		Assert.Contains("Level: 1, Seconds: ", services.MailLog);
	}

	[Fact]
	public void StatisticsWithNothingRecordedAreNotSentAndTheGameGoesOn()
	{
		// Counts statistics mails as the number of pieces the log splits into, one more than the
		// subjects in it. The shared log already holds mails from other tests, so only the change
		// is compared.
		Func<int> mails = () => services.MailLog.Split(new[] { "Subject: PlanetX level statistics" }, StringSplitOptions.None).Length;
		var before = mails();
		var output = Game.Play(Game.NewData(), "wait 0.5", "click Send Statistics", "pause 1", "wait 0.5", "show");
		Assert.Contains("No data to send", output);
		// The script has a single show; finding exactly one means the game was still running when
		// that step came.
		Assert.Single(Game.Shows(output));
		Assert.Equal(before, mails());
	}
}
