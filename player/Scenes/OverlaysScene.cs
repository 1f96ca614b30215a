// Scene "OverlaysExample": the debug overlays and placed helpers a level designer drops into a scene (FpsCounter,
// KeyCodePrinter, NoInternetPopup, DebugLines, AnimationDebugger, PointedAtGameObjectInfo on the camera with
// InputToEvent), a networked crate in front of the camera, a sign that loads MainMenu when clicked and a Cable
// drawn through three posts.
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void Overlays()
		{
			var camera = SceneKit.Add<Camera>("Main Camera", "MainCamera");
			camera.transform.position = new Vector3(0f, 0f, -10f);
			camera.gameObject.AddComponent<InputToEvent>();
			camera.gameObject.AddComponent<PointedAtGameObjectInfo>();

			var crate = SceneKit.Add<BoxCollider>("NetworkedCrate");
			crate.gameObject.AddComponent<PhotonView>().viewID = 7;

			var sign = SceneKit.Add<BoxCollider>("MenuSign");
			sign.transform.position = new Vector3(4f, 0f, 0f);
			var load = sign.gameObject.AddComponent<OnClickLoadSomething>();
			load.ResourceTypeToLoad = OnClickLoadSomething.ResourceTypeOption.Scene;
			load.ResourceToLoad = "MainMenu";

			var fps = SceneKit.Add<FpsCounter>("FpsCounter");
			fps.textStyle = new GUIStyle("fps");
			fps.resultStyle = new GUIStyle("fps_result");
			SceneKit.Add<KeyCodePrinter>("KeyCodePrinter");
			SceneKit.Add<NoInternetPopup>("NoInternetPopup");
			SceneKit.Add<DebugLines>("DebugLines");

			var animated = new GameObject("AnimatedModel");
			var model = new GameObject("Model");
			model.transform.parent = animated.transform;
			var anim = model.AddComponent<Animation>();
			anim.AddClip(new AnimationClip { name = "idle", length = 2f, wrapMode = WrapMode.Loop }, "idle");
			anim.Play("idle");
			animated.AddComponent<AnimationDebugger>().monitorAllAnimations = true;

			var posts = new List<Transform>();
			for (int i = 0; i < 3; i++)
			{
				var post = new GameObject("CablePost" + i);
				post.transform.position = new Vector3(-4f + i * 2f, i % 2, 2f);
				posts.Add(post.transform);
			}
			var cable = new GameObject("Cable");
			cable.AddComponent<LineRenderer>();
			cable.AddComponent<Cable>().transforms = posts;
		}
	}
}
