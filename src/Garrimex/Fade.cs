/*
 * Full-screen fade using one shared overlay quad whose alpha is driven toward 0 or 1 over a given
 * time. In starts the overlay opaque and clears it; Out starts it clear and makes it opaque. Both
 * only set static state. Update, called once per frame, advances the alpha by Time.deltaTime and
 * queues the quad on the FRONT layer while it is shown. Init leaves the screen covered in opaque
 * black, so an In call is needed before anything behind it shows.
 */
using UnityEngine;
namespace Garrimex{
    public class Fade{
        /// <summary>
        /// Quad of 1080 by 1920 units centred on the origin, filled with Color including its alpha.
        /// </summary>
        private class DrawFade : DrawObject{
            public Color Color;//描画色
            public override void Draw(){
                SetMaterial(Graphic.MatColor, null, 0);
                GL.Color(Color);
                GL.Vertex3( 540, 960, 0 );
                GL.Vertex3( -540, 960, 0 );
                GL.Vertex3( -540, -960, 0 );
                GL.Vertex3( 540, -960, 0 );
            }
        }
        private static DrawFade draw_ = new DrawFade();     //フェードの描画物
        private static float target_;    //目標の不透明度
        private static float time_;     //目標の不透明度までの時間
        private static bool flag_;      //フェード中かどうか
        private static bool disp_;      //描画しているか
        //インを開始する
        public static void In( float time )
        {
            In( time, Color.black );
        }
        //アウトを開始する
        public static void Out( float time )
        {
            Out( time, Color.black );
        }
        //インを開始する
        public static void In( float time, Color c )
        {
            // A non-positive time cancels any fade and hides the overlay at once.
            if( time<=0 ){ flag_ = disp_ = false; return; }
            draw_.Color = c;
            draw_.Color.a = 1;
            target_ = 0;
            time_ = time;
            flag_ = disp_ = true;
        }
        //アウトを開始する
        public static void Out( float time, Color c )
        {
            // A non-positive time covers the screen at once and keeps it covered, with Check
            // returning false.
            if( time<=0 )
            {
                draw_.Color = c;
                draw_.Color.a = 1;
                flag_ = false;
                disp_ = true;
            }
            else
            {
                draw_.Color = c;
                draw_.Color.a = 0;
                target_ = 1;
                time_ = time;
                flag_ = disp_ = true;
            }
        }
        //フェード中の取得
        public static bool Check()
        {
            return flag_;
        }
        //初期化処理
        public static void Init()
        {
            flag_ = disp_ = false;
            Out( 0 );
        }
        //更新
        public static void Update()
        {
        //更新処理
            if( flag_ )
            {
                float t = Time.deltaTime;
                // The last step snaps to the target instead of interpolating. Fading in stops
                // drawing; fading out leaves alpha at 1, so the screen stays covered.
                if( time_<=t )
                {
                    flag_ = false;
                    if( target_==0 ) { disp_ = false; }
                    else{ draw_.Color.a = target_; }
                }
                else
                {
                    // Moving by the share of the remaining time keeps the change linear. Target 1
                    // from alpha 0 over 1 s at 0.25 s frames gives 0.25, then
                    // 0.75*(0.25/0.75)=0.25 more, reaching 0.5.
                    draw_.Color.a += (target_ - draw_.Color.a) * (t/time_);
                    time_ -= t;
                }
            }
        //描画準備
            if( disp_ )
            {
                // FRONT is used only for this draw, and MAIN is set afterwards for later draws.
                Graphic.SetLayer( Layer.FRONT );
                draw_.Disp();
                Graphic.SetLayer( Layer.MAIN );
            }
        }
    }
}
