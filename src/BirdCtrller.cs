/*
 * Drives a Spine-animated bird that, when hit, flies faster on a different loop and drops a gem.
 * The gem is detached from the bird while it plays. When the gem animation completes, collectedCB
 * fires and the gem returns under the bird at its saved offset. Init resets the bird for reuse.
 */
using System;
using UnityEngine;
using Spine.Unity;

namespace SydaTia.Game
{
public class BirdCtrller : MonoBehaviour
{
    public SkeletonAnimation animBody;
    public SkeletonAnimation animGem;

    public Action collectedCB;

    float m_Speed;

    bool m_IsHit;

    Vector3 m_GemOffset;

    public bool IsHit { get => m_IsHit; }

    public void Init()
    {
        m_IsHit = false;

        animBody.AnimationState.SetAnimation(0, "fly_ylp", true);
        animBody.timeScale = 1;

        animGem.gameObject.SetActive(false);
    }

    public void OnHit()
    {
        m_IsHit = true;

        // The speed is multiplied rather than set, so a second OnHit without Init compounds it: 1
        // becomes 1.5, then 2.25.
        animBody.timeScale *= 1.5f;
        animBody.AnimationState.SetAnimation(0, "fly_wlp", true);

        animGem.AnimationState.SetAnimation(0, "drop_lp", false);

        animGem.gameObject.SetActive(true);
        m_GemOffset = animGem.transform.localPosition;
        // Moving the gem to the bird's parent keeps it where it dropped while the bird flies on.
        animGem.transform.SetParent(transform.parent);

        animGem.AnimationState.Complete += OnCompleteCheck;
    }

    void OnCompleteCheck(Spine.TrackEntry entry)
    {
        // Unsubscribing first makes the handler run once per OnHit, even though any completion on
        // the gem's track would trigger it.
        animGem.AnimationState.Complete -= OnCompleteCheck;

        if (collectedCB != null)
            collectedCB();

        // The gem is put back under the bird at its old offset so it is ready for reuse.
        animGem.transform.SetParent(transform);
        animGem.transform.localPosition = m_GemOffset;
    }
}
}
