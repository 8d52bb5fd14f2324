using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Texts in the language of the options, switched at once when the language changes.
/// </summary>
public class LocalizationTests
{
	private static void StoreLanguage(LocalizationManager.Language language)
	{
		SettingsManager.Settings.Data.Game.Language = language;
		SettingsTests.NewStart();
	}

	private static TextMeshProUGUI Label(string key)
	{
		var label = new GameObject("Label_" + key);
		label.AddComponent<LocalizedTextMeshPro>().SetLocaKey(key);
		return label.GetComponent<TextMeshProUGUI>();
	}

	[Fact]
	public void LabelsShowTheStoredLanguageAndFollowAnAppliedSwitch()
	{
		using (var h = new GameHarness())
		{
			SettingsTests.NewStart();
			StoreLanguage(LocalizationManager.Language.de);
			ManagedBehaviour.AddSingleton<LocalizationManager>(new GameObject("Managers"));
			TextMeshProUGUI time = Label("GENERIC_TIME");
			TextMeshProUGUI unknown = Label("NO_SUCH_TEXT");
			h.Frames(1);
			Assert.Equal("Zeit", time.text);

			SettingsManager.Settings.LoadState = InitState2.Open;
			SettingsTests.Entry("OPTIONS_GAME_LANGUAGE").SetValue((int)LocalizationManager.Language.en);
			SettingsManager.Settings.Data.SaveChanges();

			Assert.Equal("Time", time.text);
			Assert.Equal("#NO_SUCH_TEXT", unknown.text);
		}
	}

	[Fact]
	public void BackFromTheSettingsTakesAnUnappliedLanguageBack()
	{
		using (var h = new GameHarness())
		{
			SettingsTests.NewStart();
			ManagedBehaviour.AddSingleton<LocalizationManager>(new GameObject("Managers"));
			TextMeshProUGUI time = Label("GENERIC_TIME");
			h.Frames(1);

			SettingsManager.Settings.LoadState = InitState2.Open;
			SettingsTests.Entry("OPTIONS_GAME_LANGUAGE").SetValue((int)LocalizationManager.Language.de);
			Assert.Equal("Zeit", time.text);
			SettingsManager.Settings.Data.ResetPlayerProfile();

			Assert.Equal("Time", time.text);
			Assert.Equal(LocalizationManager.Language.en, SettingsManager.Settings.Data.Game.Language);
		}
	}

	[Fact]
	public void TheLanguageChoicesAreTheTableLanguagesOnly()
	{
		using (var h = new GameHarness())
		{
			SettingsTests.NewStart();
			Assert.Equal(new[] { "en", "de" }, SettingsTests.Entry("OPTIONS_GAME_LANGUAGE").ReferenceBinding.Choices.Choices.Keys.ToArray());
		}
	}
}
