/*
 * Drives one movie for one material through Unity's lifecycle. Start picks the back end and lets
 * it replace the material's texture. It then takes that texture's native ID as the key for every
 * later call, binds and starts an asynchronous load, and plays only once the load reports SUCCESS.
 * Update has the back end refresh the picture each frame, and OnDestroy stops the movie, then
 * terminates the back end. player and nativeTextureID are only set once Start has run.
 */
using UnityEngine;

namespace RalneRia.MovieTexture{
	/// <summary>
	/// Plays a movie onto the target material through the platform's back end. Its caller may pause,
	/// resume, seek and so on through player, with nativeTextureID.
	/// </summary>
	public abstract class AbstractMovieTextureComponent : MonoBehaviour {
		/// <summary>
		/// IOSPlayer turns native result codes into these values by name through Enum.Parse, so
		/// each name here has to match the native one.
		/// </summary>
		public enum ResultType{
			SUCCESS,
			FAILED_FILE_NOT_EXIST,
			FAILED_UNAVAILABLE_MEDIA_FORMAT,
			FAILED_EXCEPTION
		}

		/// <summary>
		/// How playback ended.
		/// </summary>
		public enum CompletedType{
			COMPLETED
		}

		#region Inspector
		public string relativeFilePathFromStreamingAssets = "";
		public int textureWidth = 256;
		public int textureHeight = 256;
		public IJavaObject javaObject = null;
		public IEditorMovieTextureProxy editorMovieTextureProxy = null;
		#endregion

		#region Public
		public AbstractPlayer player { get { return _player; } }
		public int nativeTextureID { get { return _nativeTextureID; } }

		protected abstract Material targetMaterial { get; }
		#endregion

		#region Unity messages
		void Start(){
			_player = PlayerFactory.InstantiatePlayer();
			_player.Initialize( javaObject, editorMovieTextureProxy );

			// The material is read once, and the texture placed on it below is the one whose ID
			// keys every later call.
			Material material = targetMaterial;
			Texture texture = _player.CreateTexture( material.mainTexture, textureWidth, textureHeight );
			material.mainTexture = texture;
			_nativeTextureID = texture.GetNativeTextureID();
			_player.BindRenderTarget( _nativeTextureID, this, material );
			_player.LoadAsync( _nativeTextureID, relativeFilePathFromStreamingAssets, _HandleOnLoadCompleted );
		}

		void Update(){
			_player.RenderObject( _nativeTextureID );
		}

		void OnDestroy(){
			_player.Stop( _nativeTextureID );
			_player.Terminate();
		}
		#endregion

		#region privates
		private AbstractPlayer _player = null;
		private int _nativeTextureID = 0;

		private void _HandleOnLoadCompleted( int nativeTextureID_, ResultType result_, string description_ ){
			// On any result but SUCCESS the error is only logged and Play is never called, so the
			// movie stays idle.
			if( ResultType.SUCCESS != result_ ){
				DLog.Error( string.Format( "MovieTexture load failed (nativeTextureID:{0}): {1} {2}", nativeTextureID_, result_, description_ ) );
				return;
			}
			DLog.Log( string.Format( "MovieTexture loaded (nativeTextureID:{0})", nativeTextureID_ ) );
			_player.Play( nativeTextureID_, _HandleOnPlayCompleted );
		}

		private void _HandleOnPlayCompleted( int nativeTextureID_, int completedType_ ){
			DLog.Log( string.Format( "MovieTexture play completed (nativeTextureID:{0}): {1}", nativeTextureID_, (CompletedType)completedType_ ) );
		}
		#endregion
	}
}
