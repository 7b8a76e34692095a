// Stand-in for EZ Object Pools: a pool of copies of a template object, handed out active at a
// place, that its pooled objects go back to when they deactivate.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
	public class EZObjectPool : MonoBehaviour
	{
		public GameObject Template;
		public int PoolSize = 10;
		public bool AutoResize;
		public bool InstantiateOnAwake = true;

		private readonly List<GameObject> _objects = new List<GameObject>();

		private void Awake()
		{
			if (InstantiateOnAwake) for (int i = 0; i < PoolSize; i++) NewObject();
		}

		private GameObject NewObject()
		{
			var go = Instantiate(Template, transform);
			go.SetActive(false);
			foreach (var pooled in go.GetComponents<PooledObject>()) pooled.ParentPool = this;
			_objects.Add(go);
			return go;
		}

		public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
		{
			obj = _objects.Find(o => o != null && !o.activeSelf);
			if (obj == null && (AutoResize || _objects.Count < PoolSize)) obj = NewObject();
			if (obj == null) return false;
			obj.transform.position = pos;
			obj.transform.rotation = rot;
			obj.SetActive(true);
			return true;
		}
	}

	public class PooledObject : MonoBehaviour
	{
		public EZObjectPool ParentPool;

		public virtual void Disable() { gameObject.SetActive(false); }
	}
}
