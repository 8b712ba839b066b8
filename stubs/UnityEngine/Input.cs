// Stand-in for Unity (UnityEngine): Input reports what the host sets (mouse, touches, keys, axes); nothing unless it does.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		static readonly HashSet<string> keys = new HashSet<string>(), keysBefore = new HashSet<string>(), keysNow = new HashSet<string>();
		static readonly bool[] buttons = new bool[3], buttonsBefore = new bool[3], buttonsNow = new bool[3];
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static bool touchSupported { get; set; }
		public static bool multiTouchEnabled { get; set; } = true;

		// The host's side: what the player does this frame.
		public static void SetMousePosition(Vector3 position) { mousePosition = position; }
		public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
		public static void SetKey(string name, bool down) { if (down) keys.Add(name); else keys.Remove(name); }
		public static void SetKey(KeyCode key, bool down) { SetKey(KeyName(key), down); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetTouches(params Touch[] touches) { touchList = touches ?? new Touch[0]; }

		internal static void BeginFrame()
		{
			keysBefore.Clear();
			keysBefore.UnionWith(keysNow);
			keysNow.Clear();
			keysNow.UnionWith(keys);
			for (int i = 0; i < buttons.Length; i++)
			{
				buttonsBefore[i] = buttonsNow[i];
				buttonsNow[i] = buttons[i];
			}
		}

		static string KeyName(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.Escape: return "escape";
				case KeyCode.Space: return "space";
				case KeyCode.Return: return "return";
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				default: return key.ToString().ToLowerInvariant();
			}
		}

		public static bool GetKey(string name) { return keysNow.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(KeyName(key)); }
		public static bool GetKeyDown(string name) { return keysNow.Contains(name) && !keysBefore.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(KeyName(key)); }
		public static bool GetKeyUp(string name) { return !keysNow.Contains(name) && keysBefore.Contains(name); }
		public static bool GetKeyUp(KeyCode key) { return GetKeyUp(KeyName(key)); }
		/// <summary>
		/// Reads the key of that name, while Unity maps button names to virtual buttons set in the
		/// Input Manager.
		/// </summary>
		public static bool GetButton(string name) { return GetKey(name); }
		public static bool GetButtonDown(string name) { return GetKeyDown(name); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		/// <summary>
		/// Same as GetAxis here, while in Unity GetAxis is smoothed for keys and GetAxisRaw is not.
		/// </summary>
		public static float GetAxisRaw(string name) { return GetAxis(name); }

		public static bool GetMouseButton(int button) { return buttonsNow[button]; }
		public static bool GetMouseButtonDown(int button) { return buttonsNow[button] && !buttonsBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttonsNow[button] && buttonsBefore[button]; }

		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
	}
}
