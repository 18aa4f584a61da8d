/*
 * File helpers around System.IO for the paths Unity gives the app, plus Writer and Reader classes
 * that each own one FileStream. The static methods open, use and close a stream within one call.
 * Read reports a missing or unopenable file as null rather than throwing. Writer and Reader keep
 * their stream open between calls until Close or finalization. Their asynchronous methods set
 * Writing or Reading before starting and clear it in a completion callback, so a caller can poll
 * that flag to know when the operation has finished.
 */
using UnityEngine;
using System;
using System.IO;
namespace Garrimex
{
    //////////////////////////////////////////////////////////////////////
    public class File
    {
        private static string path_, stream_;
        public static string DataPath {
            get {
                // Computed once and cached with a trailing slash, so callers append a bare file
                // name.
                if( path_ == null ){ path_ = Application.persistentDataPath + "/"; }
                return path_;
            }
        }
        public static string StreamAssetPath {
            get {
                if( stream_ == null ){ stream_ = Application.streamingAssetsPath.Replace("jar:file://", string.Empty) + "/"; }
                return stream_;
            }
        }
        public static string TempDataPath {
            // Not cached: rebuilt on each access.
            get { return Application.temporaryCachePath + "/"; }
        }
        public static bool Exist(string filename)
        {
            // Written as System.IO.File because, inside this class, the name File means this
            // class.
            return System.IO.File.Exists(filename);
        }
        public static void Delete(string filename)
        {
            // A missing file is skipped without error.
            if( System.IO.File.Exists(filename) ) {
                System.IO.File.Delete(filename);
            }
        }
        //----------------------------------------
        // データ読み込み
        public static byte[] Read( String filename )
        {
            // Missing files and open failures both give null. Errors after opening are not caught
            // here.
            if( !Exist(filename) ){ return null; }
            FileStream stm;
            try{
                stm = new FileStream( filename, FileMode.Open, FileAccess.Read, FileShare.Read );
            }
            catch( Exception ){ return null; }
            // The buffer is sized to the whole file, with the length cast to int.
            int len = (int)stm.Length;
            byte[] data = new byte[len];
            stm.Read( data, 0, len );
            stm.Close();
            return data;
        }
        //----------------------------------------
        // ファイルへの書き出し
        public static void Write( String filename, byte[] data )
        {
            // FileMode.Create truncates an existing file. A failure to open or to write reaches the
            // caller, and the file is closed either way.
            FileStream stm = new FileStream( filename, FileMode.Create, FileAccess.Write, FileShare.None );
            try {
                stm.Write( data, 0, data.Length );
            }
            finally { stm.Close(); }
        }
        //----------------------------------------
        // 指定されたディレクトリを作成
        public static void CreateDirectory(String path)
        {
            if( !Directory.Exists(path) )
            {
                // Missing parents are created first by cutting the last '/' segment and recursing.
                // For a/b/c this ensures a, then a/b, then a/b/c, and the recursion stops at the
                // first ancestor that exists.
                int n = path.LastIndexOf('/');
                if( n>=0 )
                {
                    string p = path.Remove( n );
                    CreateDirectory( p );
                }
                Directory.CreateDirectory( path );
            }
        }
        //----------------------------------------
        // サイズ取得
        public static int GetSize( String filename )
        {
            // OpenRead throws for a missing file, unlike Read above, which returns null.
            FileStream stm = System.IO.File.OpenRead( filename );
            int size = (int)stm.Length;
            stm.Close();
            return size;
        }
        
