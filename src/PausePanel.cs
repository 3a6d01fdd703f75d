/*
 * Builds a pause screen's equipment browser. Start creates one button for each unlocked shot,
 * bullet and skill under three content nodes, places them in a horizontal row and records each
 * row's total width. showNode shows one node, dims the other two tabs, sizes the scroll content to
 * that row and selects its first button. scrollTo starts an eased scrollbar move that Update
 * advances on UI time until it reaches the target. Awake must resolve the child objects before
 * Start and showNode use them.
 */
using UnityEngine;
using UnityEngine.UI;     
                          
using System;             

public class PausePanel : MonoBehaviour {

    /// <summary>
    /// Prefabs cloned once per unlocked item; each needs a RectTransform, a Button and the matching
    /// ChangeShotButton, ChangeBulletButton or ChangeSkillButton component.
    /// </summary>
    public GameObject shotObj;    
    public GameObject bulletObj;  
    public GameObject skillObj;   

    /// <summary>
    /// Scroll view content rect; showNode sets its width from the stored row widths.
    /// </summary>
    private RectTransform content; 
    private GameObject shotNode;   
    private GameObject bulletNode; 
    private GameObject skillNode;  
    /// <summary>
    /// Full row widths from Start, including the spacing before the first button and after the last
    /// one.
    /// </summary>
    private float shotWidth;
    private float bulletWidth;
    private float skillWidth;

    private int listIndex;        
                                  
    public float scrollSpeed;     
    private ScrollRect scroll;    
    /// <summary>
    /// Scroll progress from 0 to 1; a negative value means no scroll is running, and Update returns
    /// early.
    /// </summary>
    private float scrollTime;      
    private float scrollBeg;       
    private float scrollEnd;       
                                
    /// <summary>
    /// Scale and local position are reset after reparenting so each clone starts at the node's
    /// origin before Start sets its anchoredPosition.
    /// </summary>
    void SetParentAndReset(RectTransform rect, Transform parent) {
        rect.SetParent(parent);         
        rect.localScale = Vector3.one;  
        rect.localPosition = Vector3.zero;  
    }
        
    /// <summary>
    /// Maps a tab index to its node; any index other than 0, 1 or 2 gives null.
    /// </summary>
    GameObject getNode(int index) {
        switch (index) {
            case 0 : return shotNode;
            case 1 : return bulletNode;
            case 2 : return skillNode;
        }
        return null;
    }

    /// <summary>
    /// Looks up the tab buttons by name across the whole scene, not only under this panel.
    /// </summary>
    GameObject getListTab(int index) {
        switch (index) {
            case 0 : return GameObject.Find("ShowShot").gameObject;
            case 1 : return GameObject.Find("ShowBullet").gameObject;
            case 2 : return GameObject.Find("ShowSkill").gameObject;
        }
        return null;
    }

    void Awake() {
        scroll = transform.Find("EquipScrollView").GetComponent<ScrollRect>();
        content = scroll.transform.Find("Viewport").Find("Content").GetComponent<RectTransform>();

        shotNode = content.Find("ShotNode").gameObject;
        bulletNode = content.Find("BulletNode").gameObject;
        skillNode = content.Find("SkillNode").gameObject;

        // The title button is hidden while the tutorialTitle flag is set.
        if (GameManager.Instance.data.tutorialTitle) {
            transform.Find("TitleButton").gameObject.SetActive(false);
        }
    }

