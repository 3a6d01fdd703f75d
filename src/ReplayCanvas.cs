/*
 * Shows the replay menu with seven story buttons. Stories past the player's stage count are
 * locked. The selected button is drawn white and the others gray. Picking a story sets the replay
 * return mode and switches to that story scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ReplayCanvas : MonoBehaviour {

    public AudioClip bgm;
    private Button[] buttons;
    private SceneSwitcher switcher;

    void Start()
    {
        GameSound.Instance.playBgm(this.bgm);
        this.switcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();

        GameObject menubutton = GameObject.Find("MenuButton");
        Util.selectGameObject(menubutton);

        this.buttons = new Button[7];
        Transform panel = transform.Find("Panel");
        for (int i = 0; i < 7; i++)
        {
            // The panel needs children named Story0 to Story6, each with an Image child.
            Button button = panel.Find("Story" + i).GetComponent<Button>();
            this.buttons[i] = button;

            // With stages at 3, Story0 to Story2 stay active and Story3 to Story6 are locked.
            if (i >= GameManager.Instance.data.stages)
            {
                button.transform.Find("Image").gameObject.SetActive(false);
                button.interactable = false;
            }
        }
    }

    void Update()
    {
        for (int i = 0; i < 7; i++)
        {
            Color color = Util.isSelectedGameObject(this.buttons[i].gameObject) ? Color.white : Color.gray;
            this.buttons[i].transform.Find("Image").GetComponent<Image>().color = color;
        }
    }

    public void replay(int storyIndex)
    {
        GameSound.Instance.playButton();
        // Marks the story scene as a replay before loading it.
        StoryData.nextScene = StoryData.NextScene.Replay;
        switcher.goTo("story" + storyIndex, true);
    }

    public void toMenu()
    {
        GameSound.Instance.playButton();
        this.switcher.goTo("menu");
    }
}
