using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is static, as Unity's is: the tests run one at a time, each from a fresh state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Jobs {

	public Jobs() {
		Engine.build = Program.Build;
		PlayerPrefs.ints.Clear();
		Time.timeScale = 1f;
		Advertisement.isInitialized = false;
		Advertisement.shown = Admob.shown = 0;
	}

	static void Do(params string[] commands) {
		foreach (var command in commands)
			Program.Do(command);
	}

	static GameObject Find(string name) => Engine.objects.First(o => o.name == name);

	static bool On(string name) => Find(name).activeSelf;

	static T Script<T>() where T : Component => Engine.objects.Select(o => o.GetComponent<T>()).First(s => s != null);

	[Fact]
	public void J1_OpeningSetsDefaultsUnlocksLevelOneAndRequestsAnInterstitial() {
		Do("load LevelSelection");
		Assert.Equal(1, PlayerPrefs.GetInt("Level Number"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level Completed"));
		Assert.True(Find("Level 1").GetComponent<Button>().interactable);
		Assert.False(Find("Level 2").GetComponent<Button>().interactable);
		Assert.True(Script<Admob>().loaded);
	}

	[Fact]
	public void J2_PickingALevelShowsAnInterstitialAndLoadsGamePlayTwoSecondsLater() {
		Do("load LevelSelection", "click levelSetting 3", "wait 1.9");
		Assert.Equal(3, PlayerPrefs.GetInt("Level Number"));
		Assert.Equal(1, Admob.shown);
		Assert.True(Script<Admob>().loaded);
		Assert.Equal("LevelSelection", Engine.scene);
		Do("wait 0.2");
		Assert.Equal("GamePlay", Engine.scene);
	}

	[Fact]
	public void J3_PanelsSwitchAndEachClickPlaysTheClickSoundWhenSoundIsOn() {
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
	public void J4_BackLoadsTheMainMenu(string command) {
		Do("load LevelSelection", command);
		Assert.Equal("MainMenu", Engine.scene);
	}
}
