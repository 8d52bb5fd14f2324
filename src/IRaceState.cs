/// <summary>
/// A race state with blocking, visibility and priority, started by Begin and stopped by End.
/// </summary>
public interface IRaceState
{
	bool IsBlocking { get; }

	bool IsVisible { get; }

	int Priority { get; }

	void Begin();

	void End();
}
