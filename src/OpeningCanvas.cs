/*
 * Plays the title music and goes to the menu through the scene's SceneSwitcher, either after 30
 * seconds or as soon as Submit is held down.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OpeningCanvas : MonoBehaviour {

    void Start()
    {
        GameSound.Instance.playBgm(GameSound.Instance.bgmTitle);
        StartCoroutine(endOpeningCallback());
    }

    void Update()
    {
        if (Input.GetButton("Submit"))
        {
            toTitle();
        }
    }

    private IEnumerator endOpeningCallback()
    {
        yield return new WaitForSeconds(30f);
        toTitle();
    }

    public void toTitle()
    {
        GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>().goTo("menu");
    }

}
