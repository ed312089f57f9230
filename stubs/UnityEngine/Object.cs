// Stand-in for the Unity engine: objects, components and transforms of the one scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Object {
	public string name;
	internal bool dead;

	static Object Alive(Object o) => o is null || o.dead ? null : o;
	public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
	public static bool operator !=(Object a, Object b) => !(a == b);
	public override bool Equals(object o) => o is Object x && this == x;
	public override int GetHashCode() => base.GetHashCode();

	public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
	public static Object[] FindObjectsOfType(Type type) {
		var found = Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		var typed = Array.CreateInstance(type, found.Length);
		Array.Copy(found, typed, found.Length);
		return (Object[])typed;
	}

	public static Object Instantiate(Object original) => Clone((GameObject)original, null);
	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		var copy = Clone((GameObject)original, null);
		copy.transform.localPosition = position;
		copy.transform.localRotation = rotation;
		return copy;
	}
	static GameObject Clone(GameObject original, Transform parent) {
		var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
		copy.transform.parent = parent;
		copy.transform.localPosition = original.transform.localPosition;
		copy.transform.localRotation = original.transform.localRotation;
		foreach (var c in original.components) {
			var k = (Component)c.MemberwiseClone();
			k.gameObject = copy;
			k.started = false;
			copy.components.Add(k);
		}
		foreach (var child in original.transform.children) Clone(child.gameObject, copy.transform);
		return copy;
	}

	/// <summary>Removes a GameObject at the end of the frame, or once the given seconds have passed.</summary>
	public static void Destroy(Object obj, float t = 0) {
		if (obj is GameObject g) Engine.doomed.Add((g, Engine.time + t));
	}
	public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
}

public class Component : Object {
	public GameObject gameObject { get; internal set; }
	public Transform transform => gameObject.transform;
	internal bool started;
}

public class MonoBehaviour : Component {
}

public class GameObject : Object {
	public string tag = "Untagged";
	public readonly Transform transform;
	internal readonly List<Component> components = new();
	internal bool active = true, kept;

	public GameObject(string name) {
		this.name = name;
		transform = new Transform { gameObject = this };
		Engine.scene.Add(this);
	}
	public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
	public void SetActive(bool value) => active = value;
	public T AddComponent<T>() where T : Component, new() {
		var c = new T { gameObject = this };
		components.Add(c);
		return c;
	}
	public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
	public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
	/// <summary>Calls the named method, public or private, on each component that has it.</summary>
	public void SendMessage(string methodName, object value = null) {
		foreach (var c in components.ToList()) Engine.Call(c, methodName, value);
	}
}

/// <summary>Position and rotation, local to the parent; no scale.</summary>
public class Transform : Component {
	Transform parentTransform;
	internal readonly List<Transform> children = new();
	public Vector3 localPosition;
	public Quaternion localRotation = Quaternion.identity;

	public Transform parent {
		get => parentTransform;
		set {
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}
	}
	public Vector3 position {
		get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
		set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
	}
	public Quaternion rotation => parent is null ? localRotation : parent.rotation * localRotation;
	public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
	public void Translate(Vector3 translation) => position += rotation * translation;
	/// <summary>Turns about the object's own axes, in degrees: z first, then x, then y.</summary>
	public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.AngleAxis(eulers.y, Vector3.up)
		* Quaternion.AngleAxis(-eulers.x, Vector3.left) * Quaternion.AngleAxis(eulers.z, Vector3.forward);
	public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);
	public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
}

}
