/*
 * Bridges AbstractPlayer to a native movie plugin linked into the iOS player. Most methods log and
 * pass the call straight to the matching extern function. LoadAsync and Play are the ones that
 * keep state: each parks the caller's delegate in a static dictionary keyed by texture ID. The
 * delegate waits there until the native side calls one of the two static handlers handed over in
 * Initialize. Each handler takes its delegate out before invoking it, so a delegate runs at most
 * once and may register a new one for the same ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace RalneRia.MovieTexture {
	using PluginDefine = IOSDefine;
	/// <summary>
	/// iOS back end. Every call goes to the native plugin that Unity links into the player; load and
	/// play completions come back through the two callbacks handed over in Initialize.
	/// </summary>
	internal class IOSPlayer : AbstractPlayer {
		#region Native plugin
		/// <summary>
		/// The native side passes the result as a plain int, which _HandleOnLoadCompleted casts to
		/// the plugin's ResultType and then converts by name.
		/// </summary>
		private delegate void NativeOnLoadCompleted( int nativeTextureID_, int result_, string description_ );
		private delegate void NativeOnPlayCompleted( int nativeTextureID_, int completedType_ );

		/// <summary>
		/// "__Internal" binds to code statically linked into the app rather than to a separate
		/// library, as iOS requires.
		/// </summary>
		[DllImport("__Internal")] private static extern void _MovieTexture_Initialize( NativeOnLoadCompleted onLoadCompleted_, NativeOnPlayCompleted onPlayCompleted_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_Terminate();
		[DllImport("__Internal")] private static extern void _MovieTexture_BindTexture( int nativeTextureID_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_LoadAsync( int nativeTextureID_, string filePath_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_Play( int nativeTextureID_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_Stop( int nativeTextureID_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_Pause( int nativeTextureID_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_Resume( int nativeTextureID_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_SeekTo( int nativeTextureID_, int timeMS_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_SetVolume( int nativeTextureID_, float normalizedVolume_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_Set3DSoundVolumeMag( int nativeTextureID_, float volumeMagByDistance_, float normalizedAudioPan_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_SetEnable3DSound( int nativeTextureID_, bool enable_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_SetLooping( int nativeTextureID_, bool loop_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_UpdateRenderObject( int nativeTextureID_ );
		[DllImport("__Internal")] private static extern bool _MovieTexture_IsPlaying( int nativeTextureID_ );
		[DllImport("__Internal")] private static extern bool _MovieTexture_IsPaused( int nativeTextureID_ );
		[DllImport("__Internal")] private static extern bool _MovieTexture_IsLooping( int nativeTextureID_ );
		[DllImport("__Internal")] private static extern int _MovieTexture_GetDuration( int nativeTextureID_ );
		[DllImport("__Internal")] private static extern int _MovieTexture_GetCurrentPosition( int nativeTextureID_ );
		[DllImport("__Internal")] private static extern void _MovieTexture_EnableLog( bool enable_ );
		#endregion

		#region Implementation of AbstractPlayer
		/// <summary>
		/// The Java object and the editor proxy are ignored here; only the two static handler
		/// delegates are passed down.
		/// </summary>
		public override void Initialize( IJavaObject javaObject_, IEditorMovieTextureProxy editorMovieTexture_ ){
			DLog.Log( "IOSPlayer::Initialize()" );
			_MovieTexture_Initialize( _onLoadCompleted, _onPlayCompleted );
		}

		public override void Terminate(){
			DLog.Log( "IOSPlayer::Terminate()" );
			_MovieTexture_Terminate();
		}

		/// <summary>
		/// As on Android, a fresh RGB565 texture of the given size without mipmaps.
		/// </summary>
		public override Texture CreateTexture( Texture originalTexture_, int width_, int height_ ){
			// originalTexture_ is dropped, so the new texture's native ID becomes the movie key
			// instead of the ID of the material's old texture.
			return new Texture2D( width_, height_, TextureFormat.RGB565, false );
		}

		public override void BindRenderTarget( int nativeTextureID_, AbstractMovieTextureComponent ownedMovieTextureComponent_, Material targetMaterial_ ){
			DLog.Log( string.Format( "IOSPlayer::BindRenderTarget(Material:{0})", targetMaterial_ ) );
			// With a null material the bind is skipped and only the log line is written.
			if( null != targetMaterial_ ){
				_MovieTexture_BindTexture( nativeTextureID_ );
			}
		}

		/// <summary>
		/// The native side is handed the full path under StreamingAssets. One pending load per ID.
		/// </summary>
		public override void LoadAsync( int nativeTextureID_, string relativeFilePathFromStreamingAssets_, DelegateOnLoadCompleted delegateCompleted_ ){
			DLog.Log( string.Format( "IOSPlayer::LoadAsync(nativeTextureID_:{0}, path:{1})", nativeTextureID_, relativeFilePathFromStreamingAssets_ ) );
			// Dictionary.Add throws ArgumentException while a load for this ID is still pending.
			// That happens before the native call, so a second LoadAsync for one ID fails until
			// the first completes or Stop runs.
			_loadCompletedDelegateDic.Add( nativeTextureID_, delegateCompleted_ );
			// Path.Combine joins the StreamingAssets folder with the relative path, for example
			// that folder plus "movie.mp4"; a rooted relative path would replace the folder.
			_MovieTexture_LoadAsync( nativeTextureID_, Path.Combine( Application.streamingAssetsPath, relativeFilePathFromStreamingAssets_ ) );
		}

		public override void Play( int nativeTextureID_, DelegateOnPlayCompleted delegateCompleted_ ){
			DLog.Log( string.Format( "IOSPlayer::Play(nativeTextureID_:{0})", nativeTextureID_ ) );
			// Same rule as LoadAsync: a second Play for an ID throws until the native completion
			// for the first has arrived and removed it.
			_playCompletedDelegateDic.Add( nativeTextureID_, delegateCompleted_ );
			_MovieTexture_Play( nativeTextureID_ );
		}

		public override void Stop( int nativeTextureID_ ){
			DLog.Log( string.Format( "IOSPlayer::Stop(nativeTextureID_:{0})", nativeTextureID_ ) );
			_MovieTexture_Stop( nativeTextureID_ );
			// Dropping the pending load after stopping means a load reply that arrives later finds
			// no delegate and is ignored.
			_loadCompletedDelegateDic.Remove( nativeTextureID_ );
		}

		public override void Pause( int nativeTextureID_ ){
			DLog.Log( string.Format( "IOSPlayer::Pause(nativeTextureID_:{0})", nativeTextureID_ ) );
			_MovieTexture_Pause( nativeTextureID_ );
		}

		public override void Resume( int nativeTextureID_ ){
			DLog.Log( string.Format( "IOSPlayer::Resume(nativeTextureID_:{0})", nativeTextureID_ ) );
			_MovieTexture_Resume( nativeTextureID_ );
		}

		public override void SeekTo( int nativeTextureID_, int timeMS_ ){
			DLog.Log( string.Format( "IOSPlayer::SeekTo(nativeTextureID_:{0} time{1})", nativeTextureID_, timeMS_ ) );
			_MovieTexture_SeekTo( nativeTextureID_, timeMS_ );
		}

		public override void SetVolume( int nativeTextureID_, float normalizedVolume_ ){
			DLog.Log( string.Format( "IOSPlayer::SetVolume(nativeTextureID_:{0} volume{1})", nativeTextureID_, normalizedVolume_ ) );
			_MovieTexture_SetVolume( nativeTextureID_, normalizedVolume_ );
		}

		public override void Set3DSoundVolumeMag( int nativeTextureID_, float volumeMagByDistance_, float normalizedAudioPan_ ){
			_MovieTexture_Set3DSoundVolumeMag( nativeTextureID_, volumeMagByDistance_, normalizedAudioPan_ );
		}

		public override void SetEnable3DSound( int nativeTextureID_, bool enable_ ){
			DLog.Log( string.Format( "IOSPlayer::SetEnable3DSound(nativeTextureID_:{0} enable{1})", nativeTextureID_, enable_ ) );
			_MovieTexture_SetEnable3DSound( nativeTextureID_, enable_ );
		}

		public override void SetLooping( int nativeTextureID_, bool loop_ ){
			DLog.Log( string.Format( "IOSPlayer::SetLooping(nativeTextureID_:{0} Loop{1})", nativeTextureID_, loop_ ) );
			_MovieTexture_SetLooping( nativeTextureID_, loop_ );
		}

		public override void RenderObject( int nativeTextureID_ ){
			// The component calls this every frame from Update so the native side can refresh the
			// bound texture.
			_MovieTexture_UpdateRenderObject( nativeTextureID_ );
		}

		public override bool IsPlaying( int nativeTextureID_ ){
			return _MovieTexture_IsPlaying( nativeTextureID_ );
		}

		public override bool IsPaused( int nativeTextureID_ ){
			return _MovieTexture_IsPaused( nativeTextureID_ );
		}

		public override bool IsLooping( int nativeTextureID_ ){
			return _MovieTexture_IsLooping( nativeTextureID_ );
		}

		public override int GetDurationTimeMS( int nativeTextureID_ ){
			return _MovieTexture_GetDuration( nativeTextureID_ );
		}

		public override int GetCurrentTimeMS( int nativeTextureID_ ){
			return _MovieTexture_GetCurrentPosition( nativeTextureID_ );
		}

		public override void EnableNativeLog( bool enable_ ){
			_MovieTexture_EnableLog( enable_ );
		}
		#endregion

		#region privates
		// The native side calls back static methods, so the pending callers are kept statically.
		private static Dictionary< int, DelegateOnLoadCompleted > _loadCompletedDelegateDic = new Dictionary<int, DelegateOnLoadCompleted>();
		/// <summary>
		/// The handlers remove entries just before calling the delegate, which frees the ID for a
		/// new Play or LoadAsync.
		/// </summary>
		private static Dictionary< int, DelegateOnPlayCompleted > _playCompletedDelegateDic = new Dictionary<int, DelegateOnPlayCompleted>();
		// Held here so that the collector never frees what the native side keeps.
		private static readonly NativeOnLoadCompleted _onLoadCompleted = _HandleOnLoadCompleted;
		private static readonly NativeOnPlayCompleted _onPlayCompleted = _HandleOnPlayCompleted;

		/// <summary>
		/// An exception must not unwind into native code: it is logged, as AndroidPlayer logs its own.
		/// </summary>
		[AOT.MonoPInvokeCallback( typeof( NativeOnLoadCompleted ) )]
		private static void _HandleOnLoadCompleted( int nativeTextureID_, int result_, string description_ ){
			// The lookup and the call both sit inside the try, so an exception thrown by the
			// caller's delegate is caught and logged here too.
			try{
				DelegateOnLoadCompleted dele = null;
				// A reply for an ID with no pending load, such as one after Stop, is dropped
				// without any log.
				if( _loadCompletedDelegateDic.TryGetValue( nativeTextureID_, out dele ) ){
					// Removing before the call lets the delegate call LoadAsync again for the same
					// ID without Add throwing on a duplicate key.
					_loadCompletedDelegateDic.Remove( nativeTextureID_ );
					dele( nativeTextureID_, _IOSResultToMovieTextureResult( (PluginDefine.ResultType)result_ ), description_ );
				}
			}catch( Exception e ){
				DLog.Error( "_HandleOnLoadCompleted : " + e.ToString() );
			}
		}

		/// <summary>
		/// The attribute lets an ahead-of-time compiled iOS build marshal this static method as a
		/// native function pointer.
		/// </summary>
		[AOT.MonoPInvokeCallback( typeof( NativeOnPlayCompleted ) )]
		private static void _HandleOnPlayCompleted( int nativeTextureID_, int completedType_ ){
			try{
				DelegateOnPlayCompleted dele = null;
				if( _playCompletedDelegateDic.TryGetValue( nativeTextureID_, out dele ) ){
					// Removed first for the same reason as in the load handler: the completion may
					// call Play again on the same ID.
					_playCompletedDelegateDic.Remove( nativeTextureID_ );
					// completedType_ is passed on unconverted; the component does the cast.
					dele( nativeTextureID_, completedType_ );
				}
			}catch( Exception e ){
				DLog.Error( "_HandleOnPlayCompleted : " + e.ToString() );
			}
		}

		/// <summary>
		/// Maps native result codes one to one by name; any other value becomes FAILED_EXCEPTION.
		/// </summary>
		private static AbstractMovieTextureComponent.ResultType _IOSResultToMovieTextureResult( PluginDefine.ResultType iosResult_ ){
			// An undefined code, for example 9, has no name to convert by, so it is reported as
			// FAILED_EXCEPTION instead of going on to Enum.Parse.
			if( !Enum.IsDefined( typeof( PluginDefine.ResultType ), iosResult_ ) ){
				return AbstractMovieTextureComponent.ResultType.FAILED_EXCEPTION;
			}
			// Conversion goes by name rather than value, so SUCCESS maps to SUCCESS whatever
			// number each enum gives it. A native name missing from the component's enum makes
			// Enum.Parse throw, and the handler's catch logs that.
			return (AbstractMovieTextureComponent.ResultType)Enum.Parse( typeof( AbstractMovieTextureComponent.ResultType ), iosResult_.ToString() );
		}
		#endregion
	}
}
