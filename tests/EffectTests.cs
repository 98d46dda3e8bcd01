/*
 * Drives the game's visual helpers through the host's frame loop and checks where they end up: the
 * Actions routines that move, fade, zoom, recolour, rotate and shake an object, the camera shake,
 * the Menu press scaling, the bar and arrow motions, the celebration particles, and an AsyncTask
 * that works off the main thread. Each test begins at home through RoundTests.StartHome and
 * advances only by Wait or Host.Frame, so every assertion reads state after whole frames have run.
 */
using System.Collections;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : GameTest
{
    [Fact]
    public void ActionsMoveFadeZoomColourRotateAndShake()
    {
        RoundTests.StartHome();
        var host = Manager.Instance;
        // One object carries all four colour-bearing components, so each FadeTo overload below
        // works on the same object.
        var go = new GameObject("thing", typeof(SpriteRenderer), typeof(ParticleSystem), typeof(Image), typeof(Text));
        go.GetComponent<SpriteRenderer>().color = new Color(1, 0, 0, 1);
        host.StartCoroutine(Actions.MoveTo(go, new Vector3(1, 2, 0), 0.2f));
        Actions.FadeTo(host, go.GetComponent<SpriteRenderer>(), 0, 0.25f);
        Actions.FadeTo(host, go.GetComponent<ParticleSystem>(), 0, 0.25f);
        Actions.FadeTo(host, go.GetComponent<Text>(), 0, 0.25f);
        Actions.FadeTo(host, go.GetComponent<Image>(), 0, 0.25f);
        Actions.ZoomTo(host, go, new Vector3(2, 2, 1), 0.2f);
        // 0.3 s is past the longest duration started above, 0.25 s, so every effect has finished
        // before the checks.
        Wait(0.3f);
        Assert.Equal(new Vector3(1, 2, 0), go.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 1), go.transform.localScale);
        Assert.Equal(1, go.GetComponent<SpriteRenderer>().color.g);
        Assert.Equal(0, go.GetComponent<SpriteRenderer>().color.a, 3);
        Assert.Equal(0, go.GetComponent<ParticleSystem>().startColor.a, 3);
        Assert.Equal(0, go.GetComponent<Text>().color.a, 3);
        Assert.Equal(0, go.GetComponent<Image>().color.a, 3);

        host.StartCoroutine(Actions.ChangeColor(go.GetComponent<Image>(), new Color(0, 0, 1, 1), 0.2f));
        host.StartCoroutine(Actions.ChangeColor(go, new Color(0, 1, 0, 1), 0.2f));
        host.StartCoroutine(Actions.RotateTo(go, new Vector3(0, 0, 90), 0.2f));
        Wait(0.3f);
        // The colours are compared as text, which rounds them to the printed precision.
        Assert.Equal(new Color(0, 0, 1, 1).ToString(), go.GetComponent<Image>().color.ToString());
        Assert.True(go.GetComponent<SpriteRenderer>().color.g > 0.9f);
        Assert.Equal(90, go.transform.localEulerAngles.z, 1);
        // The quaternion overload sets 45 degrees, and RotateBy then adds 30, which gives the 75
        // checked below.
        host.StartCoroutine(Actions.RotateTo(go, Quaternion.Euler(0, 0, 45), 0.2f));
        Wait(0.3f);
        host.StartCoroutine(Actions.RotateBy(go, new Vector3(0, 0, 30), 0.2f));
        Wait(0.3f);
        Assert.Equal(75, go.transform.localEulerAngles.z, 1);
        host.StartCoroutine(Actions.RotateAlways(go, Vector3.forward, 100));
        Wait(0.5f);
        // 127 is 52 degrees past 75, so at 100 degrees a second the check expects 0.52 s of
        // turning across the 0.5 s wait.
        Assert.Equal(127, go.transform.localEulerAngles.z, 1);

        var cam = Camera.main.transform;
        // The checks below bound the x offset by 0.1, keep z at -10 throughout, and expect the
        // rest position back 0.4 s after the start, past the 0.3 passed first.
        Camera.main.GetComponent<CameraShake>().ShakeCamera(0.3f, 0.1f, 1f);
        Wait(0.1f);
        Assert.NotEqual(new Vector3(0, 0, -10), cam.localPosition);
        Assert.True(Mathf.Abs(cam.localPosition.x) <= 0.1f && cam.localPosition.z == -10);
        Wait(0.3f);
        Assert.Equal(new Vector3(0, 0, -10), cam.localPosition);
        host.StartCoroutine(Actions.DoShake(go, 0.5f, 0.1f, 1f));
        Wait(0.1f);
        // The object must have moved off (1, 2, 0), where MoveTo left it, but by no more than
        // 0.15.
        Assert.True(Vector3.Distance(new Vector3(1, 2, 0), go.transform.localPosition) is > 0 and <= 0.15f);
        Wait(0.5f);
        Assert.Equal(new Vector3(1, 2, 0), go.transform.localPosition);
    }

    [Fact]
    public void EffectComponentsAnimateTheirObjects()
    {
        RoundTests.StartHome();
        var menu = Find("Menu");
        Host.Press(540, 960, menu);
        Host.Frame();
        // With game time stopped, the press still shrinks Menu to 0.9 and the release restores 1,
        // so this effect has to run on time that timeScale does not stop.
        Time.timeScale = 0;
        Wait(0.2f);
        Assert.Equal(0.9f, menu.transform.localScale.x, 3);
        Host.Release();
        Wait(0.2f);
        Assert.Equal(1, menu.transform.localScale.x, 3);
        Time.timeScale = 1;
        Assert.Equal(-7, Find("PlayBar").transform.localPosition.y, 3);
        // NextArrow's x is sampled over 30 frames, and the swing must stay at or below 10, pass 9
        // and drop under 1.
        var xs = Enumerable.Range(0, 30).Select(_ => { Host.Frame(); return Find("NextArrow").transform.localPosition.x; }).ToList();
        Assert.True(xs.Max() <= 10 && xs.Max() > 9 && xs.Min() < 1);

        var play = Find("Play");
        // Unlike Click, this raw press, release and pointer move must leave Play showing.
        Host.Press(540, 1260);
        Host.Frame();
        Host.Release();
        Input.mousePosition = new Vector3(100, 100);
        Host.Frame();
        Assert.True(play.activeInHierarchy);
        Click("Play");
        Assert.False(play.activeInHierarchy);
        Wait(0.7f);
        RoundTests.TakeTarget();
        // Single also proves that taking one target spawned exactly one celebration.
        var party = Host.objects.Single(g => g.name == "Celebration(Clone)").GetComponent<CelebrationParticleSystem>();
        Wait(1);
        Assert.True(party.particleSystems.Count(p => p.gameObject.activeSelf) >= 1);
        Wait(0.6f);
        Assert.True(party.gameObject.activeSelf);
        // Frames run until no child system is active, capped at 200; one more frame is needed
        // before the parent switches itself off.
        for (var i = 0; i < 200 && party.particleSystems.Any(p => p.gameObject.activeSelf); i++) Host.Frame();
        Host.Frame();
        Assert.False(party.gameObject.activeSelf);

        Back();
        Click("Home");
        Wait(2);
        Click("Menu");
        Click("Shop");
        Wait(2);
        Assert.Equal(GameServices.Instance.bgColor.ToString(), Find("Background").GetComponent<Image>().color.ToString());
        Click("char0");
        // Clicking char0 must start the first particle system under it.
        Assert.False(Find("char0").GetComponentsInChildren<ParticleSystem>()[0].isStopped);
    }

    class Counting : AsyncTask
    {
        /// <summary>
        /// mainThread is filled in by the field initializer, so it holds the id of the thread that
        /// constructs the task, which is the test's own thread.
        /// </summary>
        public int started, finished, worked, mainThread = Thread.CurrentThread.ManagedThreadId, finishedOn;
        protected override void OnTaskStarted() => started++;
        protected override void BackgroundTask() { Thread.Sleep(50); worked = Thread.CurrentThread.ManagedThreadId; }
        protected override void OnFinishedTask() { finished++; finishedOn = Thread.CurrentThread.ManagedThreadId; }
    }

    [Fact]
    public void AsyncTaskWorksOnAWorkerAndFinishesOnTheMainLoop()
    {
        RoundTests.StartHome();
        var task = new Counting();
        task.Execute();
        Assert.Equal(1, task.started);
        Assert.NotNull(Find("_asyncProgressObject"));
        while (!task.IsDone) Thread.Sleep(5);
        Assert.Equal(0, task.finished);
        Wait(0.1f);
        Assert.Equal(1, task.finished);
        Assert.NotEqual(task.mainThread, task.worked);
        Assert.Equal(task.mainThread, task.finishedOn);
        Assert.Null(Find("_asyncProgressObject"));
    }
}
