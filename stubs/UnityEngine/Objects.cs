// Stand-in for the Unity engine, which can't be had here: game objects, their hierarchy and the
// components that the project reads, with only the members that it calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        bool m_Destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool( Object o ) => !ReferenceEquals( o, null ) && !o.m_Destroyed;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==( Object a, Object b ) => a ? ReferenceEquals( a, b ) : !b;

        public static bool operator !=( Object a, Object b ) => !(a==b);

        public override bool Equals( object o ) => ReferenceEquals( this, o );

        public override int GetHashCode() => base.GetHashCode();

        // No frames run here, so what Unity does at the end of the frame is done at once.
        public static void Destroy( Object obj ) => DestroyImmediate( obj );

        // A GameObject leaves its parent and its scene, its children with it; a component leaves its GameObject.
        public static void DestroyImmediate( Object obj )
        {
            if( obj is GameObject go )
            {
                go.transform.SetParent( null );

                foreach( Component c in go.GetComponentsInChildren<Component>( true ) )
                {
                    SceneManager.ms_Objects.Remove( c.gameObject );
                    c.gameObject.m_Destroyed=c.m_Destroyed=true;
                }
            }
            else if( obj is Component c )
            {
                c.gameObject.m_Components.Remove( c );
            }

            obj.m_Destroyed=true;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components=new List<Component>();

        // Made in the loaded scene, with a Transform.
        public GameObject( string name )
        {
            this.name=name;
            AddComponent<Transform>();
            SceneManager.ms_Objects.Add( this );
        }

        public string tag { get; set; }="Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; private set; }=true;
        public Transform transform => (Transform)m_Components[0];

        public void SetActive( bool value ) => activeSelf=value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c=new T { gameObject=this };

            if( c is Transform t && m_Components.Count>0 )
            {
                // A RectTransform takes the Transform's place, as in Unity.
                t.TakePlaceOf( transform );
                m_Components[0]=t;
            }
            else
            {
                m_Components.Add( c );
            }

            return c;
        }

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>( bool includeInactive=false ) => GetComponentsInChildren( typeof( T ), includeInactive ).Cast<T>().ToArray();

        // The object's own components first, then its children's, depth first, skipping inactive objects unless asked.
        public Component[] GetComponentsInChildren( Type type, bool includeInactive )
        {
            List<Component> list=new List<Component>();

            Collect( type, includeInactive, list );

            return list.ToArray();
        }

        void Collect( Type type, bool includeInactive, List<Component> list )
        {
            if( activeSelf || includeInactive )
            {
                list.AddRange( m_Components.Where( type.IsInstanceOfType ) );

                foreach( Transform t in transform.m_Children )
                {
                    t.gameObject.Collect( type, includeInactive, list );
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name=value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>( bool includeInactive=false ) => gameObject.GetComponentsInChildren<T>( includeInactive );
    }

    // Keeps a position only: no rotation or scale.
    public class Transform : Component
    {
        Vector3 m_Local;
        Transform m_Parent;
        internal List<Transform> m_Children=new List<Transform>();

        public Vector3 position
        {
            get => m_Parent ? m_Parent.position+m_Local : m_Local;
            set => m_Local=m_Parent ? value-m_Parent.position : value;
        }

        public Transform parent => m_Parent;
        public int childCount => m_Children.Count;

        public Transform GetChild( int index ) => m_Children[index];

        // Keeps the world position, as Unity does by default.
        public void SetParent( Transform p )
        {
            Vector3 v=position;

            m_Parent?.m_Children.Remove( this );
            m_Parent=p;
            p?.m_Children.Add( this );
            position=v;
        }

        internal void TakePlaceOf( Transform old )
        {
            m_Local=old.m_Local;
            m_Parent=old.m_Parent;
            m_Children=old.m_Children;
            m_Children.ForEach( c => c.m_Parent=this );

            if( m_Parent )
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf( old )]=this;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect { get; set; }
        public Vector2 anchoredPosition { get; set; }
    }

    public struct Bounds
    {
        public Bounds( Vector3 center, Vector3 size )
        {
            this.center=center;
            this.size=size;
        }

        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
        public Vector3 min => center-size/2;
        public Vector3 max => center+size/2;
    }

    // The bounds are set by whoever builds the scene, in world space.
    public class Renderer : Component
    {
        public Bounds bounds { get; set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
    }

    public class Terrain : Component
    {
        public TerrainData terrainData { get; set; }
    }

    public class TerrainData : Object
    {
        public Vector3 size { get; set; }
        public int alphamapWidth { get; set; }
        public int alphamapHeight { get; set; }
    }

    // The parameters are set by whoever builds the scene, in place of an animator controller.
    public class Animator : Component
    {
        public AnimatorControllerParameter[] parameters { get; set; }=new AnimatorControllerParameter[0];
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal List<GameObject> m_Objects;

        public bool isLoaded => m_Objects!=null;

        // The scene's roots: its GameObjects with no parent.
        public GameObject[] GetRootGameObjects() => m_Objects.Where( go => !go.transform.parent ).ToArray();
    }

    // One scene is loaded here, and every GameObject is made in it.
    public static class SceneManager
    {
        internal static readonly List<GameObject> ms_Objects=new List<GameObject>();

        public static int sceneCount => 1;

        public static Scene GetSceneAt( int index ) => new Scene { m_Objects=ms_Objects };
    }
}
