/*
 * Boots the game with a stored language and checks that menu labels follow it and switch as soon
 * as the language setting changes. LocalizedTextMeshPro labels are also built directly from a key,
 * with or without replacement strings. Changing the settings entry retranslates at once, and
 * resetting the profile returns to English. The language choices are checked to be exactly en and
 * de.
 */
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
		// SettingsTests.NewStart is called before and after setting the language; the boot that
		// follows then starts in that language.
		SettingsTests.NewStart();
		SettingsManager.Settings.Data.Game.Language = language;
		SettingsTests.NewStart();
	}

	private static TextMeshProUGUI Label(string key)
	{
		var label = new GameObject("Label_" + key);
		// Only LocalizedTextMeshPro is added, so the TextMeshProUGUI read back below comes with
		// it.
		label.AddComponent<LocalizedTextMeshPro>().SetLocaKey(key);
		return label.GetComponent<TextMeshProUGUI>();
	}

	private static string Text(string path)
	{
		// The first path segment names an active object and the rest is a child path under it, so
		// "StartButton/Label" finds the Label child of StartButton.
		return GameHarness.FindActive(path.Split('/')[0]).transform.Find(path.Substring(path.IndexOf('/') + 1)).GetComponent<TextMeshProUGUI>().text;
	}

	[Fact]
	public void TheMenuStartsInTheStoredLanguageAndSwitchesOnApply()
	{
		using (var h = new GameHarness())
		{
			StoreLanguage(LocalizationManager.Language.de);
			h.Boot();
			Assert.Equal("Spiel starten", Text("StartButton/Label"));
			Assert.Equal("Optionen", Text("SettingsButton/Label"));

			h.Click("SettingsButton");
			Assert.Equal("Spiel", GameHarness.FindActive("CategoryButton_Spiel").GetComponentInChildren<TextMeshProUGUI>().text);
			// With only en and de to choose from, Next moves from de to en; nothing changes until
			// Apply.
			UnityEngine.UI.UIInput.Click(GameHarness.FindActive("SettingsEnum_Sprache").transform.Find("Next").gameObject);
			h.Click("ApplyButton");

			// The button keeps the object name it got in German while its text follows the new
			// language.
			Assert.Equal("Game", GameHarness.FindActive("CategoryButton_Spiel").GetComponentInChildren<TextMeshProUGUI>().text);
			Assert.Equal("Options", GameHarness.FindActive<TitleCard>().transform.Find("Text").GetComponent<TextMeshProUGUI>().text);
			h.Click("BackButton", 120);
			Assert.Equal("Start Game", Text("StartButton/Label"));
			// A key missing from the table shows as # followed by the key.
			Assert.Equal("#NO_SUCH_TEXT", Label("NO_SUCH_TEXT").text);
			h.AssertNoErrors();
		}
	}

	[Fact]
	public void AnInteractiveElementWithoutATextKeepsItsOwn()
	{
		using (var h = new GameHarness())
		{
			SettingsTests.NewStart();
			h.Boot();
			h.Click("SettingsButton");
			InteractiveUiElement category = GameHarness.FindActive("CategoryButton_Game").GetComponentInChildren<InteractiveUiElement>();

			category.SetLocaKey("");

			Assert.Equal("Game", category.GetComponent<TextMeshProUGUI>().text);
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
			LocalizedTextMeshPro page = new GameObject("Page").AddComponent<LocalizedTextMeshPro>();
			// Sets the key and its two replacement strings as serialized data; one frame later the
			// text is "Page 2/5".
			JsonUtility.FromJsonOverwrite("{\"m_locaKeyString\":\"GENERIC_PAGE_XOFY\",\"m_replacementStrings\":[\"2\",\"5\"]}", page);
			h.Frames(1);
			Assert.Equal("Page 2/5", page.GetComponent<TextMeshProUGUI>().text);

			SettingsManager.Settings.LoadState = InitState2.Open;
			// Setting the entry alone retranslates open labels at once, with no apply.
			SettingsTests.Entry("OPTIONS_GAME_LANGUAGE").SetValue((int)LocalizationManager.Language.de);
			Assert.Equal("Zeit", time.text);
			// Resetting the profile also takes back the language that was never applied.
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
			Assert.Equal(new[] { "en", "de" }, SettingsTests.Entry("OPTIONS_GAME_LANGUAGE").DropdownOption.Choices.Choices.Keys.ToArray());
		}
	}
}
