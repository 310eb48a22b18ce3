// Stand-in for the Unity engine, which can't be had here: box colliders and the ray and sphere queries
// that the project calls, worked out on the colliders of the loaded scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal, Ignore, Collide
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    // The collider's shape is its box bounds, set in world space by whoever builds the scene.
    public class Collider : Component
    {
        public Bounds bounds { get; set; }
        public bool isTrigger { get; set; }

        // True when the ray enters the box within maxDistance. A ray that starts inside misses, as in Unity.
        public bool Raycast( Ray ray, out RaycastHit hitInfo, float maxDistance )
        {
            float[] o={ ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d={ ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo={ bounds.min.x, bounds.min.y, bounds.min.z };
            float[] hi={ bounds.max.x, bounds.max.y, bounds.max.z };
            float fEnter=float.NegativeInfinity;
            float fExit=float.PositiveInfinity;
            float[] n=new float[3];

            hitInfo=new RaycastHit();

            for( int a=0;a<3;a++ )
            {
                if( d[a]==0 )
                {
                    if( o[a]<lo[a] || o[a]>hi[a] )
                    {
                        return false;
                    }

                    continue;
                }

                float t1=(lo[a]-o[a])/d[a];
                float t2=(hi[a]-o[a])/d[a];

                if( Math.Min( t1, t2 )>fEnter )
                {
                    // The face entered so far is the one across this axis, facing the ray.
                    fEnter=Math.Min( t1, t2 );
                    n=new float[3];
                    n[a]=-Math.Sign( d[a] );
                }

                fExit=Math.Min( fExit, Math.Max( t1, t2 ) );
            }

            if( fEnter<0 || fEnter>fExit || fEnter>maxDistance )
            {
                return false;
            }

            hitInfo=new RaycastHit { point=ray.origin+ray.direction*fEnter, normal=new Vector3( n[0], n[1], n[2] ), distance=fEnter, collider=this };

            return true;
        }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll( Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction )
        {
            Ray ray=new Ray( origin, direction );
            List<RaycastHit> hits=new List<RaycastHit>();

            foreach( Collider c in Colliders( layerMask, queryTriggerInteraction ) )
            {
                if( c.Raycast( ray, out RaycastHit hit, maxDistance ) )
                {
                    hits.Add( hit );
                }
            }

            return hits.ToArray();
        }

        // The colliders whose box the sphere touches.
        public static Collider[] OverlapSphere( Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction )
        {
            return Colliders( layerMask, queryTriggerInteraction ).Where( c =>
            {
                Vector3 vNearest=new Vector3( Mathf.Clamp( position.x, c.bounds.min.x, c.bounds.max.x ), Mathf.Clamp( position.y, c.bounds.min.y, c.bounds.max.y ), Mathf.Clamp( position.z, c.bounds.min.z, c.bounds.max.z ) );

                return (vNearest-position).magnitude<=radius;
            } ).ToArray();
        }

        // The colliders on active objects in the loaded scene whose layer is in the mask. UseGlobal hits
        // triggers, as Unity's default setting does.
        static IEnumerable<Collider> Colliders( int layerMask, QueryTriggerInteraction queryTriggerInteraction )
        {
            return SceneManager.GetSceneAt( 0 ).GetRootGameObjects().SelectMany( go => go.GetComponentsInChildren<Collider>() )
                .Where( c => (layerMask & (1 << c.gameObject.layer))!=0 && !(c.isTrigger && queryTriggerInteraction==QueryTriggerInteraction.Ignore) );
        }
    }
}
