namespace RewiredConsts {

	/// <summary>
	/// <para>Actions</para>
	/// </summary>
	public static class Action {

	/// <summary>
	/// Go back in menu
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Go back in menu")]
		public const int UI_CANCEL = 4;
	/// <summary>
	/// Enter menu select menu point
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Enter menu select menu point")]
		public const int UI_SUBMIT = 5;
	/// <summary>
	/// Context Action 1
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Context Action 1")]
		public const int UI_ACTION_1 = 17;
	/// <summary>
	/// Context Action 2
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Context Action 2")]
		public const int UI_ACTION_2 = 18;
	/// <summary>
	/// Menu navigation left
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Menu navigation left")]
		public const int UI_HORIZONTAL = 6;
	/// <summary>
	/// Menu navigation right
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Menu navigation right")]
		public const int UI_VERTICAL = 9;
	/// <summary>
	/// Action0
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Action0")]
		public const int UI_LEFT = 10;
	/// <summary>
	/// Action0
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Action0")]
		public const int UI_RIGHT = 13;
	/// <summary>
	/// Action0
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Action0")]
		public const int UI_UP = 12;
	/// <summary>
	/// Action0
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Action0")]
		public const int UI_DOWN = 11;
	/// <summary>
	/// Primary Navigation Left
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Primary Navigation Left")]
		public const int UI_NAVI_PRIMARY_LEFT = 19;
	/// <summary>
	/// Primary Navigation Right
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Primary Navigation Right")]
		public const int UI_NAVI_PRIMARY_RIGHT = 22;
	/// <summary>
	/// Secondary Navigation Left
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Secondary Navigation Left")]
		public const int UI_NAVI_SECONDARY_LEFT = 21;
	/// <summary>
	/// Secondary Navigation Right
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Menu Actions", friendlyName = "Secondary Navigation Right")]
		public const int UI_NAVI_SECONDARY_RIGHT = 20;
	/// <summary>
	/// Make player jump
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Make player jump")]
		public const int JUMP = 2;
	/// <summary>
	/// Makes player faster
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Makes player faster")]
		public const int BOOST = 15;
	/// <summary>
	/// Player Acceleration Braking
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Player Acceleration Braking")]
		public const int ACCELERATION_AXIS = 3;
	/// <summary>
	/// Steer (turn left or right, player view)
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Steer (turn left or right, player view)")]
		public const int STEER_RELATIVE_AXIS = 14;
	/// <summary>
	/// Turns player to specified direction, camera view
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Turns player to specified direction, camera view")]
		public const int STEER_ABSOLUTE_VERTICAL_AXIS = 1;
	/// <summary>
	/// Turns player to specified direction, camera view
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Turns player to specified direction, camera view")]
		public const int STEER_ABSOLUTE_HORIZONTAL_AXIS = 0;
	/// <summary>
	/// Mouse Button for acceleration
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Mouse Button for acceleration")]
		public const int MOUSE_ACCELERATE = 29;
	/// <summary>
	/// Mouse Button for braking
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Mouse Button for braking")]
		public const int MOUSE_BRAKE = 30;
	/// <summary>
	/// Take a screenshot
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Take a screenshot")]
		public const int SCREENSHOT = 16;
	/// <summary>
	/// Show debug overlay
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Show debug overlay")]
		public const int DEBUG_OVERLAY_TOGGLE = 23;
	/// <summary>
	/// Reset player to checkpoint
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Reset player to checkpoint")]
		public const int RESET_PLAYER = 25;
	/// <summary>
	/// Reset game
	/// </summary>
		[Rewired.Dev.ActionIdFieldInfo( categoryName = "Game Play", friendlyName = "Reset game")]
		public const int RESET_GAME = 24;
	}

	/// <summary>
	/// <para>Action categories</para>
	/// </summary>
	public static class Category {
		/// <summary>
		/// Category ids are not contiguous; 1 is unused here.
		/// </summary>
		public const int DEFAULT = 0;
		public const int GAMEPLAY = 2;
	}

	/// <summary>
	/// <para>Layouts</para>
	/// </summary>
	public static class Layout {
		/// <summary>
		/// Layout ids are per controller type, so the same number can mean different layouts for
		/// different devices.
		/// </summary>
		public static class CustomController {
			public const int DEFAULT = 0;
		}

		public static class Joystick {
			/// <summary>
			/// Joystick layout ids skip values; use the constants rather than counting.
			/// </summary>
			public const int DEFAULT = 0;
			/// <summary>
			/// Steering Absolute
			/// </summary>
			public const int STEERINGABSOLUTE = 6;
			/// <summary>
			/// Steering Relative
			/// </summary>
			public const int STEERINGRELATIVE = 8;
			/// <summary>
			/// Steering Relative Inverted
			/// </summary>
			public const int STEERINGRELATIVEINVERTED = 9;
		}

		public static class Keyboard {
			/// <summary>
			/// Text input is 3, after the inverted and no-steering layouts at 1 and 2.
			/// </summary>
			public const int DEFAULT = 0;
			public const int TEXTINPUT = 3;
			/// <summary>
			/// Default Inverted
			/// </summary>
			public const int DEFAULTINVERTED = 1;
			/// <summary>
			/// Default Without Steering
			/// </summary>
			public const int DEFAULTWITHOUTSTEERING = 2;
		}

		public static class Mouse {
			/// <summary>
			/// Mouse has only the default layout 0.
			/// </summary>
			public const int DEFAULT = 0;
		}
	}

	/// <summary>
	/// <para>Players</para>
	/// </summary>
	public static class Player {
		/// <summary>
		/// System 
		/// </summary>
		[Rewired.Dev.PlayerIdFieldInfo(friendlyName = "System")]
		public const int SYSTEM = 9999999;
		/// <summary>
		/// Wraps player id 0. Use this instead of 0 when referring to Player 0.
		/// </summary>
		[Rewired.Dev.PlayerIdFieldInfo(friendlyName = "First Player")]
		public const int PLAYER0 = 0;
		/// <summary>
		/// Wraps player id 1. Use this instead of 1 when referring to Player 1.
		/// </summary>
		[Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Second Player")]
		public const int PLAYER1 = 1;
		/// <summary>
		/// Wraps player id 2. Use this instead of 2 when referring to Player 2.
		/// </summary>
		[Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Third Player")]
		public const int PLAYER2 = 2;
		/// <summary>
		/// Wraps player id 3. Use this instead of 3 when referring to Player 3.
		/// </summary>
		[Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Fourth Player")]
		public const int PLAYER3 = 3;
	}

}
