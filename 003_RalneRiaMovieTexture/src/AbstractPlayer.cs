/*
 * Defines the contract between the component and the per-platform back ends, with every call keyed
 * by the native texture ID. Load and play completions come back through the two delegates below,
 * which the caller passes to LoadAsync and Play. Each back end must write the abstract members,
 * while the virtual ones have defaults that do nothing, return false or 0, or hand back the
 * texture unchanged.
 */
using UnityEngine;

namespace RalneRia.MovieTexture{
	public delegate void DelegateOnLoadCompleted( int nativeTextureID_, AbstractMovieTextureComponent.ResultType result_, string description_ );
	/// <summary>
	/// completedType_ is a raw int, and the component casts it to CompletedType only for its log
	/// line.
	/// </summary>
	public delegate void DelegateOnPlayCompleted( int nativeTextureID_, int completedType_ );

	/// <summary>
	/// One back end per platform, picked by PlayerFactory. Each movie is known by the native ID of
	/// the texture it plays onto.
	/// </summary>
	public abstract class AbstractPlayer {
		#region Methods every back end implements
		public abstract void Initialize( IJavaObject javaObject_, IEditorMovieTextureProxy editorMovieTexture_ );
		public abstract void BindRenderTarget( int nativeTextureID_, AbstractMovieTextureComponent ownedMovieTextureComponent_, Material targetMaterial_ );
		public abstract void LoadAsync( int nativeTextureID_, string relativeFilePathFromStreamingAssets_, DelegateOnLoadCompleted delegateCompleted_ );
		public abstract void Play( int nativeTextureID_, DelegateOnPlayCompleted delegateCompleted_ );
		public abstract void Stop( int nativeTextureID_ );
		public abstract void Pause( int nativeTextureID_ );
		public abstract void Resume( int nativeTextureID_ );
		public abstract void SeekTo( int nativeTextureID_, int timeMS_ );
		public abstract void SetVolume( int nativeTextureID_, float normalizedVolume_ );
		public abstract void SetLooping( int nativeTextureID_, bool loop_ );
		#endregion

		#region Methods a back end may leave
		public virtual void Terminate(){}

		/// <summary>
		/// By default the movie plays onto the material's own texture.
		/// </summary>
		public virtual Texture CreateTexture( Texture originalTexture_, int width_, int height_ ){
			// With this default, the ID the component keys on is the ID of the material's existing
			// texture.
			return originalTexture_;
		}

		public virtual void Set3DSoundVolumeMag( int nativeTextureID_, float volumeMagByDistance_, float normalizedAudioPan_ ){}
		public virtual void SetEnable3DSound( int nativeTextureID_, bool enable_ ){}
		public virtual void RenderObject( int nativeTextureID_ ){}
		/// <summary>
		/// These defaults are what a back end without the query returns, and the tests check for
		/// them after the Android back end has dropped its Java object.
		/// </summary>
		public virtual bool IsPlaying( int nativeTextureID_ ){ return false; }
		public virtual bool IsPaused( int nativeTextureID_ ){ return false; }
		public virtual bool IsLooping( int nativeTextureID_ ){ return false; }
		public virtual int GetDurationTimeMS( int nativeTextureID_ ){ return 0; }
		public virtual int GetCurrentTimeMS( int nativeTextureID_ ){ return 0; }
		public virtual void EnableNativeLog( bool enable_ ){}
		#endregion
	}
}
