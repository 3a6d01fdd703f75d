/*
 * Central game manager that holds the saved game data and the lookup arrays for shots, bullets and
 * skills. Awake takes the shared data and swaps the shot prefabs for live child instances. Start
 * restores achievements from saved progress and caps the frame rate. loadStage stores the chosen
 * stage in static fields before loading its scene. LateUpdate keeps a windowed game at 16:9.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using System;

[Prefab("GameManagerPrefab", true)]
public class GameManager : MBSingleton<GameManager>
{

    public GameData data;
    private int lanIndex;

    public GameObject[] shots;
    public GameObject[] bullets;
    public GameObject[] skills;

    public Stage stage;

    public Texture2D[] loadingImages;
    private float aspectRatio = 16f / 9f;
    private bool isReseting;


    void Awake()
    {
        data = DataManager.GameData;
        initializeAd();
        // Instantiate names copies with a "(Clone)" suffix, so the original name is restored to
        // keep findShot's name match working; after this, findShot returns components on these
        // instances rather than on prefabs.
        shots = shots.ToList().Select(t =>
        {
            var go = GameObject.Instantiate(t, transform);
            go.name = t.name;
            return go;
        }).ToArray();
    }
    void Start()
    {
        FixAchievement();
        FixSyncCount();
    }

    /// <summary>
    /// 修复帧速
    /// </summary>
    private void FixSyncCount()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
    }

    private void FixAchievement()
    {

        // Saved progress of 7 or more stages unlocks the whole listed set at once.
        if (data.stages >= 7)
        {
            Debug.Log("修复成就问题");
            AchievementController.UnLockAchieve("stageMine");
            AchievementController.UnLockAchieve("GameFinish");
            AchievementController.UnLockAchieve("stageSea_boss");
            AchievementController.UnLockAchieve("stageDesert_boss");
            AchievementController.UnLockAchieve("stageGrass_boss");
            AchievementController.UnLockAchieve("stageHell_boss");
            AchievementController.UnLockAchieve("stageMine_boss");
            AchievementController.UnLockAchieve("stageSnow_boss");
            AchievementController.UnLockAchieve("stageBlueMine_boss");
        }
        var killEnemyCount = AchievementController.AchieveProperties.FirstOrDefault(t => t.PropertyType == EnumAchievePropertyType.KillEnemyCount);
        // The achievement counter is only raised to the saved kill count, never lowered.
        if (killEnemyCount.CurrentCount.Value < data.killCount)
        {
            AchievementController.UpdateProperty(EnumAchievePropertyType.KillEnemyCount, data.killCount);
        }

    }

    void Update()
    {
    }

    public int randomLoadingImageIndex()
    {
        return UnityEngine.Random.Range(0, loadingImages.Length);
    }

    public Gun findShot(string name)
    {
        // Linear search returning the first object with an exact name match, or null when none
        // matches.
        foreach (GameObject t in shots)
        {
            if (t.name == name)
            {
                return t.GetComponent<Gun>();
            }
        }
        return null;
    }

    public Bullet findBullet(string name)
    {
        foreach (GameObject t in bullets)
        {
            if (t.name == name)
            {
                return t.GetComponent<Bullet>();
            }
        }
        return null;
    }

    public string[] findAllBulletName()
    {
        return bullets.ToList().Select(t =>
        {
            return t.name;
        }).ToArray();
    }

    public Skill findSkill(string name)
    {
        foreach (GameObject t in skills)
        {
            if (t.name == name)
            {
                return t.GetComponent<Skill>();
            }
        }
        return null;
    }

    public void loadStage(int stageIndex, int subStage)
    {
        // Static fields are set before the load so the loaded scene can read which stage and
        // sub-stage to run.
        Stage.stageNumber = stageIndex;
        Stage.subStageNumber = subStage;
        if (GameManager.Instance.data.tutorialTitle)
        {
            SceneManager.LoadScene("stageTutorial");
        }
        else
        {
            var scenes = new string[] { "stageSea", "stageGrass", "stageDesert", "stageMine", "stageBlueMine", "stageSnow", "stageHell" };
            // The modulo wraps indices past the list, e.g. stageIndex 9 gives 9 % 7 = 2, loading
            // "stageDesert".
            SceneManager.LoadSceneAsync(scenes[stageIndex % scenes.Length]);
        }
    }

    private void initializeAd()
    {
    }

    void OnApplicationFocus(bool hasFocus)
    {
    }

    void OnApplicationQuit()
    {
        // 退出重头开始复活弹药数量
        DataManager.GameData.resetRunBullet();
        // 退出重头开始复活能量
        DataManager.GameData.resetRunPower();
        // 退出重头开始使用的僚机
        DataManager.GameData.resetChild();
    }

    void LateUpdate()
    {
        KeepRatios();
    }

    void KeepRatios()
    {
        // isReseting stops a new coroutine from starting every frame while the previous resize is
        // still waiting.
        if (!Screen.fullScreen && Camera.main.aspect != aspectRatio && !isReseting)
        {
            StartCoroutine(IEKeepRatios());
        }
    }

    IEnumerator IEKeepRatios()
    {
        isReseting = true;
        // Height is derived from the current width, e.g. 1280 wide gives (int)(1280 / 1.777…) =
        // 720.
        Screen.SetResolution(Screen.width, (int)(Screen.width / aspectRatio), false);
        yield return new WaitForSeconds(0.3f);
        isReseting = false;
    }
}
