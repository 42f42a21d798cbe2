// Stand-in for the Firebase Realtime Database (Firebase.Database), the game's server: one in-memory
// JSON tree. SetRawJsonValueAsync stores JSON at a path, GetValueAsync returns a snapshot of what is
// stored there. Both complete at once; a continuation given to the task that
// GetValueAsync returns runs at once on the caller's thread. Firebase.Extensions'
// ContinueWithOnMainThread does the same: the game's thread is the main thread.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase.Database
{
	public class FirebaseDatabase
	{
		static readonly FirebaseDatabase defaultInstance = new FirebaseDatabase();

		public static FirebaseDatabase DefaultInstance => defaultInstance;

		internal JsonObject root = new JsonObject();

		public DatabaseReference GetReference(string path)
		{
			return new DatabaseReference(this, Split(path));
		}

		// For tests: empties the tree.
		public static void Reset()
		{
			defaultInstance.root = new JsonObject();
		}

		internal static string[] Split(string path)
		{
			return (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
		}
	}

	public class DatabaseReference
	{
		readonly FirebaseDatabase database;
		readonly string[] keys;

		internal DatabaseReference(FirebaseDatabase database, string[] keys)
		{
			this.database = database;
			this.keys = keys;
		}

		public Task SetRawJsonValueAsync(string jsonValue)
		{
			JsonNode value = JsonNode.Parse(jsonValue);
			JsonObject node = database.root;
			for (int i = 0; i < keys.Length - 1; i++)
			{
				if (!(node[keys[i]] is JsonObject next))
				{
					next = new JsonObject();
					node[keys[i]] = next;
				}
				node = next;
			}
			node[keys[keys.Length - 1]] = value;
			return Task.CompletedTask;
		}

		public DataSnapshotTask GetValueAsync()
		{
			JsonNode node = database.root;
			foreach (string key in keys)
				node = DataSnapshot.ChildNode(node, key);
			return new DataSnapshotTask(new DataSnapshot(node?.DeepClone()));
		}
	}

	// The task GetValueAsync returns: complete from the start. Its ContinueWith runs the continuation
	// at once on the caller's thread (the game touches engine objects there); an exception it throws
	// faults the task ContinueWith returns, as with a real continuation.
	public class DataSnapshotTask : Task<DataSnapshot>
	{
		internal DataSnapshotTask(DataSnapshot snapshot) : base(() => snapshot)
		{
			RunSynchronously();
		}

		public new Task ContinueWith(Action<Task<DataSnapshot>> continuationAction)
		{
			try
			{
				continuationAction(this);
				return Task.CompletedTask;
			}
			catch (Exception e)
			{
				return Task.FromException(e);
			}
		}
	}

	public class DataSnapshot
	{
		readonly JsonNode node;

		internal DataSnapshot(JsonNode node)
		{
			this.node = node;
		}

		// The snapshot of a child path; its Value is null where nothing is stored.
		public DataSnapshot Child(string path)
		{
			JsonNode n = node;
			foreach (string key in FirebaseDatabase.Split(path))
				n = ChildNode(n, key);
			return new DataSnapshot(n);
		}

		public IEnumerable<DataSnapshot> Children
		{
			get
			{
				if (node is JsonObject o)
					foreach (KeyValuePair<string, JsonNode> pair in o)
						yield return new DataSnapshot(pair.Value);
			}
		}

		public long ChildrenCount => node is JsonObject o ? o.Count : 0;

		// A stored leaf: a string, a long or double, a bool. null where nothing is stored, and for an
		// object or array (the game reads the values of leaves only).
		public object Value => ToValue(node);

		internal static JsonNode ChildNode(JsonNode node, string key)
		{
			return node is JsonObject o ? o[key] : null;
		}

		static object ToValue(JsonNode n)
		{
			if (n == null)
				return null;
			switch (n.GetValueKind())
			{
				case JsonValueKind.String:
					return n.GetValue<string>();
				case JsonValueKind.Number:
					JsonValue v = n.AsValue();
					return v.TryGetValue(out long l) ? l : (object)v.GetValue<double>();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}

namespace Firebase.Extensions
{
	public static class TaskExtension
	{
		public static Task ContinueWithOnMainThread(this Firebase.Database.DataSnapshotTask task, Action<Task<Firebase.Database.DataSnapshot>> continuation)
		{
			return task.ContinueWith(continuation);
		}
	}
}
