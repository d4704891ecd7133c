// Stand-in for the outside UI tween package (EasyTween / UITween): slides a RectTransform between
// two positions and, when done, calls the callback that the scene wires.
using System;
using UnityEngine;

public class UITween
{
    [Serializable]
    public class AnimationParts
    {
        public enum State
        {
            OPEN,
            CLOSE
        }

        public State ObjectState = State.CLOSE;
        public PositionAnimation PositionPropetiesAnim = new PositionAnimation();
    }

    [Serializable]
    public class PositionAnimation
    {
        public Vector2 StartPos;
        public Vector2 EndPos;
        public float Duration = 1;
    }
}

public class EasyTween : MonoBehaviour
{
    public RectTransform rectTransform;
    public UITween.AnimationParts animationParts = new UITween.AnimationParts();

    /// <summary>
    /// Called when an animation ends.
    /// </summary>
    public Action animationFinished;

    private float m_Elapsed = -1;
    private Vector2 m_From;
    private Vector2 m_To;

    /// <summary>
    /// Opens a closed object (start to end position), closes an open one (end to start).
    /// </summary>
    public void OpenCloseObjectAnimation()
    {
        UITween.PositionAnimation anim = animationParts.PositionPropetiesAnim;
        bool open = animationParts.ObjectState == UITween.AnimationParts.State.CLOSE;
        animationParts.ObjectState = open ? UITween.AnimationParts.State.OPEN : UITween.AnimationParts.State.CLOSE;
        m_From = open ? anim.StartPos : anim.EndPos;
        m_To = open ? anim.EndPos : anim.StartPos;
        m_Elapsed = 0;
    }

    private void Update()
    {
        if (m_Elapsed < 0)
        {
            return;
        }
        m_Elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(m_Elapsed / animationParts.PositionPropetiesAnim.Duration);
        rectTransform.anchoredPosition = Vector3.Lerp(m_From, m_To, t);
        if (t >= 1)
        {
            m_Elapsed = -1;
            if (animationFinished != null)
            {
                animationFinished();
            }
        }
    }
}
