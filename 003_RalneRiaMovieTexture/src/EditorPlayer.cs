/*
 * Stands in for the native players by forwarding commands to an IEditorMovieTextureProxy supplied
 * at Initialize, and falls back to no-ops or default values when none was supplied. As on Android,
 * LoadAsync and Play keep one completion callback per texture ID in a dictionary. The proxy
 * reports back through private handlers that look up, remove and invoke that callback. Initialize
 * must come before the other calls, since every method checks the proxy it stores.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalneRia.MovieTexture{
	internal class EditorPlayer : AbstractPlayer {
		#region Privates
		private Dictionary< int, DelegateOnLoadCompleted > _loadCompletedDelegateDic = new Dictionary<int, DelegateOnLoadCompleted>();
		private Dictionary< int, DelegateOnPlayCompleted > _playCompletedDelegateDic = new Dictionary<int, DelegateOnPlayCompleted>();
		private IEditorMovieTextureProxy _editorMovieTexture = null;
		#endregion
		#region Implementation of AbstractPlayer
		/// <summary>
		/// Stores the editor proxy. A null proxy is allowed and turns later calls into their
		/// fallbacks.
		/// </summary>
		public override void Initialize( IJavaObject javaObject_, IEditorMovieTextureProxy editorMovieTexture_ ) {
			_editorMovieTexture = editorMovieTexture_;
		}
		
		public override void LoadAsync ( int nativeTextureID_, string relativeFilePathFromStreamingAssets_, DelegateOnLoadCompleted delegateCompleted_ ){
			DLog.Log( string.Format( "DefaultPlayer::LoadAsync(nativeTextureID_:{0}, path:{1})", nativeTextureID_, relativeFilePathFromStreamingAssets_ ) );
			// The callback is stored even when there is no proxy, so the failure path below can
			// find and clear it. Dictionary.Add throws if this ID already has a pending load.
			_loadCompletedDelegateDic.Add( nativeTextureID_, delegateCompleted_ );

			if (_editorMovieTexture != null){
				_editorMovieTexture.LoadAsync(nativeTextureID_, _HandleOnLoadCompleted);
			} else{
				// Without a proxy the failure is reported synchronously: the caller's callback
				// runs with FAILED_EXCEPTION before LoadAsync returns.
				_HandleOnLoadCompleted(nativeTextureID_, AbstractMovieTextureComponent.ResultType.FAILED_EXCEPTION,"IEditorMovieTexture == NULL");
			}
		}
		
		/// <summary>
		/// Shared completion path for proxy results and for the local failure. An ID with no
		/// pending entry, for example after Stop, is ignored.
		/// </summary>
		private void _HandleOnLoadCompleted(int nativeTextureID_, AbstractMovieTextureComponent.ResultType resultType_, string description_ ){
			DelegateOnLoadCompleted dele = null;
			if( _loadCompletedDelegateDic.TryGetValue( nativeTextureID_, out dele ) ){
				_loadCompletedDelegateDic.Remove( nativeTextureID_ );
				dele( nativeTextureID_, resultType_, description_ );
			}
		}
		
		public override void Play( int nativeTextureID_, DelegateOnPlayCompleted delegateCompleted_ ){
			DLog.Log( string.Format( "DefaultPlayer::Play(nativeTextureID_:{0})", nativeTextureID_ ) );
			// Unlike LoadAsync there is no failure path: with no proxy nothing is played and no
			// callback is stored.
			if(_editorMovieTexture != null){
				_playCompletedDelegateDic.Add( nativeTextureID_, delegateCompleted_ );
				_editorMovieTexture.Play (nativeTextureID_, _HandleOnPlayCompleted);
			}
		}
		
		private void _HandleOnPlayCompleted( int nativeTextureID_, AbstractMovieTextureComponent.CompletedType playCompletedType_ ){
			DelegateOnPlayCompleted dele = null;
			if( _playCompletedDelegateDic.TryGetValue( nativeTextureID_, out dele ) ){
				_playCompletedDelegateDic.Remove( nativeTextureID_ );
				// The enum is cast to int because DelegateOnPlayCompleted takes the completion
				// type as an int, the same form the Android player passes on from its JSON.
				dele( nativeTextureID_, (int)playCompletedType_ );
			}
		}
		
		public override void Stop( int nativeTextureID_ ){
			DLog.Log( string.Format( "DefaultPlayer::Stop(nativeTextureID:{0})", nativeTextureID_ ) );
			
			if( _editorMovieTexture != null ){
				_editorMovieTexture.Stop(nativeTextureID_);
			}

			// Clears any pending load callback even without a proxy, so a later load completion
			// for this ID is ignored.
			_loadCompletedDelegateDic.Remove( nativeTextureID_ );
		}

		public override void BindRenderTarget( int nativeTextureID_, AbstractMovieTextureComponent ownedMovieTextureComponent_, Material targetMaterial_ ){
			DLog.Log( string.Format( "DefaultPlayer::BindTexture(nativeTextureID:{0})", nativeTextureID_ ) );
			
			if( _editorMovieTexture != null ){
				_editorMovieTexture.BindRenderTarget(nativeTextureID_, ownedMovieTextureComponent_, targetMaterial_);
			}
		}
		
		public override void Pause( int nativeTextureID_ ){
			DLog.Log( string.Format( "DefaultPlayer::Pause(nativeTextureID:{0})", nativeTextureID_ ) );
			
			if( _editorMovieTexture != null ){
				_editorMovieTexture.Pause(nativeTextureID_);
			}
		}
		
		public override void Resume( int nativeTextureID_ ){
			DLog.Log( string.Format( "DefaultPlayer::Resume(nativeTextureID:{0})", nativeTextureID_ ) );
			
			if( _editorMovieTexture != null ){
				_editorMovieTexture.Resume(nativeTextureID_);
			}
		}
		
		public override void SeekTo( int nativeTextureID_, int timeMS_ ){
			DLog.Log( string.Format( "DefaultPlayer::SeekTo(nativeTextureID:{0} time{1})", nativeTextureID_, timeMS_ ) );
		}
		
		public override void SetVolume( int nativeTextureID_, float normalizeVolume_ ){
			DLog.Log( string.Format( "DefaultPlayer::SetVolume(nativeTextureID:{0} volume{1})", nativeTextureID_, normalizeVolume_ ) );
		
			if( _editorMovieTexture != null ){
				_editorMovieTexture.SetVolume(nativeTextureID_, normalizeVolume_);
			}
		}

		public override void SetLooping( int nativeTextureID_, bool loop_ ){
			DLog.Log( string.Format( "DefaultPlayer::SetLooping(nativeTextureID:{0} Loop{1})", nativeTextureID_, loop_ ) );
			
			if( _editorMovieTexture != null ){
				_editorMovieTexture.SetLooping(nativeTextureID_, loop_);
			}
		}
		
		/// <summary>
		/// Without a proxy, both time getters report 0 ms.
		/// </summary>
		public override int GetDurationTimeMS( int nativeTextureID_ ){
			if( _editorMovieTexture != null ){
				return _editorMovieTexture.GetDuration(nativeTextureID_);
			}
			return 0;
		}
		
		public override int GetCurrentTimeMS( int nativeTextureID_ ){
			if( _editorMovieTexture != null ){
				return _editorMovieTexture.GetCurrentPosition( nativeTextureID_ );
			}
			return 0;
		}
		
		/// <summary>
		/// With a missing proxy, the result is false for playing, paused and looping.
		/// </summary>
		public override bool IsPlaying( int nativeTextureID_ ){
			return _editorMovieTexture != null && _editorMovieTexture.IsPlaying( nativeTextureID_ );
		}
		
		public override bool IsPaused( int nativeTextureID_ ){
			return _editorMovieTexture != null && _editorMovieTexture.IsPaused( nativeTextureID_ );
		}
		
		public override bool IsLooping( int nativeTextureID_ ){
			return _editorMovieTexture != null && _editorMovieTexture.IsLooping( nativeTextureID_ );
		}
		#endregion
	}
}
