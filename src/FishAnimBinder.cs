/*
 * Switches a fish between a flat sprite shadow and a Spine shadow, and shows either the Spine
 * shadow or the upper Spine layer. sprShadow is optional throughout; animShadow and animUp are
 * required.
 */
using UnityEngine;
using Spine.Unity;
using Qarth;

namespace SydaTia.Game
{
public class FishAnimBinder : MonoBehaviour
{
    public SpriteRenderer sprShadow;
    public SkeletonAnimation animShadow;
    public SkeletonAnimation animUp;

    public void SwitchQuality(bool high)
    {
        if (sprShadow != null)
        {
            sprShadow.gameObject.SetActive(!high);
        }

        animShadow.gameObject.SetActive(high);
    }

    public void SetShadowState(bool state)
    {
        if (sprShadow)
        {
            sprShadow.gameObject.SetActive(state);
        }
        animShadow.GetComponent<Renderer>().enabled = state;
        // The upper layer renders exactly when the shadow does not.
        animUp.GetComponent<Renderer>().enabled = !state;
    }

    /// <summary>
    /// Ignores loader and spr: it only puts the sprite shadow at sorting order -10 and turns it
    /// -90° about z.
    /// </summary>
    public void LoadSprite(ResLoader loader, string spr)
    {
        if (sprShadow != null)
        {
            sprShadow.sortingOrder = -10;
            sprShadow.transform.rotation = Quaternion.Euler(0f, 0f, -90f);
        }
    }
}
}
