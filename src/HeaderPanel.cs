/*
 * Shows the player's souls, jewels and stamina in a header bar. Stamina is checked against its
 * timer about once a second, while souls and jewels change only when updateHeader is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		updateHeader();
	}

	/// <summary>
	/// This starts at zero, so the first Update already checks stamina.
	/// </summary>
	float staminaCheckTime;

	// Update is called once per frame
	void Update () {
		staminaCheckTime -= Time.deltaTime;
		if(staminaCheckTime <= 0){
			checkStamina();
			staminaCheckTime = 1.0f;
		}
	}

	// スタミナを確認
	void checkStamina(){
		GameManager.Instance.data.checkStaminaTimer();
		updateStamina();
	}

	// スタミナ部分の表示
	void updateStamina(){
		GameData data = GameManager.Instance.data;

		Transform staminaFrame = transform.Find("Stamina");
		if(data.stamina < data.staminaMax){
			long t = GameManager.Instance.data.getCurrentStaminaTimerSec();
			// Below the maximum, the text leads with the time left on the stamina timer as minutes
			// and seconds, e.g. 125 seconds shows 02:05.
			string str = string.Format("{2:00}:{3:00} {0} / {1} ", data.stamina, data.staminaMax, t / 60, t % 60);
			staminaFrame.Find("Text").GetComponent<Text>().text = str;
		}else{
			staminaFrame.Find("Text").GetComponent<Text>().text = "" + data.stamina + " / " + data.staminaMax;
		}
		staminaFrame.Find("Slider").GetComponent<Slider>().value = (float)data.stamina / data.staminaMax;
	}

	public void updateHeader(){
		GameData data = GameManager.Instance.data;
		transform.Find("Soul").Find("Text").GetComponent<Text>().text = "" + data.souls;
		transform.Find("Jewel").Find("Text").GetComponent<Text>().text = "" + data.jewels;

		updateStamina();
	}

	public void toShop(int index){
	}

	public void pushButton(int index){
		if(index == 0){
			// stamina(うさぎ)
		}else if(index == 1){
			// jewel(宝石)
		}
	}
}
