// Scene "MainMenu": the screen flow (start, splash, main menu, mission select), its GUI layouts and the options manager.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void MainMenu()
		{
			// The screen flow's ScreenManager goes on an object tagged SpaghettiRoot and loads its
			// flow graph from the resource "Flows/MainMenu".
			var flow = SceneKit.Add<ScreenManager>("ScreenManager", "SpaghettiRoot");
			flow.interfaceDefinition = Resources.Load<TextAsset>("Flows/MainMenu");
			SceneKit.Add<StartScreen>("StartScreen");
			var splash = SceneKit.Add<SplashIntro>("SplashIntro");
			splash.textStyle = SceneKit.Style("splash_text", 24);
			splash.backgroundColor = Color.black;
			splash.overlay = SceneKit.Blank("splash_overlay");
			var menu = SceneKit.Add<MainMenu>("MainMenu");
			menu.buttonStyle = SceneKit.Style("menu_button", 28);
			menu.footerStyle = SceneKit.Style("menu_footer", 12);
			var select = SceneKit.Add<StoryModeMissionSelect>("StoryModeMissionSelect");
			select.overlayTexture = SceneKit.Blank("mission_overlay");
			// Mission select reuses the main menu's button and footer styles, so the menu must be
			// built before this point.
			select.buttonStyle = menu.buttonStyle;
			select.subtitleStyle = SceneKit.Style("mission_subtitle", 18);
			select.footerStyle = menu.footerStyle;
			select.labelStyle = SceneKit.Style("mission_label", 16);
			// The splash and main-menu layouts each get a canvas without a rectangle, unlike the
			// lobby's banded canvases.
			SceneKit.Canvas(typeof(GUILink_splashscreen));
			SceneKit.Canvas(typeof(GUILink_mainmenu));
			SceneKit.Add<JSConsole>("JSConsole");
			Options();
			MenuSound();
		}
	}
}
