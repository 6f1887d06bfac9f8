// The game's own event queue and timers running through the engine stand-in's frames.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameTests : GameTest
{
    /// <summary>
    /// Records the order in which its Update and LateUpdate run each frame, so a test can see where
    /// an event's callback lands among them.
    /// </summary>
    private class Receiver : MonoBehaviour
    {
        public readonly List<string> Calls = new List<string>();

        private void Update() { Calls.Add("Update"); }

        private void LateUpdate() { Calls.Add("LateUpdate"); }
    }

    [Fact]
    public void AnEventSentInAFrameReachesItsReceiverInThatFramesLateUpdate()
    {
        Receiver receiver = new GameObject("receiver").AddComponent<Receiver>();
        GameManager.Instance.RegisterEvent(GameEvent.GAME_PAUSE, receiver, () => receiver.Calls.Add("GAME_PAUSE"));
        // A first frame runs before anything is sent, so the component's first calls are out of
        // the way; the Clear below leaves only what the next frame records.
        Host.Frame();
        receiver.Calls.Clear();

        // Sending only queues the event, which is why the list is still empty until Host.Frame
        // runs.
        GameManager.Instance.SendMessage(GameEvent.GAME_PAUSE);
        Assert.Empty(receiver.Calls);
        Host.Frame();

        // Only the first three calls are compared, so any further entries cannot break the check
        // on order.
        Assert.Equal(new[] { "Update", "LateUpdate", "GAME_PAUSE" }, receiver.Calls.GetRange(0, 3));
    }

    [Fact]
    public void AnAlarmTimerCallsBackOnceItsTimeHasPassedAndNotBefore()
    {
        int calls = 0;
        AlarmTimer timer = AlarmTimer.GetTimer(new GameObject("timer"));
        timer.StartTimer(1f, () => calls++);

        // 0.9 s falls short of the 1 s alarm; the next 0.2 s passes it, and the 2 s after that
        // checks that the callback still ran only once.
        Play("wait 0.9");
        Assert.Equal(0, calls);
        Assert.True(timer.IsEnabled);
        Play("wait 0.2", "wait 2");
        Assert.Equal(1, calls);
        Assert.False(timer.IsEnabled);
    }
}
