using System.Collections.Generic;
using System.Reflection;
using I2.Loc;
using UnityEngine;

// small makers so that each wired field is one short line; art is left blank
public static partial class Scenes
{
    static GameObject Go(string name, GameObject parent, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            g.transform.SetParent(parent.transform, false);
        }
        g.SetActive(active);
        return g;
    }

    static T Make<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    static T Add<T>(GameObject g) where T : Component
    {
        return g.AddComponent<T>();
    }

    static DynamicText Text(string name, GameObject parent)
    {
        return Make<DynamicText>(name, parent);
    }

    static RageSpline Spline(string name, GameObject parent)
    {
        return Make<RageSpline>(name, parent);
    }

    // a translated text: the Localize term on a label object
    static Localize Term(string term, GameObject parent)
    {
        Localize l = Make<Localize>(term, parent);
        l.Term = term;
        return l;
    }

    static List<Localize> Terms(GameObject parent, params string[] terms)
    {
        List<Localize> list = new List<Localize>();
        foreach (string t in terms)
        {
            list.Add(Term(t, parent));
        }
        return list;
    }

    // an inspector value the component keeps private
    static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
    }

    static AnimationCurve Curve()
    {
        return AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
    }

    // up and down walk the items in order and wrap around, as the one-switch scanning needs
    static void Chain(params MenuItemInterface[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].selectOnDown = items[(i + 1) % items.Length];
            items[(i + 1) % items.Length].selectOnUp = items[i];
        }
    }

    static FocusGuardianNormal Guardian(string name, GameObject parent, MenuAnimationControllerUniversal animation)
    {
        FocusGuardianNormal g = Make<FocusGuardianNormal>(name, parent);
        g.animationController = animation;
        return g;
    }

    // a menu button with its label; the guardian may take the focus to it
    static ButtonNormal Button(string name, GameObject parent, FocusGuardianNormal guardian, string term)
    {
        ButtonNormal b = Make<ButtonNormal>(name, parent);
        b.FocusGuardian = guardian;
        b.moveInXdirectionWhenHighlighted = 12;
        b.dynamicLabel = Text("dynamicLabel", b.gameObject);
        b.localizationTerm = Term(term, b.dynamicLabel.gameObject);
        guardian.possibleFocusHolders.Add(b);
        return b;
    }

    // a screen's animation: it moves the screen in and out and tells the menu when it is done
    static MenuAnimationControllerUniversal Animation(string name, GameObject parent, GameObject screen)
    {
        MenuAnimationControllerUniversal a = Make<MenuAnimationControllerUniversal>(name, parent);
        a.ScreenParent = screen;
        a.animationDurationAppearTotal = 0.3f;
        a.animationDurationDisappearTotal = 0.3f;
        a.longerAnimationDurationAppearTotal = 0.6f;
        a.blackBorderWidthAt480 = 6;
        a.blackBorderWidthAt1080 = 10;
        return a;
    }
}
