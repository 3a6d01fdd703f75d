/*
 * Starts the status music and has the child stage select panel pick its new entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectCanvas : MonoBehaviour {

    void Start()
    {
        GameSound.Instance.playBgm(GameSound.Instance.bgmStatus, 1f);

        var panel = this.transform.Find("WinStageSelectPanel").GetComponent<StageSelectPanel>();
        panel.selectNew();
    }

    void Update()
    {

    }

}
