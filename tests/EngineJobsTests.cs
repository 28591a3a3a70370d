using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using Xunit;

public class EngineJobsTests : World
{
    class Listener : EventHandler
    {
        public List<string> Got = new List<string>();
        public void HandleEventMsg(EM_GAMEEVENT eventId, object p1, object p2) { Got.Add(eventId + ":" + p1 + ":" + p2); }
    }

    [Fact]
    public void EventManager_DeliversRefusesDoublesUnregistersAndClearsOnSceneLoad()
    {
        EventManager events = StartInLobby().GetComponent<EventManager>();
        Engine.RegisterScene("Empty", () => { });
        Engine.Step();
        Listener a = new Listener();
        Assert.True(events.RegisterEvent(EM_GAMEEVENT.AddCoin, a));
        Assert.False(events.RegisterEvent(EM_GAMEEVENT.AddCoin, a));
        events.RegisterEvent(EM_GAMEEVENT.SpinEnd, a);
        events.SendEvent(EM_GAMEEVENT.AddCoin, 5, "x");
        Assert.Equal(new[] { "AddCoin:5:x" }, a.Got);

        Assert.True(events.UnregisterEvent(EM_GAMEEVENT.AddCoin, a));
        events.SendEvent(EM_GAMEEVENT.AddCoin, 1);
        events.SendEvent(EM_GAMEEVENT.SpinEnd, 2);
        Assert.Equal("SpinEnd:2:", a.Got[1]);

        events.UnregisterObjForAllEvent(a);
        events.SendEvent(EM_GAMEEVENT.SpinEnd, 3);
        Assert.Equal(2, a.Got.Count);

        events.RegisterEvent(EM_GAMEEVENT.SpinEnd, a);
        Application.LoadLevel("Empty");
        Engine.Step();
        events.SendEvent(EM_GAMEEVENT.SpinEnd, 4);
        Assert.Equal(2, a.Got.Count);
    }

    [Fact]
    public void TestMove_FliesToItsEndThenRestartsFrom600x300WithTheNextEase()
    {
        StartInLobby();
        TestMove_pre move = new GameObject("Turbo").AddComponent<TestMove_pre>();
        move.m_end = new Vector3(100, 50, 0);
        move.IndexList = new[] { 0, 5, 9 };
        Engine.Step();
        Vector3 start = move.transform.localPosition;
        Engine.Run(1f);
        Assert.NotEqual(start, move.transform.localPosition);
        Vector3 before = move.transform.localPosition;
        for (int i = 0; i < 200 && move.index == 0; i++)
        {
            before = move.transform.localPosition;
            Engine.Step();
        }
        Assert.True((move.m_end - before).magnitude < 30f);
        Assert.Equal(1, move.index);
        Assert.Equal((EaseType)5, move.m_ease);
        Assert.True((new Vector3(600, 300, 0) - move.transform.localPosition).magnitude < 30f);
    }

    [Fact]
    public void ShowInfo_ClickPlaysForwardHidesAndAfterSixSecondsPlaysBack()
    {
        StartInLobby();
        GameObject badge = new GameObject("Race");
        ShowInfo_pre info = badge.AddComponent<ShowInfo_pre>();
        info.FirstObj = new GameObject("First");
        info.RaceBox = new GameObject("Box").AddComponent<BoxCollider>();
        TweenPosition tween = new GameObject("Second").AddComponent<TweenPosition>();
        tween.from = Vector3.zero;
        tween.to = new Vector3(0, 200, 0);
        tween.duration = 0.5f;
        tween.eventReceiver = badge;
        tween.callWhenFinished = "MoveEnd";
        tween.enabled = false;
        info.SecondTween = tween;
        Engine.Step();

        badge.SendMessage("OnClickFirst");
        Assert.False(info.FirstObj.activeSelf);
        Assert.False(info.RaceBox.enabled);
        Engine.Run(1f);
        Assert.Equal(new Vector3(0, 200, 0), tween.transform.localPosition);
        Assert.False(info.FirstObj.activeSelf);

        Engine.Run(6f);
        Assert.Equal(Vector3.zero, tween.transform.localPosition);
        Assert.True(info.FirstObj.activeSelf);
        Assert.True(info.RaceBox.enabled);
    }

    [Fact]
    public void Araw_TriggerStartsWorkAddsTorqueAndFreezesAtZero()
    {
        StartInLobby();
        GameObject arrowObj = new GameObject("Arrow");
        Araw_pre arrow = arrowObj.AddComponent<Araw_pre>();
        arrow.arrow = arrowObj.AddComponent<Rigidbody>();
        arrowObj.transform.localRotation = Quaternion.Euler(0, 0, 30);
        Engine.Step();
        Assert.False(arrow.arrow.freezeRotation);

        arrowObj.SendMessage("OnTriggerEnter", (Collider)null);
        Engine.Step();
        Assert.Equal(new Vector3(0, 0, -0.3f), Assert.Single(arrow.arrow.Torques));
        Assert.False(arrow.arrow.freezeRotation);
        arrowObj.transform.localRotation = Quaternion.Euler(0, 0, -10);
        Engine.Step();
        Assert.True(arrow.arrow.freezeRotation);
        Assert.Equal(Quaternion.identity, arrowObj.transform.localRotation);
    }
}
