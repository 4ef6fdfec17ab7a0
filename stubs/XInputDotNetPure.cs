// Stand-in for XInputDotNetPure, a wrapper of Windows' XInput gamepads: one pad, its state set by the host.
namespace XInputDotNetPure {
	public enum PlayerIndex { One }
	public enum ButtonState { Released, Pressed }
	public struct StickValue { public float X, Y; }
	public struct GamePadThumbSticks { public StickValue Left; }
	public struct GamePadButtons { public ButtonState A; }

	public struct GamePadState {
		public bool IsConnected;
		public GamePadThumbSticks ThumbSticks;
		public GamePadButtons Buttons;
	}

	public static class GamePad {
		public static GamePadState state;
		/// <summary>
		/// Ignores the index, unlike the real library.
		/// </summary>
		public static GamePadState GetState (PlayerIndex playerIndex) => state;
	}
}
