/*
 * Runs one step of a tutorial overlay: each view waits for its step number on a shared static
 * event, then shows its UI layer once no other popup blocks it. Invoking the static Init action
 * runs InitView on every view that has already run Awake; InitView records the step in player data
 * and subscribes to the step event. When a view's tutorial ends, it hides the layer, marks its
 * listed steps finished and fires the first unfinished step in the list. The static
 * TutorialLayerOpen flag is shared by all views, so only one tutorial runs at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class TutorialView : PopUpView
{
    public delegate void TutorialStep(int step);
    public static event TutorialStep OnTutorialStep;
    /// <summary>
    /// Broadcasts to every subscribed view; each one ignores steps other than its own.
    /// </summary>
    public static void FireTutorialStep(int step)
    {
        if (OnTutorialStep != null)
            OnTutorialStep(step);
    }


    [SerializeField]
    Button ChangeLayerButton;

    private void Awake()
    {
        // Captured once here, so scroll rects created later are not locked or unlocked by this
        // view.
        scrollRects = FindObjectsOfType<ScrollRect>();
        layerConfig = GetComponent<LayerConfig>();

        Init += InitView;
    }

    public static Action Init;

    public static bool TutorialLayerOpen = false;

    protected bool started = false;

    LayerConfig layerConfig;

    protected ScrollRect[] scrollRects;

    [Header("Scroll Rect Settings")]
    [SerializeField]
    ScrollRect MoveScrollRect;

    [SerializeField]
    float ScrollRectPos;

    [Space]
    [SerializeField]
    protected int step;

    [SerializeField]
    protected int[] FinishStepAtEnd;

    [Space]
    [SerializeField]
    protected bool PauseGame = false;

    [SerializeField]
    protected bool ShowAlsoIfPopupIsOpen = false;

    [SerializeField]
    protected bool StartOnStep = true;

    private void TutorialView_OnTutorialStep(int step)
    {
        if (this.step != step)
            return;
        if (!StartOnStep)
            return;

        if (InitManager.StaticDebug)
            Print.Log("TUTORIAL STEP " + step, Color.cyan);
        TutorialStart();
    }

    protected virtual void InitView()
    {
        OnTutorialStep += TutorialView_OnTutorialStep;

        // Creates the record if it is missing so that IsFinished and later lookups by step find
        // it.
        var tutorial = MonoSingleton<PlayerManager>.Instance.Data.Tutorials.Find(item => { return item.Step == step; });

        if (tutorial == null)
        {
            MonoSingleton<PlayerManager>.Instance.Data.Tutorials.Add(new TutorialData(step));
        }
        if (!IsFinished())
            InitEvents();
    }

    protected virtual void InitEvents()
    {

    }

    public void ForceStart()
    {
        TutorialStart();
    }

    /// <summary>
    /// A step that is already finished or blocked by another open tutorial is dropped, not queued.
    /// </summary>
    protected virtual void TutorialStart()
    {
        if (IsFinished())
            return;
        if (TutorialLayerOpen)
            return;


        if (InitManager.StaticDebug)
            Print.Log("TRY Start tutorial " + step + "!!!");
        if (InitManager.StaticDebug)
            Print.Log("POPUP IS SHOWN " + PopUpShown);

        StartCoroutine(Tutorial());

    }

    IEnumerator Tutorial()
    {

        // Set before waiting, so a step fired during the wait is rejected by TutorialStart.
        TutorialLayerOpen = true;

        yield return new WaitForEndOfFrame();

        // Polls once per frame until other popups close, unless this step may overlay them.
        while (PopUpShown && !ShowAlsoIfPopupIsOpen)
        {
            yield return new WaitForEndOfFrame();
        }

        // Checked again because the step may have been marked finished while waiting for other
        // popups to close; the tutorial layer is then free again.
        if (IsFinished())
        {
            TutorialLayerOpen = false;
            yield break;
        }

        if (PauseGame)
            MonoSingleton<PlayerManager>.Instance.TimeScale = 0;




        // TutorialEnd returns early until this is set, so Escape or end calls before this point do
        // nothing.
        started = true;


        


        if (ChangeLayerButton != null)
            if (ChangeLayerButton.IsInteractable())
                ChangeLayerButton.onClick.Invoke();
       

        if (InitManager.StaticDebug)
            Print.Log("Start tutorial " + step + "!!!");

        MonoSingleton<Updater>.Instance.ExecuteNextFrame(()=> {
            SetActiveScrollRectsAndSwipe(false);
        });
        
        MoveScrollRectToPosition();


        MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Show, 0f);
        yield return null;
    }

    void MoveScrollRectToPosition()
    {
        if (MoveScrollRect == null)
            return;

        var pos = MoveScrollRect.content.anchoredPosition;
        // Only the vertical offset changes; the horizontal position is kept.
        pos.y = ScrollRectPos;

        MoveScrollRect.content.anchoredPosition = pos;
        
    }

    protected virtual bool IsFinished()
    {
        var tutorial = MonoSingleton<PlayerManager>.Instance.Data.Tutorials.Find(item => { return item.Step == step; });

        if (tutorial != null)
            if (tutorial.Finished)
                return true;
        return false;
    }

    protected virtual void TutorialEnd()
    {
        // Also stops the Tutorial coroutine if it is still waiting for popups to close.
        if (!started)
            return;

        StopAllCoroutines();

        RemoveEvents();

        MonoSingleton<UIManager>.Instance.Switch(layerConfig, UIAction.Hide, 0.1f);

        IngameView.UpdateView();


        // Each listed step is marked finished. For example, {3, 4} marks both steps so that
        // neither one starts again.
        foreach (var endStep in FinishStepAtEnd)
        {
          
            
            var tutorial = MonoSingleton<PlayerManager>.Instance.Data.Tutorials.Find(item => { return item.Step == endStep; });
            tutorial.Finished = true;

        }

        TutorialLayerOpen = false;

        if (InitManager.StaticDebug)
            Print.Log("END tutorial " + step + "!!!");

        // The first unfinished step in list order is chosen, not the lowest step number. For
        // example, with records [2 finished, 5, 3], step 5 fires next.
        var nextTutorial = MonoSingleton<PlayerManager>.Instance.Data.Tutorials.Find(item => { return item.Finished == false; });

        if (nextTutorial != null)
            FireTutorialStep(nextTutorial.Step);


    }
    protected virtual void RemoveEvents()
    {

    }
    private void SetActiveScrollRectsAndSwipe(bool state)
    {
        // The static swipe flag and vertical scrolling are switched together, so every view shares
        // the lock.
        SwipeDetector.active = state;
        foreach (var scrollrect in scrollRects)
        {
            scrollrect.vertical = state;
            
        }

    }
    private void BackButton()
    {
        // Escape ends the tutorial only while it is shown; onShow adds this handler and onHide
        // removes it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TutorialEnd();
        }
    }

    public override void onShow()
    {
        base.onShow();
        MonoSingleton<Updater>.Instance.OnUpdate += BackButton;
    }

    public override void onHide()
    {
        base.onHide();

        // Restores the time scale to 1, not to the value it had before the pause.
        if (PauseGame)
            MonoSingleton<PlayerManager>.Instance.TimeScale = 1;
        SetActiveScrollRectsAndSwipe(true);

        MonoSingleton<Updater>.Instance.OnUpdate -= BackButton;

    }

    public override void onRefresh()
    {
        
    }
}
