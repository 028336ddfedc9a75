// Stand-in for Photon Unity Networking (PUN) and the Photon cloud: one local client and an in-process cloud, no sockets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
	/// <summary>Photon's Hashtable: a missing key reads as null.</summary>
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get
			{
				object v;
				TryGetValue(key, out v);
				return v;
			}
			set { base[key] = value; }
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All, AllBuffered }
public enum PeerState { PeerCreated, Connecting, JoinedLobby, Joined }
public delegate void EventCallback(byte eventCode, object content, int senderId);

public class PhotonPlayer
{
	public int ID { get; internal set; }
	public readonly bool isLocal;
	public string name;
	public readonly ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
	public PhotonPlayer(bool isLocal, int id, string name)
	{
		this.isLocal = isLocal;
		ID = id;
		this.name = name;
	}
	public bool isMasterClient { get { return PhotonNetwork.room != null && PhotonNetwork.room.master == this; } }
	/// <summary>Merges into the player's properties; a null value removes the key.</summary>
	public void SetCustomProperties(ExitGames.Client.Photon.Hashtable properties)
	{
		foreach (KeyValuePair<object, object> p in properties)
		{
			if (p.Value == null)
			{
				customProperties.Remove(p.Key);
			}
			else
			{
				customProperties[p.Key] = p.Value;
			}
		}
		if (PhotonNetwork.room != null)
		{
			PhotonNetwork.Callback("OnPhotonPlayerPropertiesChanged", new object[] { this, properties });
		}
	}
	public override string ToString() { return "#" + ID + " '" + name + "'"; }
}

public class RoomInfo
{
	public string name;
	public int maxPlayers;
	public virtual int playerCount { get { return 0; } }
}

/// <summary>A room of the stand-in cloud; PhotonNetwork.room is the one the local client is in.</summary>
public class Room : RoomInfo
{
	public bool visible = true, open = true;
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer master;
	public override int playerCount { get { return players.Count; } }
}

public class RoomOptions
{
	public bool isVisible = true, isOpen = true;
	public int maxPlayers;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}

public class RaiseEventOptions
{
	public static readonly RaiseEventOptions Default = new RaiseEventOptions();
}

public class PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;
	public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
	{
		this.sender = sender;
		this.timestamp = timestamp;
		photonView = view;
	}
}

/// <summary>Values written in order by the owner and read back in the same order by the copies.</summary>
public class PhotonStream
{
	readonly List<object> data;
	int next;
	public readonly bool isWriting;
	public PhotonStream(bool write, object[] incoming)
	{
		isWriting = write;
		data = incoming == null ? new List<object>() : new List<object>(incoming);
	}
	public object[] ToArray() { return data.ToArray(); }
	void Value<T>(ref T value)
	{
		if (isWriting)
		{
			data.Add(value);
		}
		else
		{
			value = (T)data[next++];
		}
	}
	public void Serialize(ref bool value) { Value(ref value); }
	public void Serialize(ref float value) { Value(ref value); }
	public void Serialize(ref Vector3 value) { Value(ref value); }
	public void Serialize(ref Quaternion value) { Value(ref value); }
}

public class PhotonView : Photon.MonoBehaviour
{
	public int viewID, ownerId, instantiationId, prefix;
	/// <summary>The component whose OnPhotonSerializeView is called when the view is sent.</summary>
	public Component observed;
	public bool isSceneView { get { return ownerId == 0; } }
	public bool isMine { get { return isSceneView ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }
	public PhotonPlayer owner { get { return PhotonNetwork.playerList.FirstOrDefault(p => p.ID == ownerId); } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (PhotonNetwork.InRoom("RPC " + methodName))
		{
			Execute(methodName, parameters);
		}
	}

	/// <summary>To one player: runs here only when that player is the local one.</summary>
	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		if (PhotonNetwork.InRoom("RPC " + methodName) && targetPlayer == PhotonNetwork.player)
		{
			Execute(methodName, parameters);
		}
	}

