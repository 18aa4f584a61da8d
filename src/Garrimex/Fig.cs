/*
 * Draws coloured rectangles and lines from per-frame pools, so drawing allocates nothing once the
 * pools are large enough. Square and Line each keep a singly linked list of draw objects with a
 * head (top_) and a cursor (use_). Each Disp call takes the object at the cursor, moves the cursor
 * on, fills the object and calls its Disp. Fig.Update rewinds both cursors to the head so the next
 * frame reuses the same objects. A list only grows when one frame needs more objects than any
 * earlier frame. Fig.Init must run before any Disp, since the cursors are null until then.
 */
using UnityEngine;

namespace Garrimex
{
    public class Fig
    {
        // ==============================================================================================================
        public class Square
        {
            //========================================
            private class DrawSquare : DrawObject
            {
                /// <summary>
                /// Next pooled object. It is null only at the tail, where GetDrawObject appends a
                /// new one.
                /// </summary>
                public DrawSquare Link; // リンクリスト
                private Position4 pos_; // 座標
                private ColorEx col_;   // 色
                //========================================
                public void Set( float x, float y, float w, float h, ColorEx col )
                {
                    // Centre-based: x, y is the middle. For x=10, w=4 the half width is 2, so
                    // X0=X3=8 and X1=X2=12. Corners run 0 (low x, low y), 1, 2, 3 around the
                    // rectangle.
                    w *= 0.5f;
                    h *= 0.5f;
                    pos_.X0 = pos_.X3 = x - w;
                    pos_.X1 = pos_.X2 = x + w;
                    pos_.Y0 = pos_.Y1 = y - h;
                    pos_.Y2 = pos_.Y3 = y + h;
                    col_ = col;
                }
                //========================================
                public void Set( Rect rect, ColorEx col )
                {
                    // Corner-based: rect.X, rect.Y is corner 0, and W and H extend from it, so no
                    // halving is done.
                    pos_.X0 = pos_.X3 = rect.X;
                    pos_.X1 = pos_.X2 = rect.X + rect.W;
                    pos_.Y0 = pos_.Y1 = rect.Y;
                    pos_.Y2 = pos_.Y3 = rect.Y + rect.H;
                    col_ = col;
                }
                //========================================
                public void Set( ref Position4 pos, ColorEx col )
                {
                    // Takes the caller's four corners as given, so their order decides the vertex
                    // order.
                    pos_ = pos;
                    col_ = col;
                }
                //========================================
                public override void Draw()
                {
                    SetMaterial(Graphic.MatColor, 0);
                    GL.Color( col_ );
                    // Four vertices in corner order 0 to 3 make one quad in this object's colour.
                    GL.Vertex3( pos_.X0, pos_.Y0, 0 );
                    GL.Vertex3( pos_.X1, pos_.Y1, 0 );
                    GL.Vertex3( pos_.X2, pos_.Y2, 0 );
                    GL.Vertex3( pos_.X3, pos_.Y3, 0 );
                }
            }
            //----------------------------------------
            // 関数
            //----------------------------------------
            static DrawSquare top_;
            /// <summary>
            /// Cursor: the next object to hand out this frame.
            /// </summary>
            static DrawSquare use_;

            //========================================
            // 描画する 指定色半透明
            //========================================
            public static void Disp( float x, float y, float w, float h, ColorEx col )
            {
                DrawSquare ds = GetDrawObject();
                ds.Set( x, y, w, h, col );
                ds.Disp();
            }
            //========================================
            // 描画する 指定色半透明
            //========================================
            public static void Disp( Rect rect, ColorEx col )
            {
                DrawSquare ds = GetDrawObject();
                ds.Set( rect, col );
                ds.Disp();
            }
            //========================================
            // 描画する 指定色半透明
            //========================================
            public static void Disp( ref Position4 pos, ColorEx col )
            {
                DrawSquare ds = GetDrawObject();
                ds.Set( ref pos, col );
                ds.Disp();
            }
            //========================================
            // 初期化処理
            //========================================
            public static void Init()
            {
                // Builds the head and four more links (five objects), so early frames need no
                // allocation, then rewinds the cursor.
                top_ = use_ = new DrawSquare();
                for( int i=0; i<4; i++ ) { GetDrawObject(); }
                use_ = top_;
            }
            //========================================
            // 更新処理
            //========================================
            public static void Update()
            {
                // Objects handed out before this call are filled again from the head, which
                // overwrites their earlier positions and colours.
                use_ = top_;
            }
            //========================================
            // リンクリストの取得
            //========================================
            static private DrawSquare GetDrawObject()
            {
                // Returns the cursor object and advances. Appending before advancing keeps use_
                // non-null, so the next call always has an object.
                DrawSquare ret = use_;
                if( use_.Link==null ) { use_.Link = new DrawSquare(); }
                use_ = use_.Link;
                return ret;
            }
        }

        // ==============================================================================================================
        public class Line
        {
            //========================================
            private class DrawLine : DrawObject
            {
                public DrawLine Link; // リンクリスト
                private float x1_;      // 始点
                private float y1_;      // 始点
                private float x2_;      // 終点
                private float y2_;      // 終点
                private ColorEx col_;   // 色
                //========================================
                public void Set( float x1, float y1, float x2, float y2, ColorEx col )
                {
                    x1_ = x1;
                    y1_ = y1;
                    x2_ = x2;
                    y2_ = y2;
                    col_ = col;
                }
                //========================================
                public override void Draw()
                {
                    // Two vertices per object, start and end point, drawn with the line material.
                    SetMaterialLine(Graphic.MatColor, 0);
                    GL.Color( col_ );
                    GL.Vertex3( x1_, y1_, 0 );
                    GL.Vertex3( x2_, y2_, 0 );
                }
            }
            //----------------------------------------
            // 関数
            //----------------------------------------
            static DrawLine top_;
            static DrawLine use_;

            //========================================
            // 描画する 指定色半透明
            //========================================
            public static void Disp( float x1, float y1, float x2, float y2, ColorEx col )
            {
                DrawLine ds = GetDrawObject();
                ds.Set( x1, y1, x2, y2, col );
                ds.Disp();
            }
            //========================================
            // 初期化処理
            //========================================
            public static void Init()
            {
                top_ = use_ = new DrawLine();
                for( int i=0; i<4; i++ ) { GetDrawObject(); }
                use_ = top_;
            }
            //========================================
            // 更新処理
            //========================================
            public static void Update()
            {
                use_ = top_;
            }
            //========================================
            // リンクリストの取得
            //========================================
            static private DrawLine GetDrawObject()
            {
                DrawLine ret = use_;
                if( use_.Link==null ) { use_.Link = new DrawLine(); }
                use_ = use_.Link;
                return ret;
            }
        }

        //========================================
        // 初期化処理
        //========================================
        public static void Init()
        {
            // Both pools must be built before Square.Disp or Line.Disp is used.
            Square.Init();
            Line.Init();
        }
        //========================================
        // 更新処理
        //========================================
        public static void Update()
        {
            Square.Update();
            Line.Update();
        }
    }
}
