/*
 * Downloads a text block once at Initialize and shows it in the panel whenever the panel is shown
 * and the download has succeeded. If the download finishes while the panel is already shown, it
 * reveals the content right away.
 */
using Pelnevia.CommonInterfaces;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;

public class UpdateTextPanel : MonoBehaviour, IFeaturePanel
{
	[SerializeField]
	private TextMeshProUGUI m_updateTextField;

	[SerializeField]
	private GameObject m_content;

	private bool m_hasText;

	private bool m_isShown;

	public void Initialize()
	{
		StartCoroutine(FetchUpdateText());
    }


	public float Show()
	{
		m_isShown = true;
			// Before the download succeeds, Show only records that the panel is visible;
			// FetchUpdateText then calls Show again once the text arrives.
			if (m_hasText)
			{
				m_content.SetActive(true);
			}
		return 0f;
    }

    public float Hide()
	{
		m_isShown = false;
		m_content.SetActive(false);
		return 0f;
    }

    private IEnumerator FetchUpdateText()
    {
		if (m_hasText)
		{
			yield break;
		}
		UnityWebRequest request = UnityWebRequest.Get(UrlProvider.GetUrl("c8e6f3c4ac77493f909d20d683d06ded75e8dd70"));
		yield return request.Send();
		// The request counts as a success only if there is no network error and the error string
		// is empty. On failure the field text is left unchanged and the content stays hidden.
		if (!request.isNetworkError && string.IsNullOrEmpty(request.error))
		{
			m_updateTextField.text = request.downloadHandler.text;
			m_hasText = true;
			if (m_isShown)
			{
				Show();
			}
		}
		else
		{
			m_hasText = false;
		}
		request.Dispose();
	}
}
