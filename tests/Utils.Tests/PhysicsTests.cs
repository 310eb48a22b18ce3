using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Raycast hits, obstacles and points on a surface.
public class PhysicsTests : SceneTest
{
    static RaycastHit[] CastAlongX()
    {
        return Physics.RaycastAll( Vector3.zero, new Vector3( 1, 0, 0 ), 100, ~0, QueryTriggerInteraction.UseGlobal );
    }

    static string TriggerLater( string overrideTag="none" )
    {
        RaycastHit[] hits=CastAlongX();

        // A default RaycastHit has a null collider, so getting no hit back comes out here as a
        // null name.
        return Utils.GetClosestRaycastHitTriggerLater( ref hits, Utils.ItemLayer, overrideTag ).collider?.name;
    }

    static GameObject Trigger( string name, Vector3 center, float size, string layer="Default" )
    {
        GameObject go=Box( name, center, size, layer );

        go.GetComponent<Collider>().isTrigger=true;

        return go;
    }

    [Fact]
    public void ClosestHitTagsAndHitsSortedFarthestFirst()
    {
        // Entry distances are 9 for mid, 4 for near and 19 for far, so near is closest even though
        // it is made second.
        Box( "mid", new Vector3( 10, 0, 0 ), 2 );
        Box( "near", new Vector3( 5, 0, 0 ), 2 ).tag="Tree";
        Box( "far", new Vector3( 20, 0, 0 ), 2 );
        RaycastHit[] hits=CastAlongX();

        RaycastHit hit=Utils.GetClosestRaycastHit( ref hits );
        Assert.Equal( "near", hit.collider.name );
        Assert.Equal( 4, hit.distance );
        Assert.True( Utils.ContainsTag( ref hits, "Tree" ) );
        Assert.False( Utils.ContainsTag( ref hits, "Rock" ) );

        // The assertion expects descending distance: 19, 9, 4.
        Utils.SortRaycastHitsByDistance( ref hits );
        Assert.Equal( new[] { "far", "mid", "near" }, hits.Select( h => h.collider.name ) );

        RaycastHit[] none=new RaycastHit[0];
        // An empty array is expected to give a default hit, whose collider is null.
        Assert.Null( Utils.GetClosestRaycastHit( ref none ).collider );
    }

    [Fact]
    public void TriggerLaterPrefersTheOverrideTagThenNearerNotObstaclesThenNearerTriggers()
    {
        // Entry distances are 2.5 for the trigger, 4.5 for the item, 7.5 for the wall and 19.5 for
        // the player.
        Trigger( "trigger", new Vector3( 3, 0, 0 ), 1 );
        GameObject item=Box( "item", new Vector3( 5, 0, 0 ), 1, "Item" );
        Box( "wall", new Vector3( 8, 0, 0 ), 1, "Obstacles" );
        Box( "player", new Vector3( 20, 0, 0 ), 1 ).tag="Player";

        Assert.Equal( "player", TriggerLater( "Player" ) );
        Assert.Equal( "item", TriggerLater() );

        // Destroying the object takes it out of the scene, so its collider no longer shows up in
        // RaycastAll.
        UnityEngine.Object.DestroyImmediate( item );
        Assert.Equal( "trigger", TriggerLater() );

        // This obstacle is entered at 1.5, before the trigger at 2.5, so it wins over the trigger.
        Box( "near wall", new Vector3( 2, 0, 0 ), 1, "Obstacles" );
        Assert.Equal( "near wall", TriggerLater() );
    }

    [Fact]
    public void TriggerLaterGivesTiesToTheOtherHitsAndNothingForNoHits()
    {
        Assert.Null( TriggerLater() );

        // All three are entered at the same 4.5; the assertion expects the obstacle.
        Box( "item", new Vector3( 5, 0, 0 ), 1, "Item" );
        Trigger( "trigger", new Vector3( 5, 0, 0 ), 1 );
        Box( "wall", new Vector3( 5, 0, 0 ), 1, "Obstacles" );

        Assert.Equal( "wall", TriggerLater() );
    }

