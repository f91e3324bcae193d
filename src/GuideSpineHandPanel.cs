/*
 * Guide overlay that places a hand on a target Transform and bobs it. Open args are the target,
 * then an optional local offset, a bob offset and an animation name. With no args, the panel keeps
 * its previous state.
 */
using UnityEngine;
using DG.Tweening;

public class GuideSpineHandPanel : Qarth.AbstractPanel
{

    [SerializeField]
    private Transform m_Hand;

    [SerializeField]
    protected float m_FlySpeed = 500f;

    [SerializeField]
    protected Vector3 m_OffsetPos;

    [SerializeField]
    protected Vector3 m_MoveToPos = new Vector3(0f, 15f, 0f);

    protected Vector3 m_OldPos = Vector3.zero;


    private Transform m_Target;

    private string m_SpineAnimName;

    protected override void OnPanelOpen(params object[] args)
    {
        if (args.Length == 0)
        {
            return;
        }
        m_Target = args[0] as Transform;

        if (args.Length > 1)
        {
            m_OffsetPos = (Vector3)args[1];
        }
        
        if (args.Length > 2)
        {
            m_MoveToPos = (Vector3)args[2];
        }

        if (args.Length > 3)
        {
            m_SpineAnimName = (string)args[3];
        }

        UpdateUI();
    }

    private void UpdateUI()
    {
        if (null == m_Target)
        {
            return;
        }
        Vector3 newPos = GetHandPos();
        // Only x and y are compared, and m_OldPos starts at zero, so a target at x=0, y=0 on first
        // open leaves the hand unmoved.
        if (newPos.x != m_OldPos.x || newPos.y != m_OldPos.y)
        {
            m_Hand.position = GetHandPos();

            Vector3 pos = m_Hand.localPosition;
            pos = pos + m_OffsetPos;
            m_Hand.localPosition = pos;

            // Stops the running bob without completing it, so tweens from an earlier target don't
            // stack.
            m_Hand.transform.DOKill(false);
            if(m_MoveToPos != Vector3.zero)
            {
                // Restarts endlessly from the offset position to that position plus m_MoveToPos,
                // one second per pass; a zero m_MoveToPos leaves the hand still.
                m_Hand.transform.DOLocalMove(pos + m_MoveToPos, 1.0f).SetLoops(-1).SetEase(Ease.Linear);
            }

            m_OldPos = newPos;
        }
    }

    private Vector3 GetHandPos()
    {
        return m_Target.position;
    }

}
