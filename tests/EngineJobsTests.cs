/*
 * Checks two engine-side pieces, each advanced one frame at a time with Engine.Step: the
 * EventManager's registration and delivery rules, and the spin that Arrow_pre starts from a
 * trigger. An empty scene is registered first so that loading it shows listeners being dropped on
 * a scene load.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineJobsTests : World
{
    /// <summary>
    /// Records each event as id:p1:p2, so a missing second payload shows as an empty last part.
    /// </summary>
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
        // Registering the same handler again for the same event returns false, so the event is
        // still delivered once.
        Assert.False(events.RegisterEvent(EM_GAMEEVENT.AddCoin, a));
        events.RegisterEvent(EM_GAMEEVENT.SpinEnd, a);
        events.SendEvent(EM_GAMEEVENT.AddCoin, 5, "x");
        Assert.Equal(new[] { "AddCoin:5:x" }, a.Got);

        Assert.True(events.UnregisterEvent(EM_GAMEEVENT.AddCoin, a));
        events.SendEvent(EM_GAMEEVENT.AddCoin, 1);
        events.SendEvent(EM_GAMEEVENT.SpinEnd, 2);
        Assert.Equal("SpinEnd:2:", a.Got[1]);

        // Removes the handler from every event it was registered for, so SpinEnd is no longer
        // delivered either.
        events.UnregisterObjForAllEvent(a);
        events.SendEvent(EM_GAMEEVENT.SpinEnd, 3);
        Assert.Equal(2, a.Got.Count);

        events.RegisterEvent(EM_GAMEEVENT.SpinEnd, a);
        // Loading a scene clears registrations: the SpinEnd listener added just before receives
        // nothing afterwards.
        Application.LoadLevel("Empty");
        Engine.Step();
        events.SendEvent(EM_GAMEEVENT.SpinEnd, 4);
        Assert.Equal(2, a.Got.Count);
    }

    [Fact]
    public void Arrow_TriggerStartsWorkAddsTorqueAndFreezesAtZero()
    {
        StartInLobby();
        GameObject arrowObj = new GameObject("Arrow");
        Arrow_pre arrow = arrowObj.AddComponent<Arrow_pre>();
        arrow.arrow = arrowObj.AddComponent<Rigidbody>();
        arrowObj.transform.localRotation = Quaternion.Euler(0, 0, 30);
        Engine.Step();
        Assert.False(arrow.arrow.freezeRotation);

        // The trigger adds a single torque of -0.3 on z and leaves rotation free.
        arrowObj.SendMessage("OnTriggerEnter", (Collider)null);
        Engine.Step();
        Assert.Equal(new Vector3(0, 0, -0.3f), Assert.Single(arrow.arrow.Torques));
        Assert.False(arrow.arrow.freezeRotation);
        // Once the z angle is moved to -10 degrees, the body is frozen and its rotation snapped
        // back to identity.
        arrowObj.transform.localRotation = Quaternion.Euler(0, 0, -10);
        Engine.Step();
        Assert.True(arrow.arrow.freezeRotation);
        Assert.Equal(Quaternion.identity, arrowObj.transform.localRotation);
    }
}
