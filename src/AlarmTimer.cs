/*
 * Runs a one-shot countdown in Update using Time.time. GetTimer gives each GameObject a single
 * shared timer, and StartTimer records the start time and callbacks. Each enabled frame reports
 * the elapsed and total time, and the time-up callback fires once.
 */
using UnityEngine;

public class AlarmTimer : MonoBehaviour
{
    public delegate void TimeUpCallback();

    public delegate void TimeTickCallback(float time, float totalTime);

    private TimeUpCallback mTimeUpCallback;
    
    private TimeTickCallback mTimeTickCallback;
    
    private float mStartTime;
    
    private float mAlarmTime;
    
    public bool IsEnabled { get; private set; }
    
    public AlarmTimer()
    {
        IsEnabled = false;
    }
    
    public static AlarmTimer GetTimer(GameObject obj)
    {
        AlarmTimer timer = obj.GetComponent<AlarmTimer>();
        if (timer == null)
        {
            timer = obj.AddComponent<AlarmTimer>();
        }
        
        return timer;
    }
    
    public void StartTimer(float time,
        TimeUpCallback callback)
    {
        StartTimer(time, null, callback);
    }
    
    public void StartTimer(float time,
        TimeTickCallback tickCB,
        TimeUpCallback timeupCB)
    {
        IsEnabled = true;
        mStartTime = Time.time;
        mAlarmTime = time;
        mTimeTickCallback = tickCB;
        mTimeUpCallback = timeupCB;
    }
    
    public void StopTimer()
    {
        IsEnabled = false;
    }

    void Update()
    {
        if (!IsEnabled)
        {
            return;
        }

        // Ticks are sent on every enabled frame, including the last one, where the elapsed time
        // may be greater than the total.
        if (mTimeTickCallback != null) {
            mTimeTickCallback(Time.time - mStartTime, mAlarmTime);
        }

        // The timer is disabled before the callback runs, so a callback that calls StartTimer
        // again keeps its new countdown. A time of 0 or less fires on the first Update.
        if (Time.time - mStartTime >= mAlarmTime)
        {
            // Stop timer and invoke time up callback
            StopTimer();
            if (mTimeUpCallback != null)
            {
                mTimeUpCallback();
            }
        }
    }
}
