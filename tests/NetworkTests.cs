/*
 * Runs two peers over loopback: this process as one, and a Remote child process, driven by text
 * commands on its standard input, as the other. The tests check connection counts, ship spawning,
 * position sync, cleanup on leaving, chat relay, state relay and a full server. Host starts the
 * Remote as server and waits for its status label. Join then connects the local peer to that port
 * as a client named Bob. Remote.Screen waits with Play.Until, so local frames keep running while
 * the child is polled and both peers make progress.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1 to 3, and what reaches the other peer, between this process and the example's program.</summary>
public class NetworkTests {
	/// <summary>
	/// The free port goes into field 1 and the name Alice into field 2 of the remote's connection
	/// menu, and Remote.Shows waits up to 20 seconds for the server label.
	/// </summary>
	static Remote Host(out int port) {
		port = Play.FreePort();
		var host = new Remote("type 1 " + port, "type 2 Alice", "click Start Server");
		Assert.True(host.Shows(line => line == "label: Connection status: Server!"));
		return host;
	}

	static void Join(int port) {
		Play.Start("connect");
		GUI.Type(0, "127.0.0.1");
		GUI.Type(1, port.ToString());
		GUI.Type(2, "Bob");
		GUI.Click("Connect as client");
		Assert.True(Play.Until(() => Play.Shows("label: Connection status: Client!")));
	}

	/// <summary>
	/// A name tag line is matched by its prefix and name only, because the text between them holds
	/// the tag's coordinates.
	/// </summary>
	static bool Tag(string line, string name) {
		return line.StartsWith("textmesh name ") && line.EndsWith(": " + name);
	}

	static bool Tagged(string name) {
		return Play.Until(() => Screen.Lines().Any(line => Tag(line, name)));
	}

	[Fact]
	public void TheHostCountsAClientThatJoins() {
		Play.Host("Alice", 3);
		// Play.Host typed a fresh port, which the menu's connectPort now holds, so the remote
		// client can be sent to it.
		int port = Play.Find<Connect>("Menu").connectPort;
		using (var client = new Remote("type 0 127.0.0.1", "type 1 " + port, "type 2 Bob", "click Connect as client")) {
			Assert.True(Play.Until(() => Play.Shows("label: Connections: 1")));
			Assert.True(client.Shows(line => line == "label: Connection status: Client!"));
		}
	}

	[Fact]
	public void AClientJoinsWithItsOwnShipPingAndSavedFieldsAndLosesTheMenuCamera() {
		using (Host(out int port)) {
			Play.Start("connect");
			GameObject camera = GameObject.Find("Camera");
			Join(port);
			// The menu's Camera is destroyed on joining; == null uses Unity's check for destroyed
			// objects.
			Assert.True(camera == null);
			// 23 is the length of "label: Ping to server: " (7 + 16), so the rest of the line
			// parses as a non-negative number.
			Assert.Contains(Screen.Lines(), line => line.StartsWith("label: Ping to server: ") && int.Parse(line.Substring(23)) >= 0);
			// The peer's own ship arrives through network instantiation some frames after the
			// connection, hence the wait.
			Assert.True(Play.Until(() => PlayerLoop.All<multiplayercontroller>().Any(c => c.networkView.isMine)));
			Assert.Equal("127.0.0.1", PlayerPrefs.GetString("LastIP"));
			Assert.Equal("Bob", PlayerPrefs.GetString("name"));
		}
	}

	[Fact]
	public void EachPeerShowsBothShipsNames() {
		using (Remote host = Host(out int port)) {
			Join(port);
			Assert.True(Tagged("Alice"));
			Assert.True(Tagged("Bob"));
			Assert.True(host.Shows(line => Tag(line, "Bob")));
			Assert.Contains(host.Screen(), line => Tag(line, "Alice"));
		}
	}

	[Fact]
	public void AShipFlownOnOnePeerStandsWhereItStoppedOnTheOtherEvenForANewcomer() {
		using (Remote host = Host(out int port)) {
			// The remote thrusts for 30 frames, then coasts for 20 and stops at z 5.8; a client
			// joining afterwards must see Alice there.
			host.Send("axis Vertical 1", "frames 30", "axis Vertical 0", "frames 20");
			Assert.Contains("textmesh name (0.0, 0.0, 5.8): Alice", host.Screen());
			Join(port);
			Assert.True(Play.Until(() => Play.Shows("textmesh name (0.0, 0.0, 5.8): Alice")));
			// The same inputs on the local peer must bring Bob to the same z 5.8 on the host's
			// screen.
			Input.SetAxis("Vertical", 1);
			Play.Frames(30);
			Input.SetAxis("Vertical", 0);
			Play.Frames(20);
			Assert.True(host.Shows(line => line == "textmesh name (0.0, 0.0, 5.8): Bob"));
		}
	}

	[Fact]
	public void TheServerCleansUpAfterALeaverAndAClientThatLosesTheServerReturnsToTheMenu() {
		// Console output is captured so that any exception printed by the scripts while leaving or
		// losing the server can be checked at the end.
		string printed = Play.Printed(() => {
			using (Remote host = Host(out int port)) {
				Join(port);
				Assert.True(host.Shows(line => Tag(line, "Bob")));
				GUI.Click("Disconnect");
				Assert.True(Play.Until(() => Play.Shows("label: Normal")));
				Assert.True(host.Shows(line => line == "label: Connections: 0"));
				Assert.DoesNotContain(host.Screen(), line => Tag(line, "Bob"));
				// Rejoining and then disposing the host, whose child quits when its input closes,
				// tests a client that loses the server while connected.
				Join(port);
			}
			Assert.True(Play.Until(() => Play.Shows("label: Normal")));
		});
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		Assert.Null(GameObject.Find("ship(Clone)"));
		Assert.DoesNotContain("Exception", printed);
	}

	[Fact]
	public void ChatLinesReachTheOtherPeer() {
		using (Remote host = Host(out int port)) {
			Join(port);
			// The chat object is spawned over the network, so it can arrive some frames after
			// joining.
			Assert.True(Play.Until(() => GameObject.Find("chatsystem(Clone)") != null));
			GUI.Type(0, "hello");
			GUI.Click("Send");
			Assert.True(host.Shows(line => line == "label: Bob: hello"));
			host.Send("type 0 hi", "click Send");
			Assert.True(Play.Until(() => Play.Shows("label: Alice: hi")));
			Assert.Equal(new[] { "Alice: hi", "Bob: hello", "", "", "" }, Play.Find<chatscript>("chatsystem(Clone)").chat);
		}
	}

	[Fact]
	public void LivesAndShieldEnergySetOnOnePeerReachTheOwner() {
		using (Remote host = Host(out int port)) {
			Join(port);
			multiplayercontroller theirs = null;
			// theirs is the host's ship as copied to this peer, since its networkView is not this
			// peer's.
			Assert.True(Play.Until(() => (theirs = PlayerLoop.All<multiplayercontroller>().FirstOrDefault(c => !c.networkView.isMine)) != null));
			// The owner keeps its shield full for its first 100 steps, two seconds of its frames.
			Play.Until(() => false, 2.5);
			health life = theirs.GetComponent<health>();
			life.lives = 7;
			life.hp = 899;
			theirs.energ.Damage(50);
			Assert.True(host.Shows(line => line.StartsWith("textmesh lives ") && line.EndsWith(": 7")));
			// 19 is the length of "guitext energtext: "; the values were changed on the non-owning
			// copy, so the owner's screen shows them only if they reached it.
			Assert.True(host.Shows(line => line.StartsWith("guitext energtext: ") && int.Parse(line.Substring(19)) < 60));
		}
	}

	[Fact]
	public void AFullServerRefusesAClient() {
		Play.Start("connect");
		// With num set to 0 before Start Server, the client must get Error and the count must stay
		// 0.
		Play.Find<Connect>("Menu").num = 0;
		int port = Play.FreePort();
		GUI.Type(1, port.ToString());
		GUI.Click("Start Server");
		Play.Frames(3);
		using (var client = new Remote("type 0 127.0.0.1", "type 1 " + port, "click Connect as client")) {
			Assert.True(client.Shows(line => line == "label: Error"));
			Assert.True(Play.Shows("label: Connections: 0"));
		}
	}
}