	void Execute(string methodName, object[] parameters)
	{
		if (destroyed)
		{
			return;
		}
		foreach (UnityEngine.MonoBehaviour b in GetComponents<UnityEngine.MonoBehaviour>())
		{
			for (Type t = b.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == methodName && m.IsDefined(typeof(RPC), false) && m.GetParameters().Length == parameters.Length)
					{
						Engine.Invoke(b, m, parameters);
						return;
					}
				}
			}
		}
		Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [RPC] property! Args: " + string.Join(", ", parameters.Select(p => p == null ? "null" : p.GetType().Name)));
	}
}

public static class PhotonExtensions
{
	public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}

/// <summary>The client's view of the cloud's clock; FetchServerTimestamp brings the offset up to date.</summary>
public class NetworkingPeer
{
	int offset;
	public int ServerTimeInMilliSeconds { get { return Environment.TickCount + offset; } }
	internal void Sync() { offset = PhotonCloud.ServerClock - Environment.TickCount; }
}

public static class PhotonNetwork
{
	static readonly List<Action> pending = new List<Action>();
	static int lastViewId;
	static float nextSend;
	public static PhotonPlayer player { get; private set; }
	public static Room room { get; private set; }
	public static bool connected { get; private set; }
	public static bool offlineMode;
	public static PeerState connectionStateDetailed { get; private set; }
	public static NetworkingPeer networkingPeer { get; private set; }
	public static EventCallback OnEventCall;

	static PhotonNetwork() { Reset(); }

	public static void Reset()
	{
		pending.Clear();
		lastViewId = 0;
		nextSend = 0;
		room = null;
		connected = offlineMode = false;
		OnEventCall = null;
		connectionStateDetailed = PeerState.PeerCreated;
		networkingPeer = new NetworkingPeer();
		PhotonCloud.Reset();
		player = new PhotonPlayer(true, PhotonCloud.NewPlayerId(), "");
		Engine.BeforeFrame = Pump;
		Engine.AfterUpdate = SendViews;
	}

	public static bool connectedAndReady { get { return connected && (connectionStateDetailed == PeerState.JoinedLobby || connectionStateDetailed == PeerState.Joined); } }
	public static bool isMasterClient { get { return offlineMode || (room != null && room.master == player); } }
	public static PhotonPlayer[] playerList { get { return room == null ? new[] { player } : room.players.ToArray(); } }
	public static string playerName
	{
		get { return player.name; }
		set { player.name = value; }
	}

	/// <summary>Sends a PUN callback, on the next frame, to every script of every active object.</summary>
	internal static void Callback(string name, params object[] argument)
	{
		pending.Add(() =>
		{
			foreach (UnityEngine.MonoBehaviour b in Engine.Live<UnityEngine.MonoBehaviour>().ToList())
			{
				Engine.Call(b, name, argument.Length > 0 ? argument[0] : null, argument.Length > 0);
			}
		});
	}

	static void Pump()
	{
		List<Action> now = pending.ToList();
		pending.Clear();
		foreach (Action a in now)
		{
			a();
		}
	}

	internal static bool InRoom(string what)
	{
		if (offlineMode || room != null)
		{
			return true;
		}
		Debug.LogError(what + " not sent: the client is not in a room.");
		return false;
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		connectionStateDetailed = PeerState.Connecting;
		pending.Add(() =>
		{
			connected = true;
			connectionStateDetailed = PeerState.JoinedLobby;
			networkingPeer.Sync();
		});
		Callback("OnConnectedToMaster");
		Callback("OnJoinedLobby");
		Callback("OnReceivedRoomListUpdate");
		return true;
	}

	public static RoomInfo[] GetRoomList() { return PhotonCloud.rooms.Where(r => r.visible).ToArray(); }

