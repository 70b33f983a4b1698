// Part of the LeanTween stand-in: one running tween (its end value is reached linearly over its time).
using System;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    internal enum Kind
    {
        Scale,
        Color,
        MoveLocalY
    }

    internal GameObject target;
    internal Kind kind;
    internal float time;
    internal float passed;
    internal Vector3 fromVector;
    internal Vector3 toVector;
    internal Graphic graphic;
    internal Color fromColor;
    internal Color toColor;
    internal Action onComplete;

    internal LTDescr()
    {
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // Moves the tween on by deltaTime; true once it has reached its end value.
    internal bool Advance(float deltaTime)
    {
        passed += deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        switch (kind)
        {
            case Kind.Scale:
                target.transform.localScale = Lerp(fromVector, toVector, t);
                break;
            case Kind.MoveLocalY:
                Vector3 p = target.transform.localPosition;
                p.y = Mathf.Lerp(fromVector.y, toVector.y, t);
                target.transform.localPosition = p;
                break;
            case Kind.Color:
                if (graphic)
                {
                    graphic.color = new Color(Mathf.Lerp(fromColor.r, toColor.r, t), Mathf.Lerp(fromColor.g, toColor.g, t),
                        Mathf.Lerp(fromColor.b, toColor.b, t), Mathf.Lerp(fromColor.a, toColor.a, t));
                }
                break;
        }
        return t >= 1f;
    }

    private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
    }
}
