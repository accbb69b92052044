// Stand-in for the engine (UnityEngine): the legacy peer-to-peer Network, carried over TCP between
// copies of this program. The server listens on the loopback address only. Not the engine rebuilt.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace UnityEngine {

	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
	public enum NetworkConnectionError { ConnectionFailed, TooManyConnectedPlayers }
	public enum NetworkDisconnection { LostConnection, Disconnected }
	/// <summary>
	/// Unity's RPCMode also has Server, All and buffered modes; this stub has only Others.
	/// </summary>
	public enum RPCMode { Others }

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	public class BitStream { }

	public struct NetworkMessageInfo { }

	public struct NetworkPlayer {
		internal int index;
		public string ipAddress;
		public int port;
		public override string ToString() { return index.ToString(); }
	}

	/// <summary>A view that was not network-instantiated has id 0 and belongs to the server, player 0.</summary>
	public class NetworkView : Behaviour {
		internal int viewID, owner;
		public bool isMine { get { return owner == Network.player.index; } }

		/// <summary>Calls the [RPC] method on this object's scripts on every other peer.</summary>
		public void RPC(string name, RPCMode mode, params object[] args) {
			// mode is ignored here. A view with id 0 sends nothing, while Unity also carries RPCs
			// for views placed in the scene. A client's call reaches the other clients through the
			// server, which relays it.
			if (viewID != 0 && (Network.isServer || Network.peerType == NetworkPeerType.Client))
				Network.SendAll(null, w => Network.WriteRpc(w, viewID, name, args));
		}
	}

	public static class Network {
		class Peer {
			public TcpClient tcp;
			public BinaryWriter writer;
			public NetworkPlayer player;
			public int ping = -1;
			public bool closed;
		}

		/// <summary>What the server keeps to replay to a newcomer.</summary>
		class Spawned {
			public string prefab;
			public Vector3 position;
			public Quaternion rotation;
			public int owner, view;
		}

		static readonly ConcurrentQueue<Action> inbox = new ConcurrentQueue<Action>();
		static readonly List<Peer> peers = new List<Peer>();
		static readonly List<Spawned> spawned = new List<Spawned>();
		static TcpListener listener;
		static Peer connecting;
		static int me, limit, lastPlayer, lastView;

		/// <summary>
		/// Only stored: state goes out once a frame from SendState, not at this rate as in Unity.
		/// </summary>
		public static float sendRate { get; set; }
		public static NetworkPeerType peerType { get; private set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static NetworkPlayer player { get { return new NetworkPlayer { index = me }; } }
		/// <summary>The server: its clients; a client: the server.</summary>
		public static NetworkPlayer[] connections { get { return peers.Select(p => p.player).ToArray(); } }

		/// <summary>
		/// Empty here; Unity's sets up encryption of the connection.
		/// </summary>
		public static void InitializeSecurity() { }

		/// <summary>
		/// Unity's takes a third argument, useNat, and runs over UDP.
		/// </summary>
		public static void InitializeServer(int connections, int listenPort) {
			var l = new TcpListener(IPAddress.Loopback, listenPort);
			l.Start();
			listener = l;
			limit = connections;
			me = lastPlayer = 0;
			peerType = NetworkPeerType.Server;
			new Thread(() => Accept(l)) { IsBackground = true }.Start();
			inbox.Enqueue(() => PlayerLoop.Broadcast("OnServerInitialized", null));
		}

		public static void Connect(string IP, int remotePort) {
			var peer = connecting = new Peer { player = new NetworkPlayer { ipAddress = IP, port = remotePort } };
			peerType = NetworkPeerType.Connecting;
			new Thread(() => {
				var watch = new Stopwatch();
				try {
					peer.tcp = new TcpClient { NoDelay = true };
					peer.tcp.Connect(IP, remotePort);
					peer.writer = new BinaryWriter(new BufferedStream(peer.tcp.GetStream()));
					watch.Start();
					Write(peer, w => w.Write('J'));
				} catch (Exception) {
					Post(peer, () => Failed(peer, NetworkConnectionError.ConnectionFailed));
					return;
				}
				Read(peer, watch);
			}) { IsBackground = true }.Start();
		}

		/// <summary>
		/// timeout is not used; Unity waits up to that long to send the disconnect notice.
		/// </summary>
		public static void Disconnect(int timeout) {
			bool was = peerType != NetworkPeerType.Disconnected;
			foreach (Peer p in peers.Append(connecting).Where(p => p != null)) {
				p.closed = true;
				p.tcp?.Close();
			}
			peers.Clear();
			spawned.Clear();
			listener?.Stop();
			listener = null;
			connecting = null;
			// What is left of the session is no one's here; views that were not network-instantiated stay player 0's.
			foreach (NetworkView v in PlayerLoop.All<NetworkView>()) if (v.viewID != 0) v.owner = -1;
			me = 0;
			peerType = NetworkPeerType.Disconnected;
			if (was) inbox.Enqueue(() => PlayerLoop.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected));
		}

		/// <summary>The round trip measured at connect, in ms; -1 when not measured.</summary>
		public static int GetAveragePing(NetworkPlayer player) {
			// A server never measures its clients, so it gets -1 for each of them; Unity keeps
			// measuring on both sides.
			Peer p = peers.Find(x => x.player.index == player.index);
			return p == null ? -1 : p.ping;
		}

		/// <summary>Makes the clone on every peer, owned by the caller.</summary>
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) {
			// group is ignored; Unity keeps it so that a group's messages can be turned off or
			// removed.
			var s = new Spawned { prefab = prefab.name, position = position, rotation = rotation, owner = me, view = me * 10000000 + (lastView += 16) };
			GameObject g = Spawn(s, prefab);
			SendAll(null, w => WriteSpawn(w, s));
			return g;
		}

		public static void Destroy(GameObject gameObject) {
			NetworkView v = gameObject.networkView;
			if (v == null || v.viewID == 0) {
				Object.Destroy(gameObject);
				return;
			}
			int id = v.viewID;
			Kill(id);
			SendAll(null, w => WriteDestroy(w, id));
		}

		/// <summary>Drops what the server keeps to replay for that player.</summary>
		public static void RemoveRPCs(NetworkPlayer player) {
			spawned.RemoveAll(s => s.owner == player.index);
		}

		public static void DestroyPlayerObjects(NetworkPlayer player) {
			foreach (NetworkView v in PlayerLoop.All<NetworkView>().ToList())
				if (v.viewID != 0 && v.owner == player.index && v.transform.parent == null) Destroy(v.gameObject);
		}

		/// <summary>At the end of a frame the owner's peer sends where each of its network-instantiated objects stands.</summary>
		internal static void SendState() {
			if (!isServer && peerType != NetworkPeerType.Client) return;
			// Every owned view sends its transform, whatever it observes. Unity sends only what a
			// view's observed field and stateSynchronization choose.
			List<NetworkView> mine = PlayerLoop.All<NetworkView>().Where(v => v.viewID != 0 && v.isMine).ToList();
			if (mine.Count > 0) SendAll(null, w => { foreach (NetworkView v in mine) WriteState(w, v.viewID, v.transform.localPosition, v.transform.localRotation); });
		}

		/// <summary>Handles at the start of a frame, on the loop's thread, what has arrived.</summary>
		internal static void Poll() {
			for (int n = inbox.Count; n > 0 && inbox.TryDequeue(out Action a); n--) a();
		}

		internal static void Clear() {
			while (inbox.TryDequeue(out _)) { }
		}

		static void Accept(TcpListener l) {
			try {
				while (true) {
					TcpClient tcp = l.AcceptTcpClient();
					tcp.NoDelay = true;
					var end = (IPEndPoint)tcp.Client.RemoteEndPoint;
					var peer = new Peer { tcp = tcp, writer = new BinaryWriter(new BufferedStream(tcp.GetStream())) };
					peer.player = new NetworkPlayer { ipAddress = end.Address.ToString(), port = end.Port };
					new Thread(() => Read(peer, null)) { IsBackground = true }.Start();
				}
			} catch (Exception) { }
		}

		static void Post(Peer peer, Action a) {
			inbox.Enqueue(() => { if (!peer.closed) a(); });
		}

		static void Read(Peer peer, Stopwatch watch) {
			try {
				var r = new BinaryReader(peer.tcp.GetStream());
				while (true) {
					switch (r.ReadChar()) {
					case 'J':
						Post(peer, () => Join(peer));
						break;
					case 'F':
						Post(peer, () => Failed(peer, NetworkConnectionError.TooManyConnectedPlayers));
						return;
					case 'W':
						int id = r.ReadInt32(), ping = (int)watch.ElapsedMilliseconds;
						Post(peer, () => Welcome(peer, id, ping));
						break;
					case 'G':
						Post(peer, () => PlayerLoop.Broadcast("OnConnectedToServer", null));
						break;
					case 'I':
						Spawned s = ReadSpawn(r);
						Post(peer, () => { Spawn(s, null); SendAll(peer, w => WriteSpawn(w, s)); });
						break;
					case 'D':
						int view = r.ReadInt32();
						Post(peer, () => { Kill(view); SendAll(peer, w => WriteDestroy(w, view)); });
						break;
					case 'S':
						int moved = r.ReadInt32();
						Vector3 position = ReadVector(r);
						Quaternion rotation = ReadRotation(r);
						Post(peer, () => { Place(moved, position, rotation); SendAll(peer, w => WriteState(w, moved, position, rotation)); });
						break;
					case 'R':
						int target = r.ReadInt32();
						string name = r.ReadString();
						object[] args = new object[r.ReadInt32()];
						for (int i = 0; i < args.Length; i++) args[i] = ReadArg(r);
						Post(peer, () => { Call(target, name, args); SendAll(peer, w => WriteRpc(w, target, name, args)); });
						break;
					}
				}
			} catch (Exception) { }
			Post(peer, () => Lost(peer));
		}

		/// <summary>The server replays its objects to the newcomer, then both sides hear of the connection.</summary>
		static void Join(Peer peer) {
			if (!isServer) return;
			if (peers.Count >= limit) {
				Write(peer, w => w.Write('F'));
				peer.closed = true;
				peer.tcp.Close();
				return;
			}
			peer.player.index = ++lastPlayer;
			peers.Add(peer);
			Write(peer, w => { w.Write('W'); w.Write(peer.player.index); });
			foreach (Spawned s in spawned.Where(s => Find(s.view) != null).ToList()) Write(peer, w => WriteSpawn(w, s));
			Write(peer, w => w.Write('G'));
			PlayerLoop.Broadcast("OnPlayerConnected", peer.player);
		}

		static void Welcome(Peer peer, int id, int ping) {
			me = id;
			peer.ping = ping;
			peers.Clear();
			peers.Add(peer);
			peerType = NetworkPeerType.Client;
		}

		static void Failed(Peer peer, NetworkConnectionError error) {
			peer.closed = true;
			peer.tcp?.Close();
			peerType = NetworkPeerType.Disconnected;
			PlayerLoop.Broadcast("OnFailedToConnect", error);
		}

		static void Lost(Peer peer) {
			peer.closed = true;
			peer.tcp.Close();
			if (isServer) {
				if (peers.Remove(peer)) PlayerLoop.Broadcast("OnPlayerDisconnected", peer.player);
			} else {
				Disconnect(0);
				Clear();
				PlayerLoop.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
			}
		}

		static GameObject Spawn(Spawned s, Object source) {
			Object prefab = source ?? PlayerLoop.prefabs.Find(p => p.name == s.prefab);
			if (prefab == null) return null;
			var g = (GameObject)Object.Instantiate(prefab is Component c ? c.gameObject : prefab, s.position, s.rotation);
			int k = 0;
			foreach (NetworkView v in Views(g.transform)) {
				v.viewID = s.view + k++;
				v.owner = s.owner;
			}
			spawned.Add(s);
			return g;
		}

		static IEnumerable<NetworkView> Views(Transform t) {
			NetworkView v = t.networkView;
			if (v != null) yield return v;
			foreach (Transform child in t.children.ToList())
				foreach (NetworkView w in Views(child)) yield return w;
		}

		static NetworkView Find(int view) {
			return PlayerLoop.All<NetworkView>().FirstOrDefault(v => v.viewID == view && !v.gameObject.destroyed);
		}

		static void Kill(int view) {
			NetworkView v = Find(view);
			if (v != null) Object.Destroy(v.gameObject);
			spawned.RemoveAll(s => s.view == view);
		}

		/// <summary>Sets a copy where its owner's peer has it (a child's place is in its parent).</summary>
		static void Place(int view, Vector3 position, Quaternion rotation) {
			NetworkView v = Find(view);
			if (v == null) return;
			v.transform.localPosition = position;
			v.transform.localRotation = rotation;
		}

		static void Call(int view, string name, object[] args) {
			NetworkView v = Find(view);
			if (v == null) return;
			foreach (MonoBehaviour b in v.gameObject.components.OfType<MonoBehaviour>().ToList())
				for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
					// The argument count must match exactly. Unity also lets an RPC end in a
					// NetworkMessageInfo parameter that it fills itself.
					MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.IsDefined(typeof(RPC)) && x.GetParameters().Length == args.Length);
					if (m == null) continue;
					PlayerLoop.Invoke(b, m, args);
					break;
				}
		}

		/// <summary>Sends to every peer but one: the server to its clients, a client to the server.</summary>
		internal static void SendAll(object except, Action<BinaryWriter> write) {
			foreach (Peer p in peers.ToList()) if (p != except) Write(p, write);
		}

		static void Write(Peer p, Action<BinaryWriter> write) {
			try {
				write(p.writer);
				p.writer.Flush();
			} catch (Exception) { }
		}

		static void WriteSpawn(BinaryWriter w, Spawned s) {
			w.Write('I');
			w.Write(s.prefab);
			WriteVector(w, s.position);
			WriteRotation(w, s.rotation);
			w.Write(s.owner); w.Write(s.view);
		}

		static Spawned ReadSpawn(BinaryReader r) {
			return new Spawned {
				prefab = r.ReadString(), position = ReadVector(r), rotation = ReadRotation(r),
				owner = r.ReadInt32(), view = r.ReadInt32()
			};
		}

		static void WriteState(BinaryWriter w, int view, Vector3 position, Quaternion rotation) {
			w.Write('S');
			w.Write(view);
			WriteVector(w, position);
			WriteRotation(w, rotation);
		}

		static void WriteDestroy(BinaryWriter w, int view) {
			w.Write('D');
			w.Write(view);
		}

		/// <summary>Arguments are int, float, string and Vector3.</summary>
		internal static void WriteRpc(BinaryWriter w, int view, string name, object[] args) {
			w.Write('R'); w.Write(view); w.Write(name); w.Write(args.Length);
			foreach (object a in args)
				switch (a) {
				case int i: w.Write('i'); w.Write(i); break;
				case float f: w.Write('f'); w.Write(f); break;
				case string s: w.Write('s'); w.Write(s); break;
				case Vector3 v: w.Write('v'); WriteVector(w, v); break;
				}
		}

		static object ReadArg(BinaryReader r) {
			switch (r.ReadChar()) {
			case 'i': return r.ReadInt32();
			case 'f': return r.ReadSingle();
			case 's': return r.ReadString();
			default: return ReadVector(r);
			}
		}

		static void WriteVector(BinaryWriter w, Vector3 v) { w.Write(v.x); w.Write(v.y); w.Write(v.z); }
		static Vector3 ReadVector(BinaryReader r) { return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }
		static void WriteRotation(BinaryWriter w, Quaternion q) { w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); }
		static Quaternion ReadRotation(BinaryReader r) { return new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); }
	}
}
