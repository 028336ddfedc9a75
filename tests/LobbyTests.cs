/*
 * Drives the menus through Play.Run scripts, whose lines pair a time with an action such as type,
 * press, click, key, room, button, join or leave. The tests then assert on PhotonNetwork state,
 * the live GUIText objects, the Play.Screen text and the loaded level. LaunchTests covers starting
 * a game, the alternative lobby and the credits and quit paths.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void CreatesRoomByNameAndShowsRoomView()
	{
		Play.Boot();
		// Both fields are typed at 0.5 seconds, before CreateGame is pressed at 0.6.
		Play.Run("0.5 type PlayerName Sam\n0.5 type RoomName Den\n0.6 press CreateGame\n0.8 end");
		Assert.Equal("Den", PhotonNetwork.room.name);
		Assert.Equal("Sam", PhotonNetwork.player.name);
		Assert.Contains(Engine.Live<GUIText>(), t => t.text == "Sam");
		Assert.Contains(Engine.Live<GUIText>(), t => t.text == "Start");
	}

	[Fact]
	public void EmptyRoomNameShowsMissingNameForTwoSeconds()
	{
		Play.Boot();
		// Typing into RoomName with no text leaves the name empty, so no room is created.
		Play.Run("0.5 type RoomName\n0.6 press CreateGame\n0.7 end");
		Assert.Null(PhotonNetwork.room);
		Assert.Contains(Engine.Live<GUIText>(), t => t.text == "Missing username or room name.");
		Play.Seconds(2);
		Assert.DoesNotContain(Engine.Live<GUIText>(), t => t.text == "Missing username or room name.");
	}

	[Fact]
	public void OtherPlayersRoomsAreButtonsThatJoin()
	{
		Play.Boot();
		// These lines fake two rooms made by other players: Forest with Ann and Bob, and Cave with
		// Dan.
		Play.Run("0.1 room Forest Ann Bob\n0.1 room Cave Dan\n0.2 end");
		// Cave now allows one player and already holds Dan, so joining it is expected to fail and
		// leave the main lobby showing.
		PhotonNetwork.GetRoomList().Single(r => r.name == "Cave").maxPlayers = 1;
		Play.Run("0.1 button Cave\n0.3 end");
		Assert.Null(PhotonNetwork.room);
		Assert.True(GameObject.Find("Lobby").GetComponent<MainLobbyGUIManager>().enabled);
		Assert.False(GameObject.Find("Lobby").GetComponent<GameLobbyGUIManager>().enabled);
		Play.Run("0.1 button Forest\n0.3 end");
		Assert.Equal("Forest", PhotonNetwork.room.name);
		Assert.False(PhotonNetwork.isMasterClient);
		// The local player, who typed no name, is listed after the room's existing members as
		// "Player".
		Assert.Equal(new[] { "Ann", "Bob", "Player" }, Engine.Live<GUIText>().Where(t => t.transform.parent != null && t.transform.parent.name == "PlayerLabel(Clone)").Select(t => t.text).ToArray());
		Assert.DoesNotContain(Engine.Live<GUIText>(), t => t.text == "Start");
	}

	[Fact]
	public void RoomViewFollowsPlayersAndMasterAndGoBackLeaves()
	{
		Play.Boot();
		// The test expects Start to appear once Ann leaves, which makes the local player the
		// master.
		Play.Run("0.1 room Forest Ann\n0.3 button Forest\n0.5 join Cleo\n0.6 leave Ann\n0.8 end");
		Assert.Contains(Engine.Live<GUIText>(), t => t.text == "Cleo");
		Assert.DoesNotContain(Engine.Live<GUIText>(), t => t.text == "Ann");
		Assert.Contains(Engine.Live<GUIText>(), t => t.text == "Start");
		Play.Run("0.1 click Go Back\n0.3 end");
		Assert.Null(PhotonNetwork.room);
		// Going back re-enables the main lobby's single Canvas, and Forest is listed again.
		Assert.True(Engine.Live<Canvas>().Single().enabled);
		Assert.Contains("'Forest'", Play.Screen());
	}
}

public class LaunchTests
{
	[Fact]
	public void MastersStartHidesAndClosesRoomShowsLoadingAndLoadsGame()
	{
		Play.Boot();
		// The end time leaves a second after Start for the loading screen.
		Play.Run("0.1 type RoomName Den\n0.2 press CreateGame\n0.4 click Start\n1.4 end");
		Room room = PhotonNetwork.room;
		Assert.False(room.open);
		Assert.False(room.visible);
		Assert.Contains(Engine.Live<GUIText>(), t => t.text == "Loading...");
		// One more engine step completes the switch to level 1.
		Engine.Step();
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AlternativeLobbyListsCapsFieldsAndJoins()
	{
		Play.Boot(true);
		string typed = new string('x', 40);
		Play.Run("0.1 room Forest Ann\n0.2 type TextField " + typed + "\n0.2 type PasswordField pw\n0.3 button Refresh list\n0.4 end");
		Assert.Contains("'Available Games'", Play.Screen());
		// Forty typed characters are cut to 32, and each password character shows as an asterisk.
		Assert.Contains("'" + new string('x', 32) + "'", Play.Screen());
		Assert.Contains("'**'", Play.Screen());
		// While requestingHostList is set, the list is replaced by the refreshing message.
		Engine.Live<LobbyNetworkManager>().Single().requestingHostList = true;
		Play.Seconds(0.05f);
		Assert.Contains("'Refreshing games...'", Play.Screen());
		Assert.DoesNotContain("'Forest'", Play.Screen());
		Engine.Live<LobbyNetworkManager>().Single().requestingHostList = false;
		Play.Run("0.1 button Forest\n0.3 end");
		Assert.Equal("Forest", PhotonNetwork.room.name);
		Play.Run("0.1 click Go Back\n0.2 button Create Game\n0.4 end");
		// A created room takes its name from the capped text field.
		Assert.Equal(new string('x', 32), PhotonNetwork.room.name);
	}

	[Fact]
	public void CreditsGoBackOnClickOpensWebsiteAndQuitEnds()
	{
		Play.Boot();
		Play.Run("0.1 press Credits\n0.2 press Website\n0.3 end");
		Assert.Equal("Credits", Application.loadedLevelName);
		Assert.Equal("http://lycan-game.example/lycan", Engine.OpenedUrls.Single());
		// A click in the middle of the credits screen returns to level 0.
		Play.Run("0.1 click 640 360\n0.2 end");
		Assert.Equal(0, Application.loadedLevel);
		Play.Run("0.1 press Quit\n0.2 end");
		Assert.True(Engine.QuitRequested);
		// A fresh boot shows that Escape also quits from the main menu.
		Play.Boot();
		Play.Run("0.1 key Escape\n0.2 end");
		Assert.True(Engine.QuitRequested);
	}
}
