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
		Play.Run("0.1 room Forest Ann Bob\n0.1 room Cave Dan\n0.3 button Forest\n0.5 end");
		Assert.Equal("Forest", PhotonNetwork.room.name);
		Assert.False(PhotonNetwork.isMasterClient);
		Assert.Equal(new[] { "Ann", "Bob", "Player" }, Engine.Live<GUIText>().Where(t => t.transform.parent != null && t.transform.parent.name == "PlayerLabel(Clone)").Select(t => t.text).ToArray());
		Assert.DoesNotContain(Engine.Live<GUIText>(), t => t.text == "Start");
	}

	[Fact]
	public void RoomViewFollowsPlayersAndMasterAndGoBackLeaves()
	{
		Play.Boot();
		Play.Run("0.1 room Forest Ann\n0.3 button Forest\n0.5 join Cleo\n0.6 leave Ann\n0.8 end");
		Assert.Contains(Engine.Live<GUIText>(), t => t.text == "Cleo");
		Assert.DoesNotContain(Engine.Live<GUIText>(), t => t.text == "Ann");
		Assert.Contains(Engine.Live<GUIText>(), t => t.text == "Start");
		Play.Run("0.1 click Go Back\n0.3 end");
		Assert.Null(PhotonNetwork.room);
		Assert.True(Engine.Live<Canvas>().Single().enabled);
		Assert.Contains("'Forest'", Play.Screen());
	}
}