        //////////////////////////////////////////////////////////////////////
        // 書き込みクラス
        public class Writer
        {
            FileStream stm_;
            AsyncCallback func_;
            public Writer( String filename, bool newfile=true )
            {
                // With newfile=false, existing content is kept and writing starts at offset 0,
                // overwriting from the start. ReadWrite sharing lets a Reader open the same file
                // meanwhile.
                stm_ = new FileStream( filename, newfile ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite );
                // One callback delegate is made here and reused by every asynchronous write.
                func_ = new AsyncCallback( CallBack );
                Writing = false;
            }
            // 終了
            public void Close()
            {
                stm_.Close();
                // Clearing the stream stops the finalizer from closing it again. Any later member
                // call on this Writer fails on the null stream.
                stm_ = null;
            }
            public uint Length{
                get{ return (uint)stm_.Length; }
                // Shrinks or extends the file to the given byte count.
                set{ stm_.SetLength( (long)value ); }
            }
            // ファイル描き込み（同期処理）
            public void Write( byte[] data )
            {
                stm_.Write( data, 0, data.Length );
            }
            public void Write( byte[] data, int offset, int size )
            {
                stm_.Write( data, offset, size );
            }
            // ファイル描き込み（非同期処理）
            public void WriteAsync( byte[] data )
            {
                // Set before BeginWrite, so the flag is true before the callback can clear it,
                // even if the write completes quickly.
                Writing = true;
                stm_.BeginWrite( data, 0, data.Length, func_, null );
            }
            public void WriteAsync( byte[] data, int offset, int size )
            {
                Writing = true;
                stm_.BeginWrite( data, offset, size, func_, null );
            }
            // 書き込み中チェック
            public bool Writing{ get; private set; }
            // シーク
            public void Seek( long offset )
            {
                // Seeking past the end first grows the file to offset+1 bytes: length 10 and
                // Seek(20) give length 21. An offset equal to the length does not grow it.
                if( stm_.Length<offset ){ stm_.SetLength( offset+1 ); }
                stm_.Seek( offset, SeekOrigin.Begin );
            }
            // デストラクタ
            ~Writer()
            {
                if( stm_ != null ){ Close(); }
            }
            // 書き込み完了
            void CallBack( IAsyncResult ar )
            {
                // EndWrite completes the write and throws its error, if any.
                try { stm_.EndWrite( ar ); }
                finally { Writing = false; }
            }
        }
        //////////////////////////////////////////////////////////////////////
        // 読み込みクラス
        public class Reader
        {
            FileStream stm_;
            AsyncCallback func_;
            public Reader( String filename )
            {
                // FileMode.Open throws when the file does not exist.
                stm_ = new FileStream( filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite );
                func_ = new AsyncCallback( CallBack );
                Reading = false;
            }
            // 終了
            public void Close()
            {
                stm_.Close();
                stm_ = null;
            }
            public uint Length{ get{ return (uint)stm_.Length; } }

            // ファイル読み込み（同期処理）
            public void Read( byte[] data, int size )
            {
                // Synchronous reads leave ReadSize unchanged; only the asynchronous path sets it.
                stm_.Read( data, 0, size );
            }
            public void Read( byte[] data, int offset, int size )
            {
                stm_.Read( data, offset, size );
            }
            // ファイル読み込み（非同期処理）
            public void ReadAsync( byte[] data, int size )
            {
                // Reading turns false from the completion callback. Do not read data until it
                // does; ReadSize then tells how many bytes came.
                Reading = true;
                stm_.BeginRead( data, 0, size, func_, null );
            }
            public void ReadAsync( byte[] data, int offset, int size )
            {
                Reading = true;
                stm_.BeginRead( data, offset, size, func_, null );
            }
            // 読み込み中チェック
            public bool Reading{ get; private set; }
            // 非同期で読み込んだサイズ
            public int ReadSize{ get; private set; }
            // シーク
            public void Seek( long offset )
            {
                // Unlike Writer.Seek, this never changes the file length.
                stm_.Seek( offset, SeekOrigin.Begin );
            }
            // デストラクタ
            ~Reader()
            {
                // Closes the stream if Close was not called.
                if( stm_ != null ){ Close(); }
            }
            // 読み込み完了
            void CallBack( IAsyncResult ar )
            {
                // EndRead completes the read, gives the bytes read (fewer at the end of the file)
                // and throws its error, if any.
                try { ReadSize = stm_.EndRead( ar ); }
                finally { Reading = false; }
            }
        }
    }
}
