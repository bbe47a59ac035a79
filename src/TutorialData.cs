/*
 * Holds the saved progress of one tutorial: its step and whether it is finished. Both setters
 * force an immediate save, including the constructor's assignment to Step.
 */
using UnityEngine;
using QuadaTix.Framework;

[System.Serializable]
public class TutorialData
{
    [SerializeField] int step;
    [SerializeField] bool finished;

    public TutorialData(int step)
    {
        Step = step;
    }

    public int Step
    {
        get { return step; }
        set { step = value; MonoSingleton<PlayerManager>.Instance.Data.ForceSave(); }
    }

    public bool Finished
    {
        get { return finished; }
        set { finished = value; MonoSingleton<PlayerManager>.Instance.Data.ForceSave(); }
    }
}
