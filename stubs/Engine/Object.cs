// Stand-in for the Unity engine: UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform. Components are plain objects; the player loop (PlayerLoop.cs) calls their Awake, Start,
// Update and OnDestroy by name, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed_;
        public string name { get; set; }

        public static implicit operator bool(Object exists) { return exists is not null && !exists.destroyed_; }

        public static void Destroy(Object obj) { DestroyObject(obj); }

        public static void DestroyObject(Object obj)
        {
            if (obj is GameObject go) { PlayerLoop.DestroyGameObject(go); }
            else if (obj is Component c) { PlayerLoop.DestroyComponent(c); }
        }

        /// <summary>A new object in the scene built from a prefab asset.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            // Rebuilds the object from the prefab's bytes alone, so changes made to the original
            // are not copied, unlike Unity, which clones the object as it stands.
            return AssetBundle.Build(original.name, original.prefab_, false);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) { go.persistent_ = true; }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components_ = new List<Component>();
        internal bool persistent_;
        private bool active_ = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        /// <summary>An asset (a loaded prefab) is not in the scene: nothing runs or destroys it.</summary>
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            asset_ = asset;
            if (!asset) { PlayerLoop.AddGameObject(this); }
        }

        /// <summary>For a prefab asset: the data Instantiate builds a copy from.</summary>
        internal byte[] prefab_;
        private readonly bool asset_;

        public Transform transform { get; }
        public int layer { get; set; }
        public bool activeSelf { get { return active_; } }
        public bool activeInHierarchy
        {
            get { return active_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) { active_ = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            c.name = name;
            components_.Add(c);
            if (!asset_) { PlayerLoop.AddComponent(c); }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components_) { if (c is T t) { return t; } }
            return default;
        }

        /// <summary>
        /// Includes components on inactive children, which Unity's GetComponentsInChildren() skips
        /// unless includeInactive is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> list)
        {
            foreach (var c in go.components_) { if (c is T t) { list.Add(t); } }
            foreach (var child in go.transform.children_) { Collect(child.gameObject, list); }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && !destroyed_ && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children_ = new List<Transform>();
        private Transform parent_;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // World position is only the sum of the local positions; Unity also applies each
            // parent's rotation and scale.
            get { return parent_ == null ? localPosition : parent_.position + localPosition; }
            set { localPosition = parent_ == null ? value : value - parent_.position; }
        }

        public Transform parent
        {
            get { return parent_; }
            set
            {
                parent_?.children_.Remove(this);
                // The local position is kept, so the world position moves; Unity's parent setter
                // keeps the world position instead.
                parent_ = value;
                parent_?.children_.Add(this);
            }
        }
    }
}
