using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The scene and the console are shared by every test.
[assembly: CollectionBehavior( DisableTestParallelization=true )]

public static class Logs
{
    // Runs act and gives what it wrote to standard output and to standard error.
    public static (string Out, string Error) Of( Action act )
    {
        TextWriter o=Console.Out;
        TextWriter e=Console.Error;
        StringWriter wo=new StringWriter();
        StringWriter we=new StringWriter();

        Console.SetOut( wo );
        Console.SetError( we );

        try
        {
            act();
        }
        finally
        {
            Console.SetOut( o );
            Console.SetError( e );
        }

        return (wo.ToString(), we.ToString());
    }
}

// Each test starts on an empty scene.
public abstract class SceneTest
{
    protected SceneTest()
    {
        foreach( GameObject go in SceneManager.GetSceneAt( 0 ).GetRootGameObjects() )
        {
            UnityEngine.Object.DestroyImmediate( go );
        }
    }

    protected static GameObject Box( string name, Vector3 center, float size, string layer="Default" )
    {
        GameObject go=new GameObject( name ) { layer=LayerMask.NameToLayer( layer ) };

        go.transform.position=center;
        go.AddComponent<Collider>().bounds=new Bounds( center, Vector3.one*size );

        return go;
    }
}
