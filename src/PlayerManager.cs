/*
 * Creates one ragdoll per configured player slot and sends commands to those flagged active. A
 * list holds the ragdolls in creation order, and a dictionary maps each player ID to its position
 * in that list. The static members go through ForEachPlayer with inactive ragdolls excluded, so
 * the flags set by UpdateActivePlayers decide which ragdolls each command reaches.
 * SetActivePlayers has to set those flags before reset, move, snap or action commands reach
 * anyone.
 */
using System;
using System.Collections.Generic;
using Pelnevia.Downhill.Config;
using UnityEngine;

public class PlayerManager : Singleton<PlayerManager> 
{
	[Obsolete("Returns always player 1 - implement better system here!")]
    public static IRagdoll FirstPlayer { get { return Instance.players[0]; } }
 
    public static Transform[] ActiveTransforms { get { return Instance.GetPlayerTransforms(false); } }
 
    public static IRagdoll GetPlayerById(int playerId)
    {
        int num;
        // Returns null for an ID that was never added, otherwise the ragdoll at the mapped list
        // position.
        return (!Instance.playerIndexById.TryGetValue(playerId, out num)) ? null : Instance.players[num];
    }

    public static void SetActivePlayers(List<int> playerIds)
    {
        Instance.UpdateActivePlayers(playerIds);
        // The flags are updated first because ForEachPlayer only visits ragdolls already marked
        // active; the reset then runs on that same set.
        Instance.ForEachPlayer(player => player.SetPlayerActive(true), false);
        ResetPlayers();
    }

    public static void ClearActivePlayers()
    {
        // The active riders are switched off and finished before everyone is marked inactive,
        // since the calls skip inactive riders.
        Instance.ForEachPlayer(player => player.SetPlayerActive(false), false);
        FinishPlayers();
        Instance.UpdateActivePlayers(new List<int>());
    }
 
    public static void ResetPlayers()
    {
        Instance.ForEachPlayer(player => player.ResetPlayer(), false);
    }
 
    public static void FinishPlayers()
    {
        Instance.ForEachPlayer(player => player.FinishPlayer(), false);
    }
 
    public static void MovePlayers(Vector3 offset)
    {
        Instance.ForEachPlayer(
			delegate(IRagdoll player)
	        {
	            (player.Controller.State as IVehicleKinematics).Move(offset);
	            player.Controller.InactiveRoot.position += offset;
	        }, false);
    }
 
    public static void SnapPlayersToTransform(Transform target)
    {
        Instance.ForEachPlayer(
			delegate(IRagdoll player)
	        {
	            // Only the active root is placed; the inactive root stays where it was.
	            player.Controller.ActiveRoot.position = target.position;
	            player.Controller.ActiveRoot.rotation = target.rotation;
	        }, false);
    }
 
    public static void TriggerPrimaryAction()
    {
        // As with moving, the state must implement IVehicleController for the call to succeed.
        Instance.ForEachPlayer(player => (player.Controller.State as IVehicleController).Activate(), false);
    }
 
    public static void TriggerSecondaryAction()
    {
        Instance.ForEachPlayer(player => (player.Controller.State as IVehicleController).Deactivate(), false);
    }
 
    protected override void Initialize()
    {
        this.players = new List<IRagdoll>();
        this.playerIndexById = new Dictionary<int, int>();

        // IDs run from 0 to maxPlayer minus 1, so each ID equals its list position. A maxPlayer of
        // zero or less leaves both collections empty.
        for (int i = 0; i < GameConfig.ActiveConfig.maxPlayer; i++)
        {
            AddPlayer(i);
        }
    }

    private void AddPlayer(int playerId)
    {
        var player = ServiceLocator.CreateRagdoll(playerId);
        this.players.Add(player);
        // Dictionary.Add throws on a duplicate ID.
        this.playerIndexById.Add(playerId, this.players.Count - 1);
        player.Initialize();
    }
 
    private void UpdateActivePlayers(List<int> playerIds)
    {
        for (int i = this.players.Count, j = 0; j < i; j++)
        {
            // A ragdoll is active exactly when its SlotIndex is in the given list. An empty list
            // deactivates all of them, and IDs matching no ragdoll are ignored.
            this.players[j].IsActive = playerIds.Contains(this.players[j].SlotIndex);
        }
    }
 
    private void ForEachPlayer(Action<IRagdoll> action, bool includeInactive)
    {
        for (int i = this.players.Count, j = 0; j < i; j++)
        {
            if (includeInactive || this.players[j].IsActive)
            {
                action(this.players[j]);
            }
        }
    }
    
    private Transform[] GetPlayerTransforms(bool includeInactive)
    {
        List<Transform> list = new List<Transform>();
        int j = 0;
        for (int num = PlayerManager.Instance.players.Count; j < num; j++)
        {
            if (includeInactive || this.players[j].IsActive)
            {
                // Collects the active root of each included ragdoll, in list order.
                list.Add(this.players[j].Controller.ActiveRoot);
            }
        }
        return list.ToArray();
    }
 
    private List<IRagdoll> players;
 
    private Dictionary<int, int> playerIndexById;
}
