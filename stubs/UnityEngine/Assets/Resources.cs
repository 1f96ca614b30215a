// Stand-in for UnityEngine.Resources: reads the game's Resources folder (text as TextAsset, images as
// blank textures) and the prefabs that scene builders register under a path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".gif" };
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		internal static void Reset() { loaded.Clear(); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object prefab = EngineHost.FindPrefab(path);
			if (prefab != null) return systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
			string key = EngineHost.ResourcesRoot + "|" + path;
			if (!loaded.TryGetValue(key, out Object asset))
			{
				asset = LoadFile(path);
				if (asset == null) return null;
				loaded[key] = asset;
			}
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		static Object LoadFile(string path)
		{
			string full = Path.Combine(EngineHost.ResourcesRoot, path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").OrderBy(f => f).FirstOrDefault();
			if (file == null) return null;
			string name = Path.GetFileNameWithoutExtension(file);
			byte[] data = File.ReadAllBytes(file);
			if (ImageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
			{
				var tex = new Texture2D(1, 1) { name = name };
				tex.LoadImage(data);
				return tex;
			}
			return new TextAsset(name, data);
		}

		/// <summary>
		/// Frees nothing and is finished at once in this stub, unlike Unity, where the unload runs
		/// asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
	}
}
