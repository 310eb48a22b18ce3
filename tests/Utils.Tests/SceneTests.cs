using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Objects, their hierarchy and the scene.
public class SceneTests : SceneTest
{
    /// <summary>
    /// SetParent keeps the world position, so a new child stays at the origin.
    /// </summary>
    static GameObject Child( string name, GameObject parent )
    {
        GameObject go=new GameObject( name );

        go.transform.SetParent( parent.transform );

        return go;
    }

    [Fact]
    public void ExtentsCoverTheObjectAndItsChildren()
    {
        // The house covers −1 to 1 on each axis; the chimney covers x 2.5 to 3.5, y 1.5 to 2.5, z
        // −0.5 to 0.5, so the union runs from (−1, −1, −1) to (3.5, 2.5, 1).
        GameObject go=new GameObject( "house" );
        go.AddComponent<Renderer>().bounds=new Bounds( Vector3.zero, Vector3.one*2 );
        Child( "chimney", go ).AddComponent<Renderer>().bounds=new Bounds( new Vector3( 3, 2, 0 ), Vector3.one );

        Utils.GetExtentsOf( go, out Vector3 vMin, out Vector3 vMax );

        Assert.Equal( new Vector3( -1, -1, -1 ), vMin );
        Assert.Equal( new Vector3( 3.5f, 2.5f, 1 ), vMax );
    }

    [Fact]
    public void ExtentsWithoutRenderersStayInverted()
    {
        // The assertions expect the position plus 2 in the minimum and minus 2 in the maximum, so
        // with nothing to measure the minimum exceeds the maximum on every axis.
        GameObject go=new GameObject( "empty" );
        go.transform.position=new Vector3( 5, 0, 0 );

        Utils.GetExtentsOf( go, out Vector3 vMin, out Vector3 vMax );

        Assert.Equal( new Vector3( 7, 2, 2 ), vMin );
        Assert.Equal( new Vector3( 3, -2, -2 ), vMax );
    }

    [Fact]
    public void ClosestTransformToAPoint()
    {
        // Distances from (0, 1, 0) are √101 for t10, √5 for t2 and √17 for t-4.
        List<Transform> list=new[] { 10, 2, -4 }.Select( x =>
        {
            GameObject go=new GameObject( "t"+x );
            go.transform.position=new Vector3( x, 0, 0 );
            return go.transform;
        } ).ToList();

        Assert.Equal( "t2", Utils.GetClosestTo( new Vector3( 0, 1, 0 ), ref list ).name );

        list.Clear();
        // An empty list is expected to give null.
        Assert.Null( Utils.GetClosestTo( Vector3.zero, ref list ) );
    }

    [Fact]
    public void WorldPositionToSplatMapTexel()
    {
        // Relative to the terrain the point is at x 250 and z 125; 250/1000×512 gives 128 and
        // 125/500×256 gives 64, with y expected as 0.
        Terrain terrain=new GameObject( "terrain" ).AddComponent<Terrain>();
        terrain.transform.position=new Vector3( 100, 0, 200 );
        terrain.terrainData=new TerrainData { size=new Vector3( 1000, 600, 500 ), alphamapWidth=512, alphamapHeight=256 };
        Vector3 v=new Vector3( 350, 5, 325 );

        Assert.Equal( new Vector3( 128, 0, 64 ), Utils.ConvertToSplatMapCoordinate( ref v, ref terrain ) );
    }

    [Fact]
    public void FindsObjectsInTheSceneInactiveOnesToo()
    {
        // The Rigidbody under the inactive child is expected to be found as well, giving two with
        // the one on other.
        GameObject root=new GameObject( "root" );
        GameObject hidden=Child( "hidden", root );
        hidden.SetActive( false );
        Rigidbody rb=Child( "deep", hidden ).AddComponent<Rigidbody>();
        new GameObject( "other" ).AddComponent<Rigidbody>();

        Assert.Equal( 2, Utils.FindAllObjectsOfTypeInScene<Rigidbody>().Count );
        Assert.Contains( rb, Utils.FindAllObjectsOfTypeInScene<Rigidbody>() );

        List<GameObject> all=null;
        Assert.Contains( "Scene count: 1", Logs.Of( () => all=Utils.FindAllGameObjectsInScene() ).Out );
        // Sorting by name keeps the assertion independent of the order the scene is walked in.
        Assert.Equal( new[] { "deep", "hidden", "other", "root" }, all.Select( go => go.name ).OrderBy( s => s ) );
    }

