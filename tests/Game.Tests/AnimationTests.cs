/*
 * Drives AnimationPlayer over a legacy Animation holding two clips and AnimatorPlayer over an
 * Animator holding two states. Frames are advanced with PlayerLoop between the play, stop and
 * rePlay calls, and the tests check which index is current and how far it has played. The
 * constructor and Dispose both reset PlayerLoop, so each test starts and ends on a reset loop. The
 * shared "PlayerLoop" collection keeps xUnit from running these tests in parallel with the other
 * classes in that collection.
 */
using System;
using BriveRel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// The animation players: legacy Animation clips by index, Animator states by label.
	[Collection("PlayerLoop")]
	public class AnimationTests : IDisposable
	{
		public AnimationTests()
		{
			PlayerLoop.Reset();
		}

		public void Dispose()
		{
			PlayerLoop.Reset();
		}

		[Fact]
		public void AnimationClipPlaysByIndexUntilItEnds()
		{
			var anim = new GameObject("Hero").AddComponent<Animation>();
			anim.AddClip(new AnimationClip { name = "idle", length = 1f, wrapMode = WrapMode.Loop }, "idle");
			anim.AddClip(new AnimationClip { name = "attack", length = 0.5f, wrapMode = WrapMode.Once }, "attack");
			var player = new AnimationPlayer();
			player.initialize(anim);

			// The index is the clip's place in AddClip order, so 1 is the 0.5 s attack clip, which
			// plays Once and so ends by itself.
			player.play(1);
			PlayerLoop.Run(10);
			Assert.Equal(1, player.isCurrent());
			Assert.True(player.isPlaying());
			PlayerLoop.Run(10);
			Assert.False(player.isPlaying());

			player.play(0);
			PlayerLoop.Run(60);
			Assert.False(player.isPlaying(0));
			Assert.True(anim.IsPlaying("idle"));

			// Stopped and played again, the clip chosen last comes back.
			player.play(1);
			player.stop();
			player.rePlay();
			Assert.True(anim.IsPlaying("attack"));
		}

		[Fact]
		public void AnimatorStatePlaysByLabelAndStopFreezesIt()
		{
			var hero = new GameObject("Hero");
			var animator = hero.AddComponent<Animator>();
			animator.AddState("Base Layer", "Idle", 1f, true);
			animator.AddState("Base Layer", "Attack", 2f, false);
			var owner = hero.AddComponent<MainCameraActionCore>();
			var player = new AnimatorPlayer();
			player.setStateLabel(new[] { "Idle", "Attack" });
			player.setForcedState(new[] { false, false });
			Assert.True(player.initialize(owner));

			player.play(1, 1f);
			PlayerLoop.Run(30);
			Assert.Equal(1, player.isCurrent());
			// 30 frames reach half of the 2 s Attack state; after stop, 30 more frames leave it at
			// that same half.
			Assert.Equal(0.5f, player.getPlayTime(), 2);

			player.stop();
			PlayerLoop.Run(30);
			Assert.False(player.isPlaying());
			Assert.Equal(0.5f, player.getPlayTime(), 2);

			// Labels without forced states: each state is changed to by its label.
			var plain = new AnimatorPlayer();
			plain.setStateLabel(new[] { "Idle", "Attack" });
			Assert.True(plain.initialize(owner));
			plain.check();
			Assert.Equal(0, plain.isCurrent());
		}
	}
}
