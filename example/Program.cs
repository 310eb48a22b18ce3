// A game's script calling Utils, run on the UnityEngine stand-in.
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        // The crate is a 2-unit cube centred at z 5, so its box spans z 4 to 6 and x and y −1 to
        // 1.
        GameObject crate=new GameObject( "crate" );
        // NameToLayer reads the layer list from ProjectSettings/TagManager.asset beside the
        // program and gives −1 for a name it lacks.
        crate.layer=LayerMask.NameToLayer( "Obstacles" );
        crate.transform.position=new Vector3( 0, 0, 5 );
        crate.AddComponent<Collider>().bounds=new Bounds( crate.transform.position, Vector3.one*2 );
        crate.AddComponent<Renderer>().bounds=new Bounds( crate.transform.position, Vector3.one*2 );

        Utils.GetExtentsOf( crate, out Vector3 vMin, out Vector3 vMax );

        Debug.Log( "Crate extents: "+vMin+" to "+vMax );
        // This path runs along x 0 straight through the crate's box.
        Debug.Log( "Way to (0, 0, 10) free: "+Utils.CheckWayForObstacles( Vector3.zero, new Vector3( 0, 0, 10 ), 0 ) );
        // Here the path is at x 2 to 3 where it crosses z 4 to 6, to the side of the crate's x
        // range −1 to 1.
        Debug.Log( "Way to (5, 0, 10) free: "+Utils.CheckWayForObstacles( Vector3.zero, new Vector3( 5, 0, 10 ), 0 ) );
        // 3725 s is 1 h, 2 min and 5 s.
        Debug.Log( "3725 s is "+Utils.TimeToString( 3725 )+"; \"1.5h\" is "+Utils.TimeFromStringSeconds( "1.5h" )+" s" );
        Debug.Log( "Volume of a sound of power 2 at 25 m: "+Utils.SoundVolumeAt( 25, 2 ) );
        Debug.Log( "1234567 with spaces: "+Utils.IntToStringWithSpaces( 1234567 ) );
    }
}
