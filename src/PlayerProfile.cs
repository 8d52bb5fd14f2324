/*
 * Holds the player's saveable profile as three sections for social credentials, unlocks, and
 * vehicle and driver customization, each a SaveableSection whose owner is set to the profile in
 * the constructor. Changing a section property calls that section's SaveChanges, which marks the
 * profile dirty and asks SettingsManager.ProfileStore to save it. The customization setters also
 * force the section's event. UserID and Password on the profile forward to the social section and
 * then save once more. A section without an owner does nothing in SaveChanges, so owners must be
 * set before any change.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Saveable player profile holding social, unlock and customization settings.
/// </summary>
public class PlayerProfile : SaveableData, IPlayerProfileData
{
    #region Variables

    #region Savable Settings

    [SerializeField]
    private SocialSettings social;
    [SerializeField]
    private UnlockSettings unlock;
    [SerializeField]
    private CustomizationSettings custom;
    #endregion
    #endregion

    #region Constructor

    public PlayerProfile()
    {
        Social = new SocialSettings();
        Unlock = new UnlockSettings();
        Customization = new CustomizationSettings();

        // Finds every public instance property whose type derives directly from SaveableSection
        // (Social, Unlock and Customization here) and points it back at this profile. This runs
        // after the assignments above because it reads the live section instances. A section type
        // that derives through another subclass would fail the BaseType check and get no owner.
        var fields = GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);

        foreach (var field in fields)
        {
            if (field.PropertyType.BaseType.Equals(typeof(SaveableSection)))
            {
                (field.GetValue(this, null) as SaveableSection).SetOwner(this);
            }
        }
    }

    #endregion

    #region Properties
    /// <summary>
    /// Information for hub social feature.
    /// </summary>
    public SocialSettings Social
    {
        get => social;
        private set => social = value;
    }

    /// <summary>
    /// Information for hub unlock feature.
    /// </summary>
    public UnlockSettings Unlock
    {
        get => unlock;
        private set => unlock = value;
    }

    /// <summary>
    /// Information for player to make customization.
    /// </summary>
    public CustomizationSettings Customization
    {
        get => custom;
        private set => custom = value;
    }

    /// <summary>
    /// Called by LoadSaveData after the copied values are in place; the profile needs no extra
    /// setup.
    /// </summary>
    public override void Initialize()
    {
    }
    #endregion

    #region

    private void Saving()
    {
        SettingsManager.ProfileStore.SaveProfile();
    }

    protected override void ApplyValidated(int version, int revision)
    {
    }

    /// <summary>
    /// Setting UserID updates the social section, which saves only when the value actually changes.
    /// Saving then stores the profile again even if the value was unchanged.
    /// </summary>
    public string UserID
    {
        get => Social.UserID;
        set
        {
            Social.UserID = value;
            Saving();
        }
    }

    public string Password
    {
        get => Social.Password;
        set
        {
            Social.Password = value;
            Saving();
        }
    }
    #endregion

    /// <summary>
    /// Clears both credentials through the section setters, so each value that was not already null
    /// triggers its own profile save through SaveChanges. Saving is not called here.
    /// </summary>
    public void ClearCredentials()
    {
        Social.UserID = null;
        Social.Password = null;
    }

    #region Social Settings

    /// <summary>
    /// Launcher credentials. Changes call SaveChanges(false), so the SocialSettingsChanged event
    /// fires only once PersistOnChange has been set on this section.
    /// </summary>
    [Serializable]
    public class SocialSettings : SaveableSection
    {
        [SerializeField]
        private string id;
        [SerializeField]
        private string pwd;

        public SocialSettings() { }

        /// <summary>
        /// User ID stored for Launcher.
        /// </summary>
        public string UserID
        {
            get => id;
            set
            {
                if (id != value)
                {
                    id = value;
                    SaveChanges(false);
                }
            }
        }

        /// <summary>
        /// User Password stored for Launcher.
        /// </summary>
        public string Password
        {
            get => pwd;
            set
            {
                if (pwd != value)
                {
                    pwd = value;
                    SaveChanges(false);
                }
            }
        }

        protected override GameEvent Location => GameEvent.SocialSettingsChanged;
    }

    [Serializable]
    public class CustomizationSettings : SaveableSection
    {
        protected override GameEvent Location => GameEvent.None;
        /// <summary>
        /// Starts dirty, so a newly created instance reads as changed until ClearInstanceDirty is
        /// called.
        /// </summary>
        public CustomizationSettings()
        {
            IsInstanceDirty = true;
        }

        /// <summary>
        /// Each active-selection setter ignores equal values. Otherwise it stores the index, sets
        /// IsInstanceDirty and calls SaveChanges(true), which saves the profile and raises this
        /// section's Location event, GameEvent.None.
        /// </summary>
        public int ActiveVehicle
        {
            get => vhl;
            set
            {
                if (vhl != value)
                {
                    vhl = value;
                    IsInstanceDirty = true;
                    SaveChanges(true);
                }
            }
        }

        public int ActiveVehicleSkin
        {
            get => vSk;
            set
            {
                if (vSk != value)
                {
                    vSk = value;
                    IsInstanceDirty = true;
                    SaveChanges(true);
                }
            }
        }

        public int ActiveDriver
        {
            get => drv;
            set
            {
                if (drv != value)
                {
                    drv = value;
                    IsInstanceDirty = true;
                    SaveChanges(true);
                }
            }
        }

        public int ActiveDriverSkin
        {
            get => dSk;
            set
            {
                if (dSk != value)
                {
                    dSk = value;
                    IsInstanceDirty = true;
                    SaveChanges(true);
                }
            }
        }

        /// <summary>
        /// Separate from SaveableData.IsDirty: this flag is set only by this section's setters and
        /// its constructor, and is cleared only by ClearInstanceDirty.
        /// </summary>
        public bool IsInstanceDirty { get; private set; }

        public void ClearInstanceDirty()
        {
            IsInstanceDirty = false;
        }

        // Active Customization

        [SerializeField]
        private int vhl;

        [SerializeField]
        private int vSk;

        [SerializeField]
        private int drv;

        [SerializeField]
        private int dSk;
    }

    #endregion

    #region Unlock Settings

    /// <summary>
    /// Serializeable unlock parameters.
    /// </summary>
    [Serializable]
    public class UnlockSettings : SaveableSection
    {
        protected override GameEvent Location => GameEvent.None;

        [SerializeField]
        private long unlck;

        public UnlockSettings() { }

        /// <summary>
        /// Get if customization at index is unlocked.
        /// </summary>
        public bool IsUnlocked(int index)
        {
            return true;
        }

        public void SetUnlocked(int index, bool unlocked)
        {

        }
    }

    #endregion
}
