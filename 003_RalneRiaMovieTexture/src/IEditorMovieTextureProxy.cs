/*
 * Lists what the editor back end forwards to the editor-side player, keyed by native texture ID as
 * in AbstractPlayer.
 */
using UnityEngine;
using System;

namespace RalneRia.MovieTexture{
	/// <summary>
	/// What plays movies in the editor, as its caller hands it in to EditorPlayer.
	/// </summary>
	public interface IEditorMovieTextureProxy {
		void BindRenderTarget( int nativeTextureID_, AbstractMovieTextureComponent ownedMovieTextureComponent_, Material targetMaterial_ );
		/// <summary>
		/// No file path is passed, and the completion may run before LoadAsync returns, as the test
		/// proxy's does.
		/// </summary>
		void LoadAsync( int nativeTextureID_, DelegateOnLoadCompleted delegateCompleted_ );
		void Play( int nativeTextureID_, Action<int, AbstractMovieTextureComponent.CompletedType> delegateCompleted_ );
		void Stop( int nativeTextureID_ );
		void Pause( int nativeTextureID_ );
		void Resume( int nativeTextureID_ );
		void SetVolume( int nativeTextureID_, float normalizedVolume_ );
		void SetLooping( int nativeTextureID_, bool loop_ );
		/// <summary>
		/// Both answers are in milliseconds and come back unchanged from GetDurationTimeMS and
		/// GetCurrentTimeMS.
		/// </summary>
		int GetDuration( int nativeTextureID_ );
		int GetCurrentPosition( int nativeTextureID_ );
		bool IsPlaying( int nativeTextureID_ );
		bool IsPaused( int nativeTextureID_ );
		bool IsLooping( int nativeTextureID_ );
	}
}
