/// <summary>
/// Menu screens implement show, hide and the confirm or cancel response.
/// </summary>
public interface IMenuActions
{
	void Show();

	void Hide();

	void Confirm();

	void Cancel();
}
