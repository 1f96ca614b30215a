// The scene table: each scene the game loads by name has a builder that creates what its scene file would.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>
		/// The scenes in build order, handed to EngineHost.SetSceneOrder; the intro, normal, outro,
		/// prop and example scenes are registered below but are not in this list.
		/// </summary>
		public static readonly string[] order = { "MainMenu", "SinglePlayerRescueMission", "SinglePlayerRepairISS", "SinglePlayerSoyuzMission", "MultiplayerLobby" };

		/// <summary>
		/// Sets the order first, then pairs each of twelve names with the builder method that
		/// creates that scene's objects; five of those names appear in order.
		/// </summary>
		public static void Register()
		{
			EngineHost.SetSceneOrder(order);
			EngineHost.RegisterScene("MainMenu", MainMenu);
			EngineHost.RegisterScene("SinglePlayerRepairISS", RepairISS);
			EngineHost.RegisterScene("RepairISS_Intro", RepairISSIntro);
			EngineHost.RegisterScene("RepairISS_Normal", RepairISSNormal);
			EngineHost.RegisterScene("OutroCutscene", OutroCutscene);
			EngineHost.RegisterScene("MultiplayerLobby", MultiplayerLobby);
			EngineHost.RegisterScene("SinglePlayerSoyuzMission", Soyuz);
			EngineHost.RegisterScene("SinglePlayerRescueMission", Rescue);
			EngineHost.RegisterScene("No Props", NoProps);
			EngineHost.RegisterScene("Phase 5", Phase5Props);
			EngineHost.RegisterScene("NavigationExample", NavigationExample);
			EngineHost.RegisterScene("OverlaysExample", Overlays);
		}
	}
}
