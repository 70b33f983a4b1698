// Part of the LeanTween stand-in: the tween calls the games make, driven by a hidden "~LeanTween" object on the player loop.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeanTween : MonoBehaviour
{
    private static LeanTween driver;
    private readonly List<LTDescr> tweens = new List<LTDescr>();

    private static LTDescr Add(LTDescr d)
    {
        if (!driver)
        {
            // Unlike LeanTween, which marks its "~LeanTween" object DontDestroyOnLoad, this stub
            // leaves it in the scene. A scene load destroys it with its pending tweens, and the
            // next tween call makes a fresh driver.
            driver = new GameObject("~LeanTween").AddComponent<LeanTween>();
        }
        driver.tweens.Add(d);
        return d;
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = new LTDescr();
        d.target = gameObject;
        d.kind = LTDescr.Kind.Scale;
        d.time = time;
        d.fromVector = gameObject.transform.localScale;
        d.toVector = to;
        return Add(d);
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        LTDescr d = new LTDescr();
        d.target = rectTrans.gameObject;
        d.kind = LTDescr.Kind.Color;
        d.time = time;
        Graphic[] graphics = rectTrans.GetComponents<Graphic>();
        d.graphic = graphics.Length > 0 ? graphics[0] : null;
        d.fromColor = d.graphic ? d.graphic.color : to;
        d.toColor = to;
        return Add(d);
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        LTDescr d = new LTDescr();
        d.target = gameObject;
        d.kind = LTDescr.Kind.MoveLocalY;
        d.time = time;
        d.fromVector = gameObject.transform.localPosition;
        d.toVector = new Vector3(0f, to, 0f);
        return Add(d);
    }

    public static void cancel(GameObject gameObject)
    {
        if (driver) driver.tweens.RemoveAll(d => ReferenceEquals(d.target, gameObject));
    }

    private void Update()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d)) continue;
            if (!d.target)
            {
                tweens.Remove(d);
                continue;
            }
            bool done;
            try
            {
                done = d.Advance(Time.deltaTime);
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
                done = true;
            }
            if (!done) continue;
            tweens.Remove(d);
            if (d.onComplete == null) continue;
            try
            {
                d.onComplete();
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }
}
