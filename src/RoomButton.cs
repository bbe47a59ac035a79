/*
 * Room button that forwards presses to the RoomView on its grandparent, cached after the first
 * lookup, and picks a new interaction sound with suffix 1 to 4 on each press.
 */
using System;
using QuadaTix.Framework;
using UnityEngine;
using UnityEngine.UI;

public class RoomButton : BaseButton
{
    private RoomView roomView;

    private void Start()
    {
        RandomSound();
    }
    
    void RandomSound()
    {
        Sound = "Room_Interaction_"+UnityEngine.Random.Range(1, 5);
    }

    protected override void ButtonAction()
    {
        if (roomView == null)
        {
            roomView = transform.parent.parent.GetComponent<RoomView>();
        }

        roomView.TriggerButton();
        RandomSound();
    }
 }
