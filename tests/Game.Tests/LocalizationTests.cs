using System;
using System.IO;
using GameLocalizer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LocalizationTests
	{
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
			Assert.NotNull( Localization.GetImage( "application", "no_such_image" ) );
		}

		[Fact]
		public void BrokenSheetEndsInError()
		{
			EngineHost.Reset();
			string saved = EngineHost.ResourcesRoot;
			try
			{
				EngineHost.ResourcesRoot = DataRoot;
				GameLocalizer.Index index;
				LocaleSelection selection;
				SheetHandle sheets;
				IndexResourcesLoader.Create().Load( "broken/index", out index );
				LocaleClosestMatchToOS.Create().Load( index, out selection );
				SheetResourcesLoader.Create().Load( selection, out sheets );
				EngineHost.Run( 0.5f );

				Assert.True( sheets.hasError );
				Assert.StartsWith( "JSON error: ", sheets.error );
				Assert.Contains( "no colon", sheets.error );
			}
			finally
			{
				EngineHost.ResourcesRoot = saved;
			}
		}
	}
}
