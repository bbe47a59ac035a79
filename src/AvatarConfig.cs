/*
 * Unlockable avatar asset that holds a single sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewAvatar", menuName = "Config/Avatar", order = 1)]
public class AvatarConfig : UnlockableConfig
{
    public Sprite Sprite;
}