    void Start() {
        scrollTime = -1f;
        scrollBeg = scrollEnd = 0;
        float spacing = 50f;
        Button prev = null;
        Button current;

    // width is a running cursor that places buttons by their centres. With spacing 50 and buttons
    // 100 wide, the first centre is at 100 and the cursor moves to 200. The second centre is at
    // 250 and the cursor moves to 350, which becomes the row width.
    float width = spacing;

        foreach (GameObject go in GameManager.Instance.shots) {
            if (!GameManager.Instance.data.isUnlockedShot(go.name)) {
                continue;
            }
            GameObject g = Instantiate(shotObj);
            RectTransform rt = g.GetComponent<RectTransform>();
            SetParentAndReset(rt, shotNode.transform);
            width += rt.rect.width * 0.5f;
            rt.anchoredPosition = new Vector3(width, 0f, 0f);
            width += rt.rect.width * 0.5f + spacing;
            g.GetComponent<ChangeShotButton>().initShot(go.GetComponent<Gun>());
            current = g.GetComponent<Button>();
            // prev is not cleared between lists, so the last shot button is linked sideways to the
            // first bullet button, and the last bullet button to the first skill button.
            if (prev != null) {
                Util.setHorizontalNavi(prev, current);
            }
            prev = current;                    
                                                        
            // Navigation is a struct, so a copy is edited and assigned back. Up goes to this
            // list's tab and down goes to the restart button.
            Navigation n = current.navigation;          
            n.selectOnUp = getListTab(0).GetComponent<Button>();                          
            n.selectOnDown = transform.Find("RestartButton").GetComponent<Button>();                          
            current.navigation = n;                     
        }
        shotWidth = width;

 
    width = spacing;
        foreach (GameObject go in GameManager.Instance.bullets) {
            if (!GameManager.Instance.data.isUnlockedBullet(go.name)) {
                continue;
            }
            GameObject g = Instantiate(bulletObj);
            RectTransform rt = g.GetComponent<RectTransform>();
            SetParentAndReset(rt, bulletNode.transform);
            width += rt.rect.width * 0.5f;
            rt.anchoredPosition = new Vector3(width, 0f, 0f);
            width += rt.rect.width * 0.5f + spacing;
            g.GetComponent<ChangeBulletButton>().initBullet(go.GetComponent<Bullet>());
            current = g.GetComponent<Button>();
            if (prev != null) {
                Util.setHorizontalNavi(prev, current);
            }
            prev = current;                                         
            Navigation n = current.navigation;          
            n.selectOnUp = getListTab(1).GetComponent<Button>();                          
            n.selectOnDown = transform.Find("RestartButton").GetComponent<Button>();                          
            current.navigation = n;                     
        }
        bulletWidth = width;

    width = spacing;
        foreach (GameObject go in GameManager.Instance.skills) {
            if (!GameManager.Instance.data.isUnlockedSkill(go.name)) {
                continue;
            }
            GameObject g = Instantiate(skillObj);
            RectTransform rt = g.GetComponent<RectTransform>();
            SetParentAndReset(rt, skillNode.transform);
            width += rt.rect.width * 0.5f;
            rt.anchoredPosition = new Vector3(width, 0f, 0f);
            width += rt.rect.width * 0.5f + spacing;
            g.GetComponent<ChangeSkillButton>().initSkill(go.GetComponent<Skill>());
            current = g.GetComponent<Button>();
            if (prev != null) {
                Util.setHorizontalNavi(prev, current);
            }
            prev = current;                                         
            Navigation n = current.navigation;          
            n.selectOnUp = getListTab(2).GetComponent<Button>();                          
            n.selectOnDown = transform.Find("RestartButton").GetComponent<Button>();                          
            current.navigation = n;                     
        }
        skillWidth = width;
        // Opens the shot list, then moves selection to the shot tab instead of the first shot
        // button that showNode selected.
        showNode(0);
        Util.selectGameObject(getListTab(0));
        // Overwrites the 0 that showNode just stored.
        listIndex = -1;  
    }                                    

    void Update() {
        if (scrollTime < 0f) { return; }
        // Progress grows by UI delta times scrollSpeed, so a full scroll takes 1/scrollSpeed of UI
        // delta. With scrollSpeed 4 that is 0.25.
        scrollTime += GameTime.Instance.ui.delta * scrollSpeed; 
        // On reaching 1, the scrollbar snaps exactly to the target and the animation stops.
        if (scrollTime >= 1f) {
            scroll.horizontalScrollbar.value = scrollEnd;
            scrollTime = -1f;
        } else {
            // SmoothStep eases the move at both ends instead of moving at a constant rate.
            scroll.horizontalScrollbar.value = Mathf.SmoothStep(scrollBeg, scrollEnd, scrollTime);
        }
    }

    public void showNode(int i) {
        listIndex = i;  
        shotNode.SetActive(i == 0);
        bulletNode.SetActive(i == 1);
        skillNode.SetActive(i == 2);
        Util.setImageTextColor(transform.Find("ShowShot").gameObject, i == 0 ? Color.white : new Color(0.3f, 0.3f, 0.3f));
        Util.setImageTextColor(transform.Find("ShowBullet").gameObject, i == 1 ? Color.white : new Color(0.3f, 0.3f, 0.3f));
        Util.setImageTextColor(transform.Find("ShowSkill").gameObject, i == 2 ? Color.white : new Color(0.3f, 0.3f, 0.3f));
        // Index 0 uses the shot width, 1 the bullet width, and any other index the skill width.
        Vector2 v = content.sizeDelta;
        if (i == 0) {
            v.x = shotWidth;
        } else if (i == 1) {
            v.x = bulletWidth;
        } else {
            v.x = skillWidth;
        }
        content.sizeDelta = v;
        // Content returns to its left edge on each tab switch.
        content.anchoredPosition = Vector2.zero;
        Util.selectGameObject(getNode(i).transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// The scroll starts from the scrollbar's current value, so calling this during a scroll starts
    /// a new ease from where it is. Targets outside 0 to 1 are clamped.
    /// </summary>
    public void scrollTo(float t) {
        scrollTime = 0f;             
        scrollBeg = scroll.horizontalScrollbar.value;        
        scrollEnd = Mathf.Clamp(t, 0f, 1f);         
    }
}
