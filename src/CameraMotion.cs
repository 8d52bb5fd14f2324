/// <summary>
/// How the camera treats a tracked body. Riders (Locked or Free) are framed as PLAYER, lock-on
/// zones pull the framing as ENEMY, CHECKPOINT bodies are collected only.
/// </summary>
public enum CameraMotion
{
	PLAYER = 0,
	ENEMY = 1,
	CHECKPOINT = 2,
	Locked = PLAYER,
	Free = PLAYER,
	LockOn = ENEMY
}
