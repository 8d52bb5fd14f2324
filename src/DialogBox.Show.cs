/*
 * Fills the dialog's heading and description texts, stores the confirm and cancel callbacks, then
 * calls OpenWindow.
 */
using System;

public partial class DialogBox
{
	public void Show(string heading, string description, Action onConfirm, Action onCancel)
	{
		m_dialogHeading.text = heading;
		m_dialogDescription.text = description;
		m_onConfirm = onConfirm;
		m_onCancel = onCancel;
		OpenWindow();
	}
}
