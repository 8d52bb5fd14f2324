/// <summary>
/// The time displays of a checkpoint: shown and hidden with it, updated each frame while its
/// section is the one being ridden, and told to show the result when the section is finished.
/// </summary>
public interface IMenuActions
{
	void Show();

	void Hide();

	void UpdateRunningTime();

	void ShowSectionResult();
}
