// Scene "NavigationExample" (no game scene places these parts): two navigation meshes of three polygons each, a
// walker with pathing, a goal and a gate that blocks a polygon when switched on, and a range system with a sleeper.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void NavigationExample()
		{
			// Ground A, B, C along x (centres x = 0, 10, 20); Deck D, E, F beside them at z = 10, welded edge to edge.
			var ground = Strip("Ground", Vector3.zero, "A", "B", "C");
			var deck = Strip("Deck", new Vector3(0, 0, 10), "D", "E", "F");
			for (int i = 0; i < 3; i++)
				NavigationPolygon.Weld(Edge(ground.polygons[i], new Vector3(i * 10, 0, 5)), Edge(deck.polygons[i], new Vector3(i * 10, 0, 5)));

			var walker = SceneKit.Add<NavigationEntity>("Walker");
			var pathing = walker.gameObject.AddComponent<NavigationPathing>();
			pathing.navigationEntity = walker;
			var goal = SceneKit.Add<NavigationPoint>("Goal");
			goal.transform.position = new Vector3(20, 0, 0);
			var gate = SceneKit.Add<BlockNavMeshPolygon>("Gate");
			gate.transform.position = new Vector3(10, 0, 0);
			gate.gameObject.SetActive(false);

			var ranges = SceneKit.Add<RangeSystem>("RangeSystem");
			var sleeper = SceneKit.Add<RangeLog>("Sleeper");
			sleeper.transform.position = new Vector3(10, 0, 10);
			sleeper.sleepRange = 4;
			var example = walker.gameObject.AddComponent<NavigationExampleLog>();
			example.goal = goal;
			example.gate = gate.gameObject;
			example.ranges = ranges;
			example.sleeper = sleeper;
			example.activator = walker.gameObject.AddComponent<RangeBase>();
		}

		/// A mesh whose polygons are laid out as the editor's tool adds them: a square, then one beyond it along x each.
		static NavigationMesh Strip(string name, Vector3 position, params string[] names)
		{
			var mesh = SceneKit.Add<NavigationMesh>(name);
			mesh.transform.position = position;
			mesh.AddPolygon();
			for (int i = 1; i < names.Length; i++)
				mesh.AddPolygon(mesh.selected, Edge(mesh.selected, position + new Vector3(i * 10 - 5, 0, 0)));
			for (int i = 0; i < names.Length; i++)
				mesh.polygons[i].name = names[i];
			return mesh;
		}

		static PolygonEdge Edge(NavigationPolygon p, Vector3 middle)
		{
			PolygonEdge best = null;
			for (int i = 0; i < p.privateEdges.Count; i++)
				if (best == null || ((p.GetEdge(i).from.position + p.GetEdge(i).to.position) / 2 - middle).sqrMagnitude < ((best.from.position + best.to.position) / 2 - middle).sqrMagnitude)
					best = p.GetEdge(i);
			return best;
		}
	}
}
