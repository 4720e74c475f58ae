/*
 * Serializable sprites for a notification's seen and new backgrounds and its three button states.
 */
using UnityEngine;

[System.Serializable]
public struct NotificationGraphicSet
{
    public Sprite BackgroundSpriteSeen;
    public Sprite BackgroundSpriteNew;
    public Sprite ButtonSpriteNormal;
    public Sprite ButtonSpriteHighlighted;
    public Sprite ButtonSpritePressed;
}
