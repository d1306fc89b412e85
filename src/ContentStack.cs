/*
 * Keeps a history of screens in a stack with mainScreen at the bottom, so buttons can open screens
 * by index and Back can return along the history. A normal Show deactivates the top screen before
 * pushing, while an accumulative Show layers the new screen over an old one that stays active.
 * Push trims the stack back to a screen already on it, and Pop refuses to remove mainScreen. Show
 * and Back raise two static events with the new screen's name whenever they go ahead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContentStack : MonoBehaviour
{
    public ContentController mainScreen;
    public ContentController[] screens;
    public bool remember = false;

    private Stack stack;

    static public event System.Action<string, string> OnScreenChanged;
    static public event System.Action<ContentStack, string> OnScreenChangedStack;

	//--------------------------/
	//------ Built-in -------- /
	//------------------------/
    void Awake()
    {
        if (stack == null)
            stack = new Stack();

        Push(mainScreen);
    }

    void OnCameraChanged(GameObject go)
    {
        if (gameObject != go)
            return;

        // Without remember, the history is dropped each time this object is the one passed to
        // OnCameraChanged.
        if (!remember)
        {
            stack = new Stack();
            Push(mainScreen);
        }

        if (stack.Count > 1)
            Peek().Activate();
    }
	//--------- End --------- /

	//--------------------------/
	//------ My Methods ------ /
	//------------------------/
    public void ShowFirstScreen()
    {
        ShowScreen(0);
    }

    public void ShowSecondScreen()
    {
        ShowScreen(1);
    }

    public void ShowThirdScreen()
    {
        ShowScreen(2);
    }

    public void ShowFourthScreen()
    {
        ShowScreen(3);
    }

    public void ShowFifthScreen()
    {
        ShowScreen(4);
    }

    public void ShowFirstScreenAccumulative()
    {
        ShowScreen(0, true);
    }

    public void ShowSecondScreenAccumulative()
    {
        ShowScreen(1, true);
    }

    public void ShowThirdScreenAccumulative()
    {
        ShowScreen(2, true);
    }

    public void ShowFourthScreenAccumulative()
    {
        ShowScreen(3, true);
    }

    public void ShowFifthScreenAccumulative()
    {
        ShowScreen(4, true);
    }          

    public void Back()
    {
        string oldScreen = Peek().name;

        if (mainScreen == Peek())
            return;

        Pop().Deactivate();

        // The screen below may still be active if the popped one was opened accumulatively.
        if (!Peek().gameObject.active)
            Peek().Activate();

        if (OnScreenChanged != null)
            OnScreenChanged(oldScreen, Peek().name);
        if (OnScreenChangedStack != null)
            OnScreenChangedStack(this, Peek().name);
    }

    void ShowScreen(int index, bool accumulative = false)
    {
        // Indices past the array and empty slots are ignored, so buttons for absent screens do
        // nothing.
        if (index < screens.Length && screens[index] != null)
            Show(screens[index], accumulative);
    }

    void Show(ContentController screen, bool accumulative)
    {
        // Stays empty when nothing is deactivated, as for accumulative shows or an empty stack.
        string oldScreen = string.Empty;

        if (stack.Count > 0 && !accumulative)
        {
            if (stack.Peek() == screen)
                return;

            oldScreen = Peek().name;

            Peek().Deactivate();
        }

        Push(screen);
        screen.Activate();

        if (OnScreenChanged != null)
            OnScreenChanged(oldScreen, screen.name);
        if (OnScreenChangedStack != null)
            OnScreenChangedStack(this, screen.name);
    }

    void Push(ContentController screen)
    {
        if (stack.Count > 0 && screen == Peek())
            return;

        if (!stack.Contains(screen))
        {
            stack.Push(screen);
            return;
        }

        // Unwinds down to the existing copy, deactivating each screen above it. With stack [main,
        // A, B, C], Push(A) deactivates C and B and leaves [main, A]; Push(main) also deactivates
        // A, then Pop returns null at main, the loop stops and nothing is pushed, leaving [main].
        ContentController tab = Pop();

        while (tab != screen && tab != null)
        {
            tab.Deactivate();
            tab = Pop();
        }

        if (tab == screen)
            stack.Push(screen);
    }

    ContentController Peek()
    {
        return (ContentController) stack.Peek();
    }

    ContentController Pop()
    {
        // Returning null keeps mainScreen on the stack and ends the unwind loop in Push.
        if (mainScreen == Peek())
            return null;

        return (ContentController) stack.Pop();
    }
	//--------- End --------- /
}
