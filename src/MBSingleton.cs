using System;
using UnityEngine;

/// <summary>
/// Single instance reached through Instance: the one in the scene, or else one made on first use,
/// from the class's [Prefab] when it has one, or as a new object of its own.
/// </summary>
public class MBSingleton<T> : MonoBehaviour where T : MonoBehaviour {
    static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<T>();
            }
            if (instance == null) {
                PrefabAttribute prefab = (PrefabAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(PrefabAttribute));
                if (prefab != null) {
                    GameObject obj = Instantiate(Resources.Load<GameObject>(prefab.name));
                    instance = obj.GetComponent<T>();
                    if (prefab.persistent) {
                        DontDestroyOnLoad(obj);
                    }
                } else {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
