// Stand-in for the NGUI UI library: written for this project, not NGUI's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Widgets: they only hold the values the scripts set and read.
public class UIWidget : MonoBehaviour {
	public enum Pivot { Center }
	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	public int width = 100;
	public int height = 100;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget {
	public string text = "";
	public int fontSize = 16;
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;
}

public class UITexture : UIWidget { }

public class UIProgressBar : MonoBehaviour {
	[SerializeField] private float mValue = 1f;
	[SerializeField] private float mAlpha = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp(value, 0f, 1f); } }
	public float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UISlider : UIProgressBar {
}

// No OnClick method here: UICamera.Click runs onClick itself after sending "OnClick".
public class UIButton : MonoBehaviour {
	[SerializeField] private bool mIsEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public bool isEnabled { get { return mIsEnabled; } set { mIsEnabled = value; } }
}

// No OnPress method here: UICamera.Press runs onPress/onRelease itself.
public class UIEventTrigger : MonoBehaviour {
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
}

// A handler set in the inspector: a method (no parameters, any access) on a behaviour.
[Serializable]
public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate() {}
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	// False when the target is gone (destroyed or null) or has no such method.
	public bool Execute() {
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = target.GetType(); t != null; t = t.BaseType) {
			MethodInfo m = t.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
			if (m == null) continue;
			try { m.Invoke(target, null); }
			catch (TargetInvocationException e) { Debug.LogError("Exception in " + this + ": " + (e.InnerException ?? e)); }
			return true;
		}
		Debug.Log("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
		return false;
	}

	public static void Execute(List<EventDelegate> list) {
		if (list == null) return;
		foreach (EventDelegate d in new List<EventDelegate>(list))
			if (d != null) d.Execute();
	}

	public override string ToString() { return (target == null ? "(none)" : target.GetType().Name) + "." + methodName; }
}

// The player's finger on the UI, used by the host.
public static class UICamera {
	public static bool Click(GameObject go) {
		if (go == null || !go.activeInHierarchy) return false;
		UIButton button = go.GetComponent<UIButton>();
		// A button whose component is disabled does not respond, as in NGUI.
		if (button != null && (!button.isEnabled || !button.enabled)) return false;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		if (button != null) EventDelegate.Execute(button.onClick);
		return true;
	}

	public static bool Press(GameObject go, bool pressed) {
		if (go == null || !go.activeInHierarchy) return false;
		go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
		UIEventTrigger trigger = go.GetComponent<UIEventTrigger>();
		if (trigger != null) EventDelegate.Execute(pressed ? trigger.onPress : trigger.onRelease);
		return true;
	}
}

// Plays while enabled: waits `delay` once (after the first start or a reset), then moves
// tweenFactor to the end at 1/duration per second, then disables itself and runs onFinished.
public abstract class UITweener : MonoBehaviour {
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public float tweenFactor;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	[SerializeField] private bool mForward = true;
	[SerializeField] private bool mStarted;
	[SerializeField] private float mWaited;

	protected virtual void Update() {
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted) { mStarted = true; mWaited = 0f; }
		if (mWaited < delay) {
			mWaited += dt;
			if (mWaited < delay) return;
		}
		if (duration <= 0f) tweenFactor = mForward ? 1f : 0f;
		else tweenFactor = Mathf.Clamp(tweenFactor + (mForward ? dt : -dt) / duration, 0f, 1f);
		bool finished = mForward ? tweenFactor >= 1f : tweenFactor <= 0f;
		Sample(tweenFactor, finished);
		if (!finished) return;
		enabled = false;
		EventDelegate.Execute(new List<EventDelegate>(onFinished));
	}

	public void PlayForward() { mForward = true; enabled = true; }
	public void PlayReverse() { mForward = false; enabled = true; }

	public void ResetToBeginning() {
		mStarted = false;
		mWaited = 0f;
		tweenFactor = mForward ? 0f : 1f;
		Sample(tweenFactor, false);
	}

	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp(factor, 0f, 1f)); }

	protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener {
	public float from = 1f;
	public float to = 1f;
	protected override void OnUpdate(float factor) {
		float a = Mathf.Lerp(from, to, factor);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) { widget.alpha = a; return; }
		UIProgressBar bar = GetComponent<UIProgressBar>();
		if (bar != null) bar.alpha = a;
	}
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;
	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenRotation : UITweener {
	public Vector3 from;
	public Vector3 to;
	protected override void OnUpdate(float factor) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
