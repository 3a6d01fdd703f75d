using UnityEngine;

/// <summary>
/// Story scenes: a Submit or a click goes on, once, to where StoryData says.
/// </summary>
public class StoryCanvas : MonoBehaviour {
    bool leaving;

    void Update() {
        if (leaving) return;
        if (Input.GetButtonDown("Submit") || Input.GetMouseButtonDown(0)) {
            leaving = true;
            SceneSwitcher switcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();
            switch (StoryData.nextScene) {
                case StoryData.NextScene.Boss:
                    // The boss fight is the stage's last sub-stage.
                    switcher.goToStage(StoryData.stageNumber, Stage.maxSubStage);
                    break;
                case StoryData.NextScene.StageSelect:
                    switcher.goTo("stageSelect");
                    break;
                case StoryData.NextScene.Replay:
                    switcher.goTo("replay");
                    break;
            }
        }
    }
}
