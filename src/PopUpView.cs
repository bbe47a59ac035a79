/*
 * Base for popups: showing turns SwipeDetector off and raises the shared PopUpShown flag, and
 * hiding turns swipes back on and clears the flag.
 */
using QuadaTix.Framework;

public class PopUpView : View
{
    public static bool PopUpShown = false;

    public override void onHide()
    {
        if (!SwipeDetector.active)
            SwipeDetector.active = !SwipeDetector.active;
        PopUpShown = false;
    }

    public override void onRefresh()
    {
    }

    public override void onShow()
    {
        if (SwipeDetector.active)
            SwipeDetector.active = !SwipeDetector.active;
        PopUpShown = true;
    }
}
