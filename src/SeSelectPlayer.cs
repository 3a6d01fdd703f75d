/*
 * Plays the select sound when UI selection moves from one object to another, but not when it moves
 * from or to nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SeSelectPlayer : MonoBehaviour {

    private GameObject currentSelected;

    void Start()
    {
        this.currentSelected = EventSystem.current.currentSelectedGameObject;
    }

    void Update()
    {
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        if(this.currentSelected != selected)
        {
            if (this.currentSelected != null &&
                selected != null)
            {
                GameSound.Instance.playSe(GameSound.Instance.seSelect);
            }
            this.currentSelected = EventSystem.current.currentSelectedGameObject;
        }
    }
}
