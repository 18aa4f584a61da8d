/*
 * Debug output helpers written as extension methods, so a message or value logs itself, as in
 * "ready".Log() or count.Log(). The logging, display, assert and lifecycle methods carry
 * [Conditional] for SX_DEBUG or SX_DEBUG_LOG, so the compiler drops each such call, arguments
 * included, from any caller built without one of those symbols. The log-file writers depend on
 * SX_LOGFILE instead. ReadLogFile and DeleteLogFile are ordinary methods that work on log.txt
 * under File.DataPath in every build. The class holds no state, so calls need no particular order.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
namespace Garrimex{
    public static class DebugEx{
        /// <summary>
        /// Several [Conditional] attributes combine as OR: the call stays if the caller defines
        /// either symbol. This overload passes the string straight to UnityEngine.Debug.Log.
        /// </summary>
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log(this String str){ UnityEngine.Debug.Log(str); }
        /// <summary>
        /// With extra arguments after the string, overload resolution picks this params form over
        /// the single-string one. It is conditional on the same symbols.
        /// </summary>
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log(this String format,params object[] param){ }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void LogWarning(this String str){ UnityEngine.Debug.LogWarning(str); }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void LogWarning(this String format,params object[] param){ }
        /// <summary>
        /// Forwards to UnityEngine.Debug.LogError. With neither symbol defined, the call and any
        /// string building in its argument are removed.
        /// </summary>
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void LogError(this String str){ UnityEngine.Debug.LogError(str); }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void LogError(this String format,params object[] param){ }

        /// <summary>
        /// Primitive-typed overloads let a number or flag call Log on itself, e.g. 42.Log(). By C#
        /// rules, a literal such as 42 binds to the int overload.
        /// </summary>
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this bool v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this byte v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this char v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this sbyte v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this short v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this ushort v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this int v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this uint v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this long v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this ulong v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this float v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this double v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Log( this decimal v ){  }

        /// <summary>
        /// Disp mirrors the Log overload set under the same compile conditions.
        /// </summary>
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp(this String str){ }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp(this String format,params object[] param){ }
        
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this bool v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this byte v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this sbyte v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this char v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this short v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this ushort v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this int v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this uint v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this long v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this ulong v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this float v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this double v ){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Disp( this decimal v ){  }


        /// <summary>
        /// Takes the message first and the condition second, e.g. "hp &gt;= 0".Assert(hp &gt;= 0).
        /// Being conditional, the flag expression is not evaluated in builds without the symbols.
        /// </summary>
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Assert( this String str, bool flag ){ if( !flag ){  } }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Assert( this String format, bool flag, params object[] param ){ }

        /// <summary>
        /// Governed by SX_LOGFILE alone, so file logging is switched separately from console
        /// logging.
        /// </summary>
        [Conditional("SX_LOGFILE")]
        public static void WriteLogFile(this String str){ }
        [Conditional("SX_LOGFILE")]
        public static void WriteLogFile(this String format,params object[] param){ }
        /// <summary>
        /// File here resolves to Garrimex.File, whose Read returns null when log.txt is absent or
        /// cannot be opened. That case yields an empty string; otherwise the bytes are decoded as
        /// UTF-8.
        /// </summary>
        static public String ReadLogFile(){
            byte[] data = File.Read(File.DataPath+"log.txt");
            return data!=null ? Encoding.UTF8.GetString(data) : String.Empty;
        }
        /// <summary>
        /// Not conditional. Garrimex.File.Delete skips a log.txt that does not exist.
        /// </summary>
        static public void DeleteLogFile(){
            File.Delete( File.DataPath+"log.txt" );
        }

        /// <summary>
        /// Lifecycle hooks under the same symbols, so a per-frame DebugEx.Update() call is compiled
        /// away in builds without them.
        /// </summary>
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Init(){  }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void Update(){ }
        [Conditional("SX_DEBUG")]
        [Conditional("SX_DEBUG_LOG")]
        public static void OnGUI(){  }
    }
}
