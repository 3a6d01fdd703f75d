using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Lv1;

/// <summary>
/// Shared helpers: 2D vector math (angles in radians, positive is counter-clockwise), effects,
/// colours and sprites of UI parts, and the EventSystem selection.
/// </summary>
public static class Util {

	// ==== vectors ====

	/// <summary>
	/// Turns v by rad radians counter-clockwise, keeping its length.
	/// </summary>
	public static Vector2 rotate(Vector2 v, float rad) {
		float c = Mathf.Cos(rad);
		float s = Mathf.Sin(rad);
		return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
	}

	/// <summary>
	/// Unsigned angle between a and b in radians, 0 to π; 0 when either is a zero vector.
	/// </summary>
	public static float angle(Vector2 a, Vector2 b) {
		return Vector2.Angle(a, b) * Mathf.Deg2Rad;
	}

	/// <summary>
	/// Turns the unit vector from by rad radians toward to, on the shorter side.
	/// </summary>
	public static Vector2 rotateTo(Vector2 from, Vector2 to, float rad) {
		float cross = from.x * to.y - from.y * to.x;
		return rotate(from.normalized, cross >= 0 ? rad : -rad);
	}

	/// <summary>
	/// Turns cur toward target by at most maxRad; within that it lands on target itself.
	/// </summary>
	public static Vector2 rotateToClamp(Vector2 cur, Vector2 target, float maxRad) {
		if (angle(cur, target) <= maxRad) return target;
		return rotateTo(cur, target, maxRad);
	}

	/// <summary>
	/// A point at distance r from the origin in a uniformly random direction.
	/// </summary>
	public static Vector2 randomOnCircle(float r) {
		float a = Random.Range(0f, 2f * Mathf.PI);
		return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
	}

	public static Vector2 randomOnCircle(float r, Vector3 center) {
		return (Vector2)center + randomOnCircle(r);
	}

	public static Vector2 randomInAabb(Vector2 min, Vector2 max) {
		return new Vector2(Random.Range(min.x, max.x), Random.Range(min.y, max.y));
	}

	/// <summary>
	/// Eases 0 to 1 as 3t² - 2t³; t is clamped to 0..1 first.
	/// </summary>
	public static float smoothStep(float t) {
		return Mathf.SmoothStep(0f, 1f, t);
	}

	// ==== effects and colours ====

	/// <summary>
	/// Spawns the effect from the pool at pos, attached to parent when one is given, and plays it.
	/// A null prefab does nothing.
	/// </summary>
	public static void playParticleSystem(GameObject prefab, Vector3 pos, GameObject parent) {
		if (prefab == null) return;
		GameObject obj = prefab.Spawn(parent == null ? null : parent.transform, pos);
		foreach (ParticleSystem p in obj.GetComponentsInChildren<ParticleSystem>()) {
			p.Play();
		}
	}

	/// <summary>
	/// Tints the material of the object's own renderer.
	/// </summary>
	public static void setMaterialColor(GameObject obj, Color color) {
		obj.GetComponent<Renderer>().material.color = color;
	}

	/// <summary>
	/// Shows the whole texture in the image, pivot at the corner as EquipPanel.setIcon does.
	/// </summary>
	public static void setImageSprite(Image image, Texture2D tex) {
		image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
	}

	/// <summary>
	/// Sets the alpha of the object's graphic (an Image, or a Text), keeping its colour.
	/// </summary>
	public static void setImageAlpha(GameObject obj, float a) {
		setImageAlpha(obj.GetComponent<Graphic>(), a);
	}

	public static void setImageAlpha(Graphic g, float a) {
		Color c = g.color;
		c.a = a;
		g.color = c;
	}

	public static void setTextAlpha(GameObject obj, float a) {
		setImageAlpha(obj.GetComponent<Text>(), a);
	}

	/// <summary>
	/// Colours the object's Image and the Text on it or under it, whichever it has.
	/// </summary>
	public static void setImageTextColor(GameObject obj, Color color) {
		Image image = obj.GetComponent<Image>();
		if (image != null) image.color = color;
		Text text = obj.GetComponentInChildren<Text>();
		if (text != null) text.color = color;
	}

	/// <summary>
	/// Fades the image from its current alpha to alpha over seconds of unscaled time, ending
	/// exactly on alpha.
	/// </summary>
	public static IEnumerator changeImageAlphaCr(Image image, float alpha, float seconds) {
		float a0 = image.color.a;
		float t = 0f;
		while (t < seconds) {
			setImageAlpha(image, Mathf.Lerp(a0, alpha, t / seconds));
			yield return null;
			t += Time.unscaledDeltaTime;
		}
		setImageAlpha(image, alpha);
	}

	/// <summary>
	/// Writes str into the text one character per perChar seconds of unscaled time.
	/// </summary>
	public static IEnumerator changeTextStreamCr(Text text, string str, float perChar) {
		text.text = "";
		float t = 0f;
		int n = 0;
		while (n < str.Length) {
			yield return null;
			t += Time.unscaledDeltaTime;
			n = Mathf.Min(str.Length, (int)(t / perChar));
			text.text = str.Substring(0, n);
		}
	}

	/// <summary>
	/// True when the game's language is Japanese; every other language shows English.
	/// </summary>
	public static bool isJapaneseEnvironment() {
		return LanguageManager.CurrentLanguage == SystemLanguage.Japanese;
	}

	// ==== selection and navigation ====

	/// <summary>
	/// Selects obj in the EventSystem; null clears the selection.
	/// </summary>
	public static void selectGameObject(GameObject obj) {
		EventSystem.current.SetSelectedGameObject(obj);
	}

	public static void selectGameObject(string name) {
		selectGameObject(GameObject.Find(name));
	}

	public static void deselectGameObject() {
		EventSystem.current.SetSelectedGameObject(null);
	}

	public static GameObject getSelectedGameObject() {
		return EventSystem.current.currentSelectedGameObject;
	}

	public static bool isSelectedGameObject(GameObject obj) {
		return EventSystem.current.currentSelectedGameObject == obj;
	}

	/// <summary>
	/// Links left and right to each other; their up and down links are kept.
	/// </summary>
	public static void setHorizontalNavi(Button left, Button right) {
		Navigation n = left.navigation;
		n.mode = Navigation.Mode.Explicit;
		n.selectOnRight = right;
		left.navigation = n;

		n = right.navigation;
		n.mode = Navigation.Mode.Explicit;
		n.selectOnLeft = left;
		right.navigation = n;
	}

	public static void setUpNavi(Button from, Button target) {
		Navigation n = from.navigation;
		n.mode = Navigation.Mode.Explicit;
		n.selectOnUp = target;
		from.navigation = n;
	}

	public static void setDownNavi(Button from, Button target) {
		Navigation n = from.navigation;
		n.mode = Navigation.Mode.Explicit;
		n.selectOnDown = target;
		from.navigation = n;
	}

	public static void setButtonEnabled(GameObject obj, bool enabled) {
		obj.GetComponent<Button>().enabled = enabled;
	}
}
