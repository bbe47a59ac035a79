/*
 * Room controller whose button press only prints the object's string.
 */
using UnityEngine;

public class DefaultRoomController : BaseRoomController
{
    public override void TriggerButton()
    {
        base.TriggerButton();
        print(ToString());
    }
}
