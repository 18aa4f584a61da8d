/*
 * Turns vertical touch drags over a layer into a scroll position measured in rows of fixed height.
 * Set must run first to supply the row height, limits and touch layer. Update then runs each
 * frame: it follows the finger while it is down, coasts with decaying speed after release, and
 * finally creeps at a minimum speed to land exactly on a row boundary. DispScrollBar reads Pos to
 * draw a bar beside the layer unless all rows fit.
 */
using System;
using UnityEngine;

public class Swipe
{
    private float distance_;        // 1段の距離
    private float rdistance_;       // 1段の距離分の1
    private float min_speed_;       // 最低スピード
    private float max_pos_;         // 最大位置
    private float min_pos_;         // 最低位置
    private Garrimex.AeLayer layer_;      // スワイプ範囲
    private bool swiping_;          // スワイプ中
    private float start_pos_;             // スワイプ開始時の位置。
    private float add_;             // 動き量
    private bool slide_;            // 滑空中

    private float bar_pos_;         // スクロールバー
    private float bar_size_;        // スクロールバー
    public Garrimex.ColorEx ScrollBarBaseColor = (Garrimex.ColorEx)0x00000080u;
    public Garrimex.ColorEx ScrollBarColor = (Garrimex.ColorEx)0x80FF00FFu;
    public float ScrollBarSpace = 6.0f;
    public float ScrollBarSize = 20.0f;
    private bool fix_ = true;

    public Swipe()
    {
        Pos = 0.0f;
    }

    /// <summary>
    /// スワイプによる動きあり
    /// </summary>
    public bool Slide
    {
        get
        {
            return slide_;
        }
    }

    /// <summary>
    /// 現在位置
    /// </summary>
    public float Pos
    {
        get;
        private set;
    }

    /// <summary>
    /// 1段分の移動距離、表示数、最大数、スワイプ範囲
    /// </summary>
    /// <param name="distance"></param>
    /// <param name="view"></param>
    /// <param name="max"></param>
    /// <param name="layer"></param>
    /// <param name="pos"></param>
    public void Set(float distance, int view, int max, Garrimex.AeLayer layer, float pos = 0.0f)
    {
        distance_ = distance;
        rdistance_ = 1.0f / distance;
        // min_speed_ is one thirtieth of a row, so 100 per row gives about 3.33 per frame; it is
        // both the snap crawl speed and the release speed below which coasting stops.
        min_speed_ = distance * (0.2f / 6);
        layer_ = layer;
        // The range covers only the rows that don't fit: distance 100, view 5 and max 8 give
        // max_pos_ 300; with max at or below view the list is fixed at 0 and no bar is drawn.
        max_pos_ = distance * (max - view);
        fix_ = max_pos_ <= 0;
        if (fix_)
        {
            max_pos_ = 0;
        }
        else
        {
            bar_size_ = (float)view / max;
            // Continuing the example, bar_size_ is 0.625 and bar_pos_ is 0.375 / 300 = 0.00125, so
            // Pos 300 moves the bar 0.375 of the track, exactly to its far end.
            bar_pos_ = (1.0f - bar_size_) / max_pos_;
        }
        min_pos_ = 0.0f;
        Pos = pos;
        if (Pos > max_pos_)
        {
            Pos = max_pos_;
        }
        if (Pos < min_pos_)
        {
            Pos = min_pos_;
        }
        add_ = 0.0f;
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // 入力待機中
        if (!swiping_)
        {
            // タッチで入力ON
            if (layer_.Push)
            {
                swiping_ = true;
                start_pos_ = Pos;
                add_ = 0.0f;
            }
            // 自動スワイプ
            else if (slide_)
            {
                // 下へ
                if (add_ > 0.0f && add_ <= min_speed_)
                {
                    // Creeping forward adds min_speed_ until the row index (floor of Pos /
                    // distance) changes, then snaps onto that boundary, e.g. 170 with rows of 100
                    // climbs past 200 and is set to 200.
                    var p0 = (float)Math.Floor(Pos * rdistance_);
                    Pos += min_speed_;
                    var p1 = (float)Math.Floor(Pos * rdistance_);
                    if (p0 != p1)
                    {
                        Pos = p1 * distance_;
                        slide_ = false;
                    }
                }
                // 上へ
                else if (add_ < 0.0f && add_ >= -min_speed_)
                {
                    // Creeping backward uses ceiling so the boundary below is caught: 130 falls
                    // until the index drops from 2 to 1 and is then set to 100.
                    var p0 = (float)Math.Ceiling(Pos * rdistance_);
                    Pos -= min_speed_;
                    var p1 = (float)Math.Ceiling(Pos * rdistance_);
                    if (p0 != p1)
                    {
                        Pos = p1 * distance_;
                        slide_ = false;
                    }
                }
                else
                {
                    Pos += add_;
                    add_ *= 0.95f;
                }
            }
        }
        // スワイプ中
        else if (Garrimex.Touch.Push(0))
        {
            Pos = start_pos_ + (Garrimex.Touch.Y(0) - Garrimex.Touch.StartY(0));
            // add_ is a smoothed finger speed that keeps 80% of the old value and adds 20% of this
            // frame's movement, so a steady 10 per frame approaches 10.
            add_ = add_ * 0.8f + Garrimex.Touch.DeltaY(0) * 0.2f;
        }
        // 指を離した
        else
        {
            slide_ = true;
            // 停滞時の位置調整
            if (-min_speed_ < add_ && add_ < min_speed_)
            {
                // A slow release picks the nearest boundary by rounding half up (130 to 100, 170
                // to 200) and crawls toward it; faster releases coast instead.
                var p = (float)Math.Floor(Pos * rdistance_ + 0.5f) * distance_;
                // 下へ
                if (Pos < p)
                {
                    add_ = min_speed_;
                }
                // 上へ
                else if (Pos > p)
                {
                    add_ = -min_speed_;
                }
                // ぴたりと停止
                else
                {
                    slide_ = false;
                }
            }
            swiping_ = false;
        }
        // 下限／上限を超えないように補正
        if (Pos >= max_pos_)
        {
            Pos = max_pos_;
        }
        if (Pos <= min_pos_)
        {
            Pos = min_pos_;
        }
    }

    /// <summary>
    /// スクロールバー描画。
    /// </summary>
    public void DispScrollBar()
    {
        if (fix_)
        {
            return;
        }
        var pos = layer_.Pos;

        // ベース描画
        var x = pos.X1 - ScrollBarSpace - ScrollBarSize;
        var y = pos.Y0;
        var w = ScrollBarSize;
        var h = pos.Y3 - y;
        Garrimex.Fig.Square.Disp(new Garrimex.Rect(x, y, w, h), ScrollBarBaseColor);

        // スクロールバー描画
        y = pos.Y3 - h * Pos * bar_pos_;
        h *= bar_size_;
        y -= h;
        Garrimex.Fig.Square.Disp(new Garrimex.Rect(x, y, w, h), ScrollBarColor);
    }
}
