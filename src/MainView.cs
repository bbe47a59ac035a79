/*
 * Main view whose show, hide and refresh hooks do nothing.
 */
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class MainView : View
{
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
