/*
 * Shows the results of a finished run as a list of section rows plus a panel of rank entries, one
 * per leaderboard filter. BuildContent clones the row prototype once, and each show resets the
 * selection to the total row and refreshes the rows, rank panel and header. NavUp and NavDown move
 * the selection, retint the rows and refresh only the rank panel. Rank answers arrive through
 * callbacks, so the panel tags every request with a refresh counter and drops answers from an
 * older refresh.
 */
using Google2u;
using Pelnevia.Downhill.Input;
using Pelnevia.Downhill.UI.Screens;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Pelnevia.Downhill.UI.Screens
{
	/// <summary>
	/// Screen that shows info about the run and the results of it.
	/// </summary>
	public class ResultScreen : BaseScreen
	{
		/// <summary>
		/// Rank mode fills rows from rank requests answered through callbacks, while Time mode
		/// fills them directly from the controller's stored times; the screen starts in Time mode.
		/// </summary>
		public enum SortMode
		{
			Rank,
			Time
		}

		[SerializeField]
		private TMPro.TextMeshProUGUI m_sectionModeHeader;

		[SerializeField]
		private TMPro.TextMeshProUGUI m_subheader;

		[SerializeField]
		private LeaderboardSectionEntry m_sectionResultRowPrototype;

		[Tooltip("Maximum number of section entries to generate.")]
		[SerializeField]
		private int m_maxSections = 10;

		[SerializeField]
		private LeaderboardRankEntry[] m_resultRankEntries;

		/// <summary>
		/// Index 0 is the total row and index i above 0 shows section i - 1; the list holds
		/// m_maxSections rows whatever the route length.
		/// </summary>
		private List<LeaderboardSectionEntry> m_sectionResultRow_p;

		private string m_trackRouteID_p;
		private int m_trackRouteTotalSections_p;
		/// <summary>
		/// Row index of the selected entry, kept between 0 and the route's section count minus 1;
		/// it drives both the row tint and which rank the panel requests.
		/// </summary>
		private int m_selectionIndex_p;

		string[] trackLevelIDs;
		/// <summary>
		/// Incremented on every rank panel refresh; pending callbacks compare their captured value
		/// with it to detect that the selection has changed since they were sent.
		/// </summary>
		private int m_rankRefreshCount_p;

		private SortMode m_sortMode_p = SortMode.Time;

		public void OnGoToHighscoreScreen()
		{
			EventBus.QueueEvent(Pelnevia.Framework.EventSystem.EventType_ScreenState.GotoHighscoreScreen);
		}

		public void OnGoToGameMenu()
		{
			GameFlowManager2.OpenMenu();
		}

		protected override void BuildContent()
		{
			SetupSectionEntries();
		}

		private void SetupSectionEntries()
		{
			// The clones go under the prototype's own parent, so they take the place of the
			// prototype in the list layout.
			var sectionListParent = m_sectionResultRowPrototype.transform.parent;
			m_sectionResultRow_p = new List<LeaderboardSectionEntry>(m_maxSections);
			for (int i = 0; i < m_maxSections; i++)
			{
				var newGo = GameObject.Instantiate(m_sectionResultRowPrototype.gameObject, sectionListParent);
				newGo.SetActive(true);
				LeaderboardSectionEntry newRow = newGo.GetComponent<LeaderboardSectionEntry>();
				m_sectionResultRow_p.Add(newRow);
			}

			// The prototype is hidden after cloning, so only the m_maxSections clones remain
			// visible.
			m_sectionResultRowPrototype.gameObject.SetActive(false);
		}

		protected override void OnBeforeShow()
		{
			RegisterNavigationCallbacks();
			// The screen opens from the ride: the input handlers switch to menu mode, whose actions
			// navigate the list. The ride's start (RaceStarted) switches them back.
			EventBus.Trigger(ArrowEventKind.Shown);

			m_trackRouteTotalSections_p = MountainManager.GetSelectedMountain().GetTrackRoute(MountainManager.SelectedTrackRoute).SectionCountInclLast;
			m_selectionIndex_p = 0;

			RefreshSectionEntries();
			RefreshRankPanel();
			RefreshHeader();
		}

		protected override void OnBeforeHide()
		{
			// Removes the same two handlers OnBeforeShow adds, so each show and hide cycle leaves
			// no navigation listener behind.
			UnregisterNavigationCallbacks();
		}

		private void RegisterNavigationCallbacks()
		{
			EventBus.AddListener(InputAction2.NavDown, NavDown);
			EventBus.AddListener(InputAction2.NavUp, NavUp);
		}

		private void UnregisterNavigationCallbacks()
		{
			EventBus.RemoveListener(InputAction2.NavDown, NavDown);
			EventBus.RemoveListener(InputAction2.NavUp, NavUp);
		}

		private void NavDown()
		{
			// At the total row the index drops to -1, is put back to 0 and nothing is refreshed.
			m_selectionIndex_p--;
			if (m_selectionIndex_p >= 0)
			{
				RefreshSectionEntriesSelection();
				RefreshRankPanel();
			}
			else
			{
				m_selectionIndex_p = 0;
			}
		}

		private void NavUp()
		{
			m_selectionIndex_p++;
			// At the last row the index goes one past the end, is clamped back and no refresh
			// runs.
			if (m_selectionIndex_p < m_trackRouteTotalSections_p)
			{
				RefreshSectionEntriesSelection();
				RefreshRankPanel();
			}
			else
			{
				m_selectionIndex_p = m_trackRouteTotalSections_p - 1;
			}
		}

		public void OnToggleSortMode()
		{
			m_sortMode_p = m_sortMode_p == SortMode.Rank ? SortMode.Time : SortMode.Rank;
			// Only the section list changes with the sort mode; the rank panel keeps its current
			// entries.
			RefreshSectionEntries();
		}

		private void UpdateSectionModeHeader()
		{
			m_sectionModeHeader.text = (m_sortMode_p == SortMode.Rank)
				? LocalizationManager.Localize(LocalizationTable.rowIds.GENERIC_RANK.ToString())
				: LocalizationManager.Localize(LocalizationTable.rowIds.GENERIC_BESTTIME.ToString());
		}
		/// <summary>
		/// Refreshes the section entries for the selected track route and the current sort mode.
		/// </summary>
		private void RefreshSectionEntries()
		{
			UpdateSectionModeHeader();

			//fill in the values for each section list entry
			Mountain mountain = MountainManager.GetSelectedMountain();

			TrackRouteInfo routeInfo = mountain.GetTrackRoute(MountainManager.SelectedTrackRoute);
			m_trackRouteID_p = routeInfo.FullTrackRouteID;
			m_trackRouteTotalSections_p = routeInfo.SectionCountInclLast;
			// Slot 0 holds the full route ID and slots 1 onward hold the section IDs, matching the
			// row layout where row 0 is the total.
			trackLevelIDs = new string[m_trackRouteTotalSections_p + 1];
			routeInfo.GetSectionIDs(false).CopyTo(trackLevelIDs, 1);
			trackLevelIDs[0] = m_trackRouteID_p;

			for (int i = 0; i < m_maxSections; i++)
			{
				// Rows past the route's section count fall through to the last branch and only get
				// SetMaxValue, keeping no rank or time.
				if (i > 0 && i < m_trackRouteTotalSections_p)
				{
					m_sectionResultRow_p[i].SetMinValue(0.25F);
					m_sectionResultRow_p[i].SectionNumber = i.ToString();

					if (m_sortMode_p == SortMode.Rank)
					{
						int index = i;
						// Captured before the request so the callback compares the new rank with
						// the best rank as it was when the screen refreshed.
						long previousRank = TrackRouteService.ActiveController.GetPreviousBestRank(i - 1, LeaderboardFilter.All);
						TrackRouteService.ActiveController.RequestSectionRank(i - 1, (value) => FillRankEntryForSection(index, value, previousRank));
					}
					else
					{
						FillTimeEntryForSection(i, TrackRouteService.ActiveController.GetCurrentRunSectionTime(i - 1), TrackRouteService.ActiveController.GetBestSectionTime(i - 1));
					}
				}
				else if (i == 0) // Total row
				{
					m_sectionResultRow_p[i].SetMinValue(0.25F);
					m_sectionResultRow_p[i].SectionNumber = LocalizationManager.Localize(LocalizationTable.rowIds.RESULTSSCREEN_TOTAL.ToString());

					if (m_sortMode_p == SortMode.Rank)
					{
						int index = i;
						// Passes -1 for the total row, the same index UpdateEntry uses when the
						// selection is on row 0.
						long previousRank = TrackRouteService.ActiveController.GetPreviousBestRank(i - 1, LeaderboardFilter.All);
						TrackRouteService.ActiveController.RequestRunRank((value) => FillRankEntryForSection(index, value, previousRank));
					}
					else
					{
						FillTimeEntryForSection(i, TrackRouteService.ActiveController.GetCurrentRunTime(), TrackRouteService.ActiveController.GetBestRunTime());
					}
				}
				else
				{
					m_sectionResultRow_p[i].SetMaxValue(0.01F);
				}
			}
			RefreshSectionEntriesSelection();
		}

		private void RefreshSectionEntriesSelection()
		{
			for (int i = 0; i < m_maxSections; i++)
			{
				// Rows past the route's section count are not tinted.
				if (i < m_trackRouteTotalSections_p)
				{
					m_sectionResultRow_p[i].SetTint(i == m_selectionIndex_p ? ColorPalette.AccentGreen : ColorPalette.White);
				}
			}
		}

		private void FillRankEntryForSection(int _index, long _rank, long _previousRank)
		{
			if (m_sectionResultRow_p[_index] != null)
			{
				m_sectionResultRow_p[_index].Value = _rank.ToString();
				// Previous minus current, so moving from rank 12 to rank 9 passes 3.
				m_sectionResultRow_p[_index].SetImprovementRank(_previousRank - _rank);
			}
		}

		private void FillTimeEntryForSection(int _index, float _time, float _bestTime)
		{
			if (m_sectionResultRow_p[_index] != null)
			{
				m_sectionResultRow_p[_index].Value = TimeFormatter.FormatSeconds(_time);
				// A best time of 999999 or more gives no improvement; otherwise the value is
				// current minus best, so 62.5 against 60 passes 2.5.
				float improvement = (_bestTime >= 999999f) ? 0 : _time - _bestTime;
				m_sectionResultRow_p[_index].SetImprovementTime(improvement);
			}
		}

		private void RefreshRankPanel()
		{
			// Every refresh gets a new number, so callbacks from an earlier selection fail the
			// match in FillSectionData and CalculateMedal.
			m_rankRefreshCount_p++;

			for (int i = 0; i < m_resultRankEntries.Length; i++)
			{
				m_resultRankEntries[i].SetMaxValue(0.01F);
				// Clears rank, improvement and percentage first, so an entry whose answer never
				// arrives or is dropped shows nothing instead of the old selection's data.
				ResetEntry(m_resultRankEntries[i]);
				UpdateEntry(m_resultRankEntries[i], m_rankRefreshCount_p);
			}
		}

		/// <summary>
		/// Requests the rank for the selected section and updates the entry with it.
		/// </summary>
		/// <param name="_uiEntry">The ui entry to update.</param>
		/// <param name="_refreshCount">The refresh count that the response must still match to be applied.</param>
		private void UpdateEntry(LeaderboardRankEntry _uiEntry, int _refreshCount)
		{
			// Row 0 maps to index -1 and asks for the whole run's rank; any other row asks for
			// section m_selectionIndex_p - 1 under the entry's own filter.
			long previousRank = TrackRouteService.ActiveController.GetPreviousBestRank(m_selectionIndex_p - 1, _uiEntry.Filter);
			if (m_selectionIndex_p == 0)
			{
				TrackRouteService.ActiveController.RequestRunRank(_uiEntry.Filter, (value) => FillSectionData(value, previousRank, _refreshCount, _uiEntry));
			}
			else
			{
				TrackRouteService.ActiveController.RequestSectionRank(m_selectionIndex_p - 1, _uiEntry.Filter, (value) => FillSectionData(value, previousRank, _refreshCount, _uiEntry));
			}
		}

		private void FillSectionData(long _rank, long _previousRank, int _refreshCount, LeaderboardRankEntry _uiEntry)
		{
			// Because every selection change refreshes the panel and bumps the counter, a match
			// also means m_selectionIndex_p still points at the requested row.
			if (m_rankRefreshCount_p == _refreshCount)
			{
				_uiEntry.Rank = _rank.ToString();
				// Current minus previous, the opposite order to the section rows, so going from
				// rank 12 to rank 9 passes -3 here.
				_uiEntry.SetImprovementValue(_rank - _previousRank);
				_uiEntry.SetMinValue(0.25F);
				// The percentage needs the number of entries on the same leaderboard, so a second
				// request follows, tagged with the same refresh count.
				TrackRouteService.RequestEntryCount(m_trackRouteID_p, m_selectionIndex_p - 1, _uiEntry.Filter, (value) => CalculateMedal(_rank, value, _refreshCount, _uiEntry));
			}
		}

		private void ResetEntry(LeaderboardRankEntry _uiEntry)
		{
			_uiEntry.Rank = null;
			_uiEntry.SetImprovementValue(0L);
			_uiEntry.TopPercentage = null;
		}

		private void CalculateMedal(long _rank, long _playerCount, int _refreshCount, LeaderboardRankEntry _uiEntry)
		{
			if (m_rankRefreshCount_p == _refreshCount)
			{
				// Rank 1, any rank of 0 or below and an empty board all clear the percentage.
				if (_rank > 1 && _playerCount > 0)
				{
					// Rounded up, so rank 37 of 400 players gives 9.25, shown as 10.
					int percentage = Mathf.CeilToInt(100f * _rank / _playerCount);
					if (percentage <= 10)
					{
						_uiEntry.TopPercentage = Localizer.GetPlayersPlacement(percentage, 1);
					}
					else if (percentage <= 50)
					{
						// Between 11 and 50 the value is rounded up to a multiple of 5: rank 90 of
						// 400 gives 22.5, raised to 23, then 25. Above 50 nothing is set and
						// ResetEntry's null stays.
						_uiEntry.TopPercentage = Localizer.GetPlayersPlacement(Mathf.CeilToInt(percentage / 5f) * 5, 1);
					}
				}
				else
				{
					_uiEntry.TopPercentage = null;
				}
			}
		}

		/// <summary>
		/// Refreshes the header text based on the current selection.
		/// </summary>
		private void RefreshHeader()
		{
			Mountain mountain = MountainManager.GetSelectedMountain();

			// Builds the subheader as the localized mountain name and route name joined by a dash.
			string subheaderText = LocalizationManager.Localize(mountain.mountainInfo.m_mountainNameLocaKey)
					 + " - "
					 + LocalizationManager.Localize(mountain.GetTrackRoute(MountainManager.SelectedTrackRoute).NameLocakey);

			m_subheader.text = subheaderText;
		}
	}
}
