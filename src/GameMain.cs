/*
 * Unity entry point: builds the App on Awake and forwards every Update to it.
 */
using UnityEngine;

public class GameMain : MonoBehaviour
{
    public App app;

    void Awake()
    {
        app = new App();
    }

    void Update()
    {
        app.Update();
    }
}
