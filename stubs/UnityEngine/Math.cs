// Stand-in for the Unity engine, which can't be had here: its vectors, rotations and random numbers,
// with only the members that the project calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, whose == on two vectors allows a small tolerance, this stub defines no ==, so
    /// tests compare with the default struct Equals, which matches the fields exactly.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3( float x, float y, float z )
        {
            this.x=x;
            this.y=y;
            this.z=z;
        }

        public static Vector3 zero => new Vector3( 0, 0, 0 );
        public static Vector3 one => new Vector3( 1, 1, 1 );
        public static Vector3 up => new Vector3( 0, 1, 0 );
        public static Vector3 forward => new Vector3( 0, 0, 1 );

        public float magnitude => (float)Math.Sqrt( Dot( this, this ) );

        // As in Unity, a vector too short to normalise gives zero.
        public Vector3 normalized => magnitude>1e-5f ? this/magnitude : zero;

        public static float Dot( Vector3 a, Vector3 b ) => a.x*b.x+a.y*b.y+a.z*b.z;

        public static Vector3 Cross( Vector3 a, Vector3 b ) => new Vector3( a.y*b.z-a.z*b.y, a.z*b.x-a.x*b.z, a.x*b.y-a.y*b.x );

        public static Vector3 operator +( Vector3 a, Vector3 b ) => new Vector3( a.x+b.x, a.y+b.y, a.z+b.z );
        public static Vector3 operator -( Vector3 a, Vector3 b ) => new Vector3( a.x-b.x, a.y-b.y, a.z-b.z );
        public static Vector3 operator -( Vector3 a ) => new Vector3( -a.x, -a.y, -a.z );
        public static Vector3 operator *( Vector3 a, float d ) => new Vector3( a.x*d, a.y*d, a.z*d );
        public static Vector3 operator /( Vector3 a, float d ) => new Vector3( a.x/d, a.y/d, a.z/d );

        public override string ToString() => string.Format( CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z );
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2( float x, float y )
        {
            this.x=x;
            this.y=y;
        }
    }

    /// <summary>
    /// Like the vector stub, this has no == operator, unlike Unity, where == between rotations is
    /// approximate.
    /// </summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion( float x, float y, float z, float w )
        {
            this.x=x;
            this.y=y;
            this.z=z;
            this.w=w;
        }

        // A rotation of angle degrees about axis; a zero axis gives no rotation, as in Unity.
        public static Quaternion AngleAxis( float angle, Vector3 axis )
        {
            Vector3 n=axis.normalized;
            double dHalf=angle*Math.PI/360.0;
            float s=(float)Math.Sin( dHalf );

            return n.magnitude==0 ? new Quaternion( 0, 0, 0, 1 ) : new Quaternion( n.x*s, n.y*s, n.z*s, (float)Math.Cos( dHalf ) );
        }

        public static Vector3 operator *( Quaternion q, Vector3 v )
        {
            Vector3 u=new Vector3( q.x, q.y, q.z );
            Vector3 t=Vector3.Cross( u, v )*2;

            return v+t*q.w+Vector3.Cross( u, t );
        }
    }

    public static class Mathf
    {
        public const float PI=(float)Math.PI;

        public static float Clamp( float value, float min, float max ) => value<min ? min : (value>max ? max : value);

        public static float Floor( float f ) => (float)Math.Floor( f );

        public static float Sin( float f ) => (float)Math.Sin( f );
    }

    public static class Random
    {
        // Both ends can come out.
        public static float Range( float minInclusive, float maxInclusive ) => minInclusive+(float)(System.Random.Shared.Next()/(double)(int.MaxValue-1))*(maxInclusive-minInclusive);

        public static int Range( int minInclusive, int maxExclusive ) => System.Random.Shared.Next( minInclusive, maxExclusive );

        // A uniformly random rotation, from three uniform numbers (Shoemake's method).
        public static Quaternion rotation
        {
            get
            {
                double u=System.Random.Shared.NextDouble();
                double a=2*Math.PI*System.Random.Shared.NextDouble();
                double b=2*Math.PI*System.Random.Shared.NextDouble();
                float f1=(float)Math.Sqrt( 1-u );
                float f2=(float)Math.Sqrt( u );

                return new Quaternion( f1*(float)Math.Sin( a ), f1*(float)Math.Cos( a ), f2*(float)Math.Sin( b ), f2*(float)Math.Cos( b ) );
            }
        }
    }
}
