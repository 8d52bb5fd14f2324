/*
 * Supplies the base types for save data. SaveStorageBase reads and writes JSON strings and
 * encrypted player prefs. SaveableData is a save object made of SaveableSection properties, and
 * each section reports its changes back to its owning SaveableData. Loading parses JSON into a
 * temporary instance of the data's runtime type, copies its section fields into the existing
 * object, and then runs Initialize and version validation. A section change marks the owner dirty,
 * saves either the player profile or the settings, and can raise the section's GameEvent on the
 * EventBus.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base class for all directly serializeable save folder structures.
/// 所有直接可序列化的保存文件夹结构的基类。
/// </summary>
public abstract class SaveStorageBase
{


    protected SaveStorageBase()
    {
    }

    protected void SetEncryptedString(string key, string value)

    {
        EncryptedPlayerPrefs.SetString(key, value);
    }

    /// <summary>
    /// A missing key yields string.Empty, which LoadSaveData treats as no saved data.
    /// </summary>
    protected string GetEncryptedString(string key)
    {
        return EncryptedPlayerPrefs.GetString(key, string.Empty);
    }


    /// <summary>
    /// Leaves data untouched, and possibly null, when saveString is null or empty. Otherwise it
    /// creates data if needed, copies in the parsed values, and then runs Initialize and
    /// ValidateAndApply in that order.
    /// </summary>
    protected void LoadSaveData<T>(string saveString, ref T data) where T : SaveableData, new()
    {
        if (string.IsNullOrEmpty(saveString))
        {
            return;
        }

        if (data == null)
        {
            data = new T();
        }
        ReadSaveData(saveString, ref data);

        data.Initialize();
        data.ValidateAndApply();
    }

    private void ReadSaveData<T>(string saveString, ref T data) where T : SaveableData, new()
    {
        try
        {
            // Parses with the runtime type of data so a derived class reads its own fields. The
            // values are then copied into the existing instance rather than replacing it, so
            // section objects and their owners stay the same.
            T loaded = (T)JsonUtility.FromJson(saveString, data.GetType());

            data.CopyFrom(loaded);
        }
        catch (Exception e)
        {
            // On a parse or copy failure, the existing values are kept and the error is only
            // logged; the debug message below is still written.
            Logger.Log(LogLevel.Error, "Unable to read savegame (object structure changed?).");
            Logger.LogException(LogLevel.Error, e);
        }

        // Log progress confirmation.
        Logger.Log(LogLevel.Debug, "Restored values for {0}.", data.GetType().Name);
    }


    /// <summary>
    /// Save the origin_data to local string.
    /// 将源数据保存到本地字符串。
    /// </summary>
    /// <param name="data">The data you want to serialize.</param>
    protected string SerializeToJson(SaveableData data)
    {
        // JsonUtility writes public and [SerializeField] fields, so the private dirty flag is not
        // part of the output.
        string json = JsonUtility.ToJson(data);
        return json;
    }
}

/// <summary>
/// The abstract base class of all serializeable instances in all save folders.
/// 所有保存文件夹中所有可序列化实例的抽象基类.
/// </summary>
public abstract class SaveableData
{
    public abstract void Initialize();
    protected abstract void ApplyValidated(int version, int revision);

    protected SaveableData()
    {
    }

    protected virtual void OnMarkedDirty()
    {
    }

    /// <summary>
    /// Version-specific changes are applied only when SettingsManager reports a saved version.
    /// </summary>
    public void ValidateAndApply()
    {
        if (SettingsManager.TryGetSavedVersion(out int version, out var revision))
        {
            ApplyValidated(version, revision);
        }
    }

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool _isDirty;

    public bool IsDirty
    {
        get => _isDirty;
        private set => _isDirty = value;
    }

    public void ClearDirty()
    {
        IsDirty = false;
    }

    /// <summary>
    /// Sections call this on their owner from SaveChanges; OnMarkedDirty lets a subclass react to
    /// the change.
    /// </summary>
    protected void MarkDirty()
    {
        IsDirty = true;
        OnMarkedDirty();
    }

    public void CopyFrom(SaveableData other)
    {
        // Copies only public properties whose type derives directly from SaveableSection, section
        // by section. Plain properties are skipped, and the section objects themselves stay in
        // place.
        PropertyInfo[] properties = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);
        foreach (PropertyInfo property in properties)
        {
            if (property.PropertyType.BaseType.Equals(typeof(SaveableSection)))
            {
                var section = property.GetValue(this, null) as SaveableSection;
                var otherSection = property.GetValue(other, null) as SaveableSection;
                section.CopyFields(otherSection);
            }
        }

        OnCopied(other);
    }

    protected virtual void OnCopied(SaveableData other)
    {
    }

    public abstract class SaveableSection
    {
        private SaveableData _owner;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _persistOnChange;
        private bool _isSaving;

        protected abstract GameEvent Location { get; }

        protected SaveableSection()
        {
        }

        public bool PersistOnChange
        {
            get => _persistOnChange;
            set => _persistOnChange = value;
        }

        public void SetOwner(SaveableData owner)
        {
            _owner = owner;
        }

        public void CopyFields(SaveableSection other)
        {
            // Returns the non-public instance fields declared on the concrete section type. The
            // private owner, persist and saving fields of SaveableSection are not included, so the
            // copy keeps this section's owner and flags.
            FieldInfo[] fields = GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic);

            foreach (FieldInfo field in fields)
            {
                field.SetValue(this, field.GetValue(other));
            }
        }

        /// <summary>
        /// Raises the section's event directly, without the re-entrancy guard and without marking
        /// or saving anything.
        /// </summary>
        public void Persist()
        {
            EventBus.Trigger(Location);
        }

        protected void SaveChanges(bool forceSave)
        {
            // Re-entrancy guard: a setter called while this section's event is being raised
            // returns here without marking dirty or saving.
            if (_isSaving) return;
            if (_owner != null)
            {
                _owner.MarkDirty();
                // Profile sections save through the profile store whatever forceSave is. Any other
                // owner passes forceSave on to SaveSettings.
                if (_owner is PlayerProfile)
                {
                    SettingsManager.ProfileStore.SaveProfile();
                }
                else
                {
                    SettingsManager.Settings.SaveSettings(forceSave);
                }
                // The event fires only when the caller forces it or PersistOnChange is set, for
                // example by AttributeBinding for a restart-requiring option. An exception from a
                // listener is logged, so _isSaving is always reset.
                if (forceSave || PersistOnChange)
                {
                    _isSaving = true;
                    try
                    {
                        EventBus.Trigger(Location);
                    }
                    catch (Exception e)
                    {
                        Logger.LogException(e);
                    }
                    _isSaving = false;
                }
            }
        }

    }

}
