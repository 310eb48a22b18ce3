// Stand-in for the Unity engine, which can't be had here: its colours and gradients, with only the
// members that the project calls.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color( float r, float g, float b, float a )
        {
            this.r=r;
            this.g=g;
            this.b=b;
            this.a=a;
        }

        public static Color cyan => new Color( 0, 1, 1, 1 );
        public static Color magenta => new Color( 1, 0, 1, 1 );

        public static Color Lerp( Color a, Color b, float t )
        {
            t=Mathf.Clamp( t, 0, 1 );

            return new Color( a.r+(b.r-a.r)*t, a.g+(b.g-a.g)*t, a.b+(b.b-a.b)*t, a.a+(b.a-a.a)*t );
        }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey( Color col, float time )
        {
            color=col;
            this.time=time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey( float alpha, float time )
        {
            this.alpha=alpha;
            this.time=time;
        }
    }

    public class Gradient
    {
        // A new gradient is opaque white, as in Unity.
        GradientColorKey[] m_ColorKeys={ new GradientColorKey( new Color( 1, 1, 1, 1 ), 0 ), new GradientColorKey( new Color( 1, 1, 1, 1 ), 1 ) };
        GradientAlphaKey[] m_AlphaKeys={ new GradientAlphaKey( 1, 0 ), new GradientAlphaKey( 1, 1 ) };

        public GradientColorKey[] colorKeys => (GradientColorKey[])m_ColorKeys.Clone();
        public GradientAlphaKey[] alphaKeys => (GradientAlphaKey[])m_AlphaKeys.Clone();

        // The keys are kept in order of time.
        public void SetKeys( GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys )
        {
            m_ColorKeys=colorKeys.OrderBy( k => k.time ).ToArray();
            m_AlphaKeys=alphaKeys.OrderBy( k => k.time ).ToArray();
        }

        // Interpolates linearly between the keys on either side of time and holds the end keys' values
        // beyond them. A channel with no keys stays white, or opaque.
        public Color Evaluate( float time )
        {
            Color c=new Color( 1, 1, 1, 1 );
            float f;
            int n=m_ColorKeys.Length;

            if( n>0 )
            {
                int i=KeyBefore( m_ColorKeys.Select( k => k.time ).ToArray(), time, out f );

                c=Color.Lerp( m_ColorKeys[i].color, m_ColorKeys[Math.Min( i+1, n-1 )].color, f );
                c.a=1;
            }

            n=m_AlphaKeys.Length;

            if( n>0 )
            {
                int i=KeyBefore( m_AlphaKeys.Select( k => k.time ).ToArray(), time, out f );

                c.a=m_AlphaKeys[i].alpha+(m_AlphaKeys[Math.Min( i+1, n-1 )].alpha-m_AlphaKeys[i].alpha)*f;
            }

            return c;
        }

        // The last key at or before time (the first key when time comes before them all), and how far
        // time lies from it towards the next key, 0..1.
        static int KeyBefore( float[] times, float time, out float f )
        {
            int i=0;

            while( i<times.Length-1 && times[i+1]<=time )
            {
                i++;
            }

            f=(i<times.Length-1 && time>times[i]) ? (time-times[i])/(times[i+1]-times[i]) : 0;

            return i;
        }
    }
}
