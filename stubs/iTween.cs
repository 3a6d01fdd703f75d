// Stands in for the iTween tweening library: only ValueTo, Hash and the EaseType values that src uses.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// ValueTo adds an iTween to the target. After "delay" seconds it tweens a float from "from" to "to"
/// over "time" seconds of Time.deltaTime, sends "onupdate" with the value each frame and "oncomplete"
/// at the end through the target's SendMessage, then removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad }

	float from;
	float to;
	float time;
	float delay;
	float elapsed;
	EaseType easeType;
	string onupdate;
	string oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// args comes from Hash, so its keys match whatever their case.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.from = number(args["from"]);
		tween.to = number(args["to"]);
		tween.time = number(args["time"]);
		tween.delay = number(args["delay"]);
		tween.easeType = (EaseType)args["easetype"];
		tween.onupdate = (string)args["onupdate"];
		tween.oncomplete = (string)args["oncomplete"];
	}

	// int, float and double all serve as numbers; a missing key is 0.
	static float number(object value)
	{
		return value == null ? 0 : Convert.ToSingle(value);
	}

	static float ease(EaseType type, float t)
	{
		return type == EaseType.easeInQuad ? t * t : t * (2 - t);
	}

	void Update()
	{
		if (delay > 0) {
			delay -= Time.deltaTime;
			return;
		}
		elapsed += Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		if (onupdate != null) gameObject.SendMessage(onupdate, from + (to - from) * ease(easeType, t));
		if (t >= 1) {
			if (oncomplete != null) gameObject.SendMessage(oncomplete);
			Destroy(this);
		}
	}
}
