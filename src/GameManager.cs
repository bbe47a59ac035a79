/*
 * Holds the active layer and unlocks works. TryToUnlockWork checks the player's level, then tries
 * to pay. Only a successful payment creates the work's data and runs Unlock.
 */
using UnityEngine;
using QuadaTix.Framework;

public class GameManager : MonoSingleton<GameManager>
{
    public Layer CurrentLayer = Layer.Pranks;

    public void SetCurrentLayer(Layer layer)
    {
        CurrentLayer = layer;
    }

    public void TryToUnlockWork(WorkConfig workConfig, TimedWork work)
    {
        print("try to unlock " + workConfig.name);

        if (!PlayerManager.Instance.HasRightLevel(workConfig))
        {
            print("failed cause of player level");
            return;
        }

        // PayCurrency's result decides the branch, so a failed payment leaves the work locked.
        if (PlayerManager.Instance.PayCurrency(workConfig.UnlockCurrency, workConfig.UnlockPrice))
        {
            Unlock(workConfig, work);
        }
        else
        {
            print("not enough resources");
        }
    }

    /// <summary>
    /// Every config that is not a prank is handled as a room. The room controller gets its data
    /// before work.Init, and the unlock event fires only after the data is in the player's lists.
    /// UpdateUI comes after work.Init because the controller is reached through work.WorkData.
    /// Saving comes last.
    /// </summary>
    private void Unlock(WorkConfig workConfig, TimedWork work)
    {
        WorkData data;

        if (workConfig is PrankConfig)
        {
            data = new PrankData((PrankConfig) workConfig);
            PlayerManager.Instance.Data.Pranks.Add((PrankData) data);
        }
        else
        {
            data = new RoomData((RoomConfig) workConfig);
            PlayerManager.Instance.Data.Rooms.Add((RoomData) data);

            work.GetComponent<BaseRoomController>().Init((RoomData) data);
        }

        work.Init(data);

        EventManager.Instance.FireUnlock(data.ConfigID);

        work.WorkData.Controller.UpdateUI();

        PlayerManager.Instance.Data.Save();
    }
}
