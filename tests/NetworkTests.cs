/*
 * Exercises networked play through the Play helpers: booting the lobby, running host scripts whose
 * times count from the current time, stepping frames, and feeding hand-built PhotonStreams into
 * PhotonNetwork.Serialize. NetworkTests covers remote copies, non-master reads of synced values,
 * the master's ready handshake and room sizing. UtilityTests covers player-property scores and
 * teams, the support logger, server time and pointed-at info, TimeKeeper, state-machine actions
 * and FilterLog. Scenes, GUI.Drawn, Engine and Play.Log are static, so each test boots afresh, and
 * the assembly disables parallel runs.
 */
using System.Linq;
using System.Threading;
using ExitGames.Client.DemoParticle;
using StateMachine;
using StateMachine.Action;
using PlayState = StateMachine.Action.UnityAnimator.Play;
using UnityEngine;
using Xunit;

public class NetworkTests
{
	[Fact]
	public void RemoteCopyReadsOwnersInputsInOrderAndEasesToItsPose()
	{
		// The owner's inputs are set before the copy exists, so the copy can only learn them
		// through the network stream.
		Play.Match();
		GameObject owner = Play.Player;
		Play.Of(owner).Inputs.RotateX = 3;
		Play.Of(owner).Inputs.Sprint = true;
		Play.Of(owner).Inputs.UtilityAbility = true;
		// The copy spawns at (40, 1, 40), apart from the owner, so the gap measured below starts
		// above zero.
		GameObject copy = (GameObject)Object.Instantiate(Resources.Load<GameObject>("PlayerCharacter"), new Vector3(40, 1, 40), Quaternion.identity);
		PhotonView view = copy.GetPhotonView();
		// The copy shares the owner's view ID but belongs to another joined player. The assertions
		// below check that this makes it read the owner's streamed inputs.
		view.viewID = owner.GetPhotonView().viewID;
		view.ownerId = PhotonCloud.Join("Ann").ID;
		copy.GetComponent<Character>().HumanGameObject.SetActive(true);
		Play.Seconds(0.3f);
		CharacterInputs read = copy.GetComponent<CharacterInputs>();
		Assert.Equal(3f, read.RotateX);
		Assert.True(read.Sprint);
		Assert.True(read.UtilityAbility);
		// OffensiveAbility was never set, so a false value shows the flags are copied one by one
		// rather than all set to true.
		Assert.False(read.OffensiveAbility);
		Assert.Equal(owner.transform.position, read.RealPosition);
		float gap = (copy.transform.position - owner.transform.position).magnitude;
		Play.Seconds(0.5f);
		// Halving the gap within 0.5 s checks that the copy moves toward the owner's pose instead
		// of staying put. For example, a starting gap of 50 must drop below 25.
		Assert.True((copy.transform.position - owner.transform.position).magnitude < gap / 2);
	}

	[Fact]
	public void NonMasterReadsRoundStateAndSplashInWrittenOrder()
	{
		Play.Boot();
		// The script leaves this client in a room it did not create, which the isMasterClient
		// check below depends on.
		Play.Run("0.1 room Forest Ann\n0.2 button Forest\n0.3 end");
		Application.LoadLevel(1);
		Play.Seconds(0.1f);
		Assert.False(PhotonNetwork.isMasterClient);
		// A reading stream (isWriting false) is consumed in array order: round time, Bloodlust,
		// then Resolve.
		PhotonNetwork.Serialize(GameObject.Find("GameManager").GetPhotonView(), new PhotonStream(false, new object[] { 12.5f, 700f, 400f }));
		Assert.Equal(12.5f, GameManager.currentRoundTime);
		Assert.Equal(700f, GameManager.Bloodlust);
		Assert.Equal(400f, GameManager.Resolve);
		PotionSplash splash = ((GameObject)Object.Instantiate(Resources.Load<GameObject>("PotionSplash"))).GetComponent<PotionSplash>();
		PhotonNetwork.Serialize(splash.photonView, new PhotonStream(false, new object[] { false, 2f, 3f, 1.5f }));
		Assert.Equal(2f, splash.timeLasting);
		Assert.Equal(3f, splash.CollisionSphereSize);
		// A writing stream with no data returns exactly the four values read above, in the same
		// order, including the bool and the last float that were not asserted on read.
		Assert.Equal(new object[] { false, 2f, 3f, 1.5f }, PhotonNetwork.Serialize(splash.photonView, new PhotonStream(true, null)).ToArray());
	}

