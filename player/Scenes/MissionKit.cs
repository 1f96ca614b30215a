// Helpers for the mission scene builders: child objects, placeholder models, animation clips, camera cuts, sounds.
using UnityEngine;

namespace Player
{
	public static class MissionKit
	{
		/// The mission's screen flow: a ScreenManager on the SpaghettiRoot with the flow graph of that name.
		public static Transform FlowRoot(string flow)
		{
			var rootGo = new GameObject("SpaghettiRoot") { tag = "SpaghettiRoot" };
			rootGo.AddComponent<ScreenManager>().interfaceDefinition = Resources.Load<TextAsset>("Flows/" + flow);
			return rootGo.transform;
		}

		/// CameraControl (tag CameraControl) with its main camera.
		public static CameraControl Cameras()
		{
			var camControl = SceneKit.Add<CameraControl>("CameraControl", "CameraControl");
			var camera = Child<Camera>(camControl.transform, "Main Camera", Vector3.zero);
			camera.tag = "MainCamera";
			camControl.mainCamera = camera;
			return camControl;
		}

		/// The Notifiers panel (tag Notifiers) with its styles.
		public static Notifiers NotifierPanel()
		{
			var notifiers = SceneKit.Add<Notifiers>("Notifiers", "Notifiers");
			notifiers.textStyle = SceneKit.Style("notifier_text", 24);
			notifiers.subtextStyle = SceneKit.Style("notifier_subtext", 16);
			notifiers.buttonStyle = SceneKit.Style("notifier_button", 20);
			notifiers.background = SceneKit.Style("notifier_background", 12);
			return notifiers;
		}

		public static GameObject Child(Transform parent, string name, Vector3 localPosition)
		{
			var go = new GameObject(name);
			go.transform.parent = parent;
			go.transform.localPosition = localPosition;
			return go;
		}

		public static T Child<T>(Transform parent, string name, Vector3 localPosition) where T : Component
		{
			return Child(parent, name, localPosition).AddComponent<T>();
		}

		/// A placeholder model: an object with a renderer and a blank material.
		public static MeshRenderer Model(Transform parent, string name, Vector3 localPosition)
		{
			var r = Child<MeshRenderer>(parent, name, localPosition);
			r.sharedMaterial = new Material(name + "_material") { name = name + "_material" };
			return r;
		}

		/// A placeholder clip: a length, a wrap mode and events (function name, time).
		public static AnimationClip Clip(string name, float length, WrapMode wrap, params (string function, float time)[] events)
		{
			var clip = new AnimationClip { name = name, length = length, wrapMode = wrap };
			foreach ((string function, float time) e in events) clip.AddEvent(new AnimationEvent { functionName = e.function, time = e.time });
			return clip;
		}

		public static Animation Animate(GameObject go, params AnimationClip[] clips)
		{
			var anim = go.AddComponent<Animation>();
			foreach (AnimationClip c in clips) anim.AddClip(c, c.name);
			return anim;
		}

		/// A cut of a cutscene: a camera position looking at a point, held for some seconds.
		public static CamCut Cut(Transform parent, string name, Vector3 position, Vector3 lookAt, float seconds)
		{
			var cam = Child<CameraParentedPosition>(parent, name, Vector3.zero);
			cam.transform.position = position;
			cam.transform.rotation = Quaternion.LookRotation(lookAt - position);
			return new CamCut { cam = cam, activeTime = seconds };
		}

		public static AudioAsset Sound(string name, float length)
		{
			var asset = ScriptableObject.CreateInstance<AudioAsset>();
			asset.name = name;
			asset.clip = new AudioClip { name = name, length = length };
			return asset;
		}

		public static SoundEffectPlayer SoundPlayer(Transform parent, string name, float length)
		{
			var go = Child(parent, name, Vector3.zero);
			var player = go.AddComponent<SoundEffectPlayer>();
			player.audioPlayer = go.AddComponent<AudioPlayer>();
			player.audioAssets = new[] { Sound(name, length) };
			return player;
		}

		public static AnimationCurve Linear() { return new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f)); }
	}
}
