/*
 * Drives a single peer through the connection, button, upgrade and single-player menus, checking
 * hosting, saved fields, upgrade purchases and chat. Results are read from the lines Play.Shows
 * finds on screen and from PlayerPrefs. Each test begins with Play.Start or Play.Host, which
 * restarts the scenes with their own PlayerPrefs lines, so no test depends on another. After each
 * click, key tap or typed field, frames are run before its effect is asserted.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 1, 2, 4 and 5 on one peer: hosting, the connection menu's fields, upgrades, chat.</summary>
public class MenuTests {
	[Fact]
	public void HostingFromTheConnectionMenuSpawnsShipAndChatUntilDisconnect() {
		// Play.Host runs only three frames after Start Server here, instead of its default of 110,
		// so the ship, chat and labels exist without waiting for the shield to charge.
		GameObject ship = Play.Host("Alice", 3);
		Assert.True(Network.isServer);
		Assert.NotNull(ship);
		Assert.NotNull(GameObject.Find("chatsystem(Clone)"));
		Assert.True(Play.Shows("label: Connection status: Server!"));
		Assert.True(Play.Shows("label: Connections: 0"));
		Assert.True(Play.Shows("textmesh name (0.0, 0.0, 1.5): Alice"));
		// Hosting saves the typed name, which is what seeds the name field of a later session.
		Assert.Equal("Alice", PlayerPrefs.GetString("name"));
		GUI.Click("Disconnect");
		Play.Frames(3);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		// Unity's overloaded == is used because a destroyed GameObject compares equal to null
		// while its C# reference is still set, so Assert.Null would fail.
		Assert.True(ship == null);
		Assert.True(Play.Shows("label: Normal"));
	}

	[Fact]
	public void HostingFromTheUpgradeMenuClosesItAndShowsTheStatusWhenOpened() {
		Play.Start("upgrade");
		// The upgrade menu starts closed, and Escape opens it so the server fields can be reached.
		Input.Tap(KeyCode.Escape);
		Play.Frames(1);
		GUI.Type(1, Play.FreePort().ToString());
		GUI.Click("Start Server");
		Play.Frames(3);
		Assert.NotNull(GameObject.Find("ship(Clone)"));
		Assert.NotNull(GameObject.Find("chatsystem(Clone)"));
		// Starting the server closes the menu window, and opening it again with Escape shows the
		// status.
		Assert.False(Play.Shows("window: Menu"));
		Input.Tap(KeyCode.Escape);
		Play.Frames(1);
		Assert.True(Play.Shows("label: Connection status: Server!"));
		GUI.Click("Disconnect");
		Play.Frames(3);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
	}

	[Fact]
	public void TheButtonMenuHostsWithTheChatAndHidesItsButtons() {
		Play.Start("buttons");
		Assert.True(Play.Shows("button: Start server"));
		GUI.Click("Start server");
		Play.Frames(3);
		Assert.True(Network.isServer);
		Assert.NotNull(GameObject.Find("chatsystem(Clone)"));
		Assert.False(Play.Shows("button: Start server"));
		Assert.False(Play.Shows("button: Connect"));
	}

	[Fact]
	public void TheConnectionFieldsStartFromTheLastSessionKeepTheOldPortAndCutTheName() {
		// The prefs lines seed only the address and the name; the port field keeps its own
		// starting value.
		Play.Start("connect", "LastIP=127.0.0.1", "name=Bob");
		Assert.True(Play.Shows("field 0: 127.0.0.1"));
		Assert.True(Play.Shows("field 2: Bob"));
		GUI.Type(1, "abc");
		GUI.Type(2, "ABCDEFGHIJKLMNOPQRST");
		Play.Frames(2);
		// Typing "abc" into the port field leaves it at 25001, and the name field keeps only the
		// first 16 of the 20 typed letters.
		Assert.True(Play.Shows("field 1: 25001"));
		Assert.True(Play.Shows("field 2: ABCDEFGHIJKLMNOP"));
	}

	[Fact]
	public void JoiningWhereNothingListensShowsTheErrorAndKeepsTheAddress() {
		Play.Start("connect");
		GUI.Type(0, "127.0.0.1");
		GUI.Type(1, Play.FreePort().ToString());
		GUI.Type(2, "Bob");
		GUI.Click("Connect as client");
		// The failure arrives from the network some frames later, so Until keeps running frames
		// for up to 20 seconds.
		Assert.True(Play.Until(() => Play.Shows("label: Error")));
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		// The address and name are saved on connecting, even though the connection fails.
		Assert.Equal("127.0.0.1", PlayerPrefs.GetString("LastIP"));
		Assert.Equal("Bob", PlayerPrefs.GetString("name"));
	}

	[Fact]
	public void EscapeTogglesTheUpgradeMenuAndTheCursorLock() {
		Play.Start("upgrade");
		Play.Frames(1);
		Assert.True(Screen.lockCursor);
		Input.Tap(KeyCode.Escape);
		Play.Frames(2);
		Assert.False(Screen.lockCursor);
		Assert.True(Play.Shows("window: Menu"));
		Input.Tap(KeyCode.Escape);
		Play.Frames(2);
		Assert.True(Screen.lockCursor);
		Assert.False(Play.Shows("window: Menu"));
	}

	[Fact]
	public void UpgradesCostLevelTimes200Plus200OfTheSavedMoney() {
		Play.Start("upgrade", "money=1000", "laser=1");
		Input.Tap(KeyCode.Escape);
		Play.Frames(1);
		// Cost is level*200+200, so levels 0, 0 and 0 cost 200 each and laser at level 1 costs
		// 400: 200+200+200+400 = 1000, exactly the saved money, which must end at 0.
		foreach (string button in new[] { "PlasmaGun/ 0 200$", "Shield/ 0 200$", "Mines/ 0 200$", "Laser/ 1 400$" }) {
			GUI.Click("Upgrade " + button);
			Play.Frames(1);
		}
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
		// level1, energylevel and mines are the prefs keys behind the PlasmaGun, Shield and Mines
		// buttons, in the order they were clicked.
		Assert.Equal(new[] { 1, 1, 1, 2 }, new[] { PlayerPrefs.GetInt("level1"), PlayerPrefs.GetInt("energylevel"), PlayerPrefs.GetInt("mines"), PlayerPrefs.GetInt("laser") });
	}

	[Fact]
	public void TooLittleMoneyBuysNothing() {
		// At level 1 each upgrade costs 1*200+200 = 400, one more than the 399 held, so both
		// clicks must leave money and levels unchanged.
		Play.Start("upgrade", "money=399", "level1=1", "mines=1");
		Input.Tap(KeyCode.Escape);
		Play.Frames(1);
		GUI.Click("Upgrade PlasmaGun/ 1 400$");
		Play.Frames(1);
		GUI.Click("Upgrade Mines/ 1 400$");
		Play.Frames(1);
		Assert.Equal(399, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt("level1"));
		Assert.Equal(1, PlayerPrefs.GetInt("mines"));
	}

	[Fact]
	public void TheInterfaceUpgradesANamedUpgradeWithTheSavedMoney() {
		Play.Start("buttons", "money=500", "laser=1");
		interfacescript main = Play.Find<interfacescript>("Interface");
		// 500 - 400 leaves 100; the second call would cost 600 at level 2, so it must change
		// nothing.
		main.Upgrade("laser");
		Assert.Equal(100, PlayerPrefs.GetInt("money"));
		Assert.Equal(2, PlayerPrefs.GetInt("laser"));
		main.Upgrade("laser");
		Assert.Equal(100, PlayerPrefs.GetInt("money"));
		Assert.Equal(2, PlayerPrefs.GetInt("laser"));
		Assert.Equal("laser 2 400", main.GetUpgradeInfo("laser"));
	}

	[Fact]
	public void ChatAddsNamedLinesNewestFirstKeepsFiveAndSkipsEmptyText() {
		Play.Start("single", "name=Ann");
		chatscript chat = Play.Find<chatscript>("chatsystem(Clone)");
		// Field 0 is the chat input; both the Send button and Tab submit it, and each line is
		// prefixed with the saved name.
		GUI.Type(0, "one");
		GUI.Click("Send");
		Play.Frames(1);
		GUI.Type(0, "two");
		Input.Tap(KeyCode.Tab);
		Play.Frames(2);
		Assert.Equal(new[] { "Ann: two", "Ann: one", "", "", "" }, chat.chat);
		Assert.True(Play.Shows("label: Ann: two"));
		// The field was emptied by the previous send, so neither Send nor Tab may push an empty
		// line.
		GUI.Click("Send");
		Input.Tap(KeyCode.Tab);
		Play.Frames(2);
		Assert.Equal("Ann: two", chat.chat[0]);
		// Four more lines fill the five slots and push "Ann: one" off the end.
		for (int i = 3; i <= 6; i++) {
			GUI.Type(0, "m" + i);
			GUI.Click("Send");
			Play.Frames(1);
		}
		Assert.Equal(new[] { "Ann: m6", "Ann: m5", "Ann: m4", "Ann: m3", "Ann: two" }, chat.chat);
	}
}
