// Plain stand-in for the Unity engine: the objects of a scene, with only the members that the game calls, each doing what Unity does in its plainest form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		/// <summary>
		/// True for any non-null reference; Unity also gives false for a destroyed object.
		/// </summary>
		public static implicit operator bool(Object o) => o is not null;

		// A copy in the scene at that place and rotation: tag kept, each component copied member by member and bound to the copy.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject is accepted and only its own components are copied, while Unity
			// copies the whole hierarchy. Child objects are not copied here, and cloned fields
			// still point at the source's objects.
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.components.Where(c => c is not Transform))
			{
				var clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			UnityHost.Wake(copy);
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Component =>
			UnityHost.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class GameObject : Object
	{
		public string tag;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			UnityHost.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public bool activeSelf => active;

		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			if (value)
			{
				UnityHost.Wake(this);
			}
		}

		public static GameObject FindGameObjectWithTag(string tag) =>
			UnityHost.scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		public void SendMessage(string methodName, object value = null)
		{
			if (!Send(methodName, value))
			{
				// Unity logs an error when no component receives the message; this stub throws
				// instead.
				throw new MissingMethodException(name + " has no receiver for " + methodName);
			}
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			if (!Broadcast(methodName) && options == SendMessageOptions.RequireReceiver)
			{
				throw new MissingMethodException(name + " has no receiver for " + methodName);
			}
		}

		bool Send(string methodName, object value) =>
			components.ToList().Aggregate(false, (found, c) => UnityHost.Call(c, methodName, value) | found);

		bool Broadcast(string methodName) =>
			transform.children.ToList().Aggregate(Send(methodName, null), (found, child) => child.gameObject.Broadcast(methodName) | found);
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour
	{
		// Runs the coroutine at once up to its first yield; the frames run the rest.
		public void StartCoroutine(IEnumerator routine) => UnityHost.Step(routine);
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		// The world place stays, as with Unity's parent.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 forward => rotation * Vector3.forward;
	}
}
