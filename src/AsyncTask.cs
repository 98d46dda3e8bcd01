/*
 * Runs a subclass's BackgroundTask on a separate thread and hands completion back to Unity's main
 * thread. Execute first creates a GameObject carrying an AsyncProgress that points at the task. It
 * then calls OnTaskStarted on the caller's thread and starts the worker thread. The worker sets
 * IsDone once BackgroundTask returns. AsyncProgress polls Update every frame, which runs
 * OnFinishedTask after IsDone is seen, and then the progress object destroys itself.
 */
using System.Collections;
using System.Threading;
using UnityEngine;

public class AsyncProgress : MonoBehaviour
{
    public AsyncTask asyncTask;
    void Update()
    {
        if (asyncTask != null && asyncTask.Update())
        {
            asyncTask = null;
            Destroy(gameObject);
        }
    }
}
public class AsyncTask
{
    private bool isFinished = false;
    private object _lock = new object();
	private Thread thread;
    /// <summary>
    /// The lock guards a flag that the worker thread writes and the main thread reads from Update.
    /// </summary>
    public bool IsDone
    {
        get
        {
            lock (_lock)
            {
                return isFinished;
            }
        }
        set
        {
            lock (_lock)
            {
                isFinished = value;
            }
        }
    }

    public void Execute()
    {
        AttachProgress();
        OnTaskStarted();
        thread = new Thread(Run);
        thread.Start();
    }

    protected virtual void OnTaskStarted()
    {
        // Executed before the task initializes
    }

    protected virtual void BackgroundTask()
    {
        // Will be executed as a separate task.
    }

    protected virtual void OnFinishedTask()
    {
        // Executed after the task is finished
    }

    public bool Update()
    {
        if (IsDone)
        {
            OnFinishedTask();
            return true;
        }

        return false;
    }

    void AttachProgress()
    {
        var g = new GameObject();
        g.name = "_asyncProgressObject";
        var ap = g.AddComponent<AsyncProgress>();
        ap.asyncTask = this;
    }

    IEnumerator WaitFor()
    {
        while (!Update())
            yield return null;
    }

    void Run()
    {
        BackgroundTask();
        IsDone = true;
    }
}
