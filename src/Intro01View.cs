/*
 * Starts this tutorial on the first-start event and ends it when EndIntro is called; the show,
 * hide and refresh hooks do nothing.
 */
using QuadaTix.Framework;

public class Intro01View : TutorialView
{
    protected override void InitEvents()
    {
        MonoSingleton<EventManager>.Instance.OnFirstStart += TutorialStart;
    }

    public void EndIntro()
    {
        TutorialEnd();
    }

    public override void onShow()
    {
    }

    public override void onHide()
    {
    }

    public override void onRefresh()
    {
    }
}
