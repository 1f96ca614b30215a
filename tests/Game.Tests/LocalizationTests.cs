using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameLocalizer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LocalizationTests
	{
		/// <summary>
		/// Resolved from AppContext.BaseDirectory, so the test sheets must be copied to the output
		/// folder.
		/// </summary>
		static readonly string DataRoot = Path.Combine( AppContext.BaseDirectory, "Data" );

		[Fact]
		public void KeyIsReadThroughThePipeline()
		{
			EngineHost.Reset();
			string saved = EngineHost.ResourcesRoot;
			try
			{
				EngineHost.ResourcesRoot = DataRoot;
				LocalizationStart.Run( "index" );
				// Half a second of frames lets the load finish before Translate is called.
				EngineHost.Run( 0.5f );
				Assert.Equal( "Hello from the test sheet", Localization.Translate( "greeting" ) );
			}
			finally
			{
				EngineHost.ResourcesRoot = saved;
			}
		}

		[Fact]
		public void MissingKeyGivesTheKey()
		{
			EngineHost.Reset();
			Assert.Equal( "no_such_key", Localization.Translate( "no_such_key" ) );
			// A missing image still gives a non-null result.
			Assert.NotNull( Localization.GetImage( "application", "no_such_image" ) );
		}

		[Theory]
		[InlineData( false )]
		[InlineData( true )]
		public void BrokenSheetEndsInError( bool web )
		{
			EngineHost.Reset();
			string saved = EngineHost.ResourcesRoot;
			try
			{
				EngineHost.ResourcesRoot = DataRoot;
				TranslatorHandle translators = LocalizationStart.Run( "broken/index", "en-US", web ? "file://" + Path.Combine( DataRoot, "broken", "index.json" ) : null );
				EngineHost.Run( 0.5f );

				Assert.True( translators.hasError );
				Assert.StartsWith( "JSON error: ", translators.error );
				Assert.Contains( "no colon", translators.error );
			}
			finally
			{
				EngineHost.ResourcesRoot = saved;
			}
		}

		[Theory]
		[InlineData( "th-TH", "Sawasdee you", Language.Thai )]
		[InlineData( "th-US", "Sawasdee you", Language.Thai )]
		[InlineData( "de-TH", "Sawasdee you", Language.Thai )]
		[InlineData( "xx", "Hello you", Language.English )]
		public void ChosenLanguageMatchesClosestLocale( string language, string text, Language used )
		{
			EngineHost.Reset();
			string saved = EngineHost.ResourcesRoot;
			try
			{
				EngineHost.ResourcesRoot = DataRoot;
				LocalizationStart.Run( "locales/index", language );
				EngineHost.Run( 0.5f );
				Assert.Equal( text, Localization.Translate( "greeting", "you" ) );
				Assert.Equal( used, Locale.usedLocale.language );
			}
			finally
			{
				EngineHost.ResourcesRoot = saved;
			}
		}

		[Fact]
		public void WebIndexGivesTheResourcesTranslations()
		{
			EngineHost.Reset();
			TranslatorHandle resources = LocalizationStart.Run( "Localization/index", "en-US" );
			EngineHost.Run( 0.5f );
			TranslatorHandle web = LocalizationStart.Run( null, "en-US", "file://" + Path.Combine( EngineHost.ResourcesRoot, "Localization", "index.json" ) );
			EngineHost.Run( 0.5f );

			// Each Dump line has the form sheet/key=text|image name, so the empty tail in "Story
			// mode|" means no image.
			Assert.Contains( "interface/story_mode=Story mode|", Dump( web ) );
			Assert.Contains( "application/title_main=images/title_main.png|title_main", Dump( web ) );
			Assert.Equal( Dump( resources ), Dump( web ) );
		}

		static string Dump( List<Translator> translators )
		{
			return string.Join( "\n", translators.SelectMany( t => t.entries.Select( e => t.sheetName + "/" + e.Key + "=" + e.Value.text + "|" + ( e.Value.image == null ? "" : e.Value.image.name ) ) ) );
		}
	}
}
