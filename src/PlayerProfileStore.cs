/*
 * Loads the player profile from encrypted string storage on construction; if nothing could be
 * loaded, it creates and stores a new profile. SaveProfile writes the profile back as JSON under
 * the same key. The key joins ProfileKeyPrefix, an underscore and the active config's
 * socialGameID, so each game ID keeps its own profile.
 */
using System;
using UnityEngine;

public class PlayerProfileStore : SaveStorageBase {
    public const string ProfileKeyPrefix = "usr_playerProfile";
    #region Fields


    string filePath;

    PlayerProfile playerProfile;
    #endregion

    #region Constructor

    public PlayerProfileStore() {
        filePath = ProfileKeyPrefix + "_" + Pelnevia.Downhill.Config.GameConfig.ActiveConfig.socialGameID;
        string json = GetEncryptedString(filePath);

        this.LoadSaveData(json, ref playerProfile);
        //If the file is not found -> playerProfile == null
        if (playerProfile == null) {
            CreateProfile();
        }

    }
    #endregion

    #region Attributes


    public void SaveProfile() {
        string json = SerializeToJson(playerProfile);
        SetEncryptedString(filePath, json);
    }

    public PlayerProfile Profile
    {
        get => playerProfile;
    }
    #endregion
    #region Implementation
    private void CreateProfile() {
        if (playerProfile != null) {
            // Guards against replacing a loaded profile; the constructor calls this only when
            // loading left the profile null.
            throw new ApplicationException("Cannot create new playerProfile. Profile already exist.");
        }
        playerProfile = new PlayerProfile();
        //Save the playerProfile just created
        SaveProfile();
    }

    #endregion
}