	public static bool JoinOrCreateRoom(string roomName, RoomOptions options, TypedLobby lobby)
	{
		if (!connectedAndReady || room != null)
		{
			return false;
		}
		if (PhotonCloud.rooms.Any(r => r.name == roomName))
		{
			return JoinRoom(roomName);
		}
		Room created = new Room { name = roomName, visible = options.isVisible, open = options.isOpen, maxPlayers = options.maxPlayers, master = player };
		PhotonCloud.rooms.Add(created);
		Enter(created);
		Callback("OnCreatedRoom");
		Callback("OnJoinedRoom");
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!connectedAndReady || room != null)
		{
			return false;
		}
		Room found = PhotonCloud.rooms.FirstOrDefault(r => r.name == roomName);
		if (found == null || !found.open || (found.maxPlayers > 0 && found.playerCount >= found.maxPlayers))
		{
			Callback("OnPhotonJoinRoomFailed", new object[] { (short)32758, found == null ? "Game does not exist" : "Game closed or full" });
			return true;
		}
		Enter(found);
		Callback("OnJoinedRoom");
		return true;
	}

	/// <summary>The local player gets the room's next actor number, after those already in it.</summary>
	static void Enter(Room r)
	{
		player.ID = PhotonCloud.NewPlayerId();
		r.players.Add(player);
		room = r;
		connectionStateDetailed = PeerState.Joined;
	}

	public static bool LeaveRoom()
	{
		if (room == null)
		{
			return false;
		}
		PhotonCloud.Leave(room, player);
		room = null;
		connectionStateDetailed = PeerState.JoinedLobby;
		Callback("OnLeftRoom");
		Callback("OnJoinedLobby");
		Callback("OnReceivedRoomListUpdate");
		return true;
	}

	/// <summary>Clones a prefab the host registered; its views get ids owned by the local player.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null || !InRoom("Instantiate " + prefabName))
		{
			if (prefab == null)
			{
				Debug.LogError("Failed to Instantiate prefab: " + prefabName + ".");
			}
			return null;
		}
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		int first = player.ID * 1000 + lastViewId + 1;
		foreach (PhotonView v in views)
		{
			v.viewID = player.ID * 1000 + ++lastViewId;
			v.ownerId = player.ID;
			v.instantiationId = first;
		}
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (PhotonView v in views)
		{
			v.viewID = v.ownerId = v.instantiationId = 0;
		}
		return go;
	}

	public static void Destroy(GameObject target)
	{
		if (target != null)
		{
			UnityEngine.Object.Destroy(target);
		}
	}
	public static void Destroy(PhotonView target)
	{
		if (target != null)
		{
			UnityEngine.Object.Destroy(target.gameObject);
		}
	}

	/// <summary>Events go to the other players, who run no code here.</summary>
	public static bool RaiseEvent(byte eventCode, object content, bool sendReliable, RaiseEventOptions options)
	{
		return room != null;
	}

	public static void FetchServerTimestamp() { networkingPeer.Sync(); }

	/// <summary>Ten times a second each owned view writes its observed component; copies of it in this process with another owner read it back.</summary>
	static void SendViews()
	{
		if (room == null || offlineMode || Time.time < nextSend)
		{
			return;
		}
		nextSend = Time.time + 0.1f;
		List<PhotonView> views = Engine.Live<PhotonView>().Where(v => v.observed != null).ToList();
		foreach (PhotonView v in views.Where(v => v.isMine).ToList())
		{
			PhotonStream written = Serialize(v, new PhotonStream(true, null));
			foreach (PhotonView copy in views.Where(c => c != v && c.viewID == v.viewID && !c.isMine))
			{
				Serialize(copy, new PhotonStream(false, written.ToArray()));
			}
		}
	}

	public static PhotonStream Serialize(PhotonView view, PhotonStream stream)
	{
		MethodInfo m = view.observed.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m != null)
		{
			Engine.Invoke((UnityEngine.MonoBehaviour)view.observed, m, new object[] { stream, new PhotonMessageInfo(player, Time.time, view) });
		}
		return stream;
	}
}

