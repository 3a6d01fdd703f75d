// Stands in for the Lv1 utility library: an object pool keyed by prefab.
using System.Collections.Generic;
using UnityEngine;

namespace Lv1
{
	/// <summary>
	/// Spawn reuses an inactive instance of the prefab, or instantiates one; Recycle puts a spawned
	/// instance back, inactive. Objects destroyed meanwhile (a scene load) are skipped.
	/// </summary>
	public static class ObjectPool
	{
		// prefab -> inactive instances waiting for reuse
		static Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
		// spawned instance -> its prefab
		static Dictionary<GameObject, GameObject> prefabs = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);

		public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
		{
			List<GameObject> list = pool(prefab);
			GameObject obj = null;
			while (obj == null && list.Count > 0) {
				obj = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				if (obj == null) prefabs.Remove(obj);
			}
			if (obj == null) {
				obj = Object.Instantiate(prefab, position, prefab.transform.rotation, parent);
				prefabs[obj] = prefab;
			} else {
				obj.transform.SetParent(parent);
				obj.transform.position = position;
			}
			obj.SetActive(true);
			return obj;
		}

		public static void Recycle(this GameObject obj)
		{
			GameObject prefab;
			if (!prefabs.TryGetValue(obj, out prefab)) {
				// Not from a pool: it just goes.
				Object.Destroy(obj);
				return;
			}
			obj.SetActive(false);
			List<GameObject> list = pool(prefab);
			if (!list.Exists(o => ReferenceEquals(o, obj))) list.Add(obj);
		}

		public static int CountPooled(this GameObject prefab)
		{
			List<GameObject> list = pool(prefab);
			foreach (GameObject o in list) {
				if (o == null) prefabs.Remove(o);
			}
			list.RemoveAll(o => o == null);
			return list.Count;
		}

		static List<GameObject> pool(GameObject prefab)
		{
			List<GameObject> list;
			if (!pooled.TryGetValue(prefab, out list)) {
				list = new List<GameObject>();
				pooled[prefab] = list;
			}
			return list;
		}
	}
}
