// Stand-in for the Unity engine: the members that the scripts call, and the engine's part that they
// rely on (frame loop, Invoke, coroutines, end-of-frame Destroy and LoadLevel, saved prefs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<string, Action> Levels = new(), Prefabs = new();
		public static List<GameObject> Scene = new();
		public static List<string> Reports = new();
		public static string level;
		public static KeyCode key;
		public static bool quit;
		static float time;
		static List<(float at, Component owner, Action act)> timers = new();
		internal static List<Action> ending = new();
		static HashSet<MonoBehaviour> awoken = new(), started = new();

		// A fresh install, for the tests.
		public static void Reset()
		{
			File.Delete( PlayerPrefs.path );
			PlayerPrefs.prefs.Clear();
			Reports.Clear();
			quit = false;
		}

		public static void Frame()
		{
			CallOnce( "Start", started );
			// Update is called on every script, even one whose enabled is false, unlike Unity,
			// which skips disabled behaviours.
			foreach( MonoBehaviour b in Behaviours() )
				b.Call( "Update" );
			for( int i; ( i = timers.FindIndex( t => t.at <= time ) ) >= 0; )
			{
				var timer = timers[i];
				timers.RemoveAt( i );
				if( timer.owner == null || Scene.Contains( timer.owner.gameObject ) )
					timer.act();
			}
			ending.ForEach( act => act() );
			ending.Clear();
			key = KeyCode.None;
			time += 0.05f;
		}

		// Frames until nothing is pending.
		public static void Run()
		{
			do
				Frame();
			while( !quit && ( timers.Count > 0 || Behaviours().Any( b => !started.Contains( b ) ) ) );
		}

		internal static void After( float delay, Component owner, Action act ) => timers.Add( ( time + delay, owner, act ) );

		internal static void Wake() => CallOnce( "Awake", awoken );

		internal static void Load( string name )
		{
			Scene.Clear();
			level = name;
			if( Levels.TryGetValue( name, out Action build ) )
				build();
			Wake();
		}

		internal static bool Under( Transform t, Transform root ) => t != null && ( t == root || Under( t.parent, root ) );

		static List<MonoBehaviour> Behaviours() => Scene.SelectMany( g => g.components ).OfType<MonoBehaviour>().ToList();

		static void CallOnce( string method, HashSet<MonoBehaviour> done )
		{
			foreach( MonoBehaviour b in Behaviours() )
				if( done.Add( b ) )
					b.Call( method );
		}
	}

	public enum KeyCode { None, Escape }

	public struct Vector3
	{
		/// <summary>
		/// The struct has no fields, so one equals zero here, unlike Unity, where one is (1, 1, 1).
		/// </summary>
		public static readonly Vector3 zero, one;
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Only GameObjects and their children leave the scene; destroying a component removes
		/// nothing here, unlike Unity, which removes the component.
		/// </summary>
		public static void Destroy( Object obj, float t = 0f ) => Engine.After( t, null, () => Engine.ending.Add( () => Engine.Scene.RemoveAll( g => Engine.Under( g.transform, ( obj as GameObject )?.transform ) ) ) );

		public static Object Instantiate( Object original )
		{
			int first = Engine.Scene.Count;
			( (Prefab)original ).build();
			Engine.Wake();
			return Engine.Scene[first];
		}

		public static Object FindObjectOfType( Type type ) => Engine.Scene.SelectMany( g => g.components ).FirstOrDefault( type.IsInstanceOfType );

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType( typeof( T ) );
	}

	class Prefab : Object
	{
		public Action build;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		public List<Component> components = new();

		public GameObject( string name )
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Scene.Add( this );
		}

		public Collider collider => GetComponent<Collider>();

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add( component );
			return component;
		}

		public void SendMessage( string methodName, object value = null )
		{
			bool received = false;
			foreach( MonoBehaviour b in components.OfType<MonoBehaviour>().ToList() )
				received |= b.Call( methodName, value );
			if( !received )
				Debug.Log( "SendMessage " + methodName + " has no receiver!" );
		}

		/// <summary>
		/// An undefined tag gives null here, where Unity throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag( string tag ) => Engine.Scene.Find( g => g.tag == tag );
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform => gameObject.transform;
		public AudioSource audio => GetComponent<AudioSource>();
		public Collider collider => gameObject.collider;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Transform : Component
	{
		public Transform parent;
		public Vector3 localPosition, localScale;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke( string methodName, float time )
		{
			if( Method( methodName ) == null )
				Debug.Log( "Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called." );
			else
				Engine.After( time, this, () => Call( methodName ) );
		}

		public void StartCoroutine( IEnumerator routine )
		{
			if( routine.MoveNext() )
				Engine.After( ( routine.Current as WaitForSeconds )?.seconds ?? 0f, this, () => StartCoroutine( routine ) );
		}

		/// <summary>
		/// DeclaredOnly means methods inherited from a base class are not found by SendMessage or
		/// Invoke, unlike Unity.
		/// </summary>
		MethodInfo Method( string name ) => GetType().GetMethod( name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );

		internal bool Call( string name, object value = null )
		{
			MethodInfo method = Method( name );
			method?.Invoke( this, method.GetParameters().Length == 0 ? null : new[] { value } );
			return method != null;
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying;

		public void Play() => isPlaying = true;

		public void Stop() => isPlaying = false;

		public void PlayOneShot( AudioClip clip, float volumeScale = 1f ) => Debug.Log( "PlayOneShot " + clip.name );
	}

	public class AudioClip : Object
	{
	}

	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
	}

	public record WaitForSeconds( float seconds );

	public static class Application
	{
		public static void LoadLevel( string name ) => Engine.ending.Add( () => Engine.Load( name ) );

		public static void OpenURL( string url ) => Debug.Log( "OpenURL " + url );

		public static void Quit()
		{
			Debug.Log( "Quit" );
			Engine.quit = true;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// An unknown path throws KeyNotFoundException here, where Unity returns null.
		/// </summary>
		public static Object Load( string path ) => new Prefab { name = path, build = Engine.Prefabs[path] };

		public static void UnloadUnusedAssets()
		{
		}
	}

	public static class PlayerPrefs
	{
		public const string path = "prefs.txt";
		internal static Dictionary<string, string> prefs = File.Exists( path ) ? File.ReadAllLines( path ).Select( l => l.Split( '=' ) ).ToDictionary( p => p[0], p => p[1] ) : new();

		public static bool HasKey( string key ) => prefs.ContainsKey( key );

		public static int GetInt( string key, int defaultValue = 0 ) => HasKey( key ) ? int.Parse( prefs[key] ) : defaultValue;

		public static void SetInt( string key, int value ) => Set( key, value.ToString() );

		public static void SetFloat( string key, float value ) => Set( key, value.ToString( CultureInfo.InvariantCulture ) );

		static void Set( string key, string value )
		{
			prefs[key] = value;
			File.WriteAllLines( path, prefs.Select( p => p.Key + "=" + p.Value ) );
		}
	}

	public static class Input
	{
		public static bool GetKeyDown( KeyCode key ) => Engine.key == key;
	}

	public static class Debug
	{
		public static void Log( object message )
		{
			Engine.Reports.Add( message.ToString() );
			Console.WriteLine( message );
		}
	}
}