	[Fact]
	public void MasterWaitsForEveryClientsReadySignal()
	{
		Play.Boot();
		// By time 3 only Ann has sent event 0. CPU 1 has not, so the master spawns nobody yet.
		Play.Run("0.1 press Credits\n0.3 click 640 360\n0.5 type RoomName Den\n0.6 press CreateGame\n0.7 join CPU 1\n0.7 join Ann\n0.9 click Start\n3 event Ann 0\n4 end");
		Assert.Empty(Character.ActiveCharacters);
		// Once CPU 1 also signals, all characters spawn.
		Play.Run("0.1 event CPU 1 0\n0.5 end");
		Assert.Equal(2, PhotonSceneSyncManager.NumConnectedPlayers);
		// Range(2, 9) yields 2 through 10, so ten characters are expected: "Player" followed by
		// "CPU 2" through "CPU 10".
		Assert.Equal(new[] { "Player" }.Concat(Enumerable.Range(2, 9).Select(i => "CPU " + i)), Character.ActiveCharacters.Select(g => Play.Of(g).PlayerName));
	}

	[Fact]
	public void MorePlayersThanRoomSizeRoundUpToEven()
	{
		Play.Boot();
		// The slider holds half the room size, as Play.Match shows, so a value of 1 means a room
		// of 2. Three players (the host, Ann and Bob) exceed it, and the size rounds up to the
		// next even number, 4.
		Play.Run("0.1 slider RoomSize 1\n0.1 type RoomName Den\n0.2 press CreateGame\n0.3 join Ann\n0.3 join Bob\n0.5 click Start\n2 end");
		Assert.Equal(4, GameManager.MAX_PLAYERS);
	}
}

public class UtilityTests
{
	[Fact]
	public void ScoresAndTeamsLiveInPlayerProperties()
	{
		Play.Boot();
		PhotonPlayer me = PhotonNetwork.player;
		Assert.Equal(0, me.GetScore());
		Assert.Equal(PunTeams.Team.none, me.GetTeam());
		me.SetScore(5);
		me.AddScore(3);
		// 5 set, then 3 added, gives 8, so AddScore adds to the stored value rather than replacing
		// it.
		Assert.Equal(8, me.GetScore());
		me.SetTeam(PunTeams.Team.blue);
		Assert.Equal(PunTeams.Team.blue, me.GetTeam());
		// The team still reads back blue, even though the log records that the call came in the
		// PeerCreated state.
		Assert.Contains("JoinTeam was called in state: PeerCreated", Play.Log.ToString());
	}

	[Fact]
	public void SupportLoggerMakesOnePersistentLogger()
	{
		Play.Boot();
		Play.Seconds(0.05f);
		GameObject logger = GameObject.Find("PunSupportLogger");
		// Going to Credits and clicking back reloads scenes; the logger found earlier must be the
		// same object and the only one.
		Play.Run("0.1 press Credits\n0.4 click 640 360\n0.6 end");
		Assert.Same(logger, Engine.Objects.Single(g => g.name == "PunSupportLogger"));
		Assert.True(logger.GetComponent<SupportLogging>().LogTrafficStats);
	}

	[Fact]
	public void ServerTimePointedAtInfoAndKeptObjects()
	{
		Play.Boot();
		GameObject viewer = new GameObject("Viewer");
		viewer.AddComponent<Camera>();
		viewer.AddComponent<ServerTime>();
		viewer.AddComponent<PointedAtGameObjectInfo>();
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(0, 0, 5);
		target.AddComponent<SphereCollider>();
		target.AddComponent<PhotonView>().viewID = 7;
		new GameObject("Kept").AddComponent<TestDontDestroyOnLoad>();
		// The camera sits at the origin facing +z, so a ray through the screen centre hits the
		// sphere collider placed at z = 5.
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Play.Seconds(10);
		Assert.Contains("'ViewID 7 InstID 0 Lvl 0 scene'", Play.Screen());
		string before = GUI.Drawn.First(i => i.Text.StartsWith("Time Offset")).Text;
		Play.Run("0.1 button fetch\n0.2 end");
		// Pressing fetch must change the drawn Time Offset text.
		Assert.NotEqual(before, GUI.Drawn.First(i => i.Text.StartsWith("Time Offset")).Text);
		// Loading another level destroys the ordinary Target but keeps the object carrying
		// TestDontDestroyOnLoad.
		Application.LoadLevel(2);
		Play.Seconds(0.1f);
		Assert.NotNull(GameObject.Find("Kept"));
		Assert.Null(GameObject.Find("Target"));
	}

