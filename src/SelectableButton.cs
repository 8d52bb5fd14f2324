using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Uses background image for the default state and then a second sprite to display the selected state if the UI element gained selection
/// </summary>
public abstract class SelectableButton : MonoBehaviour
{
	public Sprite NormalSprite;
	public Sprite HighlightSprite;

	/// <summary>
	/// Called when the element gains selection.
	/// </summary>
	public abstract void OnSelect();

	/// <summary>
	/// Called when the element loses selection.
	/// </summary>
	public abstract void OnDeselect();

	/// <summary>
	/// Called when the element gains highlight.
	/// </summary>
	public abstract void OnHighlight();

	/// <summary>
	/// Shows the highlight sprite when true, otherwise the normal sprite.
	/// </summary>
	/// <param name="highlighted">True for the highlight sprite, false for the normal one.</param>
	protected void ApplySprite(bool highlighted)
	{
		// Requires an Image on the same object; without one the sprite swap throws.
		var img = GetComponent<Image>();
		if (highlighted)
		{
			img.sprite = HighlightSprite;
		} else
		{
			img.sprite = NormalSprite;
		}
	}
}
