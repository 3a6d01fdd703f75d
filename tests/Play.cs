using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Plays the game through the host as a person would: a fresh launch on a new save, typed commands,
// and a look at what the screen and the game's state then hold.
static class Play
{
    const BindingFlags Statics = BindingFlags.NonPublic | BindingFlags.Static;

    public static string SaveFile => DataManager.savePath + DataManager.saveName;

    // A new launch: every object gone, input cleared, the save deleted and loaded afresh (then
    // changed by setUp and saved), and the statics that live for the process back at their start.
    public static GameData Fresh(Action<GameData> setUp = null)
    {
        GameHost.Boot();
        Engine.Reset();
        Input.Reset();
        UnityEngine.Random.InitState(0);
        if (File.Exists(SaveFile)) File.Delete(SaveFile);
        Relaunch();
        if (setUp != null)
        {
            setUp(DataManager.GameData);
            DataManager.Save();
        }
        LanguageManager.CurrentLanguage = DataManager.GameData.currentLanguage;
        ((HashSet<string>)typeof(AchievementController).GetField("unlocked", Statics).GetValue(null)).Clear();
        foreach (var property in AchievementController.AchieveProperties) property.CurrentCount = 0;
        Stage.score = 0;
        Stage.stageNumber = 0;
        Stage.subStageNumber = 0;
        StageSelectPanel.clearMedal = 0;
        StoryData.nextScene = StoryData.NextScene.StageSelect;
        StoryData.stageNumber = 0;
        return DataManager.GameData;
    }

    // A save with the first-run tutorial already behind it.
    public static GameData Played(Action<GameData> setUp = null)
    {
        return Fresh(d =>
        {
            d.tutorialTitle = d.tutorialStatus = d.tutorialContinue = false;
            if (setUp != null) setUp(d);
        });
    }

    // DataManager loads once, in its static constructor; a fresh launch is that Load run again.
    public static void Relaunch()
    {
        typeof(DataManager).GetMethod("Load", Statics).Invoke(null, null);
    }

    public static void Load(string scene)
    {
        GameHost.Load(scene);
    }

    // A played save launched at the title (so the GameManager's guns have started), then stageSea
    // run until the battle has begun; the generator keeps at most maxEnemies (0: none).
    public static Stage Battle(Action<GameData> setUp = null, int maxEnemies = 0)
    {
        Played(setUp);
        Load("title");
        Load("stageSea");
        Find<EnemyGenerator>().maxEnemyCount = maxEnemies;
        Wait(5.2f);
        var stage = Find<Stage>();
        Assert.Equal(StageState.Battle, stage.state);
        return stage;
    }

    // Runs a typed command and fails on any error it, or the frames it ran, printed.
    public static string Do(string command)
    {
        string output = GameHost.Exec(command);
        Assert.DoesNotContain("error:", output);
        return output;
    }

    public static void Wait(float seconds)
    {
        Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    // Runs frames until the condition holds (at most `seconds`).
    public static void Until(Func<bool> condition, float seconds = 5f)
    {
        for (int i = 0; i < seconds * 60f && !condition(); i++) Engine.Step();
        Assert.True(condition());
    }

    public static T Spawn<T>(string prefab, Vector3 at) where T : Component
    {
        return UnityEngine.Object.Instantiate(Prefabs.Get(prefab), at, Quaternion.identity).GetComponent<T>();
    }

    public static string Scene => SceneManager.GetActiveScene().name;

    public static GameData Data => DataManager.GameData;

    // The text of the active object of that name.
    public static string Text(string name)
    {
        return Get<Text>(name).text;
    }

    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    public static string Selected => EventSystem.current.currentSelectedGameObject?.name;

    public static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
