// Stand-in for the Unity engine, which can't be had here: rays, rects, text anchors, the log, the
// screen, memory figures and layer masks, with only the members that the project calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; }

        // Kept at length 1, as Unity keeps it.
        public Vector3 direction { get; }

        public Ray( Vector3 origin, Vector3 direction )
        {
            this.origin=origin;
            this.direction=direction.normalized;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect( float x, float y, float width, float height )
        {
            this.x=x;
            this.y=y;
            this.width=width;
            this.height=height;
        }
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    // The console stands in for Unity's log: errors go to standard error.
    public static class Debug
    {
        public static void Log( object message ) => Console.WriteLine( message );

        public static void LogWarning( object message ) => Console.WriteLine( message );

        public static void LogError( object message ) => Console.Error.WriteLine( message );

        public static void Assert( bool condition )
        {
            if( !condition )
            {
                LogError( "Assertion failed" );
            }
        }

        // An editor gizmo in Unity: there is no screen to draw on here.
        public static void DrawLine( Vector3 start, Vector3 end, Color color, float duration )
        {
        }
    }

    // The stand-in's game window.
    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public struct LayerMask
    {
        int m_Mask;

        public static implicit operator int( LayerMask mask ) => mask.m_Mask;

        public static implicit operator LayerMask( int intVal ) => new LayerMask { m_Mask=intVal };

        static List<string> ms_Layers;

        // The index of the layer in the game's ProjectSettings/TagManager.asset, -1 when no layer has the name.
        public static int NameToLayer( string layerName )
        {
            if( ms_Layers==null )
            {
                string[] lines=File.ReadAllLines( Path.Combine( AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset" ) );
                List<string> layers=new List<string>();

                for( int a=Array.FindIndex( lines, l => l.Trim()=="layers:" )+1; a>0 && a<lines.Length && lines[a].TrimStart().StartsWith( "-" ); a++ )
                {
                    layers.Add( lines[a].TrimStart().Substring( 1 ).Trim() );
                }

                ms_Layers=layers;
            }

            return string.IsNullOrEmpty( layerName ) ? -1 : ms_Layers.IndexOf( layerName );
        }
    }
}

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        // Memory the .NET runtime has committed for its heap and does not use, as of its last collection.
        public static long GetTotalUnusedReservedMemoryLong()
        {
            GCMemoryInfo info=GC.GetGCMemoryInfo();

            return Math.Max( 0, info.TotalCommittedBytes-info.HeapSizeBytes );
        }
    }
}
