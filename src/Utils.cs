/*
 * Collects stateless helpers for a Unity game: clamping, angle and raycast-hit selection, random
 * vectors, time and value text formatting and parsing, renderer bounds, hierarchy and scene
 * searches, gradient blending, and small physics checks. Shared state is limited to static fields:
 * a set of physics layer masks built from layer names, two global rates, and the offsets and
 * radius used by the path and destination checks. The masks are built once, when Utils is first
 * touched, through LayerMask.NameToLayer. Methods call each other only in a few places: the random
 * surface point picks the closest hit, the trigger-aware picker tests layers, and the indexed
 * parameter reader parses floats.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

using UnityEngine.SceneManagement;



public static class Utils
{
    /// <summary>
    /// Returns the index of the first null slot; an empty string counts as taken. A full array logs
    /// an error and gives -1, which callers must check before indexing.
    /// </summary>
    public static int
        SearchFirstFreeSpaceStringArray( string[] arr )
    {
        for( int a=0;a<arr.Length;a++ )
        {
            if( arr[a]==null )
            {
                return a;
            }
        }

        Debug.LogError( "No Free space for object in array" );

        return -1;
    }

    /// <summary>
    /// Clamps each component on its own, not the length, so (2, -3, 0.5) becomes (1, -1, 0.5).
    /// </summary>
    public static Vector3 Clamp( Vector3 v )
    {
        v.x=Mathf.Clamp( v.x, -1,1 );
        v.y=Mathf.Clamp( v.y, -1,1 );
        v.z=Mathf.Clamp( v.z, -1,1 );

        return v;
    }

    public static int ClampInt( int inVal, int min, int max )
    {
        if( inVal<min )
        {
            inVal=min;
        }
        else if( inVal>max )
        {
            inVal=max;
        }
        return inVal;
    }

    /// <summary>
    /// Changes the caller's variable in place through ref; a value already inside fMin..fMax is
    /// left untouched.
    /// </summary>
    public static void TrimFloat( ref float fVal, float fMin, float fMax )
    {
        if ( fVal < fMin )
        {
            fVal = fMin;

            return;
        }

        if( fVal>fMax )
        {
            fVal=fMax;

            return;
        }
    }

    /// <summary>
    /// Wraps fAngle into 0..360 by steps of 360, then tests the closed range.
    /// Example: 370 becomes 10. fMin and fMax are used as given and are not wrapped.
    /// </summary>
    public static Boolean IsAngleWithingAngles(float fAngle, float fMin, float fMax)
    {
        if (fAngle > 0)
        {
            // Exactly 360 stays 360 because the loop needs a value greater than 360, while -360 is
            // raised once to 0.
            while (fAngle > 360)
            {
                fAngle -= 360f;
            }
        }
        else if (fAngle < 0)
        {
            while (fAngle < 0)
            {
                fAngle += 360f;
            }
        }

        return (fAngle >= fMin && fAngle <= fMax);
    }

    /// <summary>
    /// Keeps the first hit with the smallest distance; ties keep the earlier one. An empty array
    /// returns a default RaycastHit whose collider is null.
    /// </summary>
    public static RaycastHit GetClosestRaycastHit( ref RaycastHit[] hits )
    {
        float fDist = 99999999;
        RaycastHit rcf = new RaycastHit();

        for( int a=0; a<hits.Length; a++)
        {
            if ( hits[a].distance < fDist)
            {
                fDist = hits[a].distance;
                rcf = hits[a];
            }
        }

        return rcf;
    }

    public static float ms_fGlobalHungerRate = 0.01f;
    public static float ms_fGlobalHatchRate = 0.01f;

    /// <summary>
    /// These static initializers call LayerMask.NameToLayer, so every mask is computed once, the
    /// first time any member of Utils is used.
    /// </summary>
    public static int ms_iLM_Walkable = 1 << LayerMask.NameToLayer( "Default" );

    public static int ms_iLayerMask_Physical = (1 << LayerMask.NameToLayer( "Default" )) | (1 << LayerMask.NameToLayer( "Terrain" ));
    public static int ms_iLayerMask_Terrain = (1 << LayerMask.NameToLayer( "Terrain" ));
    public static int ms_iLayerMask_Flares = (1 << LayerMask.NameToLayer( "Default" )) | (1 << LayerMask.NameToLayer( "Terrain" )) | (1 << LayerMask.NameToLayer( "Movable" )) | (1 << LayerMask.NameToLayer( "Interactable" ));
    public static int ms_iLayerMask_Animals = (1 << LayerMask.NameToLayer( "Animal" ));
    public static int ms_iLayerMask_Placement = (1 << LayerMask.NameToLayer( "Default" )) | (1 << LayerMask.NameToLayer( "Character" )) | (1 << LayerMask.NameToLayer( "Animal" )) | (1 << LayerMask.NameToLayer( "Item" )) | (1 << LayerMask.NameToLayer( "Obstacles" ));
    public static int ms_iLayerMask_Choppable = (1 << LayerMask.NameToLayer( "grass&plants" ));
    public static int ms_iLayerMask_Putdown = (1 << LayerMask.NameToLayer( "Default" )) | (1 << LayerMask.NameToLayer( "Terrain" )) | (1 << LayerMask.NameToLayer( "Item" )) | (1 << LayerMask.NameToLayer( "Obstacles" )) | (1 << LayerMask.NameToLayer( "Interior" ));
    public static int ms_iLayerMask_TowingObjects = (1 << LayerMask.NameToLayer( "Animal" )) | (1 << LayerMask.NameToLayer( "Obstacles" ));
    public static int ms_iLayerMask_FastTravelObstacle = (1 << LayerMask.NameToLayer( "Default" )) | (1 << LayerMask.NameToLayer( "Item" )) | (1 << LayerMask.NameToLayer( "Obstacles" )) | (1 << LayerMask.NameToLayer( "Animal" ));

    /// <summary>
    /// Uses a fixed bit instead of a name lookup, unlike the masks around it.
    /// </summary>
    public static int ItemLayer = (1 << 10);
    public static int ItemInHandLayer = (1 << LayerMask.NameToLayer( "ItemInHand" ));

    public static int ms_iLayerMask_MovementBlocking = (1 << LayerMask.NameToLayer( "Default" )) | (1 << LayerMask.NameToLayer( "Obstacles" )) | (1 << LayerMask.NameToLayer( "Item" )) | (1 << LayerMask.NameToLayer( "Building" ));

    /// <summary>
    /// Sorts each hit into one of three groups, triggers, non-trigger hits on a layer in
    /// notObstacles, and every other hit, and keeps the nearest of each. A hit whose collider
    /// carries overrideTag is returned at once in array order, whatever its distance.
    /// </summary>
    public static RaycastHit GetClosestRaycastHitTriggerLater( ref RaycastHit[] hits, LayerMask notObstacles, string overrideTag )
    {
        float fDistObs = 99999999f;
        float fDistTrig = 99999999f;
        float fDistOthers = 99999999f;

        RaycastHit obstRcf=new RaycastHit();
        RaycastHit trigRcf=new RaycastHit();
        RaycastHit othersRcf=new RaycastHit();

        for (int a = 0; a < hits.Length; a++)
        {
            if (hits[a].collider.tag == overrideTag)
            {
                return hits[a];
            }

            if ( hits[a].collider.isTrigger )
            {
                if (hits[a].distance < fDistTrig)
                {
                    fDistTrig = hits[a].distance;
                    trigRcf = hits[a];
                }
            }
            else
            {
                if (IsInLayerMask( hits[a].collider.gameObject.layer, notObstacles ))
                {
                    if (hits[a].distance < fDistObs)
                    {
                        fDistObs = hits[a].distance;
                        obstRcf = hits[a];
                    }
                }
                else
                {
                    if (hits[a].distance < fDistOthers)
                    {
                        fDistOthers = hits[a].distance;
                        othersRcf = hits[a];
                    }
                }
            }
        }

        // Example: group hits at 5 for the notObstacles group, 2 for triggers and 3 for the rest
        // give 5<3 false, then 2<3 true, so the trigger wins. With no plain hits, the notObstacles
        // hit is returned even when a trigger is closer. With no hits at all, the result is a
        // default hit.
        if( fDistObs<fDistOthers )
        {
            return obstRcf;
        }

        if ( fDistTrig< fDistOthers )
        {
            return trigRcf;
        }

        return othersRcf;
    }


    /// <summary>
    /// Bubble sort that swaps whenever the earlier hit is nearer, so the array ends with the
    /// farthest hit first and the nearest last. An empty or one-element array leaves the loop after
    /// a single pass.
    /// </summary>
    public static void SortRaycastHitsByDistance( ref RaycastHit[] hits )
    {
        bool isSorted = false;

        while (!isSorted)
        {
            isSorted = true;

            for (int a = 0; a < hits.Length - 1; a++)
            {
                if (hits[a].distance < hits[a + 1].distance)
                {
                    isSorted = false;

                    RaycastHit tempObj = hits[a];

                    hits[a] = hits[a + 1];
                    hits[a + 1] = tempObj;
                }
            }
        }
    }

    /// <summary>
    /// Intersects the ray with the horizontal plane y = fOffset. Example: origin (0,10,0),
    /// direction (0,-1,0), offset 0 gives d = -1 and a scale of 10, so (0,0,0). A horizontal ray
    /// projects the origin onto the plane. A ray pointing away still yields a point behind its
    /// origin.
    /// </summary>
    public static Vector3 GetPointOnPlaneXZ( Ray ray, float fOffset = 0.0f )
    {
        float d = Vector3.Dot( Vector3.up, ray.direction );
        return (d != 0.0 ? ray.origin + ray.direction*-(ray.origin.y-fOffset)/d : new Vector3( ray.origin.x,fOffset,ray.origin.z ));
    }

    public static void RandomRotateVector( ref Vector3 v, Vector3 vFirstAxis, float fAngle )
    {
        v=Quaternion.AngleAxis( UnityEngine.Random.Range(-fAngle,fAngle), vFirstAxis )*v;
        // The second axis is perpendicular to the first axis and to the already-tilted vector, so
        // the two random turns tilt in different directions.
        v=Quaternion.AngleAxis( UnityEngine.Random.Range(-fAngle,fAngle), Vector3.Cross( vFirstAxis, v ) )*v;
    }

    /// <summary>
    /// Offsets and radius used only by CheckWayForObstacles and CheckDestinationForObstacles.
    /// </summary>
    private static Vector3 ms_vWayCheckOffset = new Vector3( 0f, 0.1f, 0f );
    private static float ms_fDestinationCheckRadius = 0.3f;
    private static Vector3 ms_vDestinationCheckOffset = new Vector3( 0f, 0.35f, 0f );

    public static Vector3
        RandomVector( float fSpread )
    {
        return new Vector3( UnityEngine.Random.Range( -fSpread, fSpread ), UnityEngine.Random.Range( -fSpread, fSpread ), UnityEngine.Random.Range( -fSpread, fSpread ) );
    }

    public static Vector3
        RandomizeVector( Vector3 v, float fSpread )
    {
        return new Vector3( v.x+UnityEngine.Random.Range( -fSpread, fSpread ), v.y+UnityEngine.Random.Range( -fSpread, fSpread ), v.z+UnityEngine.Random.Range( -fSpread, fSpread ) );
    }

    public static float
        RandomNumberInRangeWithRandomSign( float min, float max )
    {
        float fVal = UnityEngine.Random.Range( min, max );
        // The integer overload of Random.Range excludes its max, so this gives 0 or 1 with equal
        // odds.
        int iSign = UnityEngine.Random.Range( 0, 2 );

        return fVal * (iSign==0?1:-1);
    }


    /// <summary>
    /// Example: 3725.6 gives h = 1, f = 125.6, m = 2, s = 5, shown as "1:02:05". Hours are not
    /// padded and do not wrap at 24. Seconds are truncated, not rounded.
    /// </summary>
    public static string TimeToString( float fT )
    {
        float f = fT;
        int h = (int)(Mathf.Floor( f ) / 3600);
        f -= h * 3600;
        int m = (int)(Mathf.Floor( f ) / 60);
        int s = (int)(f - (m * 60));

        return h + ":" + (m < 10 ? "0" : "") + m + ":" + (s < 10 ? "0" : "") + s;
    }

    /// <summary>
    /// 3725 seconds gives "1h 02m"; seconds are dropped.
    /// </summary>
    public static string TimeToStringHM( float fT )
    {
        int h = (int)(Mathf.Floor( fT ) / 3600);
        int m = (int)(Mathf.Floor( fT - (h * 3600) ) / 60);

        return h + "h " + (m < 10 ? "0" : "") + m + "m";
    }

    /// <summary>
    /// Same split as TimeToStringHM, so 3725 gives "1:02".
    /// </summary>
    public static string TimeToStringHM2( float fT )
    {
        int h = (int)(Mathf.Floor( fT ) / 3600);
        int m = (int)(Mathf.Floor( fT - (h * 3600) ) / 60);

        return h + ":" + (m < 10 ? "0" : "") + m;
    }

    public static string TimeToStringHMS( float fT )
    {
        float f = fT;
        int h = (int)(Mathf.Floor( f ) / 3600);
        f -= (h * 3600);
        int m = (int)(Mathf.Floor( f ) / 60);
        int s = (int)(f - (m * 60));

        return h + ":" + (m < 10 ? "0" : "") + m + ":" + (s < 10 ? "0" : "") + s;
    }

    /// <summary>
    /// Hours are taken out of f but not printed, so 3661 shows as "1:01:00". 61.25 gives m = 1, s =
    /// 1, ms = 250, that is "1:01:250". Milliseconds are zero-padded only to two digits.
    /// </summary>
    public static string TimeToStringMilisecs( float fT )
    {
        float f = fT;
        int h = (int)(Mathf.Floor( f ) / 3600);
        f -= (h * 3600);
        int m = (int)(Mathf.Floor( f ) / 60);
        f -= (m * 60);
        int s = (int)(f);
        int ms = (int)((f - s) * 1000);

        return m + ":" + (s < 10 ? "0" : "") + s + ":" + (ms < 10 ? "0" : "") + ms;
    }

    /// <summary>
    /// 90061 seconds gives d = 1, remaining 3661, h = 1, m = 1, so "1 d   1 h   1 m". Hours and
    /// minutes are not padded.
    /// </summary>
    public static string TimeToStringDHM( float fT )
    {
        float f = fT;
        int d = (int)(Mathf.Floor( f ) / 3600 / 24);
        f -= (d * 3600 * 24);

        int h = (int)(Mathf.Floor( f ) / 3600);
        int m = (int)(Mathf.Floor( f - (h * 3600) ) / 60);

        return d + " d   " + h + " h   " + m + " m";
    }

    public static string TimeToStringDH( float fT )
    {
        int d = (int)(Mathf.Floor( fT ) / 3600 / 24);

        int h = (int)(Mathf.Floor( fT - (d * 3600*24) ) / 3600);

        return d + " d   " + h + " h   ";
    }

    /// <summary>
    /// Reads a single unit, checking for d, then h, then m, then a bare number of seconds. "1.5h"
    /// gives 5400 and "90" gives 90. Replace removes every copy of the letter, so a mixed string
    /// such as "1h30m" keeps its m and the integer parse throws. float.Parse here follows the
    /// current culture.
    /// </summary>
    public static float TimeFromStringSeconds( string s )
    {
        if( s.Contains("d") )
        {
            s=s.Replace("d","");

            if( s.Contains(".") )
            {
                return float.Parse( s ) * 3600f * 24f;
            }
            else
            {
                return int.Parse( s ) * 3600f * 24f;
            }                  
        }

        if( s.Contains("h") )
        {
            s=s.Replace("h","");

            if( s.Contains(".") )
            {
                return float.Parse( s ) * 3600f;
            }
            else
            {
                return int.Parse( s ) * 3600f;
            }
        }

        if (s.Contains( "m" ))
        {
            s=s.Replace( "m", "" );

            if (s.Contains( "." ))
            {
                return float.Parse( s ) * 60f;
            }
            else
            {
                return int.Parse( s ) * 60f;
            }
        }

        if( s.Contains( "." ) )
        {
            return float.Parse( s );
        }
        else
        {
            return int.Parse( s );
        }
    }


    /// <summary>
    /// The start box is inverted, with min 2 units above the position and max 2 below, so the first
    /// renderer's bounds replace it. With no renderer at all, the inverted box is returned.
    /// GetComponentsInChildren also returns the object's own renderer, which changes nothing.
    /// </summary>
    public static void GetExtentsOf( GameObject go, out Vector3 vMin, out Vector3 vMax )
    {
        vMin=go.transform.position+Vector3.one*2;
        vMax=go.transform.position-Vector3.one*2;

        Renderer r=go.GetComponent<Renderer>();
        if ( r!=null )
        {
            vMin = r.bounds.min;
            vMax = r.bounds.max;
        }

        Renderer[] rs = go.GetComponentsInChildren<Renderer>();
        foreach (Renderer rr in rs)
        {
            Vector3 vMin2 = rr.bounds.min;
            Vector3 vMax2 = rr.bounds.max;

            if (vMin2.x < vMin.x) { vMin.x = vMin2.x; }
            if (vMin2.y < vMin.y) { vMin.y = vMin2.y; }
            if (vMin2.z < vMin.z) { vMin.z = vMin2.z; }

            if (vMax2.x > vMax.x) { vMax.x = vMax2.x; }
            if (vMax2.y > vMax.y) { vMax.y = vMax2.y; }
            if (vMax2.z > vMax.z) { vMax.z = vMax2.z; }
        }
    }

    /// <summary>
    /// Sine ease-in-out: 0 maps to 0, 0.5 to 0.5 and 1 to 1, while 0.25 gives about 0.146. Inputs
    /// outside 0..1 swing back along the sine wave.
    /// </summary>
    public static float
        SmoothFade( float fade )
    {
        return 0.5f * (1.0f + Mathf.Sin( Mathf.PI * (fade - 0.5f) ));
    }

    public static string RemoveAllFromText( string txt, string rem )
    {
        return txt.Replace( rem, "" );
    }

    /// <summary>
    /// The match is exact and case-sensitive. Any unlisted string, "LowerRight" included, gives
    /// LowerRight.
    /// </summary>
    public static TextAnchor TextAnchorFromString( string sText )
    {
        if (sText == "UpperLeft")
        {
            return TextAnchor.UpperLeft;
        }
        if (sText == "UpperCenter")
        {
            return TextAnchor.UpperCenter;
        }
        if (sText == "UpperRight")
        {
            return TextAnchor.UpperRight;
        }
        if (sText == "MiddleLeft")
        {
            return TextAnchor.MiddleLeft;
        }
        if (sText == "MiddleCenter")
        {
            return TextAnchor.MiddleCenter;
        }
        if (sText == "MiddleRight")
        {
            return TextAnchor.MiddleRight;
        }
        if (sText == "LowerLeft")
        {
            return TextAnchor.LowerLeft;
        }
        if (sText == "LowerCenter")
        {
            return TextAnchor.LowerCenter;
        }
        
        return TextAnchor.LowerRight;
    }

    public static Boolean
        ContainsTag( ref RaycastHit[] hits, string sTag )
    {
        for ( int a = 0; a < hits.Length; a++ )
        {
            if ( hits[a].collider.gameObject.tag == sTag)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Takes the rect as centred on the screen, in unscaled canvas units. Example: a 1920x1080
    /// screen and a rect with x = -100, y = -50, a size of 200x100 and no anchored offset give
    /// edges at 860 and 490, so the cursor (960, 540) maps to (0.5, 0.5). Screen.width / 2 is
    /// integer division.
    /// </summary>
    public static Vector3
        GetNormalizedScreenPositionIn( RectTransform rt, Vector3 vCursor )
    {
        Rect r = rt.rect;

        // cursor pos in default unscalled units
        float fLeft = (Screen.width / 2) + r.x + rt.anchoredPosition.x;
        float fTop = (Screen.height / 2) + r.y + rt.anchoredPosition.y;

        float x=(vCursor.x - fLeft) / r.width;
        float y=(vCursor.y - fTop) / r.height;

        return new Vector3( x, y, 0.01f );
    }

    public static void 
        GetRandomPointOnSurface( GameObject go, ref Vector3 vPoint, ref Vector3 vNormal, bool bUnobstructed )
    {
        Collider c = null;

        // Children include the object itself; c ends as the last non-trigger collider in the list.
        Collider[] colliders = go.GetComponentsInChildren<Collider>();

        foreach( Collider s in colliders )
        {
            if( !s.isTrigger )
            {
                c = s;
            }
        }

        Debug.Assert( c != null );

        if( bUnobstructed )
        {
            // Casts from 1000 units out along a random direction back through the pivot, over 2000
            // units against physical layers, and accepts the point only when the nearest hit is c.
            // After 100 failures, or a miss in the other branch, vPoint and vNormal keep the
            // caller's values.
            for ( int a = 0; a < 100; a++ )
            {
                Vector3 vRandVect = UnityEngine.Random.rotation * Vector3.forward;
                RaycastHit[] rch = Physics.RaycastAll( go.transform.position + vRandVect * 1000f, -vRandVect, 2000, ms_iLayerMask_Physical, QueryTriggerInteraction.Ignore );

                if( rch.Length>0 )
                {
                    RaycastHit rcf = Utils.GetClosestRaycastHit( ref rch );

                    if( rcf.collider==c )
                    {
                        vPoint=rcf.point;
                        vNormal=rcf.normal;

                        return;
                    }
                }
            }
        }
        else
        {
            Vector3 vRandomDir = UnityEngine.Random.rotation * Vector3.forward;

            Vector3 vRandomStart = go.transform.position + vRandomDir * 1000;

            Ray r = new Ray( vRandomStart, -vRandomDir );

            RaycastHit rf;

            // Raycasts against c alone, so other colliders in the way are ignored.
            if( c.Raycast( r, out rf, 2000 ) )
            {
                vPoint=rf.point;
                vNormal=rf.normal;

                return;
            }
        }
    }

    public static void
        DestroyChildrenOf( Transform parent, Transform except )
    {
        List<Transform> itemsToDestroy=new List<Transform>();

        // Collects first because DestroyImmediate detaches a child at once, which would shift
        // GetChild indices while the loop runs. Only direct children are handled, and a null
        // except removes all of them.
        for ( int a = 0; a < parent.childCount; a++ )
        {
            Transform child = parent.GetChild( a );

            if ( child != except )
            {
                // skip references to exceptoins

                itemsToDestroy.Add( child );
            }
        }

        for ( int a = 0; a < itemsToDestroy.Count; a++ )
        {
            GameObject.DestroyImmediate( itemsToDestroy[a].gameObject );
        }

        itemsToDestroy.Clear();
    }

    public static void
        DestroyComponentsInChildrenOf<T>( Transform parent ) where T : UnityEngine.Object
    {
        // true includes inactive children; Destroy takes effect only at the end of the frame, so
        // the components still exist right after this call.
        T[] components = parent.GetComponentsInChildren<T>( true );

        for ( int a = components.Length - 1; a >= 0; a-- )
        {

            GameObject.Destroy( components[a] );
        }
    }

    /// <summary>
    /// The parent's component comes first and only once, though GetComponentsInChildren includes
    /// the parent itself too.
    /// </summary>
    public static List<T>
        GetComponentsOfTypeInParentAndChildren<T>( Transform parent ) where T : UnityEngine.Object
    {
        List<T> list = new List<T>();

        T me = parent.GetComponent<T>();

        if ( me )
        {
            list.Add( me );
        }

        T[] childs = parent.GetComponentsInChildren<T>( true );

        // Only the single instance from GetComponent is filtered; a second T on the parent still
        // appears among the children's results.
        list.AddRange( childs.Where( c => c!=me ) );

        return list;
    }

    public static
        void ZeroRigidbody( Rigidbody rb )
    {
        rb.velocity = rb.angularVelocity = Vector3.zero;
    }

    public static Transform
        FindTransform( Transform parent, string sName )
    {
        // The search includes the parent itself and inactive objects, and the first match in
        // hierarchy order wins. Null means no match.
        Transform[] arr = parent.GetComponentsInChildren<Transform>( true );

        foreach ( Transform t in arr )
        {
            if ( t.name == sName )
            {
                return t;
            }
        }

        return null;
    }

    public static GameObject
        FindGameObjectInArrayByName( GameObject[] gameObjectArray, string name )
    {
        foreach ( GameObject go in gameObjectArray )
        {
            if ( go.name == name )
            {
                return go;
            }
        }

        return null;
    }

    /// <summary>
    /// Reads the text of Color.ToString, such as "RGBA(1.000, 0.000, 0.000, 1.000)". It strips the
    /// labels and brackets, splits on commas and parses four floats in the current culture. Fewer
    /// than four parts throws.
    /// </summary>
    public static Color
        ColorFromString( string s )
    {
        s = s.Replace( "RGB", "" );
        s = s.Replace( "A", "" );
        s = s.Replace( "(", "" );
        s = s.Replace( ")", "" );

        string[] f=s.Split( ',' );

        return new Color( float.Parse( f[0] ), float.Parse( f[1] ), float.Parse( f[2] ), float.Parse( f[3] ) );
    }

    public static string
        GetStringFromArrayWithBetween( string[] arr, string between )
    {
        if( arr == null || arr.Length==0 )
        {
            return null;
        }

        // Starting from null works because C# concatenation treats null as empty. ["a","b"] with
        // "," builds "a,b," and the trailing separator is cut to "a,b".
        string s = null;

        foreach ( string ss in arr )
        {
            s+= ss + between;
        }

        s=s.Remove( s.Length-between.Length );

        return s;
    }

    public static int
        StringToInt( string s )
    {
        return int.Parse( s, NumberStyles.Integer );
    }

    public static string
        IntToStringWithSpaces( int input )
    {
        String source = input.ToString();
        StringBuilder target = new StringBuilder();
        Int32 counter = 0;

        // Walks the digits from the right. After three digits have been placed, the next one is
        // written with a space after it. 1234567 becomes "1 234 567".
        for (int i = source.Length - 1; i >= 0; i--)
        {
            if (counter == 3)
            {
                target.Insert(0, source[i] + " ");
                counter = 0;
            }
            else
            {
                target.Insert(0, source[i]);
            }
            counter++;
        }

        return target.ToString();
    }

    public static string
        DateTimeToString( System.DateTime dateTime, System.Globalization.CultureInfo ci )
    {
        return dateTime.ToString( ci );

    }

    public static string
        DateTimeToStringUniversal( System.DateTime dateTime )
    {
        // Pairs with StringToDateTime given CultureInfo.InvariantCulture, for text that reads back
        // the same on any machine.
        return dateTime.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public static System.DateTime
        StringToDateTime( string dateTime, System.Globalization.CultureInfo ci )
    {
        return DateTime.Parse( dateTime, ci );
    }



    public static Vector2
        Vector2FromString( string s )
    {
        s = s.Replace( "(", "" );
        s = s.Replace( ")", "" );
        // Matches the ", " separator written by Vector2.ToString; the parts parse in the current
        // culture.
        s = s.Replace( ", ", "|" );

        string[] f = s.Split( '|' );

        return new Vector2( float.Parse( f[0] ), float.Parse( f[1] ) );
    }

    public static Vector3
        StringToVector3( string sVector )
    {
        // Brackets are stripped only when both are present, and the parts parse with invariant
        // formatting, so a dot is always the decimal point.
        if ( sVector.StartsWith( "(" ) && sVector.EndsWith( ")" ) )
        {
            sVector = sVector.Substring( 1, sVector.Length - 2 );
        }

        string[] w = sVector.Split( ',' );

        return new Vector3( float.Parse( w[0], NumberFormatInfo.InvariantInfo ), float.Parse( w[1], NumberFormatInfo.InvariantInfo ), float.Parse( w[2], NumberFormatInfo.InvariantInfo ) );
    }

    public static Boolean Chance( int iChance )
    {
        // Draws 0..99, so Chance(25) succeeds on 25 of 100 values. Chance(0) never succeeds and
        // Chance(100) always does.
        return ((UnityEngine.Random.Range(0,100)<iChance));
    }

    public static float
        SoundVolumeAt( float fDistance, float fSoundPower )
    {
        if ( fSoundPower <= 0 )
        {
            return 0;
        }

        // Hearing range is 50 units per unit of power. Power 2 gives 100 units, and a distance of
        // 25 gives 0.75. Past the range the result clamps to 0, and at distance 0 it is 1.
        float fHearingRange = fSoundPower*50;

        return Mathf.Clamp( 1.0f - (fDistance / fHearingRange), 0f, 10f );
    }

    /// <summary>
    /// Returns null for an empty list; ties keep the earlier transform.
    /// </summary>
    public static Transform
         GetClosestTo( Vector3 vPos, ref List<Transform> list )
    {
        float fMinDist = 99999999;
        Transform closest = null;

        Vector3 v;
        float fDist;

        foreach ( Transform t in list )
        {
            v = vPos - t.position;
            fDist = v.magnitude;

            if( fDist<fMinDist)
            {
                fMinDist = fDist;
                closest = t;
            }
        }

        return closest;
    }

    public static
        Boolean IsTrue( string sEntry )
    {
        // Null-safe and case-insensitive; IsOn below has no null check and throws on null.
        return (sEntry!=null && sEntry.ToUpper() == "TRUE");
    }

    public static
        Boolean IsOn( string sEntry )
    {
        return (sEntry.ToUpper() == "ON");
    }

    public static int
        GetInt( string sEntry )
    {
        return int.Parse( sEntry );
    }

    public static float
        GetFloat( string sEntry )
    {
        CultureInfo ci = (CultureInfo)CultureInfo.CurrentCulture.Clone();

        ci.NumberFormat.CurrencyDecimalSeparator = ".";

        // Commas become dots, so "3,5" is read as 3.5.
        if( sEntry.Contains( "," ) )
        {
            sEntry=sEntry.Replace( ",", "." );
        }

        float f;

        // Text with no dot and no capital E goes through int.Parse outside the try block, so "42"
        // gives 42 and unparsable text of that kind throws instead of returning 0.
        if ( (!sEntry.Contains( "." )) && (!sEntry.Contains( "E" )) ) // especially neede for android
        {
            return int.Parse( sEntry );
        }
        
        try
        {
            // NumberStyles.Any includes currency parsing, and the clone's currency decimal
            // separator is set to a dot for this parse. Failures log and return 0.
            f=float.Parse( sEntry, NumberStyles.Any, ci );
        }
        catch
        {
            Debug.LogError( "Utils, Parse float: I cant parse to float: " + sEntry + ".Return 0f." );
            f=0.0f;
        }
        
        return f;
    }

    public static bool
        IsInLayerMask( int layer, LayerMask layermask )
    {
        // OR-ing the layer's bit leaves the mask unchanged only when that bit is already set.
        // Layer 3 with mask 8 gives true.
        return (layermask == (layermask | (1 << layer)));
    }

    /// <summary>
    /// Maps world X/Z onto alphamap texel units without clamping; y stays 0. Example: a terrain at
    /// the origin, 1000 units wide with a 512-wide alphamap, maps x = 500 to 256.
    /// </summary>
    public static Vector3 ConvertToSplatMapCoordinate( ref Vector3 worldPosition, ref Terrain terrain )
    {
        Vector3 vReturn = new Vector3();

        vReturn.x = ((worldPosition.x - terrain.transform.position.x) / terrain.terrainData.size.x) * terrain.terrainData.alphamapWidth;
        vReturn.z = ((worldPosition.z - terrain.transform.position.z) / terrain.terrainData.size.z) * terrain.terrainData.alphamapHeight;

        return vReturn;
    }



    public static Gradient LerpGradient( Gradient a, Gradient b, float t )
    {
        return LerpG( a, b, t, false, false );
    }

    public static Gradient LerpLerpGradientNoAlpha( Gradient a, Gradient b, float t )
    {
        return LerpG( a, b, t, true, false );
    }

    public static Gradient LerpLerpGradientNoColor( Gradient a, Gradient b, float t )
    {
        return LerpG( a, b, t, false, true );
    }

    /// <summary>
    /// Builds one key at every key time found in either gradient, evaluates both gradients there
    /// and blends by t. noColor leaves no color keys and noAlpha leaves no alpha keys. Times are
    /// matched by exact float equality and kept in a's order, followed by b's new times.
    /// </summary>
    static Gradient LerpG( Gradient a, Gradient b, float t, bool noAlpha, bool noColor )
    {
        List<float> colorList = new List<float>();
        List<float> alphaList = new List<float>();

        if( !noColor )
        {
            for ( int i = 0; i < a.colorKeys.Length; i++ )
            {
                float f = a.colorKeys[i].time;

                if ( !colorList.Contains( f ) )
                {
                    colorList.Add( f );
                }
            }

            for ( int i = 0; i < b.colorKeys.Length; i++ )
            {
                float f = b.colorKeys[i].time;

                if ( !colorList.Contains( f ) )
                {
                    colorList.Add( f );
                }
            }
        }

        if( !noAlpha )
        {
            for ( int i = 0; i < a.alphaKeys.Length; i++ )
            {
                float f = a.alphaKeys[i].time;
                if ( !alphaList.Contains( f ) )
                {
                    alphaList.Add( f );
                }
            }

            for ( int i = 0; i < b.alphaKeys.Length; i++ )
            {
                float f = b.alphaKeys[i].time;
                if ( !alphaList.Contains( f ) )
                {
                    alphaList.Add( f );
                }
            }
        }

        GradientColorKey[] keysC = new GradientColorKey[colorList.Count];
        GradientAlphaKey[] keysA = new GradientAlphaKey[alphaList.Count];

        for ( int i = 0; i < colorList.Count; i++ )
        {
            float f = colorList[i];
            Color c = Color.Lerp( a.Evaluate( f ), b.Evaluate( f ), t );

            keysC[i] = new GradientColorKey( c, f );
        }

        for ( int i = 0; i < alphaList.Count; i++ )
        {
            float f = alphaList[i];
            Color c = Color.Lerp( a.Evaluate( f ), b.Evaluate( f ), t );

            keysA[i] = new GradientAlphaKey( c.a, f );
        }

        Gradient q = new Gradient();
        q.SetKeys( keysC, keysA );

        return q;
    }

    public static void ShowTimeInMs( float f, string infoBefore = "" )
    {
        Debug.Log( infoBefore+" time: " + (f * 1000f) + " ms" );
    }

    /// <summary>
    /// Example: "x[abc]y" with "[" and "]" finds 1 and 5, takes "[abc" and removes "[", giving
    /// "abc". Only the first occurrence of each marker counts. A missing marker, or an end marker
    /// before the start, makes Substring throw.
    /// </summary>
    public static string ExtractString( string str, string sStartString, string sEndString )
    {
        int start_index=str.IndexOf( sStartString );
        int end_index=str.IndexOf( sEndString );

        string sReturn = str.Substring( start_index, end_index-start_index );

        return sReturn.Replace( sStartString, "" );
    }

    public static List<T>
        FindAllObjectsOfTypeInScene<T>()
    {
        List<T> list=new List<T>();

        // Covers every loaded scene, and true includes inactive objects.
        for ( int a = 0; a < SceneManager.sceneCount; a++ )
        {
            Scene s = SceneManager.GetSceneAt( a );

            if ( s.isLoaded )
            {
                GameObject[] roots = s.GetRootGameObjects();

                foreach ( GameObject root in roots )
                {
                    list.AddRange( root.GetComponentsInChildren<T>( true ) );
                }
            }
        }

        return list;
    }

    public static List<GameObject>
        FindAllGameObjectsInScene()
    {
        List<GameObject> list=new List<GameObject>();

        int sc = SceneManager.sceneCount;

        Debug.Log( "Scene count: "+sc );

        for ( int a = 0; a < sc; a++ )
        {
            Scene s = SceneManager.GetSceneAt( a );

            if ( s.isLoaded )
            {
                GameObject[] roots = s.GetRootGameObjects();

                foreach ( GameObject root in roots )
                {
                    // Each GameObject has exactly one Transform, so collecting Transforms lists
                    // every object once.
                    Component[] transforms = root.GetComponentsInChildren( typeof( Transform ), true );

                    foreach ( Component comp in transforms )
                    {
                        list.Add( comp.gameObject );
                    }
                }
            }
        }

        return list;
    }

    /// <summary>
    /// Steps around the four values from start, wrapping with % 4. It returns true if current is
    /// reached before end. Because current is tested first, current == end counts as inside.
    /// Example: start 3, end 1 visits 3, 0, 1, so current 0 is true and current 2 is false.
    /// </summary>
    public static bool CheckIfInSeasonPeriod( int current, int start, int end )
    {
        for ( int a = 0; a < 4; a++ )
        {
            int fromStart = a + start;

            fromStart = fromStart % 4;

            if ( fromStart == current )
            {
                return true;
            }
            else if( fromStart==end )
            {
                return false;
            }
        }

        return false;
    }

    public static void ShowFreeMemory()
    {
        Debug.LogWarning( "Memory left: "+UnityEngine.Profiling.Profiler.GetTotalUnusedReservedMemoryLong() );
    }

    public static bool CheckParamWithIndex<T>(ref T param, string[] array, int index )
    {
        // An index past the end logs and returns false, leaving param unchanged.
        if( index>=array.Length )
        {
            Debug.LogError( string.Format( "Loading CheckParamWithIndex: error at index: {0}", index ) );

            return false;
        }

        // An empty entry is rejected for every type except string, where it is assigned.
        if( typeof(T)!=typeof(string) && string.IsNullOrEmpty( array[index] ) )
        {
            return false;
        }

        if( typeof(T)==typeof(float) )
        {
            // Floats go through GetFloat, so comma decimals work. Other types use
            // Convert.ChangeType with the current culture, so "12" fills an int with 12.
            param=(T)Convert.ChangeType( GetFloat( array[index] ), typeof(T) );
        }
        else
        {
            param=(T)Convert.ChangeType( array[index], typeof(T) );
        }

        return true;
    }

    public static string CheckParamWithIndex( string[] array, int index )
    {
        if ( index >= array.Length )
        {
            Debug.LogError( string.Format( "Loading CheckParamWithIndex: error at index: {0}", index ) );

            return null;
        }

        return array[index];
    }

    public static bool AnimatorControllerHasParameter( string paramName, Animator anim )
    {
        foreach( AnimatorControllerParameter param in anim.parameters )
        {
            if( param.name == paramName )
            {
                return true;
            }
        }

        return false;
    }

    public static bool CheckWayForObstacles( Vector3 vStart, Vector3 vDest, int iMaxProperColCount )
    {
        // The ray starts 0.1 units up but keeps the unraised direction and length, and it counts
        // triggers too. iMaxProperColCount 0 means any hit blocks the way. The debug line stays
        // for 3 seconds, cyan when the way passes and magenta when it fails.
        RaycastHit[] col = Physics.RaycastAll( vStart + ms_vWayCheckOffset, (vDest - vStart).normalized, (vDest - vStart).magnitude, ms_iLayerMask_MovementBlocking, QueryTriggerInteraction.Collide );

        Debug.DrawLine( vStart, vDest, col.Length <= iMaxProperColCount ? Color.cyan : Color.magenta, 3 );

        return col.Length <= iMaxProperColCount;
    }

    public static bool  CheckDestinationForObstacles( Vector3 vDest )
    {
        // Checks a 0.3-radius sphere 0.35 units above the destination for animal-layer colliders
        // only, ignoring triggers.
        Collider[] animals = Physics.OverlapSphere( vDest + ms_vDestinationCheckOffset, ms_fDestinationCheckRadius, ms_iLayerMask_Animals, QueryTriggerInteraction.Ignore );

        return (animals.Length == 0);
    }

    public static void DebugRed(string message)
    {
        // The color tags are Unity rich text, which the Console renders as colored text.
        Debug.Log( "<color=red>"+message+ "</color>" );
    }

    public static void DebugGreen( string message )
    {
        Debug.Log( "<color=green>" + message + "</color>" );
    }

    public static void DebugColor( string message, string color )
    {
        Debug.Log( "<color="+color+">" + message + "</color>" );
    }
}