    [Fact]
    public void WayIsBlockedByMovementBlockingLayersOnlyTriggersIncluded()
    {
        Vector3 vDest=new Vector3( 0, 0, 10 );

        // None of these is expected to block: the Terrain and Animal layers, a box past the
        // destination (z 14 to 16), the floor and an inactive obstacle.
        Box( "hill", new Vector3( 0, 0, 5 ), 2, "Terrain" );
        Box( "deer", new Vector3( 0, 0, 6 ), 2, "Animal" );
        Box( "beyond", new Vector3( 0, 0, 15 ), 2, "Obstacles" );
        // Its top is at foot level, below the cast that starts 0.1 above the start.
        Box( "floor", new Vector3( 0, -0.5f, 5 ), 1 );
        // Colliders skips inactive objects, so this box is never tested by the ray.
        Box( "stowed", new Vector3( 0, 0, 3 ), 2, "Obstacles" ).SetActive( false );
        Assert.True( Utils.CheckWayForObstacles( Vector3.zero, vDest, 0 ) );

        // The rock spans z 4 to 6, across the straight path to z 10.
        Box( "rock", new Vector3( 0, 0, 5 ), 2, "Obstacles" );
        Assert.False( Utils.CheckWayForObstacles( Vector3.zero, vDest, 0 ) );
        // Passing 1 instead of 0 is expected to let the rock through, yet the trigger gate at z 7
        // to 9 blocks again, so triggers count.
        Assert.True( Utils.CheckWayForObstacles( Vector3.zero, vDest, 1 ) );

        Trigger( "gate", new Vector3( 0, 0, 8 ), 2 );
        Assert.False( Utils.CheckWayForObstacles( Vector3.zero, vDest, 1 ) );
    }

    [Fact]
    public void DestinationIsBlockedOnlyByAnimalsTouchingTheSphere()
    {
        // The rock and the Animal-layer trigger both enclose the point but are not expected to
        // block. The nearest point of the far deer's box is 0.5 from the origin; the second deer's
        // is 0.2.
        Box( "rock", Vector3.zero, 2, "Obstacles" );
        Box( "far deer", new Vector3( 0, 0.35f, 1 ), 1, "Animal" );
        Trigger( "deer's scent", Vector3.zero, 2, "Animal" );
        Assert.True( Utils.CheckDestinationForObstacles( Vector3.zero ) );

        Box( "deer", new Vector3( 0, 0.35f, 0.7f ), 1, "Animal" );
        Assert.False( Utils.CheckDestinationForObstacles( Vector3.zero ) );
    }

    [Theory]
    [InlineData( false )]
    [InlineData( true )]
    public void RandomPointOnTheSurfaceWithThatFacesNormal( bool bUnobstructed )
    {
        // The crate spans x 9 to 11 and y and z −1 to 1; the wall spans z 2 to 12 over x 5 to 15
        // and y −5 to 5.
        Vector3 vCenter=new Vector3( 10, 0, 0 );
        GameObject crate=Box( "crate", vCenter, 2 );
        // A trigger is not the surface, and the wall hides the crate's +z face from every side.
        Trigger( "zone", vCenter, 6 ).transform.SetParent( crate.transform );
        Box( "wall", new Vector3( 10, 0, 7 ), 10 );

        for( int a=0;a<20;a++ )
        {
            Vector3 vPoint=Vector3.zero;
            Vector3 vNormal=Vector3.zero;

            Utils.GetRandomPointOnSurface( crate, ref vPoint, ref vNormal, bUnobstructed );

            Vector3 v=vPoint-vCenter;
            // A unit normal whose dot product with the offset from the centre is 1 puts the point
            // on that face's plane, since the half-size is 1.
            Assert.Equal( 1, vNormal.magnitude );
            Assert.Equal( 1, Vector3.Dot( v, vNormal ), 4 );
            Assert.True( new[] { v.x, v.y, v.z }.All( f => Math.Abs( f )<=1.0001f ) );
            Assert.False( bUnobstructed && vNormal.z==1 );
        }
    }

    [Fact]
    public void SeenPointKeepsTheIncomingValuesWhenEveryTryIsHidden()
    {
        GameObject crate=Box( "crate", Vector3.zero, 2 );
        // The shell encloses the crate, so every try is expected to come out hidden.
        Box( "shell", Vector3.zero, 50 );
        Vector3 vPoint=Vector3.one;
        Vector3 vNormal=Vector3.up;

        Utils.GetRandomPointOnSurface( crate, ref vPoint, ref vNormal, true );

        Assert.Equal( Vector3.one, vPoint );
        Assert.Equal( Vector3.up, vNormal );
    }
}
