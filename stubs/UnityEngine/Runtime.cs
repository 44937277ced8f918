// Stand-in for the Unity engine, written from how this game's scripts call it:
// time, input, the screen, the application and the log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { Minus, KeypadMinus, Equals, KeypadPlus, Tab, LeftShift, Space }

	public static class Input
	{
		// what the host holds down now; a frame compares it with what the last frame saw
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static bool mouseButton;
		public static float scrollWheel;
		public static Vector3 mousePosition;
		static HashSet<KeyCode> frameKeys = new HashSet<KeyCode>(), lastFrameKeys = new HashSet<KeyCode>();
		static bool frameMouse, lastFrameMouse;
		static float frameWheel;

		internal static void NextFrame()
		{
			lastFrameKeys = frameKeys;
			frameKeys = new HashSet<KeyCode>(keys);
			lastFrameMouse = frameMouse;
			frameMouse = mouseButton;
			frameWheel = scrollWheel;
			scrollWheel = 0f;
		}

		internal static void Clear()
		{
			keys.Clear();
			mouseButton = false;
			NextFrame();
			NextFrame();
		}

		public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? frameWheel : 0f;
		public static bool GetKey(KeyCode key) => frameKeys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => frameKeys.Contains(key) && !lastFrameKeys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !frameKeys.Contains(key) && lastFrameKeys.Contains(key);
		/// <summary>
		/// Only button 0 is tracked here; Unity also reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && frameMouse;
		public static bool GetMouseButtonDown(int button) => button == 0 && frameMouse && !lastFrameMouse;
		public static bool GetMouseButtonUp(int button) => button == 0 && !frameMouse && lastFrameMouse;
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Application
	{
		public static bool isWebPlayer;
		public static bool quitCalled { get; internal set; }

		/// <summary>
		/// This stub only sets the flag that the host's loops check, whereas Unity ends the player.
		/// </summary>
		public static void Quit() { quitCalled = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
