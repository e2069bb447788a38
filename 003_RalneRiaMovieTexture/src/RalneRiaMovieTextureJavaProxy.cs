using UnityEngine;
using System;

namespace RalneRia.MovieTexture{
	/// <summary>
	/// Holds the Android plugin's Java object. The Java side replies with JSON strings the Unity way,
	/// by UnitySendMessage to this component's own GameObject; each reply goes on to the back end.
	/// </summary>
	internal class RalneRiaMovieTextureJavaProxy : MonoBehaviour {
		#region Singleton
		private static RalneRiaMovieTextureJavaProxy _instance = null;

		public static RalneRiaMovieTextureJavaProxy Instance(){
			if( null == _instance ){
				_instance = new GameObject( "RalneRiaMovieTextureJavaProxy" ).AddComponent<RalneRiaMovieTextureJavaProxy>();
			}
			return _instance;
		}
		#endregion

		#region Public
		/// <summary>
		/// Null before Initialize and after Terminate; the back end skips its calls then.
		/// </summary>
		public IJavaObject javaObject { get; private set; }

		public void RegisterDelegateLog( Action<string> delegateLog_ ){
			_delegateLog = delegateLog_;
		}

		public void Initialize( IJavaObject javaObject_, string className_, Action<string> onResponse_ ){
			_Log( string.Format( "RalneRiaMovieTextureJavaProxy::Initialize(className:{0})", className_ ) );
			javaObject = javaObject_;
			_onResponse = onResponse_;
			if( null != javaObject ){
				javaObject.Call( "Initialize", gameObject.name, "_OnResponse" );
			}
		}

		public void Terminate(){
			_Log( "RalneRiaMovieTextureJavaProxy::Terminate()" );
			if( null != javaObject ){
				javaObject.Call( "Terminate" );
				javaObject = null;
			}
		}

		public void EnableLog( bool enable_ ){
			if( null != javaObject ){
				javaObject.Call( "EnableLog", enable_ );
			}
		}
		#endregion

		#region privates
		private Action<string> _delegateLog = null;
		private Action<string> _onResponse = null;

		private void _OnResponse( string jsonString_ ){
			if( null != _onResponse ){
				_onResponse( jsonString_ );
			}
		}

		private void _Log( string message_ ){
			if( null != _delegateLog ){
				_delegateLog( message_ );
			}
		}
		#endregion
	}
}
