/*
 * Exposes an item's own GameObject and its camp available and unavailable sprites.
 */
using UnityEngine;

namespace Assets.BelnoFen.Scripts.Models.Player.Mounts
{
    public interface ICampItem
    {
        GameObject Self { get; }

        Sprite GetItemCampAvailableSprite();

        Sprite GetItemCampNotAvailableSprite();
    }
}
