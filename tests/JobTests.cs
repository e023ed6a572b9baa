/*
 * Drives the example game through the stub engine and checks its jobs by level, object state and
 * the console lines that sounds write. Each test builds a fresh instance, whose constructor sends
 * the console to a writer and loads the title level; `Run` then steps whole frames and returns
 * only what those frames printed. A frame is 1/60 s of game time, so 60 frames make one second.
 * Keys given to `Run` are held for all its frames but count as pressed only on the first, because
 * each frame clears the pressed set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, through the example's levels and frames, then the rules that the
/// jobs rest on. The engine's state is static: the tests of this one class run one at a time, and
/// each starts the engine afresh.
/// </summary>
public class JobTests
{
	readonly StringWriter console = new StringWriter();

	public JobTests()
	{
		// Set before `Program.Start`, so every line written from the first frame on lands in this
		// writer.
		Console.SetOut(console);
		Program.Start();
	}

	/// <summary>
	/// Runs frames with the keys held and gives the console lines that they wrote.
	/// </summary>
	string[] Run(int frames, params KeyCode[] keys)
	{
		// The text length before the frames marks where their output begins. Splitting output that
		// ends in a newline leaves a trailing empty entry, which the `Contains` checks ignore.
		var from = console.ToString().Length;
		Program.Run(frames, keys);
		return console.ToString().Substring(from).Split(Environment.NewLine);
	}

	static T Get<T>(string name) where T : Component
	{
		// `Find` returns null for a missing name, so this throws rather than returning null.
		return (T) GameObject.Find(name).GetComponent(typeof (T));
	}

	/// <summary>
	/// Looked up afresh on each use, so it finds the new skier after a level reload has destroyed
	/// and rebuilt the objects.
	/// </summary>
	static player Skier => Get<player>("JaySki");

	static Vector3 At(string name)
	{
		return GameObject.Find(name).transform.position;
	}

	/// <summary>
	/// SkiWorld loaded and the start prompt tapped away.
	/// </summary>
	void StartRun()
	{
		// The title still shows at frame 232 and SkiWorld is loaded by frame 242, so 245 frames
		// are past the switch. The one-frame Return is then pressed on that frame only.
		Run(245);
		Run(1, KeyCode.Return);
	}

	static void SkierInFrontOfTheTree()
	{
		var tree = At("pinetree");
		// The skier's 1-deep box meets the tree's 1-deep box edge to edge (|dz| = 1 ≤ (1+1)/2), so
		// the next frame's contact pass finds them touching.
		Skier.transform.position = new Vector3(tree.x, 1, tree.z - 1);
	}

	[Fact]
	public void TitleShowsThenSkiWorldLoads()
	{
		var title = Get<GUITexture>("title");
		Run(58);
		Assert.False(title.enabled);
		var lines = Run(4);
		Assert.True(title.enabled);
		Assert.Contains("sound: _main plays", lines);
		Assert.Contains("sound: _main plays in 0.7 s", lines);
		Run(10);
		Assert.True(title.animation["title"].time > 0);
		Run(160);
		Assert.Equal("title", Application.loadedLevelName);
		Run(10);
		Assert.Equal("SkiWorld", Application.loadedLevelName);
		// `Load` destroys every object that was not kept, so `_main` and the ads object survive
		// only because `DontDestroyOnLoad` marked them.
		Assert.Null(GameObject.Find("title"));
		Assert.True(GameObject.Find("_main") && GameObject.Find("GoogleMobileAdsPlugin"));
	}

	[Fact]
	public void EscapeQuitsTheExample()
	{
		// `Main` checks `isPlaying` before reading each line, so after the Escape frame the third
		// line is never read and only two status lines are printed.
		Console.SetIn(new StringReader("250\n1 Escape\n10\n"));
		Program.Main();
		Assert.False(Application.isPlaying);
		Assert.Equal(2, console.ToString().Split(Environment.NewLine).Count(line => line.StartsWith("t=")));
	}

	[Fact]
	public void StartPromptHoldsTheSkierUntilATap()
	{
		Run(250);
		var z = At("JaySki").z;
		Run(60);
		Assert.Equal(z, At("JaySki").z);
		Assert.True(Skier.gui_message.enabled);
		Assert.Equal("Ski safely through the gates\n(Tap to start!)", Skier.gui_message.text);
		// Space is the `Jump` button, which reads the pressed set, so it counts on the first of
		// these frames.
		Run(10, KeyCode.Space);
		Assert.False(Skier.gui_message.enabled);
		Assert.True(At("JaySki").z > z);
	}

	[Fact]
	public void SkierPushesThenSpeedsAndSteersWithinTheCourse()
	{
		StartRun();
		var z = At("JaySki").z;
		Run(60, KeyCode.LeftArrow);
		// One second of pushing advances z by 5, checked to three decimals.
		Assert.Equal(z + 5, At("JaySki").z, 3);
		Assert.NotEqual(1027, At("JaySki").x);
		Assert.Equal("push", Skier.current_anim);
		Run(300, KeyCode.D);
		// The bound is 6.7 from the start at x 1027; the spin test accepts either side, 1020.3 or
		// 1033.7.
		Assert.Equal(1020.3f, At("JaySki").x);
		Assert.Equal("speed", Skier.current_anim);
		Assert.Equal(At("JaySki").z, At("ground").z);
		Assert.Equal(-5 * Time.time, Get<Renderer>("ground").material.GetTextureOffset("_MainTex").y, 4);
		Assert.Equal((At("JaySki").x, At("JaySki").z), (At("locked").x, At("locked").z));
		Input.acceleration = new Vector3(-1, 0, 0);
		Assert.Contains("sound: slide plays", Run(1));
		Assert.True(At("JaySki").x > 1020.3f);
	}

	[Fact]
	public void GateScoresAPointAndOpensTheMouth()
	{
		StartRun();
		Assert.Contains(At("gate_whole").x, new[] { 1026.9f, 1025.5f });
		Run(220);
		Assert.Equal("close_mouth", Skier.current_head_anim);
		var lines = Run(20);
		Assert.Contains("sound: zing plays", lines);
		Assert.Contains("gate_whole Points: 1", lines);
		Assert.Equal("1", Skier.gui_text.text);
		Assert.Equal("open_mouth", Skier.current_head_anim);
		Assert.True(Get<Animation>("gate_outer")["swing"].time > 0);
		Run(185);
		Assert.Equal("close_mouth", Skier.current_head_anim);
	}

	[Fact]
	public void IcePatchSpinsTheSkierThenStraightensIt()
	{
		StartRun();
		while (Skier.spinmode == 0)
		{
			Run(1);
		}
		Run(30);
		Assert.Equal("ski", Skier.current_anim);
		Assert.Equal("close_mouth", Skier.current_head_anim);
		// Facing 180° about y gives a rotation whose y part is ±1, so a magnitude below 0.9 means
		// the skier is turned away from straight.
		Assert.True(Math.Abs(Skier.transform.rotation.y) < 0.9f);
		Run(70);
		Assert.Equal(1, Skier.spinmode);
		var lines = Run(5);
		Assert.Equal(0, Skier.spinmode);
		Assert.Equal(1, Math.Abs(Skier.transform.rotation.y), 3);
		// Exactly one of the three delayed remarks is played.
		Assert.Single(lines, line => line is "sound: closecall plays in 1.5 s" or "sound: yikes plays in 0.8 s" or "sound: ok plays in 0.4 s");
		Assert.Contains(At("JaySki").x, new[] { 1020.3f, 1033.7f });
	}

	[Fact]
	public void WhileSpinningIceDoesNothingGatesKeepTheMouthShutAndTapsShortenTheSpin()
	{
		StartRun();
		while (Skier.spinmode == 0)
		{
			Run(1);
		}
		var x = At("JaySki").x;
		var ice = GameObject.Find("icepatch").transform;
		var lines = new List<string>();
		for (var i = 0; i < 5; i++)
		{
			// Moving the ice away for one frame and back the next makes the contact pass see an
			// exit and then a new enter, so every pass offers a fresh ice touch.
			ice.position = Vector3.zero;
			Run(1);
			ice.position = At("JaySki");
			lines.AddRange(Run(1));
		}
		Run(1);
		Assert.DoesNotContain("sound: ouch plays", lines);
		// The loop and the extra frame make 11 frames, so the sideways drift is 11 × 1/60 × 5 ≈
		// 0.917 units.
		Assert.Equal(11 * 5 * Time.deltaTime, Math.Abs(At("JaySki").x - x), 3);
		GameObject.Find("gate_whole_blue").transform.position = At("JaySki");
		Assert.Contains("gate_whole_blue Points: 2", Run(1));
		Assert.Equal("close_mouth", Skier.current_head_anim);
		Input.touchCount = 1;
		var frames = 0;
		// `touchCount` stays at 1 from here on, since only the tests set it.
		for (; Skier.spinmode == 1; frames++)
		{
			Run(1);
		}
		Assert.True(frames < 40);
	}

	[Fact]
	public void TreeEndsTheRunWithTheBestScoreThenTryAgain()
	{
		StartRun();
		Run(700);
		SkierInFrontOfTheTree();
		var lines = Run(2);
		Assert.Contains("sound: treecrunch plays", lines);
		Assert.Contains("sound: ouch plays", lines);
		Assert.True(Skier.gameover);
		Assert.Equal("tree_smash", Skier.current_anim);
		// With the run over, a gate moved onto the skier neither plays the zing nor raises the
		// score.
		GameObject.Find("gate_whole_blue").transform.position = At("JaySki");
		Assert.DoesNotContain("sound: zing plays", Run(1));
		Assert.Equal("2", Skier.gui_text.text);
		Run(190);
		Assert.True(Skier.gui_gameover.enabled);
		Assert.Equal("Best Score: 2", Skier.gui_bestscore.text);
		Assert.Equal("Try Again", Skier.gui_message.text);
		Run(1, KeyCode.Return);
		Run(60);
		// From the restart, 60 frames of pushing cover about 5 units, as in the steering test.
		Assert.InRange(At("JaySki").z, 4, 6);
		SkierInFrontOfTheTree();
		Run(200);
		Assert.Equal("Best Score: 2", Skier.gui_bestscore.text);
	}

	[Fact]
	public void BoulderThrowsTheSkierAndLandingFreezesTheSmash()
	{
		StartRun();
		Run(900);
		Assert.Equal(1.5f, Skier.animation["tree_smash"].speed);
		var lines = Run(60);
		Assert.Contains("sound: ouch plays", lines);
		Assert.Contains("sound: bouldersmash plays", lines);
		Assert.True(At("JaySki").y > 2);
		Assert.Equal(4, Skier.animation["tree_smash"].speed);
		Run(120);
		// The skier comes to rest on the plane. Its top is -0.5 + 1/2 = 0, and half the skier's
		// box height is 1, so y is 1.
		Assert.Equal(1, At("JaySki").y);
		var time = Skier.animation["tree_smash"].time;
		Run(10);
		Assert.Equal(0, Skier.animation["tree_smash"].speed);
		// A speed of 0 adds nothing to the clip time each frame, so the time holds still.
		Assert.Equal(time, Skier.animation["tree_smash"].time);
	}

	[Fact]
	public void ReflectionMirrorsTheSkier()
	{
		StartRun();
		var mirror = Get<player>("JaySki_reflection");
		while (Skier.spinmode == 0)
		{
			Run(1);
		}
		Run(10);
		Assert.Null(mirror.transform.parent);
		Assert.False(mirror.collider.enabled);
		Assert.Equal(Skier.current_anim, mirror.current_anim);
		Assert.Equal(Skier.animation["ski"].time, mirror.animation["ski"].time);
		Assert.Equal(Skier.current_head_anim, mirror.current_head_anim);
		Assert.Equal(Skier.head.animation["close_mouth"].time, mirror.head.animation["close_mouth"].time);
		var p = Skier.transform;
		var m = mirror.transform;
		// The reflection mirrors the skier across y = 0: position y is negated, and the rotation's
		// x and z parts are negated.
		var expected = new[] { p.position.x, -p.position.y, p.position.z, -p.rotation.x, p.rotation.y, -p.rotation.z, p.rotation.w };
		var actual = new[] { m.position.x, m.position.y, m.position.z, m.rotation.x, m.rotation.y, m.rotation.z, m.rotation.w };
		Assert.Equal(expected.Select(v => Math.Round(v, 4)), actual.Select(v => Math.Round(v, 4)));
	}

	[Fact]
	public void TreeFarBehindMovesAheadOfTheSkier()
	{
		StartRun();
		// `Find` returns the first live match, which is the first tree the loop made, at x 1016
		// and z 0.
		var tree = GameObject.Find("tree").transform;
		Run(245);
		Assert.Equal(0, tree.position.z);
		Run(16);
		Assert.InRange(tree.position.z, At("JaySki").z, At("JaySki").z + 1);
	}

	[Fact]
	public void DestroyerRemovesPassedGatesOnly()
	{
		StartRun();
		Run(840);
		Assert.Equal(At("JaySki").z - 14, At("destroyer").z);
		Assert.Null(GameObject.Find("gate_whole"));
		Assert.Null(GameObject.Find("gate_outer"));
		Assert.Null(GameObject.Find("gate_whole_blue"));
		Assert.NotNull(GameObject.Find("icepatch"));
	}

	[Fact]
	public void GameOverStopsTheBackgroundAndSlowsTheMusic()
	{
		StartRun();
		// The first `AudioSource` is the music, because `Title` added it before the background
		// sound.
		var music = (AudioSource) GameObject.Find("_main").GetComponents(typeof (AudioSource))[0];
		SkierInFrontOfTheTree();
		// Both sources on `_main` print their object's name, so this line does not say which one
		// stopped.
		Assert.Contains("sound: _main stops", Run(2));
		Run(55);
		Assert.Equal(1, music.pitch);
		Run(60);
		Assert.InRange(music.pitch, 0.4f, 0.9f);
		Run(120);
		Assert.InRange(music.pitch, -0.01f, 0);
	}
}
