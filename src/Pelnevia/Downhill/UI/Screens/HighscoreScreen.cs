/*
 * Shows a paged leaderboard for one mountain, track route and section at a time, plus a popup
 * where the player can set a display name and email. The navigation handlers change local indices,
 * and UpdateCurrentTrackID rebuilds the section list. RefreshSectionTitle then starts a chain of
 * service callbacks: entry count, then player rank, then PopulateScoreboard. PopulateScoreboard
 * fades the rows out, waits, and requests the page. Page results refill the pooled rows and fade
 * them in one by one, and profile requests fill in player names later. Callbacks compare against
 * m_curPage so that late replies for an earlier page leave newer rows alone.
 */
using System.Collections.Generic;
using DG.Tweening;
using Pelnevia.Downhill.Config;
using Pelnevia.Downhill.Localization;
using Pelnevia.Framework.Data;
using Pelnevia.Framework.Data.Highscores;
using Pelnevia.Framework.EventSystem;
using Pelnevia.Framework.Localization;
using Pelnevia.Framework.Social;
using ReadWriteCsv;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Pelnevia.Downhill.UI.Screens
{
    public class HighscoreScreen : BaseScreen
    {
        /// <summary>
        /// Template row that CreateHighscoreRows clones m_maxPerPage times into its own parent and
        /// then deactivates.
        /// </summary>
        [SerializeField]
        private GameObject m_highscoreRowPrototype;
        /// <summary>
        /// Rows per page and also the size of the row pool. All rank and page arithmetic uses it,
        /// e.g. rank = row + page * m_maxPerPage + 1.
        /// </summary>
        [SerializeField]
        private int m_maxPerPage = 10;
        [SerializeField]
        private GameObject m_enterNameField;
        [SerializeField]
        private LocalizedTextMeshPro m_pageDisplay;
        [SerializeField]
        private TextMeshProUGUI m_sectionDisplay;
        [SerializeField]
        private TextMeshProUGUI m_modeDisplay;

        [SerializeField]
        private CanvasGroup m_nameInputGroup;
        [SerializeField]
        private TMP_InputField m_nameInputField;
        [SerializeField]
        private TMP_InputField m_emailInputField;
        [SerializeField]
        private TextMeshProUGUI m_enterNamePopupRank;
        [SerializeField]
        private TextMeshProUGUI m_errorMessageText;
        [SerializeField]
        private TextMeshProUGUI m_mountainName;

        [SerializeField]
        private float m_fadeInEntriesDuration = 0.25f;
        /// <summary>
        /// The page load waits this long plus 0.05 s after hiding rows, so the new page is
        /// requested only after the old rows have faded.
        /// </summary>
        [SerializeField]
        private float m_fadeOutEntriesDuration = 0.25f;
        /// <summary>
        /// Row i starts fading in after i times this value, e.g. 0.1 gives row 9 a delay of 0.9 s.
        /// </summary>
        [SerializeField]
        private float m_fadeInEntriesInterval = 0.1f;

        [SerializeField]
        private FadeGroup m_controls;

        private Animator m_myAnim;

        /// <summary>
        /// Fixed pool built once in CreateHighscoreRows and reused for every page; rows past the
        /// received entries are only hidden.
        /// </summary>
        private List<HighscoreRow> m_highscoreRows;
        /// <summary>
        /// Zero-based page index, which can drop to -1 after an empty count (see
        /// OnTotalCountReceived).
        /// </summary>
        private int m_curPage;
        private int m_pageCount;

        private enum SortMode
        {
            Primary,
            Secondary
        }
        private SortMode m_scoreboardMode;

        private LeaderboardFilter m_scoreboardType = LeaderboardFilter.All;
        /// <summary>
        /// One-based rank of the current player from the service, -1 until received; the popup
        /// shows "-" for negatives, and ResetRow highlights the row whose rank equals it.
        /// </summary>
        private long m_personalHighscoreRank = -1;
        /// <summary>
        /// Limits the automatic name prompt to the first rank received by this screen instance.
        /// </summary>
        private bool m_firstLoad = true;
        private int m_mountainCount;
        private int m_curMountainIndex;
        private int m_trackRouteCount;
        private int m_curTrackRouteIndex;
        private string m_curTrackRouteID;
        /// <summary>
        /// Index 0 means the whole route; index n asks the service for section n - 1, so the total
        /// board is requested as -1.
        /// </summary>
        private int m_curSectionIndex;
        private int m_sectionCount;
        /// <summary>
        /// Slot 0 is null for the total run time; slot i + 1 holds the route's section i.
        /// </summary>
        private string[] m_sectionIDs;
        /// <summary>
        /// Total entries on the current board, used by LoadCurrentPage to shorten the last page.
        /// </summary>
        private long m_highscoreTotalCount;

        #region GameEvents
        // Event Handlers
        public void OnGoBack()
        {
            // In showcase mode the back action opens the menu through GameFlowManager2 directly
            // instead of queuing the main menu screen state.
            if (GameConfig.ActiveConfig.highscoreScreenShowcaseMode)
            {
                GameFlowManager2.OpenMenu();
            }
            else
            {
                EventBus.QueueEvent(EventType_ScreenState.ScreenState_MainMenu);
            }
        }
        #endregion GameEvents

        /// <summary>
        /// Caches the animator and builds the row pool, which must exist before any show or
        /// populate call touches m_highscoreRows.
        /// </summary>
        protected override void BuildContent()
        {
            m_myAnim = GetComponentInChildren<Animator>();
            CreateHighscoreRows();
        }

        /// <summary>
        /// Clones share the prototype's parent so they land in the same layout; the prototype is
        /// deactivated afterwards so it never shows as an extra row.
        /// </summary>
        private void CreateHighscoreRows()
        {
            var rowParent = m_highscoreRowPrototype.transform.parent;
            // Create copies
            m_highscoreRows = new List<HighscoreRow>(m_maxPerPage);
            for (int i = 0; i < m_maxPerPage; ++i)
            {
                var newRow = Instantiate(m_highscoreRowPrototype, rowParent);
                newRow.SetActive(true);
                HighscoreRow rowControl = newRow.GetComponent<HighscoreRow>();
                m_highscoreRows.Add(rowControl);
            }
            // Disable prototype
            m_highscoreRowPrototype.SetActive(false);
        }

        /// <summary>
        /// Resetting the opposite trigger first keeps a still-queued FadeOut from firing after
        /// FadeIn.
        /// </summary>
        protected override void OnBeforeShow()
        {
            m_myAnim.ResetTrigger("FadeOut");
            m_myAnim.SetTrigger("FadeIn");

            RegisterEvents();

            // Browsing on this screen changes only these local copies; nothing in this class
            // writes back to MountainManager.
            m_mountainCount = MountainManager.Count;
            m_curMountainIndex = MountainManager.SelectedIndex;
            m_curTrackRouteIndex = MountainManager.SelectedTrackRoute;
            m_trackRouteCount = MountainManager.GetSelectedMountain().trackRouteCount;
            m_curSectionIndex = 0;
            m_curPage = 0;

            m_errorMessageText.enabled = false;

            // Starts the count, rank and page request chain for the selected route.
            UpdateCurrentTrackID();

            // Deactivate name entry
            m_nameInputGroup.gameObject.SetActive(false);

            m_controls.FadeIn();

            if (GameConfig.ActiveConfig.highscoreScreenShowcaseMode)
            {
                // Showcase mode opens the name popup shortly after the screen appears.
                GameTime.Delay(OnShowEnterNameField, 0.25f);
            }
        }

        /// <summary>
        /// Unregistering stops login and popup events from reaching the screen while it is hidden.
        /// </summary>
        protected override void OnBeforeHide()
        {
            m_myAnim.ResetTrigger("FadeIn");
            m_myAnim.SetTrigger("FadeOut");

            UnregisterEvents();
            m_controls.FadeOut();
        }

        /// <summary>
        /// The popup calls UnregisterEvents while open and RegisterEvents on close, so a queued
        /// popup event cannot reopen it while it is already showing.
        /// </summary>
        private void RegisterEvents()
        {
            EventBus.AddListener(InputAction2.DataCoreLoginState_LoggedInChanged, OnLoginChanged);
            EventBus.AddListener(InputAction2.ScreenState_HighScorePopup, OnShowEnterNameField);
        }

        private void UnregisterEvents()
        {
            EventBus.RemoveListener(InputAction2.DataCoreLoginState_LoggedInChanged, OnLoginChanged);
            EventBus.RemoveListener(InputAction2.ScreenState_HighScorePopup, OnShowEnterNameField);
        }

        private void RegisterUIEvents()
        {
        }

        private void UnregisterUIEvents()
        {
        }

        /// <summary>
        /// Stops at the first mountain without wrapping. A mountain change resets the route to 0
        /// and reads that mountain's route count before rebuilding the track ID.
        /// </summary>
        public void OnShowPreviousMountain()
        {
            if (m_curMountainIndex <= 0)
            {
                return;
            }
            m_curMountainIndex--;
            m_curTrackRouteIndex = 0;
            m_trackRouteCount = MountainManager.GetMountainAt(m_curMountainIndex).trackRouteCount;
            UpdateCurrentTrackID();
        }

        public void OnShowNextMountain()
        {
            if (m_curMountainIndex + 1 >= m_mountainCount)
            {
                return;
            }
            m_curMountainIndex++;
            m_curTrackRouteIndex = 0;
            m_trackRouteCount = MountainManager.GetMountainAt(m_curMountainIndex).trackRouteCount;
            UpdateCurrentTrackID();
        }

        /// <summary>
        /// The section index is kept across route changes; UpdateCurrentTrackID clamps it to the
        /// new route's section count.
        /// </summary>
        public void OnShowPreviousTrackRoute()
        {
            if (m_curTrackRouteIndex <= 0)
            {
                return;
            }
            m_curTrackRouteIndex--;
            UpdateCurrentTrackID();
        }

        public void OnShowNextTrackRoute()
        {
            if (m_curTrackRouteIndex + 1 >= m_trackRouteCount)
            {
                return;
            }
            m_curTrackRouteIndex++;
            UpdateCurrentTrackID();
        }

        /// <summary>
        /// A section change keeps the route and only re-runs the count request, which then reloads
        /// rank and page.
        /// </summary>
        public void OnShowPreviousSection()
        {
            if (m_curSectionIndex <= 0)
            {
                return;
            }
            m_curSectionIndex--;
            RefreshSectionTitle();
        }

        public void OnShowNextSection()
        {
            if (m_curSectionIndex + 1 >= m_sectionCount)
            {
                return;
            }
            m_curSectionIndex++;
            RefreshSectionTitle();
        }

        #region EnterNamePopup
        /// <summary>
        /// Pre-fills the name and email from the current user. The casts throw InvalidCastException
        /// if CurrentUser is not a PlayerAccount.
        /// </summary>
        public void OnShowEnterNameField()
        {
            UnregisterEvents();
            RegisterUIEvents();
            m_enterNamePopupRank.text = m_personalHighscoreRank >= 0 ? m_personalHighscoreRank.ToString() : "-";
            m_nameInputField.text = ((PlayerAccount)SocialService.Instance2.CurrentUser).GetDisplayName();

            string email = null;
            // Clearing the field when no email identity exists keeps an address typed earlier from
            // staying in the popup.
            if (((PlayerAccount)SocialService.Instance2.CurrentUser).TryGetIdentity("Email", ref email))
            {
                m_emailInputField.text = email;
            }
            else
            {
                m_emailInputField.text = string.Empty;
            }
            m_nameInputGroup.gameObject.SetActive(true);
            EventBus.QueueEvent(GameEvent.HighscoreListManagerState_OpenNameEntryPopup);

            // This listener exists only while the popup is open; OnCloseEnterNameField removes it.
            EventBus.AddListener(GameEvent.EventState_VirtualKeyboardClosed, OnKeyboardClosed);

            // Selects the name field and feeds it a synthetic pointer click so it starts editing
            // at once.
            EventSystem.current.SetSelectedGameObject(m_nameInputField.gameObject, null);
            m_nameInputField.OnPointerClick(new PointerEventData(EventSystem.current));
            m_controls.SetVisible(false);
        }

        /// <summary>
        /// The name is uploaded only if it is non-empty and differs from the account's default
        /// name, and the email only if IsValidEmail accepts it. Invalid input is skipped without a
        /// message, and the popup closes in every case. Both uploads report to OnNameChanged, so
        /// either success reloads the page.
        /// </summary>
        public void OnApplyEnterNameField()
        {
            string playerNameRes = m_nameInputField.text;
            string emailInput = m_emailInputField.text;
            bool isPlayerNameRes = false;
            bool isEmailInputRes = false;

            isEmailInputRes = IsValidEmail(emailInput);
            isPlayerNameRes = !string.IsNullOrEmpty(playerNameRes) && playerNameRes != ((PlayerAccount)SocialService.Instance2.CurrentUser).GetDefaultDisplayName();

            if (isPlayerNameRes)
            {
                SocialService.Instance2.Upload(playerNameRes, OnNameChanged);
            }

            if (isEmailInputRes)
            {
                SocialService.Instance2.PostMessage("Email", emailInput, OnNameChanged);
                if (GameConfig.ActiveConfig.highscoreScreenShowcaseMode)
                {
                    StoreEmailLocal(emailInput);
                }
            }
            OnCloseEnterNameField();
        }

        public bool IsValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return false;
            }
            var regex = new System.Text.RegularExpressions.Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");
            var match = regex.Match(email);
            return match.Success;
        }

        /// <summary>
        /// Undoes OnShowEnterNameField: events are re-registered, the keyboard listener is removed,
        /// and the navigation controls return.
        /// </summary>
        public void OnCloseEnterNameField()
        {
            UnregisterUIEvents();
            RegisterEvents();
            EventBus.QueueEvent(GameEvent.HighscoreListManagerState_CloseNameEntryPopup);
            EventBus.RemoveListener(GameEvent.EventState_VirtualKeyboardClosed, OnKeyboardClosed);
            m_nameInputGroup.gameObject.SetActive(false);
            m_controls.SetVisible(true);
        }

        /// <summary>
        /// When the virtual keyboard closes, focus moves to the other field: from email back to
        /// name, and otherwise to email.
        /// </summary>
        private void OnKeyboardClosed()
        {
            if (m_emailInputField.isFocused)
            {
                EventSystem.current.SetSelectedGameObject(m_nameInputField.gameObject);
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(m_emailInputField.gameObject);
            }
        }

        /// <summary>
        /// On success the page reloads so the new name appears; failures leave the board unchanged.
        /// </summary>
        private void OnNameChanged(bool success)
        {
            if (success)
            {
                PopulateScoreboard();
            }
        }
        #endregion EnterNamePopup

        private void OnLoginChanged()
        {
            Logger.LogWarning("Sorting / Filtering not implemented!");
        }

        /// <summary>
        /// Page stepping stays within 0 to m_pageCount - 1 and reloads only the page, not the count
        /// or rank.
        /// </summary>
        public void OnShowNextPage()
        {
            if (m_curPage + 1 >= m_pageCount)
            {
                return;
            }
            m_curPage++;
            PopulateScoreboard();
        }

        public void OnShowPreviousPage()
        {
            if (m_curPage <= 0)
            {
                return;
            }
            m_curPage--;
            PopulateScoreboard();
        }

        /// <summary>
        /// The section count is the route's sections plus one for the total board, e.g. 3 sections
        /// give indices 0 to 3.
        /// </summary>
        private void UpdateCurrentTrackID()
        {
            Mountain curMountain = MountainManager.GetMountainAt(m_curMountainIndex);
            TrackRouteInfo trackRoute = curMountain.GetTrackRoute(m_curTrackRouteIndex);
            m_curTrackRouteID = trackRoute.FullTrackRouteID;

            var sectionIDs = trackRoute.GetSectionIDs(false);
            m_sectionCount = sectionIDs.Length + 1;
            // A section shown on the previous route stays shown only if this route has it too.
            m_curSectionIndex = Mathf.Min(m_curSectionIndex, m_sectionCount - 1);
            m_sectionIDs = new string[m_sectionCount];
            m_sectionIDs[0] = null; // Total run time
            for (int i = 0; i < sectionIDs.Length; i++)
            {
                m_sectionIDs[(i + 1)] = sectionIDs[i];
            }

            RefreshMountainTitle();
            RefreshSectionTitle();
        }

        /// <summary>
        /// The title reads "mountain - route" from the localized names of the current indices.
        /// </summary>
        private void RefreshMountainTitle()
        {
            Mountain curMountain = MountainManager.GetMountainAt(m_curMountainIndex);
            m_mountainName.text = LocalizationManager.Localize(curMountain.mountainInfo.m_mountainNameLocaKey) + " - " + 
                LocalizationManager.Localize(curMountain.GetTrackRoute(m_curTrackRouteIndex).NameLocakey);
        }

        /// <summary>
        /// The section index is sent minus one, so index 0 asks for the total board as -1.
        /// </summary>
        private void RefreshSectionTitle()
        {
            DetermineScoreboardType();

            RefreshSectionDisplay();

            TrackRouteService.RequestEntryCount(m_curTrackRouteID, m_curSectionIndex - 1, m_scoreboardType, OnTotalCountReceived);
        }

        /// <summary>
        /// Example: 23 entries at 10 per page gives CeilToInt(2.3) = 3 pages. A count below 1 shows
        /// the error text, hides the rows and ends the chain before the rank request.
        /// </summary>
        private void OnTotalCountReceived(long highScoreTotalCount_)
        {
            m_highscoreTotalCount = highScoreTotalCount_;
            m_errorMessageText.enabled = highScoreTotalCount_ < 1;
            m_pageCount = Mathf.CeilToInt(highScoreTotalCount_ / (float)m_maxPerPage);
            // With zero pages this clamps m_curPage to -1. OnPersonalRankReceived is then not
            // called, so the page is not reset; the rows of the previous list are hidden and the
            // page display shows 0 of 0.
            m_curPage = Mathf.Min(m_curPage, m_pageCount - 1);
            if (highScoreTotalCount_ < 1)
            {
                HideScoreboard();
                RefreshPageButtons();
                return;
            }
            TrackRouteService.RequestPlayerRank(m_curTrackRouteID, m_curSectionIndex - 1, OnPersonalRankReceived);
        }

        /// <summary>
        /// The rank selects the player's page, e.g. rank 23 at 10 per page gives Floor(22 / 10) =
        /// 2, the third page. A rank of 0 or less gives page 0. This overrides any page chosen
        /// earlier whenever the route or section changes.
        /// </summary>
        private void OnPersonalRankReceived(long rank_)
        {
            m_personalHighscoreRank = rank_;
            if (m_personalHighscoreRank > 0)
            {
                m_curPage = Mathf.FloorToInt((m_personalHighscoreRank - 1) / (float)m_maxPerPage);
            }
            else
            {
                m_curPage = 0;
            }
            PopulateScoreboard();
            if (m_firstLoad)
            {
                // The prompt fires only while the player still has the default display name. The
                // delayed event opens the popup only if the listener is registered at that moment.
                if (((PlayerAccount)SocialService.Instance2.CurrentUser).GetDisplayName() == ((PlayerAccount)SocialService.Instance2.CurrentUser).GetDefaultDisplayName())
                {
                    // Show popup after 5s
                    GameTime.Delay(() => { EventBus.QueueEvent(InputAction2.ScreenState_HighScorePopup); }, 5f);
                }
                m_firstLoad = false;
            }            
        }

        /// <summary>
        /// Waits for the fade-out plus 0.05 s before loading, so new rows don't appear while old
        /// ones are still hiding.
        /// </summary>
        private void PopulateScoreboard()
        {
            HideScoreboard();
            GameTime.Delay(LoadCurrentPage, m_fadeOutEntriesDuration + 0.05f);
        }

        /// <summary>
        /// Loads dropped while the screen is hidden are simply skipped.
        /// </summary>
        private void LoadCurrentPage()
        {
            if (IsShown)
            {
                // An empty board leaves m_curPage at -1; its list starts at 0.
                int start = Mathf.Max(m_curPage, 0) * m_maxPerPage;
                // Example: 23 entries on page 2 gives start 20 and count Min(10, 3) = 3.
                int count = Mathf.Min(m_maxPerPage, (int)(m_highscoreTotalCount - start));
                RefreshPageButtons();
                TrackRouteService.RequestSectionList(m_curTrackRouteID, m_curSectionIndex - 1, start, count, m_scoreboardType, OnPageReceived);
            }
        }

        /// <summary>
        /// Rows past the received entries are hidden at once. Each filled row is reset immediately
        /// but fades in after its stagger delay, and only if the page hasn't changed by then.
        /// </summary>
        private void OnPageReceived(List<LeaderboardEntry> entries_)
        {
            for (int i = 0; i < m_maxPerPage; ++i)
            {
                if (i < entries_.Count)
                {
                    int rowIndex = i;
                    int capturedPage = m_curPage;
                    ResetRow(i, entries_[i].GetScore(), entries_[i].GetPlayerId(), entries_[i].GetVehicleIndex());
                    GameTime.Delay(() =>
                    {
                        if (capturedPage == m_curPage)
                        {
                            m_highscoreRows[rowIndex].ShowRow(m_fadeInEntriesDuration);
                        }
                    }, m_fadeInEntriesInterval * rowIndex);
                }
                else
                {
                    m_highscoreRows[i].isVisible = false;
                }
            }
            // Every profile reply carries the page it was requested for, so UpdateRow can drop
            // replies that arrive after the player has paged away.
            int requestedPage = m_curPage;
            for (int i = 0; i < entries_.Count; ++i)
            {
                SocialService.Instance2.RequestProfile(entries_[i].GetPlayerId(), (PlayerAccount account) => UpdateRow(requestedPage, account));
            }
        }

        /// <summary>
        /// Starts a fade-out on every pooled row, including rows that are already hidden.
        /// </summary>
        private void HideScoreboard()
        {
            for(int i = 0; i< m_highscoreRows.Count; ++i)
            {
                m_highscoreRows[i].HideRow(m_fadeOutEntriesDuration);
            }
        }

        /// <summary>
        /// Ignores null profiles and profiles for a page that is no longer shown.
        /// </summary>
        private void UpdateRow(int page_, PlayerAccount identity_)
        {
            if (page_ == m_curPage && identity_ != null)
            {
                UpdatePlayerGameName(identity_);
            }
        }

        /// <summary>
        /// The rank is derived from the slot and page, e.g. slot 2 on page 1 at 10 per page gives
        /// rank 13.
        /// </summary>
        private void ResetRow(int pos_, long score_, string playerID_, int vehicleIndex_)
        {
            float seconds = TimeConversion.ToSeconds(score_);

            int highscoreRank = (pos_ + m_curPage * m_maxPerPage + 1);
            bool highlight = highscoreRank == m_personalHighscoreRank;

            m_highscoreRows[pos_].id = playerID_;
            if (highlight)
            {
                m_highscoreRows[pos_].SetRowColor(new Color(0.913f, 0.675f, 0.314f, 1));
            }
            else
            {
                m_highscoreRows[pos_].SetRowColor(CameraDefaults.LeaderboardDefaultColor);
            }

            m_highscoreRows[pos_].isVisible = true;
            m_highscoreRows[pos_].extraText = string.Empty;
            // The time text is written only for positive scores; otherwise the row keeps whatever
            // time text it already had.
            if (score_ > 0)
            {
                m_highscoreRows[pos_].timeText = TimeFormatter.FormatSeconds(seconds);
            }
            m_highscoreRows[pos_].rank = highscoreRank.ToString("0");
            // Placeholder until the profile request for this player returns through UpdateRow.
            m_highscoreRows[pos_].playerName = "...";
            m_highscoreRows[pos_].icon = UserLeaderboardIcon.None;
            // An unknown vehicle index shows "?" instead of a name.
            var vehicle = GameConfig.ActiveConfig.vehicleDB.GetVehicleConfigFromStreamable(vehicleIndex_);
            if (vehicle != null)
            {
                m_highscoreRows[pos_].vehicleName = LocalizationManager.Localize(vehicle.nameLocaKey);
            } else
            {
                m_highscoreRows[pos_].vehicleName = "?";
            }
        }

        /// <summary>
        /// Only the first row with the matching player ID gets the name and icon.
        /// </summary>
        private void UpdatePlayerGameName(PlayerAccount identity_) {
            for (int i = 0; i < m_highscoreRows.Count; ++i) {
                if (m_highscoreRows[i].id == identity_.GetUserId()) {
                    m_highscoreRows[i].playerName = identity_.GetDisplayName();
                    m_highscoreRows[i].icon = identity_.GetIconType();
                    return;
                }
            }
        }

        /// <summary>
        /// Every branch sets LeaderboardFilter.All, so the sort mode doesn't change the requests.
        /// </summary>
        private void DetermineScoreboardType()
        {
            switch (m_scoreboardMode) {
                case SortMode.Primary:
                    m_scoreboardType = LeaderboardFilter.All;
                    break;
                case SortMode.Secondary:
                    m_scoreboardType = LeaderboardFilter.All;
                    break;
                default:
                    m_scoreboardType = LeaderboardFilter.All;
                    break;
            }
        }

        /// <summary>
        /// Slot 0 shows the one-based current page and slot 1 the page count.
        /// </summary>
        private void RefreshPageButtons() {
            m_pageDisplay.SetReplacement(0, (m_curPage + 1).ToString());
            m_pageDisplay.SetReplacement(1, m_pageCount.ToString());
        }

        /// <summary>
        /// Section 0 is labeled as the whole route; other sections show their index, which counts
        /// from one here.
        /// </summary>
        private void RefreshSectionDisplay() {
            if (m_curSectionIndex == 0) {
                m_sectionDisplay.text = LocalizationManager.Localize(Google2u.LocalizationTable.rowIds.GENERIC_ROUTE.ToString());
            } else {
                m_sectionDisplay.text = LocalizationManager.Localize(Google2u.LocalizationTable.rowIds.GENERIC_SECTION.ToString()) + " " + m_curSectionIndex;
            }
        }

        // Add player email to local file
        private void StoreEmailLocal(string emailAddress)
        {
            CsvFileWriter writer = new CsvFileWriter(Application.persistentDataPath + "/emailBackup.csv", true);
            Debug.Log("Storing email at :" + Application.persistentDataPath + "/emailBackup.csv");
            // Appends one line holding the UTC date and time, then the address.
            writer.WriteLine(System.DateTime.UtcNow.ToShortDateString() + " / " + System.DateTime.UtcNow.ToShortTimeString() + ": " + emailAddress);

            writer.Close();
            writer.Dispose();
        }
    }
}
