/*
 * Holds a dialog's confirm and cancel actions. Resolve runs the one matching the choice, then
 * ClearActions empties both and reinitialises the window, so each stored action fires at most
 * once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class DialogBox : WindowBase
{
	[SerializeField]
	private Text m_dialogHeading;
	[SerializeField]
	private Text m_dialogDescription;
	private Action m_onConfirm;
	private Action m_onCancel;
	public void Show(string heading, string description, Action onConfirm)
	{
		// onConfirm is passed in both callback positions.
		Show(heading, description, onConfirm, onConfirm);
	}
	public void ClearActions()
	{
		m_onConfirm = null;
		m_onCancel = null;
		InitializeWindow();
	}
	public void Resolve(bool confirmed)
	{
		if (confirmed)
		{
			if (m_onConfirm != null)
			{
				m_onConfirm();
			}
		}
		else if (m_onCancel != null)
		{
			m_onCancel();
		}
		ClearActions();
	}
}
