/*
 * Checks the bridge between the game and its hosting page through the test host: the in-game
 * script console, the RawJSRequest life cycle (completion, errors, cancel, pause), page parameters
 * read by ParameterGetter, and a config file that keeps the console off. Each test begins with
 * EngineHost.Reset; tests that change a shared static, the log event or the config directory, put
 * it back in finally. Requests are started and the host then runs briefly so the page can answer
 * and callbacks fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.TestKit;

namespace Game.Tests
{
	public class WebPageTests
	{

		/// <summary>
		/// A Step after press and after release lets the key be seen down on one frame and up on
		/// the next.
		/// </summary>
		static void Tap( KeyCode key )
		{
			EngineHost.PressKey( key );
			EngineHost.Step();
			EngineHost.ReleaseKey( key );
			EngineHost.Step();
		}

		static bool Shows( string kind, string text )
		{
			return GUI.lastRepaint.Any( c => c.kind == kind && c.text == text );
		}

		[Fact]
		public void ConsoleInMainMenuEvaluatesScript()
		{
			EngineHost.Reset();
			Player.Scenes.Register();
			EngineHost.LoadScene( "MainMenu" );
			EngineHost.Step();
			// Sending Next skips the splash intro so the menu is reached at once.
			GameObject.Find( "SplashIntro" ).GetComponent<SplashIntro>().SendEvent( "Next" );
			EngineHost.Run( 0.1f );
			Tap( KeyCode.BackQuote );
			Assert.True( Shows( "Button", "Evaluate" ) );

			// Focuses the console's text field at a fixed point before typing.
			Click( new Vector2( 300, 100 ) );
			EngineHost.TypeText( "cb(String(6*7))" );
			EngineHost.Step();
			// Shift+Return submits; the console should show what the script hands to cb, here 6*7
			// as the string 42.
			EngineHost.PressKey( KeyCode.LeftShift );
			Tap( KeyCode.Return );
			EngineHost.ReleaseKey( KeyCode.LeftShift );
			EngineHost.Run( 0.1f );

			Assert.True( Shows( "TextArea", "42" ) );
		}

		[Fact]
		public void RawRequestReturnsPageAnswer()
		{
			EngineHost.Reset();
			int completed = 0;
			// The script sums 2 and 3 and passes a JSON object to cb, so data.sum is expected to
			// be 5.
			var req = new RawJSRequest( "var n = [2, 3]; cb(JSON.stringify({ code: 1, message: 'ok', data: { sum: n[0] + n[1] } }));" );
			req.onComplete += r => completed++;
			req.Start();
			// Start creates a JSRequest_ object named by the id, carrying a JSReceiver; it is
			// removed once the request completes.
			Assert.NotNull( GameObject.Find( "JSRequest_" + req.id ).GetComponent<JSReceiver>() );

			EngineHost.Run( 0.1f );

			Assert.Equal( 1, completed );
			Assert.Equal( RequestState.DONE, req.state );
			Assert.Null( GameObject.Find( "JSRequest_" + req.id ) );
			ResponseObject response = ResponseObject.Create( (Hashtable)JSON.JsonDecode( req.result ) );
			Assert.Equal( ResponseObject.ResponseCode.SUCCESS, response.code );
			// Compared as the double 5.0, so the decoded number must come back as a double.
			Assert.Equal( 5.0, JSONReader.SearchValueForKey( response.data, "sum" ) );
		}

		[Fact]
		public void CancelledRequestNeverCompletes()
		{
			EngineHost.Reset();
			var log = new List<string>();
			Action<string> listen = log.Add;
			EngineHost.LogWritten += listen;
			try
			{
				int completed = 0;
				var thrower = new RawJSRequest( "throw new Error('boom')" );
				var answered = new RawJSRequest( "cb('late')" );
				thrower.onComplete += r => completed++;
				answered.onComplete += r => completed++;
				thrower.Start();
				answered.Start();
				// The first request throws and never calls cb, so it stays PENDING with the error
				// logged under [Page]; the second is cancelled before the run, so its answer is
				// dropped, its object removed and onComplete never fires.
				answered.Cancel();

				EngineHost.Run( 0.5f );

				Assert.Contains( "[Page] Uncaught Error: boom", log );
				Assert.Equal( RequestState.PENDING, thrower.state );
				Assert.Equal( RequestState.CANCELLED, answered.state );
				Assert.Null( GameObject.Find( "JSRequest_" + answered.id ) );
				Assert.Null( answered.result );
				Assert.Equal( 0, completed );
			}
			finally
			{
				EngineHost.LogWritten -= listen;
			}
		}

		[Fact]
		public void PausedRequestWaitsForUnpause()
		{
			EngineHost.Reset();
			var req = new RawJSRequest( "cb('ok')" );
			req.Start();
			// Paused before the host runs, so the answer is held back until Unpause.
			req.Pause();
			EngineHost.Run( 0.1f );
			Assert.Equal( RequestState.PAUSED, req.state );
			Assert.Null( req.result );

			req.Unpause();
			EngineHost.Run( 0.1f );
			Assert.Equal( RequestState.DONE, req.state );
			Assert.Equal( "ok", req.result );
		}

		[Fact]
		public void ParametersComeFromThePage()
		{
			EngineHost.Reset();
			// After WaitForParameters one Step sets ready; a missing key returns the given
			// default.
			WebPage.parameters = "room=ALPHA&level=3";
			ParameterGetter.WaitForParameters();
			EngineHost.Step();

			Assert.True( ParameterGetter.ready );
			Assert.Equal( "ALPHA", ParameterGetter.GetParameter( "room" ) );
			Assert.Equal( "none", ParameterGetter.GetParameter( "team", "none" ) );
		}

		[Fact]
		public void RepeatedOrEscapedParametersKeepTheirValues()
		{
			EngineHost.Reset();
			// seat appears twice and the last value wins; pilot is percent-encoded and must come
			// back decoded as Ann&Bo=1.
			WebPage.parameters = "seat=1&seat=2&pilot=Ann%26Bo%3D1";
			ParameterGetter.WaitForParameters();
			EngineHost.Step();

			Assert.Equal( "2", ParameterGetter.GetParameter( "seat" ) );
			Assert.Equal( "Ann&Bo=1", ParameterGetter.GetParameter( "pilot" ) );
		}

		[Fact]
		public void ConfigCanKeepConsoleOff()
		{
			EngineHost.Reset();
			// The trailing slash lets dir plus a file name form a path, as the next lines do.
			string dir = Path.Combine( Path.GetTempPath(), "console-off-" + Guid.NewGuid().ToString( "N" ) ) + "/";
			Directory.CreateDirectory( dir );
			File.WriteAllText( dir + "config.json.txt", "{ \"allow_console\": false }" );
			string saved = SimpleConfigReader.directory;
			JSConsole console;
			try
			{
				// The directory is swapped only around AddComponent, so the test expects the
				// setting to be taken when the component is created.
				SimpleConfigReader.directory = dir;
				console = new GameObject( "JSConsole" ).AddComponent<JSConsole>();
			}
			finally
			{
				SimpleConfigReader.directory = saved;
			}
			EngineHost.Run( 0.1f );
			// With allow_console false the console key must neither enable the console nor draw
			// its Evaluate button.
			Tap( KeyCode.BackQuote );

			Assert.False( console.enabled );
			Assert.False( Shows( "Button", "Evaluate" ) );
			Directory.Delete( dir, true );
		}
	}
}
