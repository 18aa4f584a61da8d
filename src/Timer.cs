/*
 * Counts down to a wall-clock deadline that Begin sets from DateTime.Now; Second reports whole
 * seconds left, truncated (2.7 left reads 2) and never below 0, and End turns true once none
 * remain.
 */
using System;

public struct Timer
{
    private DateTime end_;

    /// <summary>
    /// タイマースタート
    /// </summary>
    public void Begin(int second)
    {
        end_ = DateTime.Now.AddSeconds(second);
    }

    /// <summary>
    /// 残り秒数
    /// </summary>
    public int Second
    {
        get
        {
            var second = (end_ - DateTime.Now).TotalSeconds;
            if (second < 0)
            {
                return 0;
            }
            else
            {
                return (int)second;
            }
        }
    }

    /// <summary>
    /// 終了しているか
    /// </summary>
    public bool End
    {
        get
        {
            var second = (end_ - DateTime.Now).TotalSeconds;
            return second <= 0;
        }
    }
}
