/*
 * Checks three animation helpers on the stub engine: AnimationProperties applying a speed
 * multiplier and copying entries from another set, AnimationSpeedMultiplier passing over an entry
 * whose name matches no clip, and AnimationEventsDistributor passing one clip event to receivers
 * registered before it starts. Each test begins with EngineHost.Reset so objects left by earlier
 * tests take no part.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AnimationTests
	{
		/// <summary>
		/// Counts calls of Hit; one firing of the Punch event should call it once on each receiver.
		/// </summary>
		class Receiver : MonoBehaviour
		{
			public int hits;
			void Hit() { hits++; }
		}

		/// An object not yet woken, as a scene holds it before it starts: an Animation with these clips and its properties.
		static AnimationProperties Properties( string name, params string[] clips )
		{
			var go = new GameObject( name );
			// Made inactive first, so the components added next are not woken before _anim and
			// propertyList are set.
			go.SetActive( false );
			var anim = go.AddComponent<Animation>();
			foreach( var clip in clips ) anim.AddClip( new AnimationClip(), clip );
			var props = go.AddComponent<AnimationProperties>();
			props._anim = anim;
			props.propertyList = AnimationEntry.GetList( props );
			return props;
		}

		[Fact]
		public void PropertiesApplyTheirSpeedTimesItsMultiplierAndCopyAnotherSet()
		{
			EngineHost.Reset();
			var body = Properties( "Body", "Walk", "Wave" );
			body.propertyList[0]._speedMultiplier = 2;
			body.gameObject.SetActive( true );
			Assert.Equal( 2f, body.anim["Walk"].speed );

			// a set whose name index was built takes the entries it has from the other, and finds them by name
			var copy = Properties( "Copy", "Idle", "Walk" );
			// Asking by name before CopyFrom builds the name index, so the last assertion shows
			// that CopyFrom updates that index as well as the list.
			Assert.True( copy.HasAnimation( "Walk" ) );
			copy.CopyFrom( body );
			Assert.Single( copy.propertyList );
			Assert.Equal( 2f, copy.indexByName["Walk"].speedMultiplier );
		}

		[Fact]
		public void SpeedMultiplierSkipsAnEntryWithoutAnimation()
		{
			EngineHost.Reset();
			var go = new GameObject( "Body" );
			go.SetActive( false );
			var anim = go.AddComponent<Animation>();
			anim.AddClip( new AnimationClip(), "Walk" );
			go.AddComponent<CharacterAnimationSets>().animations = new CharacterAnimationSets.AnimationEntry[0];
			var multiplier = go.AddComponent<AnimationSpeedMultiplier>();
			// The empty name matches no clip, yet the Walk entry after it must still give Walk the
			// speed 2.
			multiplier.anims.Add( new AnimationSpeedInfo( "" ) );
			multiplier.anims.Add( new AnimationSpeedInfo( "Walk", 2 ) );
			go.SetActive( true );
			EngineHost.Step();
			Assert.Equal( 2f, anim["Walk"].speed );
		}

		[Fact]
		public void EventsReachReceiversAddedBeforeTheDistributorStarts()
		{
			EngineHost.Reset();
			var a = new GameObject( "A" ).AddComponent<Receiver>();
			var b = new GameObject( "B" ).AddComponent<Receiver>();
			var anim = new GameObject( "Body" ).AddComponent<Animation>();
			var clip = new AnimationClip();
			clip.AddEvent( new AnimationEvent { functionName = "OnAnimationEvent", stringParameter = "Hit", floatParameter = -1, time = 0.5f } );
			anim.AddClip( clip, "Punch" );
			var distributor = anim.gameObject.AddComponent<AnimationEventsDistributor>();
			// A comes in through the entries list and B through Add, both before any frame runs;
			// one second of play passes the event at 0.5 s once.
			distributor.entries.Add( new DistributionDescription( "Hit", new[] { a.gameObject } ) );
			distributor.Add( "Hit", b.gameObject );
			anim.Play( "Punch" );
			EngineHost.Run( 1f );
			Assert.Equal( 1, a.hits );
			Assert.Equal( 1, b.hits );
		}
	}
}
