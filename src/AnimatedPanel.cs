/*
 * Shows and hides a panel made of a title card and an animated list. Showing activates the object,
 * then a coroutine hands the callback to the list and fades the header in; hiding withdraws the
 * callback and fades the header out.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AnimatedPanel : MonoBehaviour, ICompletionNotifier
{
	private bool m_isShown;
	[SerializeField]
	private TitleCard m_animatedHeader;
	[SerializeField]
	private AnimatedList m_animatedList;
	private RectTransform m_rectTransform;
	public void AddCompletionCallback(Action onComplete)
	{
		base.gameObject.SetActive(true);
		StartCoroutine(ShowPanelRoutine(onComplete));
	}
	public void RemoveCompletionCallback(Action onComplete)
	{
		StartCoroutine(HidePanelRoutine(onComplete));
	}
	private IEnumerator ShowPanelRoutine(Action onComplete)
	{
		// The list, not the header, is given the callback, so completion is tied to the list's
		// animation.
		m_animatedList.AddCompletionCallback(onComplete);
		m_animatedHeader.FadeIn();
		yield return null;
	}
	private IEnumerator HidePanelRoutine(Action onComplete)
	{
		m_animatedList.RemoveCompletionCallback(onComplete);
		m_animatedHeader.FadeOut();
		yield return null;
	}
}
