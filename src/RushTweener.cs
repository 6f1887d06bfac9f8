/*
 * Only stores inspector settings for a rush field-of-view change: the normal and rush values plus
 * the start and end durations.
 */
using UnityEngine;

public class RushTweener : MonoBehaviour
{
    /// <summary>
    /// 原始視角大小
    /// </summary>
    public float OriginFov;

    /// <summary>
    /// 加速時要變化到的視角大小
    /// </summary>
    public float RushFov;

    /// <summary>
    /// 變化開始所需時間
    /// </summary>
    public float StartDuration;

    /// <summary>
    /// 變化結束所需時間
    /// </summary>
    public float EndDuration; 
}