/// <summary>The in-process stand-in for the Photon cloud: rooms, remote players (who run no code) and the server clock. The host drives it.</summary>
public static class PhotonCloud
{
	internal static readonly List<Room> rooms = new List<Room>();
	static int lastPlayerId;
	internal static int ServerClock { get { return 5000000 + (int)(Time.time * 1000); } }
	internal static void Reset()
	{
		rooms.Clear();
		lastPlayerId = 0;
	}
	internal static int NewPlayerId() { return ++lastPlayerId; }

	/// <summary>A room made by other players; the first is its master.</summary>
	public static void AddRoom(string name, params string[] playerNames)
	{
		Room r = new Room { name = name };
		foreach (string n in playerNames)
		{
			r.players.Add(new PhotonPlayer(false, NewPlayerId(), n));
		}
		r.master = r.players.FirstOrDefault();
		rooms.Add(r);
		if (PhotonNetwork.room == null && PhotonNetwork.connected)
		{
			PhotonNetwork.Callback("OnReceivedRoomListUpdate");
		}
	}

	/// <summary>A remote player joins the local client's room.</summary>
	public static PhotonPlayer Join(string name)
	{
		Room r = PhotonNetwork.room;
		if (r == null)
		{
			Debug.LogWarning("No room to join for " + name);
			return null;
		}
		PhotonPlayer p = new PhotonPlayer(false, NewPlayerId(), name);
		r.players.Add(p);
		PhotonNetwork.Callback("OnPhotonPlayerConnected", p);
		return p;
	}

	public static void Leave(string name)
	{
		Room r = PhotonNetwork.room;
		PhotonPlayer p = r == null ? null : r.players.FirstOrDefault(x => !x.isLocal && x.name == name);
		if (p == null)
		{
			Debug.LogWarning("No remote player " + name + " in the room");
			return;
		}
		Leave(r, p);
		PhotonNetwork.Callback("OnPhotonPlayerDisconnected", p);
	}

	internal static void Leave(Room r, PhotonPlayer p)
	{
		r.players.Remove(p);
		if (r.players.Count == 0)
		{
			rooms.Remove(r);
			return;
		}
		if (r.master != p)
		{
			return;
		}
		r.master = r.players.OrderBy(x => x.ID).First();
		if (PhotonNetwork.room == r)
		{
			PhotonNetwork.Callback("OnMasterClientSwitched", r.master);
		}
	}

	/// <summary>An event from a remote player in the room reaches the local client's listeners.</summary>
	public static void RaiseEventFrom(string name, byte eventCode, object content)
	{
		PhotonPlayer p = PhotonNetwork.room == null ? null : PhotonNetwork.room.players.FirstOrDefault(x => !x.isLocal && x.name == name);
		if (p == null)
		{
			Debug.LogWarning("No remote player " + name + " in the room");
			return;
		}
		if (PhotonNetwork.OnEventCall != null)
		{
			PhotonNetwork.OnEventCall(eventCode, content, p.ID);
		}
	}
}

/// <summary>PUN utility: remembers the object under the pointer, found by a ray from this object's camera.</summary>
public class InputToEvent : UnityEngine.MonoBehaviour
{
	public static GameObject goPointedAt { get; private set; }
	void Update()
	{
		Camera cam = GetComponent<Camera>() ?? Camera.main;
		RaycastHit hit;
		goPointedAt = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.gameObject : null;
	}
}

/// <summary>PUN utility: logs the client's connection and traffic state every 10 seconds when LogTrafficStats is set.</summary>
public class SupportLogging : UnityEngine.MonoBehaviour
{
	public bool LogTrafficStats;
	System.Collections.IEnumerator Start()
	{
		while (LogTrafficStats)
		{
			Debug.Log("SupportLogger: " + PhotonNetwork.connectionStateDetailed + ", room " + (PhotonNetwork.room == null ? "none" : PhotonNetwork.room.name + " (" + PhotonNetwork.room.playerCount + " players)"));
			yield return new WaitForSeconds(10f);
		}
	}
}

/// <summary>PUN utility: the teams a player can be on.</summary>
public class PunTeams : Photon.MonoBehaviour
{
	public enum Team : byte { none, red, blue }
}