	[Fact]
	public void TimeKeeperIsDueAfterIntervalUnlessDisabledAndAgainAfterReset()
	{
		TimeKeeper keeper = new TimeKeeper(200);
		Assert.False(keeper.ShouldExecute);
		// Sleeping 250 ms passes the 200 ms interval. Disabling hides the due state, and Reset
		// starts a new interval.
		Thread.Sleep(250);
		Assert.True(keeper.ShouldExecute);
		keeper.IsEnabled = false;
		Assert.False(keeper.ShouldExecute);
		keeper.IsEnabled = true;
		keeper.Reset();
		Assert.False(keeper.ShouldExecute);
		Thread.Sleep(250);
		Assert.True(keeper.ShouldExecute);
	}

	[Fact]
	public void StateActionsLoadOpenPlayOrDisableWhenEmpty()
	{
		Play.Boot();
		GameObject owner = new GameObject("Owner");
		Animator animator = owner.AddComponent<Animator>();
		ActionState state = owner.AddComponent<ActionState>();
		// once plays hash 42 and finishes. always plays 7 every frame, so the animator ends on
		// state 7 with more than three plays.
		PlayState once = new PlayState { hash = new IntParameter { Value = 42 } }, always = new PlayState { hash = new IntParameter { Value = 7 }, everyFrame = true };
		// An OpenURL without a value and a LoadLevel with an empty name get disabled and never
		// finish.
		OpenURL url = new OpenURL { url = new StringParameter { Value = "http://example.org" } }, noUrl = new OpenURL { url = new StringParameter() };
		LoadLevel noLevel = new LoadLevel { level = new StringParameter { Value = "" } };
		state.actions.AddRange(new StateAction[] { once, always, url, noUrl, noLevel });
		Play.Seconds(0.1f);
		Assert.True(once.IsFinished && url.IsFinished);
		Assert.False(always.IsFinished || noUrl.IsFinished || noLevel.IsFinished);
		Assert.True(noUrl.disabled && noLevel.disabled);
		Assert.Equal("http://example.org", Engine.OpenedUrls.Single());
		Assert.True(animator.PlayCount > 3);
		Assert.Equal(7, animator.State);
		ActionState loader = new GameObject("Loader").AddComponent<ActionState>();
		// A separate ActionState loads the Credits scene by name.
		loader.actions.Add(new LoadLevel { level = new StringParameter { Value = "Credits" } });
		Play.Seconds(0.1f);
		Assert.Equal("Credits", Application.loadedLevelName);
		PlayState inert = new PlayState { hash = new IntParameter { Value = 1 } };
		// Bare has no Animator, so the Play action never finishes, and no error is counted.
		ActionState bare = new GameObject("Bare").AddComponent<ActionState>();
		bare.actions.Add(inert);
		Play.Seconds(0.1f);
		Assert.False(inert.IsFinished);
		Assert.Equal(0, Engine.ErrorCount);
	}

	[Fact]
	public void FilterLogPassesAllowedTagsAndListsDeclinedOnes()
	{
		Play.Boot();
		// "AI" is let through, while "Sound" is dropped and later listed by LogDeclinedFilters.
		FilterLog.Log("AI", "thinking");
		FilterLog.Log("Sound", "quiet");
		FilterLog.LogDeclinedFilters();
		string log = Play.Log.ToString();
		Assert.Contains("] thinking", log);
		Assert.DoesNotContain("quiet", log);
		Assert.Matches("DeclinedFilters: <.*Sound", log);
	}
}