    [Fact]
    public void AnimatorParameterByName()
    {
        Animator anim=new GameObject( "deer" ).AddComponent<Animator>();
        anim.parameters=new[] { new AnimatorControllerParameter { name="Speed" }, new AnimatorControllerParameter { name="Jump" } };

        Assert.True( Utils.AnimatorControllerHasParameter( "Jump", anim ) );
        // The lookup is expected to be case-sensitive.
        Assert.False( Utils.AnimatorControllerHasParameter( "jump", anim ) );
    }

    [Fact]
    public void DestroyChildrenSparesTheException()
    {
        GameObject parent=new GameObject( "parent" );
        GameObject keep=Child( "keep", parent );
        GameObject gone=Child( "gone", parent );
        GameObject grandchild=Child( "grandchild", gone );
        Child( "gone too", parent );

        // The exception keeps its place, and the other two children are destroyed, the grandchild
        // with them.
        Utils.DestroyChildrenOf( parent.transform, keep.transform );

        Assert.Equal( 1, parent.transform.childCount );
        Assert.Same( keep.transform, parent.transform.GetChild( 0 ) );
        Assert.False( gone );
        Assert.False( grandchild );
        // Destroyed objects leave the scene list, so only the parent and the spared child remain.
        Assert.Equal( new[] { "keep", "parent" }, Utils.FindAllGameObjectsInScene().Select( go => go.name ).OrderBy( s => s ) );
    }

    [Fact]
    public void HierarchyComponentsInParentAndChildrenInactiveOnesToo()
    {
        GameObject parent=new GameObject( "parent" );
        Rigidbody rbParent=parent.AddComponent<Rigidbody>();
        GameObject hidden=Child( "hidden", parent );
        hidden.SetActive( false );
        hidden.AddComponent<Rigidbody>();
        GameObject mark=Child( "mark", hidden );

        // The parent's own component is expected first and only once, and the one on the inactive
        // child is included.
        List<Rigidbody> list=Utils.GetComponentsOfTypeInParentAndChildren<Rigidbody>( parent.transform );
        Assert.Equal( 2, list.Count );
        Assert.Same( rbParent, list[0] );
        Assert.Equal( 1, list.Count( rb => rb==rbParent ) );

        Assert.Same( mark.transform, Utils.FindTransform( parent.transform, "mark" ) );
        Assert.Null( Utils.FindTransform( parent.transform, "nothing" ) );
        Assert.Same( mark, Utils.FindGameObjectInArrayByName( new[] { parent, hidden, mark }, "mark" ) );
        Assert.Null( Utils.FindGameObjectInArrayByName( new[] { parent }, "mark" ) );

        // Only the components go: the hierarchy stays, so mark is still found below.
        Utils.DestroyComponentsInChildrenOf<Rigidbody>( parent.transform );

        Assert.Empty( parent.GetComponentsInChildren<Rigidbody>( true ) );
        Assert.False( rbParent );
        Assert.Same( mark.transform, Utils.FindTransform( parent.transform, "mark" ) );
    }

    [Fact]
    public void ZeroRigidbodyStopsIt()
    {
        Rigidbody rb=new GameObject( "ball" ).AddComponent<Rigidbody>();
        rb.velocity=new Vector3( 1, 2, 3 );
        rb.angularVelocity=Vector3.one;

        Utils.ZeroRigidbody( rb );

        Assert.Equal( Vector3.zero, rb.velocity );
        Assert.Equal( Vector3.zero, rb.angularVelocity );
    }

    [Fact]
    public void CursorPositionInsideAUIRect()
    {
        RectTransform rt=new GameObject( "panel" ).AddComponent<RectTransform>();
        rt.rect=new Rect( -50, -25, 100, 50 );
        rt.anchoredPosition=new Vector2( 10, 0 );

        // The rect's lower-left corner is at (920, 515) on the 1920x1080 screen.
        Vector3 v=Utils.GetNormalizedScreenPositionIn( rt, new Vector3( 970, 540, 0 ) );

        Assert.Equal( new Vector3( 0.5f, 0.5f, 0.01f ), v );
        // The second point is (920−920)/100 = 0 across and (565−515)/50 = 1 up, the rect's
        // upper-left corner.
        Assert.Equal( new Vector3( 0, 1, 0.01f ), Utils.GetNormalizedScreenPositionIn( rt, new Vector3( 920, 565, 0 ) ) );
    }
}
