/*
 * Stand-in for the GUI kit (SpriteText, UIButton, UIPanelManager), written from this game's calls.
 * It is the game's screen here: a text that is set, a text or button hidden or shown and the
 * panel brought in are printed. A button calls its handler, a method of a target script, when
 * tapped, after bringing in its own panel where it has one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    string text = "";
    bool hidden;

    public string Text
    {
        get { return text; }
        set
        {
            text = value;
            Print(value);
        }
    }

    public void Hide(bool hide)
    {
        if (hide == hidden) return;
        hidden = hide;
        Print(hide ? "hidden" : "shown");
    }

    void Print(string what)
    {
        if (!Engine.loading) Console.WriteLine("[" + name + "] " + what);
    }
}

public class UIButton : SpriteText
{
    public MonoBehaviour target;
    public string method;
    public UIPanelManager panelManager;
    public int panel = -1;

    public void Tap()
    {
        if (panel >= 0) panelManager.BringIn(panel);
        if (target != null) Engine.Send(target, method);
    }
}

public class UIPanelManager : MonoBehaviour
{
    /// <summary>The panels by index; a panel is an object whose buttons and texts are its children.</summary>
    public List<GameObject> panels = new List<GameObject>();
    int current = -1;

    public void BringIn(int index)
    {
        if (current >= 0) panels[current].SetActive(false);
        current = index;
        panels[index].SetActive(true);
        Console.WriteLine("[Panel] " + panels[index].name);
    }
}
