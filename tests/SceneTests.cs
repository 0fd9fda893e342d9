/*
 * Xunit tests that drive the game through Program.Do with the console's own commands, then check
 * Engine.objects, PlayerPrefs, Time.timeScale and the ad counters. The constructor resets the
 * static state the tests read, and every test starts with a scene load, which clears the previous
 * test's objects and coroutines. Times follow the 0.02 s frame: a load runs one frame, a click or
 * message one more, and a wait the rounded count, so timing checks bracket an event between two
 * waits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is static, as Unity's is: the tests run one at a time, each from a fresh state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests {

	public SceneTests() {
		Engine.build = Program.Build;
		PlayerPrefs.ints.Clear();
		Time.timeScale = 1f;
		// With isInitialized false, IsReady stays false until something calls Initialize.
		Advertisement.isInitialized = false;
		Advertisement.shown = Admob.shown = 0;
	}

	static void Do(params string[] commands) {
		foreach (var command in commands)
			Program.Do(command);
	}

	/// <summary>
	/// Unlike GameObject.Find, this also finds inactive objects, and it throws if the name is
	/// absent.
	/// </summary>
	static GameObject Find(string name) => Engine.objects.First(o => o.name == name);

	static bool On(string name) => Find(name).activeSelf;

	/// <summary>
	/// The first component of type T in creation order, or null.
	/// </summary>
	static T Script<T>() where T : Component => Engine.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(s => s != null);

	[Fact]
	public void OpeningSetsDefaultsUnlocksLevelOneAndRequestsAnInterstitial() {
		Do("load LevelSelection");
		Assert.Equal(1, PlayerPrefs.GetInt("Level Number"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level Completed"));
		Assert.True(Find("Level 1").GetComponent<Button>().interactable);
		Assert.False(Find("Level 2").GetComponent<Button>().interactable);
		Assert.True(Script<Admob>().loaded);
	}

	[Fact]
	public void PickingALevelShowsAnInterstitialAndLoadsGamePlayTwoSecondsLater() {
		// After the click frame, 95 frames (1.9 s) leave LevelSelection in place; 10 more pass 2 s
		// and bring GamePlay. The interstitial is loaded again after being shown.
		Do("load LevelSelection", "click levelSetting 3", "wait 1.9");
		Assert.Equal(3, PlayerPrefs.GetInt("Level Number"));
		Assert.Equal(1, Admob.shown);
		Assert.True(Script<Admob>().loaded);
		Assert.Equal("LevelSelection", Engine.scene);
		Do("wait 0.2");
		Assert.Equal("GamePlay", Engine.scene);
	}

	[Fact]
	public void PanelsSwitchAndEachClickPlaysTheClickSoundWhenSoundIsOn() {
		// Sound is stored before the load, and the three clicks give three plays.
		Do("pref Sound 1", "load LevelSelection", "click Next");
		Assert.True(On("Selection_Panel 1"));
		Assert.False(On("Selection_Panel 0"));
		Assert.Equal(0, PlayerPrefs.GetInt("Scene Number"));
		Do("click BackToSceneSelection");
		Assert.True(On("Selection_Panel 0"));
		Assert.False(On("Selection_Panel 1"));
		Do("click SceneSetting 2");
		Assert.Equal(2, PlayerPrefs.GetInt("Scene Number"));
		Assert.True(On("Selection_Panel 1"));
		Assert.Equal(3, Script<levelManager>().GetComponent<AudioSource>().plays);
	}

	[Theory]
	[InlineData("key Escape")]
	[InlineData("click BackToMainMenu")]
	public void BackLoadsTheMainMenu(string command) {
		// MainMenu has no build, so only the scene name can be checked.
		Do("load LevelSelection", command);
		Assert.Equal("MainMenu", Engine.scene);
	}

	static string Shown(string name) => Find(name).GetComponent<Text>().text;

	// Opens GamePlay at that level, presses LetsPlay, then runs the commands.
	static gameManager Play(int level, params string[] commands) {
		// The level is stored before the load, and LetsPlay runs in its own frame after the
		// scene's first.
		Do("pref Level Number " + level, "load GamePlay", "click LetsPlay");
		Do(commands);
		return Script<gameManager>();
	}

	/// <summary>
	/// These reach GameManager through GameObject.Find, which finds it only while it is active.
	/// </summary>
	const string Parked = "send GameManager Parking 1", Destination = "send GameManager DestinationParking 1", Unboarding = "send GameManager UnboardingCivilians";

	[Fact]
	public void TheHintShowsAfterHalfASecondAndLetsPlayAppliesTheLevel() {
		// The load frame and 22 more make 0.46 s without the hint; 3 more make 0.52 s with it.
		Do("pref Level Number 2", "pref Steering 1", "load GamePlay", "wait 0.44");
		Assert.False(On("Hint"));
		Do("wait 0.06");
		Assert.True(On("Hint"));
		Do("click LetsPlay");
		Assert.False(On("Hint"));
		Assert.All(new[] { "HUD", "Boat Control", "Boat Controls", "Player", "Parking Points 2", "Civilians 2", "Steering" }, name => Assert.True(On(name)));
		Assert.False(On("Parking Points 1"));
		Assert.Equal("3", Shown("Total Parkings"));
		var game = Script<gameManager>();
		Assert.Equal((2, 1), (game.pickupParking, game.finalParking));
		Assert.InRange(game.gameTime, 359f, 360f);
	}

	[Fact]
	public void TheTimerCountsDownAndTimeUpFailsThenFreezesTime() {
		Play(1, "wait 1");
		Assert.StartsWith("03:18:", Shown("Time"));
		// Once Time.timeScale is 0, Time.deltaTime is 0 too, so timers scaled by it and
		// WaitForSeconds waits stop.
		Do("wait 199");
		Assert.Equal("00:00:00", Shown("Time"));
		Assert.Equal("Time Up", Shown("Reason"));
		Assert.True(On("Level Failed Dialog"));
		Do("wait 1.1");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void ParkingsLowerTheTotalAndTheDestinationWithPickupsMissingFails() {
		// One parking lowers the total from 3 to 2; the destination with pickups still missing
		// fails at once.
		var game = Play(2, Parked);
		Assert.Equal("2", Shown("Total Parkings"));
		Assert.False(game.gameOver);
		Do(Destination);
		Assert.Equal("1", Shown("Total Parkings"));
		Assert.Equal("Objective not Achieved", Shown("Reason"));
		Assert.True(On("Level Failed Dialog"));
	}

	[Fact]
	public void UnboardingHoldsTheTimerThenTheWinUnlocksTheNextLevel() {
		// The time text holds over 2.4 s, the complete dialog appears between 2.4 and 2.6 s, and
		// Level Completed rises from 2 to 3.
		Do("pref Level Completed 2", "pref Steering 1");
		Play(1, Parked, Destination, Unboarding);
		var time = Shown("Time");
		Assert.All(new[] { "Civilians 1", "Boat Control", "HUD", "Steering", "Main Camera" }, name => Assert.False(On(name)));
		Assert.True(On("Unboarding Civilians 1"));
		Assert.True(On("Follow Camera"));
		Do("wait 2.4");
		Assert.Equal(time, Shown("Time"));
		Assert.False(On("Level Complete Dialog"));
		Do("wait 0.2");
		Assert.True(On("Level Complete Dialog"));
		Assert.Equal(3, PlayerPrefs.GetInt("Level Completed"));
		Do("wait 2");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void AWinWithSkipNeedsNoWaitAndUnlocksNothingWhenAHigherLevelIsOpen() {
		Do("pref Level Completed 4");
		Play(1, Parked, Destination, Unboarding, "click Skip", "wait 1.1");
		Assert.True(On("Level Complete Dialog"));
		Assert.Equal(4, PlayerPrefs.GetInt("Level Completed"));
	}

	[Fact]
	public void EachHitTakesTenAndTheHitAfterZeroFails() {
		// Ten hits from 100 at 10 each reach 0 without ending the game; the eleventh fails it.
		var game = Play(1, Enumerable.Repeat("send GameManager PlayerHealth", 10).ToArray());
		Assert.Equal(0f, Find("Boat Health").GetComponent<Slider>().value);
		Assert.False(game.gameOver);
		Do("send GameManager PlayerHealth");
		Assert.Equal("Boat Damaged", Shown("Reason"));
		Assert.True(On("Level Failed Dialog"));
	}

	[Fact]
	public void ScoreAddsUpAndPopsUpForAMoment() {
		// The score shows the sum, 50 + 25 = 75, and the popup shows the last amount.
		Play(1, "send GameManager ScoreManager 50", "send GameManager ScoreManager 25");
		Assert.Equal("75", Shown("Score"));
		Assert.Equal("+25", Shown("Score Anim"));
		Assert.True(On("Score Anim"));
		Do("wait 0.7");
		Assert.False(On("Score Anim"));
	}

	[Fact]
	public void OnlyMenAndWomenAreCounted() {
		var game = Play(1, "send GameManager CivilianStatus Male", "send GameManager CivilianStatus Female", "send GameManager CivilianStatus Captain");
		Assert.Equal((1, 1), (game.maleCount, game.femaleCount));
	}

	[Fact]
	public void TheMoveSoundPlaysWhenSoundIsOn() {
		Do("pref Sound 1");
		// plays counts every Play on that AudioSource since the load, so it is 2 after a single
		// move message.
		var audio = Play(1, "send GameManager PlaymoveSound").GetComponent<AudioSource>();
		Assert.Equal("move", audio.clip.name);
		Assert.Equal(2, audio.plays);
	}

	[Fact]
	public void PauseShowsAnAdAndFreezesResumeUndoesItAndEscapeAlsoPauses() {
		// With Time.timeScale at 0 the time text stays put over 1 s of frames; after Resume, 0.1 s
		// changes it. Escape pauses again each time.
		Play(1, "click Pause", "wait 1");
		var time = Shown("Time");
		Assert.Equal((1, 0), (Advertisement.shown, Admob.shown));
		Assert.True(On("Pause Dialog"));
		Assert.Equal(0f, Time.timeScale);
		Do("click Resume", "wait 0.1");
		Assert.False(On("Pause Dialog"));
		Assert.NotEqual(time, Shown("Time"));
		Do("key Escape");
		Assert.True(On("Pause Dialog"));
		Assert.Equal((0f, true), (Time.timeScale, gameManager.isgamePause));
		Do("click Resume", "key Escape");
		Assert.True(On("Pause Dialog"));
	}

	[Fact]
	public void PauseFallsBackToTheAdmobInterstitialWhenNoUnityAdIsReady() {
		Play(1);
		// Cleared after the scene has started, so no Unity ad is ready when Pause is clicked.
		Advertisement.isInitialized = false;
		Do("click Pause");
		Assert.Equal((0, 1), (Advertisement.shown, Admob.shown));
		Assert.True(Script<Admob>().loaded);
	}

	[Theory]
	[InlineData("Retry", "GamePlay")]
	[InlineData("Menu", "MainMenu")]
	public void RetryAndMenuUnfreezeShowAnInterstitialAndLoad(string button, string scene) {
		var game = Play(1, "click Pause");
		Do("click " + button);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, Admob.shown);
		Assert.Equal(scene, Engine.scene);
		// The old GameManager is gone because Engine.Load clears every object of the previous
		// scene.
		Assert.DoesNotContain(game.gameObject, Engine.objects);
	}

	[Fact]
	public void NextLoadsTheNextLevel() {
		Play(1, "click Next");
		Assert.Equal(2, PlayerPrefs.GetInt("Level Number"));
		// Loading is not built, so only the scene name and the stored level are checked.
		Assert.Equal("Loading", Engine.scene);
	}

	[Fact]
	public void TheObjectiveIsTypedALetterAPauseWithTheTypingSound() {
		const string objective = "You Have to Pick 3 Passengers \n \n and drop them at their destination";
		Do("pref Sound 1", "pref Level Number 2", "load GamePlay");
		// The first letter is in place after the load frame alone; 0.06 s later, three frames past
		// one 0.05 s pause, the second is.
		Assert.Equal("Y", Shown("Objective"));
		Do("wait 0.06");
		Assert.Equal("Yo", Shown("Objective"));
		Do("wait 5");
		Assert.Equal(objective, Shown("Objective"));
		// One typing sound per character, spaces and newlines included.
		Assert.Equal(objective.Length, Find("Objective").GetComponent<AudioSource>().plays);
	}

	[Fact]
	public void WithAssignedTextTheTextAlreadyThereIsRetyped() {
		// Engine.Load runs no frame, so AssignedText and the text are set before the typer's Awake
		// and Start run in the wait's first frame.
		Engine.Load("GamePlay");
		var typer = Script<TextTyper>();
		typer.AssignedText = true;
		typer.GetComponent<Text>().text = "Ahoy";
		Do("wait 0.1");
		Assert.Equal("Ah", Shown("Objective"));
		Do("wait 1");
		Assert.Equal("Ahoy", Shown("Objective"));
	}

	[Fact]
	public void TheLightBlinksOffThenOnForASecondEach() {
		// Checked at 0.52, 1.52 and 2.52 s after the load: off, on, off.
		Do("load GamePlay", "wait 0.5");
		Assert.False(On("Light"));
		Do("wait 1");
		Assert.True(On("Light"));
		Do("wait 1");
		Assert.False(On("Light"));
	}
}
