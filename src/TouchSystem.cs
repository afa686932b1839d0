/*
 * Adds an action as a click listener on a button.
 */
using System;
using UnityEngine.UI;

public class TouchSystem
{
    public void Regist(Button button, Action action)
    {
        button.onClick.AddListener(action);
    }
}
