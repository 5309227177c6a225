using System;
using UnityEngine;

/// <summary>Runs the UI's timed calls on the engine's frames.</summary>
public class UIManager : MonoBehaviour
{
    private static UIManager instance;
    private TaskHelper tasks = new TaskHelper();

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        tasks.Update(Time.deltaTime * 1000);
    }

    public static TaskHelper.GameTaskCell NewTask(float delayMs, Action call) => instance.tasks.Add(delayMs, call);
}
