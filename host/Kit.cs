// Helpers for the scene builders: objects, components and inspector values as a scene file holds them.
using System;
using UnityEngine;

namespace Host
{
	public static class Kit
	{
		/// <summary>
		/// The object is parented with its local values kept, then deactivated if asked, so an
		/// inactive object is already under its parent when it is switched off.
		/// </summary>
		public static GameObject Obj(string name, GameObject parent = null, bool active = true)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent.transform, false);
			if (!active) go.SetActive(false);
			return go;
		}

		/// <summary>
		/// The values run right after AddComponent, inside the same call, so the caller gets the
		/// component already filled in.
		/// </summary>
		public static T Add<T>(GameObject go, Action<T> values = null) where T : Component
		{
			T c = go.AddComponent<T>();
			if (values != null) values(c);
			return c;
		}

		public static UILabel Label(GameObject parent, string name, string text = "", bool active = true)
		{
			UILabel label = Add<UILabel>(Obj(name, parent, active));
			label.text = text;
			return label;
		}

		public static UISprite Sprite(GameObject parent, string name, string sprite = "", bool active = true)
		{
			UISprite s = Add<UISprite>(Obj(name, parent, active));
			s.spriteName = sprite;
			return s;
		}

		// A button whose click runs the given handlers, as the inspector wired them.
		public static UIButton Button(GameObject parent, string name, MonoBehaviour target, params string[] methods)
		{
			GameObject go = Obj(name, parent);
			Add<SphereCollider>(go).enabled = false;
			UIButton b = Add<UIButton>(go);
			// Each method name becomes its own onClick delegate on the same target, in the order
			// given; with no names the button has no handlers.
			foreach (string m in methods) b.onClick.Add(new EventDelegate(target, m));
			return b;
		}

		public static AudioSource Audio(GameObject parent, string name)
		{
			return Add<AudioSource>(Obj(name, parent));
		}

		public static AudioClip Clip(string name)
		{
			return new AudioClip { name = name };
		}

		/// <summary>
		/// Clips("voice", 3) gives clips named voice0, voice1 and voice2. A count of 0 gives an
		/// empty array, and a negative count throws.
		/// </summary>
		public static AudioClip[] Clips(string prefix, int count)
		{
			AudioClip[] clips = new AudioClip[count];
			for (int i = 0; i < count; i++) clips[i] = Clip(prefix + i);
			return clips;
		}
	}
}
