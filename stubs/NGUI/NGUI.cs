// Stand-in for NGUI (global namespace): root, camera, buttons, event triggers, EventDelegate, NGUITools.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// FixedSizeOnMobiles gives manualHeight on every platform here, where NGUI uses manualHeight only
/// on mobiles, and PixelPerfect takes no minimum or maximum height.
/// </summary>
public class UIRoot : MonoBehaviour
{
	public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

	public Scaling scalingStyle = Scaling.PixelPerfect;
	public int manualHeight = 720;

	public int activeHeight
	{
		get { return scalingStyle == Scaling.PixelPerfect ? Screen.height : manualHeight; }
	}
}

public class UICamera : MonoBehaviour
{
	public Camera cachedCamera { get { return GetComponent<Camera>(); } }
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public void Execute() { if (callback != null) callback(); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		var del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		Add(list, callback);
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (var del in list.ToArray())
			del.Execute();
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled)
			EventDelegate.Execute(onClick);
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();

	void OnPress(bool pressed)
	{
		if (pressed)
			EventDelegate.Execute(onPress);
	}
}

public static class NGUITools
{
	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		var c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}

	/// <summary>The first camera that draws the layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (var camera in Camera.allCameras)
			if ((camera.cullingMask & (1 << layer)) != 0)
				return camera;
		return null;
	}

	public static bool GetActive(this GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}
}
