using UnityEngine;

namespace Garrimex
{
	/// <summary>
	/// A prefab read from its package: Ready once its bytes are in, then GetObject makes copies of it.
	/// </summary>
	public class Prefab
	{
		private readonly string name_;
		private GameObject object_;

		public Prefab(string name)
		{
			name_ = name;
		}

		public void SetData(byte[] bytes)
		{
			object_ = AssetBundle.LoadFromMemory(bytes).LoadAsset<GameObject>(name_);
		}

		public bool Ready
		{
			get { return object_ != null; }
		}

		/// <summary>The prefab asset itself.</summary>
		public GameObject Object
		{
			get { return object_; }
		}

		public GameObject GetObject(bool active)
		{
			GameObject obj = UnityEngine.Object.Instantiate(object_);
			obj.SetActive(active);
			return obj;
		}

		public void ReturnObject(GameObject obj)
		{
			UnityEx.Delete(obj);
		}
	}
}
