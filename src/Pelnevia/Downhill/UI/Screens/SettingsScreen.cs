/*
 * Builds and drives a two-level settings menu: a column of category buttons and, for each
 * category, a panel of toggle, choice and slider entries bound to getters and setters from a
 * SettingsBinder over the current settings data. BuildContent creates every button and panel once.
 * The show and hide hooks then subscribe to and unsubscribe from input events and run fade
 * animations. Navigation state is the selected category index plus a flag telling whether keyboard
 * or controller focus is inside that category's entries. Child i of the category layout, child i
 * of the entries container and m_entryGroups[i] all stand for category i, and every lookup relies
 * on that alignment.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Pelnevia.Framework.EventSystem;
using Pelnevia.Downhill.Input;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace Pelnevia.Downhill.UI.Screens {

	public class SettingsScreen : BaseScreen {

		protected override void BuildContent() {
			// Assigned before CreateEntries, which builds the binder from it. Saving on apply and
			// the profile reset on close act on this same object.
			this.m_options = SettingsManager.Settings.Data;
			this.CreateEntries();
			// ColorBlock is a struct, so new gives zeroed colours and a zero colorMultiplier, and
			// each block sets its multiplier to 1. Selected stays green in every state. Default is
			// white until highlighted or pressed. Dimmed stays translucent white.
			this.m_selectedColors = new ColorBlock();
			this.m_selectedColors.normalColor = ColorPalette.AccentGreen;
			this.m_selectedColors.highlightedColor = ColorPalette.AccentGreen;
			this.m_selectedColors.pressedColor = ColorPalette.AccentGreen;
			this.m_selectedColors.colorMultiplier = 1f;
			this.m_defaultColors = new ColorBlock();
			this.m_defaultColors.normalColor = ColorPalette.White;
			this.m_defaultColors.highlightedColor = ColorPalette.AccentGreen;
			this.m_defaultColors.pressedColor = ColorPalette.AccentGreen;
			this.m_defaultColors.colorMultiplier = 1f;
			this.m_dimmedColors = new ColorBlock();
			this.m_dimmedColors.normalColor = ColorPalette.TranslucentWhite;
			this.m_dimmedColors.highlightedColor = ColorPalette.TranslucentWhite;
			this.m_dimmedColors.pressedColor = ColorPalette.TranslucentWhite;
			this.m_dimmedColors.colorMultiplier = 1f;
			// Read here, before any SetHeader call, so LeaveEntries can restore the screen's own
			// title.
			this.m_defaultHeader = m_headerAnimation.HeaderText;
		}


		/// <summary>
		/// Selection starts at the button of m_selectedCategory. That index is 0 on the first show
		/// and keeps the last chosen category on later shows, since nothing resets it.
		/// </summary>
		protected override void OnBeforeShow() {
			SettingsManager.Settings.LoadState = InitState2.Open;
			this.m_defaultSelection = m_categoriesLayout.GetChild(this.m_selectedCategory).GetChild(0).gameObject;
			this.SelectDefault();
			EventBus.AddListener(GameEvent.InputDeviceChanged, new UnityAction(this.OnInputDeviceChanged));
			EventBus.AddListener(GameEvent.InputCategoryUpdated, new UnityAction(this.RefreshEntries));
			m_controlsAnimations.FadeIn();
			m_headerAnimation.FadeIn();
			m_categoriesLayout.GetComponent<AnimatedList>().FadeIn(new Action(this.OnCategoriesShown));
		}


		/// <summary>
		/// Removes the two handlers added in OnBeforeShow. UnityAction delegates made from the same
		/// instance and method compare equal, so the new delegate objects still match the
		/// registered ones.
		/// </summary>
		protected override void OnBeforeHide() {
			SettingsManager.Settings.LoadState = InitState2.Closed;
			EventBus.RemoveListener(GameEvent.InputDeviceChanged, new UnityAction(this.OnInputDeviceChanged));
			EventBus.RemoveListener(GameEvent.InputCategoryUpdated, new UnityAction(this.RefreshEntries));
		}


		/// <summary>
		/// List.Sort is not stable, so categories with equal Order may land in either order. The
		/// loop index becomes the category index for both the button and the panel, which sets up
		/// the child alignment the rest of the class uses.
		/// </summary>
		private void CreateEntries() {
			SettingsBinder binder = new SettingsBinder(this.m_options);
			List<SettingsBinder.PropertyBinding> categories = binder.Bindings;
			categories.Sort((SettingsBinder.PropertyBinding first, SettingsBinder.PropertyBinding second) => first.Order.CompareTo(second.Order));
			for (Int32 i = 0; i < categories.Count; i++) {
				this.CreateCategoryEntry(categories[i].Label, i);
				this.CreateCategoryLayout(categories[i], i);
			}
			// Category buttons are found by child index in m_categoriesLayout, so the button
			// template is moved under the screen itself, away from that list.
			m_categoryButton.transform.SetParent(base.transform);
			m_categoriesLayout.gameObject.AddComponent<CategoryLayoutFixer>();
			// Runs the vertical layout pass now so the new buttons are positioned before the
			// AnimatedList is added.
			m_categoriesLayout.GetComponent<VerticalLayoutGroup>().SetLayoutVertical();
			m_categoriesLayout.gameObject.AddComponent<AnimatedList>();
		}


		/// <summary>
		/// Builds one panel under m_settingsEntries and one SettingsEntryGroup, appended to
		/// m_entryGroups in the same order as the panels. Entries are sorted by Order first, so
		/// their sibling order follows it. Any ControlKind other than Toggle2, Choice or Slider2
		/// throws, which stops the whole screen from building.
		/// </summary>
		private void CreateCategoryLayout(SettingsBinder.PropertyBinding category, Int32 categoryIndex) {
			category.Entries.Sort((SettingsBinder.AttributeBinding first, SettingsBinder.AttributeBinding second) => first.Order.CompareTo(second.Order));
			Transform layout = UnityEngine.Object.Instantiate(this.m_settingsLayout, this.m_settingsEntries);
			this.m_entryGroups.Add(layout.gameObject.AddComponent<SettingsEntryGroup>());
			for (Int32 i = 0; i < category.Entries.Count; i++) {
				SettingsBinder.AttributeBinding entry = category.Entries[i];
				switch (entry.ControlKind) {
				case ControlKind.Toggle2:
					this.CreateToggleEntry(entry.Label, new Func<Boolean>(entry.GetValue<Boolean>), new Action<Boolean>(entry.SetValue<Boolean>), layout);
					break;
				case ControlKind.Choice:
					this.CreateEnumEntry(entry.Label, entry.DropdownOption.Choices, new Func<Int32>(entry.GetValue<Int32>), new Action<Int32>(entry.SetValue<Int32>), layout);
					break;
				case ControlKind.Slider2:
					this.CreateSliderEntry(entry.Label, entry.SliderOption.MinValue, entry.SliderOption.MaxValue, entry.SliderOption.Step, new Func<Int32>(entry.GetValue<Int32>), new Action<Int32>(entry.SetValue<Int32>), layout);
					break;
				default:
					throw new NotImplementedException("SettingsType not implemented in SettingsScreen!");
				}
			}
			// Entry panels get their own animation settings: position offset -128, duration and
			// delay 0.25, stagger 0.1.
			layout.gameObject.AddComponent<AnimatedList>();
			layout.gameObject.GetComponent<AnimatedList>().PositionOffset = -128f;
			layout.gameObject.GetComponent<AnimatedList>().Duration = 0.25f;
			layout.gameObject.GetComponent<AnimatedList>().Delay = 0.25f;
			layout.gameObject.GetComponent<AnimatedList>().StaggerDelay = 0.1f;
		}


		private void CreateCategoryEntry(String saveKey, Int32 categoryIndex) {
			Logger.Log("CreateCategoryEntry {0}", new System.Object[]
			{
			saveKey
			});
			// The clone's first child carries the InteractiveUiElement. Selecting it switches
			// category, and activating it moves focus into that category's entries. categoryIndex
			// is captured per call, so each button keeps its own index.
			GameObject button = UnityEngine.Object.Instantiate(this.m_categoryButton, m_categoriesLayout);
			button.SetActive(true);
			button.name = "CategoryButton_" + LocalizationManager.Localize(saveKey);
			InteractiveUiElement element = button.transform.GetChild(0).GetComponent<InteractiveUiElement>();
			element.AddSelectListener(delegate {
				this.SelectCategory(categoryIndex);
			});
			element.AddActivateListener(delegate {
				this.EnterEntries();
			});
			element.SetLocaKey(saveKey);
		}


		/// <summary>
		/// The entry's first child holds the label, and the root's SelectableButton is registered
		/// with the parent's SettingsEntryGroup, so parent must be a panel made in
		/// CreateCategoryLayout. Toggle and slider Bind take the setter before the getter, while
		/// the choice Bind takes the getter first.
		/// </summary>
		private void CreateToggleEntry(String saveKey, Func<Boolean> getter, Action<Boolean> setter, Transform parent) {
			Logger.Log("CreateSettingsEntry_Toggle {0}", new System.Object[]
			{
			saveKey
			});
			GameObject entry = UnityEngine.Object.Instantiate(this.m_settingsEntryToggle, parent);
			entry.SetActive(true);
			entry.name = "SettingsToggle_" + LocalizationManager.Localize(saveKey);
			parent.GetComponent<SettingsEntryGroup>().AddEntry(entry.GetComponent<SelectableButton>());
			entry.transform.GetChild(0).GetComponent<LocalizedTextMeshPro>().SetLocaKey(saveKey);
			entry.GetComponent<ToggleEntry>().Bind(setter, getter);
		}


		/// <summary>
		/// Aggregate without a seed throws on an empty sequence, so each choice control needs at
		/// least one choice. For example, keys Low and High log as "Low, High".
		/// </summary>
		private void CreateEnumEntry(String saveKey, OptionChoices choices, Func<Int32> getter, Action<Int32> setter, Transform parent) {
			IEnumerable<String> optionNames = choices.Choices.Keys;
			String text = optionNames.Aggregate((String first, String second) => first + ", " + second);
			Logger.Log("CreateSettingsEntry_Enum {0}, Option Count: {1} | Options:\n{2}", new System.Object[]
			{
			saveKey,
			choices.Choices.Count,
			text
			});
			GameObject entry = UnityEngine.Object.Instantiate(this.m_settingsEntryEnum, parent);
			entry.SetActive(true);
			entry.name = "SettingsEnum_" + LocalizationManager.Localize(saveKey);
			parent.GetComponent<SettingsEntryGroup>().AddEntry(entry.GetComponent<SelectableButton>());
			entry.transform.GetChild(0).GetComponent<LocalizedTextMeshPro>().SetLocaKey(saveKey);
			entry.GetComponent<EnumEntry>().Bind(choices, getter, setter);
		}


		private void CreateSliderEntry(String saveKey, Int32 min, Int32 max, Int32 step, Func<Int32> getter, Action<Int32> setter, Transform parent) {
			Logger.Log("CreateSettingsEntry_Slider {0}, {1}, {2}, {3}", new System.Object[]
			{
			saveKey,
			min,
			max,
			step
			});
			GameObject entry = UnityEngine.Object.Instantiate(this.m_settingsEntrySlider, parent);
			entry.SetActive(true);
			entry.name = "SettingsSlider_" + LocalizationManager.Localize(saveKey);
			parent.GetComponent<SettingsEntryGroup>().AddEntry(entry.GetComponent<SelectableButton>());
			entry.transform.GetChild(0).GetComponent<LocalizedTextMeshPro>().SetLocaKey(saveKey);
			entry.GetComponent<SliderEntry>().Bind(min, max, step, setter, getter);
		}


		/// <summary>
		/// Handles InputCategoryUpdated by refreshing only the visible category's group.
		/// </summary>
		private void RefreshEntries() {
			this.m_entryGroups[this.m_selectedCategory].Refresh();
		}


		public void OnButton_ApplyChanges() {
			this.m_options.SaveChanges();
		}


		/// <summary>
		/// Tracing a change from category 0 to 2: focus leaves the entries if needed, panel 0 is
		/// hidden and button 0 gets default colours. Panel 2 is then shown, its button is selected
		/// and stored as last selected, it turns green under a mouse, and panel 2 fades in.
		/// Reselecting the current index skips the hide and the fade and only resets colours and
		/// selection.
		/// </summary>
		private void SelectCategory(Int32 categoryIndex) {
			Int32 previousCategory = this.m_selectedCategory;
			if (this.m_entriesFocused) {
				this.m_entryGroups[this.m_selectedCategory].Unfocus();
				this.m_entriesFocused = false;
			}
			if (categoryIndex != this.m_selectedCategory) {
				m_settingsEntries.GetChild(this.m_selectedCategory).gameObject.SetActive(false);
			}
			m_categoriesLayout.GetChild(this.m_selectedCategory).GetChild(0).GetComponent<Button>().colors = this.m_defaultColors;
			this.m_selectedCategory = categoryIndex;
			m_settingsEntries.GetChild(this.m_selectedCategory).gameObject.SetActive(true);
			m_categoriesLayout.GetChild(this.m_selectedCategory).GetChild(0).GetComponent<Button>().Select();
			this.SetLastSelected(m_categoriesLayout.GetChild(this.m_selectedCategory).GetChild(0).gameObject);
			if (InputManager.FirstHandler.Device == InputDevice.Mouse) {
				m_categoriesLayout.GetChild(this.m_selectedCategory).GetChild(0).GetComponent<Button>().colors = this.m_selectedColors;
			}
			if (previousCategory != categoryIndex) {
				m_settingsEntries.GetChild(this.m_selectedCategory).GetComponent<AnimatedList>().FadeIn(new Action(this.OnEntriesShown));
			}
		}


		/// <summary>
		/// Acts only for non-mouse devices. The group takes focus, the event system's selection is
		/// cleared, the header shows the category's loca key and all categories are dimmed.
		/// </summary>
		private void EnterEntries() {
			if (InputManager.FirstHandler.Device != InputDevice.Mouse) {
				this.m_entryGroups[this.m_selectedCategory].Focus();
				EventSystem.current.SetSelectedGameObject(null);
				this.m_entriesFocused = true;
				this.SetHeader(m_categoriesLayout.GetChild(this.m_selectedCategory).GetChild(0).GetComponent<InteractiveUiElement>().GetLocaKey());
				this.DimCategories();
			}
		}


		/// <summary>
		/// Back works in two steps: first out of the entries, then, from the category list, a
		/// fade-out of the whole screen that ends in OnCategoriesHidden.
		/// </summary>
		public void OnButton_Back() {
			if (this.m_entriesFocused) {
				this.LeaveEntries();
			} else {
				m_controlsAnimations.FadeOut();
				m_headerAnimation.FadeOut();
				m_categoriesLayout.GetComponent<AnimatedList>().FadeOut(new Action(this.OnCategoriesHidden));
			}
		}


		/// <summary>
		/// Reverses EnterEntries. Resetting colours also clears any green on the selected category
		/// button.
		/// </summary>
		private void LeaveEntries() {
			this.m_entryGroups[this.m_selectedCategory].Unfocus();
			m_categoriesLayout.GetChild(this.m_selectedCategory).GetChild(0).GetComponent<Button>().Select();
			this.m_entriesFocused = false;
			this.SetHeader(this.m_defaultHeader);
			this.ResetCategoryColors();
		}


		/// <summary>
		/// Switching to the mouse gives the current category the selected colours and, if entries
		/// were focused, leaves them. Switching to any other device changes nothing here.
		/// </summary>
		private void OnInputDeviceChanged() {
			if (InputManager.FirstHandler.Device == InputDevice.Mouse) {
				m_categoriesLayout.GetChild(this.m_selectedCategory).GetChild(0).GetComponent<Button>().colors = this.m_selectedColors;
				if (this.m_entriesFocused) {
					this.LeaveEntries();
				}
			}
		}


		private void SetHeader(String saveKey) {
			m_headerAnimation.SetTextAndSlideIn(saveKey);
		}


		private void OnCategoriesShown() {
		}


		private void OnEntriesShown() {
		}


		/// <summary>
		/// Passed as the callback of the category list fade-out. It resets the player profile on
		/// the options object and then raises SettingsClosed.
		/// </summary>
		private void OnCategoriesHidden() {
			this.m_options.ResetPlayerProfile();
			EventBus.Trigger(EventType_ScreenState.SettingsClosed);
		}


		/// <summary>
		/// Dims every category button, the selected one included, while entries have focus.
		/// </summary>
		private void DimCategories() {
			for (Int32 i = 0; i < m_categoriesLayout.childCount; i++) {
				m_categoriesLayout.GetChild(i).GetChild(0).GetComponent<Button>().colors = this.m_dimmedColors;
			}
		}


		private void ResetCategoryColors() {
			for (Int32 i = 0; i < m_categoriesLayout.childCount; i++) {
				m_categoriesLayout.GetChild(i).GetChild(0).GetComponent<Button>().colors = this.m_defaultColors;
			}
		}


		/// <summary>
		/// Holds one clone per category; each clone's first child carries the Button and
		/// InteractiveUiElement.
		/// </summary>
		[SerializeField]
		private Transform m_categoriesLayout;

		[SerializeField]
		private Transform m_settingsEntries;

		[SerializeField]
		private Transform m_settingsLayout;

		[SerializeField]
		private GameObject m_categoryButton;

		[SerializeField]
		private GameObject m_settingsEntryEnum;

		[SerializeField]
		private GameObject m_settingsEntryToggle;

		[SerializeField]
		private GameObject m_settingsEntrySlider;

		[SerializeField]
		private TitleCard m_headerAnimation;

		[SerializeField]
		private FadeGroup m_controlsAnimations;

		private String m_defaultHeader;

		private GameOptions m_options;

		/// <summary>
		/// Index shared by both layouts and m_entryGroups; it starts at 0 and persists across
		/// shows.
		/// </summary>
		private Int32 m_selectedCategory;

		/// <summary>
		/// Set true in EnterEntries, and cleared by LeaveEntries or SelectCategory.
		/// </summary>
		private Boolean m_entriesFocused;

		private ColorBlock m_selectedColors;

		private ColorBlock m_defaultColors;

		private ColorBlock m_dimmedColors;

		/// <summary>
		/// One group per category, in the order CreateCategoryLayout runs.
		/// </summary>
		private List<SettingsEntryGroup> m_entryGroups = new List<SettingsEntryGroup>();
	}
}
