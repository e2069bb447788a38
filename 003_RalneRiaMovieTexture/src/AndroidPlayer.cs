/*
 * Drives movie playback on Android by forwarding each command, keyed by a native texture ID, to a
 * Java facade object held by the shared RalneRiaMovieTextureJavaProxy singleton. Commands are
 * one-way Java calls, and each is skipped when the proxy has no Java object. Load and play
 * completion arrive asynchronously. LoadAsync and Play store a callback per texture ID, and the
 * Java side later sends a JSON message to _HandleOnResponse, which looks up, removes and invokes
 * the matching callback. Initialize must run first, since it connects the facade class and the
 * response handler to the proxy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using SimpleJSON;

namespace RalneRia.MovieTexture {
	using PluginDefine = AndroidDefine;
	internal class AndroidPlayer : AbstractPlayer {
		#region Implementation of AbstractPlayer
		/// <summary>
		/// Registers DLog.Log as the proxy's log sink, then hands the proxy the Java object, the
		/// facade class name and _HandleOnResponse, which becomes the entry point for every
		/// asynchronous result from Java.
		/// </summary>
		public override void Initialize( IJavaObject javaObject_, IEditorMovieTextureProxy editorMovieTexture_ ){
			DLog.Log( string.Format( "AndroidPlayer::Initialize(javaObject:{0})", javaObject_ ) );
			
			RalneRiaMovieTextureJavaProxy.Instance().RegisterDelegateLog( DLog.Log );
			RalneRiaMovieTextureJavaProxy.Instance().Initialize(
				javaObject_,
				"com.ralbeza.movietexture.Facade",
				_HandleOnResponse );
		}
		
		public override void Terminate(){
			DLog.Log( "AndroidPlayer::Terminate()" );
			
			RalneRiaMovieTextureJavaProxy.Instance ().Terminate ();
		}

		/// <summary>
		/// Allocates a new 16-bit RGB565 texture of the requested size, without a mip chain.
		/// </summary>
		public override Texture CreateTexture( Texture originalTexture_, int width_, int height_ ){
			return new Texture2D( width_, height_, TextureFormat.RGB565, false );
		}

		public override void BindRenderTarget( int nativeTextureID_, AbstractMovieTextureComponent ownedMovieTextureComponent_, Material targetMaterial_ ){
			DLog.Log( string.Format( "AndroidPlayer::BindRenderTarget(Material:{0})", targetMaterial_ ) );
			// The material only gates the call; the Java side receives just the native texture ID.
			if( null != targetMaterial_ && null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "BindTexture", nativeTextureID_ );
			}
		}

		public override void LoadAsync(
			int nativeTextureID_,
			string relativeFilePathFromStreamingAssets_,
			DelegateOnLoadCompleted delegateCompleted_ ){
			DLog.Log( string.Format( "AndroidPlayer::LoadAsync(nativeTextureID_:{0}, path:{1})", nativeTextureID_, relativeFilePathFromStreamingAssets_ ) );
			if( null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				// The callback is stored before the Java call so that a response to that call can
				// find it. Dictionary.Add throws if this ID already has a pending load, so a load
				// must complete or be stopped before the next one on the same ID. Without a Java
				// object nothing is stored and the callback never fires.
				_loadCompletedDelegateDic.Add( nativeTextureID_, delegateCompleted_ );
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "LoadAsync", nativeTextureID_, relativeFilePathFromStreamingAssets_ );
			}
		}

		public override void Play( int nativeTextureID_, DelegateOnPlayCompleted delegateCompleted_ ){
			DLog.Log( string.Format( "AndroidPlayer::Play(nativeTextureID_:{0})", nativeTextureID_ ) );
			
			if( null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				// Same pattern as LoadAsync: a second Play on an ID whose completion has not
				// arrived throws from Dictionary.Add.
				_playCompletedDelegateDic.Add( nativeTextureID_, delegateCompleted_ );
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "Play", nativeTextureID_ );
			}
		}
		
		public override void Stop( int nativeTextureID_ ){
			DLog.Log( string.Format( "AndroidPlayer::Stop(nativeTextureID_:{0})", nativeTextureID_ ) );
			
			if( null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "Stop", nativeTextureID_ );
			}

			// Runs even without a Java object and drops any pending load callback, so a late load
			// response for this ID finds no entry and is ignored.
			_loadCompletedDelegateDic.Remove( nativeTextureID_ );
		}
		
		public override void Pause( int nativeTextureID_ ){
			DLog.Log( string.Format( "AndroidPlayer::Pause(nativeTextureID_:{0})", nativeTextureID_ ) );
			
			if( null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "Pause", nativeTextureID_ );
			}
		}
		
		public override void Resume( int nativeTextureID_ ){
			DLog.Log( string.Format( "AndroidPlayer::Resume(nativeTextureID_:{0})", nativeTextureID_ ) );
			
			if( null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "Resume", nativeTextureID_ );
			}
		}

		public override void SeekTo( int nativeTextureID_, int timeMS_ ){
			DLog.Log( string.Format( "AndroidPlayer::SeekTo(nativeTextureID_:{0} time{1})", nativeTextureID_, timeMS_ ) );
			
			if( null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "SeekTo", nativeTextureID_, timeMS_ );
			}
		}

		public override void SetVolume( int nativeTextureID_, float normalizedVolume_ ){
			DLog.Log( string.Format( "AndroidPlayer::SetVolume(nativeTextureID_:{0} volume{1})", nativeTextureID_, normalizedVolume_ ) );
			
			if( null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "SetVolume", nativeTextureID_, normalizedVolume_ );
			}
		}

		/// <summary>
		/// Passes the distance-based volume factor and the pan straight through; unlike the other
		/// commands it writes no log line.
		/// </summary>
		public override void Set3DSoundVolumeMag( int nativeTextureID_, float volumeMagByDistance_, float normalizedAudioPan_ ){
			if( null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "Set3DSoundVolumeMag", nativeTextureID_, volumeMagByDistance_, normalizedAudioPan_ );
			}
		}

		public override void SetEnable3DSound( int nativeTextureID_, bool enable_ ){
			DLog.Log( string.Format( "AndroidPlayer::SetEnable3DSound(nativeTextureID_:{0} enable{1})", nativeTextureID_, enable_ ) );
			
			if( null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "SetEnable3DSound", nativeTextureID_, enable_ );
			}
		}
		
		public override void SetLooping( int nativeTextureID_, bool loop_ ){
			DLog.Log( string.Format( "AndroidPlayer::SetLooping(nativeTextureID_:{0} Loop{1})", nativeTextureID_, loop_ ) );
			
			if( null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "SetLooping", nativeTextureID_, loop_ );
			}
		}

		/// <summary>
		/// Forwards to the Java method UpdateRenderObject for this texture ID.
		/// </summary>
		public override void RenderObject( int nativeTextureID_ ){
			if( null != RalneRiaMovieTextureJavaProxy.Instance().javaObject ){
				RalneRiaMovieTextureJavaProxy.Instance().javaObject.Call( "UpdateRenderObject", nativeTextureID_ );
			}
		}

		/// <summary>
		/// Queries the Java object synchronously; with no Java object the answer comes from
		/// AbstractPlayer's implementation. IsPaused, IsLooping and the two time getters follow the
		/// same pattern.
		/// </summary>
		public override bool IsPlaying( int nativeTextureID_ ){
			if( null != RalneRiaMovieTextureJavaProxy.Instance ().javaObject ) {
				return RalneRiaMovieTextureJavaProxy.Instance ().javaObject.Call<bool> ("IsPlaying", nativeTextureID_);
			}
			return base.IsPlaying( nativeTextureID_ );
		}
		
		public override bool IsPaused( int nativeTextureID_ ){
			if( null != RalneRiaMovieTextureJavaProxy.Instance ().javaObject ) {
				return RalneRiaMovieTextureJavaProxy.Instance ().javaObject.Call<bool> ("IsPaused", nativeTextureID_);
			}
			return base.IsPaused( nativeTextureID_ );
		}
		
		public override bool IsLooping( int nativeTextureID_ ){
			if( null != RalneRiaMovieTextureJavaProxy.Instance ().javaObject ) {
				return RalneRiaMovieTextureJavaProxy.Instance ().javaObject.Call<bool> ("IsLooping", nativeTextureID_);
			}
			return base.IsLooping( nativeTextureID_ );
		}
		
		/// <summary>
		/// The Java names differ from the C# ones: duration comes from GetDuration, and
		/// GetCurrentTimeMS reads GetCurrentPosition.
		/// </summary>
		public override int GetDurationTimeMS( int nativeTextureID_ ){
			if( null != RalneRiaMovieTextureJavaProxy.Instance ().javaObject ) {
				return RalneRiaMovieTextureJavaProxy.Instance ().javaObject.Call<int> ("GetDuration", nativeTextureID_);
			}
			return base.GetDurationTimeMS( nativeTextureID_ );
		}
		
		public override int GetCurrentTimeMS( int nativeTextureID_ ){
			if( null != RalneRiaMovieTextureJavaProxy.Instance ().javaObject ) {
				return RalneRiaMovieTextureJavaProxy.Instance ().javaObject.Call<int> ("GetCurrentPosition", nativeTextureID_);
			}
			return base.GetCurrentTimeMS( nativeTextureID_ );
		}
		
		public override void EnableNativeLog( bool enable_ ){
			RalneRiaMovieTextureJavaProxy.Instance().EnableLog( enable_ );
		}
		#endregion

		#region privates
		/// <summary>
		/// Pending completion callbacks, one per native texture ID. An entry lives from LoadAsync
		/// or Play until its response arrives, or, for loads, until Stop.
		/// </summary>
		private Dictionary< int, DelegateOnLoadCompleted > _loadCompletedDelegateDic = new Dictionary<int, DelegateOnLoadCompleted>();
		private Dictionary< int, DelegateOnPlayCompleted > _playCompletedDelegateDic = new Dictionary<int, DelegateOnPlayCompleted>();
		
		/// <summary>
		/// Parses the JSON message and dispatches on its integer MethodIDType; any other method
		/// type is ignored. The whole body, including the callbacks it invokes, sits inside the try
		/// block, so an exception thrown by a callback is logged rather than passed to the caller.
		/// </summary>
		private void _HandleOnResponse( string jsonString_ ){
			try{
				var n = SimpleJSON.JSON.Parse( jsonString_ );
				
				// A message that fails to parse is logged and dropped; no callback runs, so the
				// pending entry stays in its dictionary.
				if( null == n ){
					DLog.Error( string.Format( "_HandleOnResponse JSON INVALID : {0}", jsonString_ ) );
					return;
				}
				
				PluginDefine.MethodIDType methodIDType = (PluginDefine.MethodIDType)n["MethodIDType"].AsInt;
				DLog.Log( string.Format( "AndroidPlayer::_HandleOnResponse {0}", methodIDType.ToString() ) );
				switch( methodIDType ){
				case PluginDefine.MethodIDType.AU_RESPONSE_LOAD_ASYNC:{
					int nativeTextureID = n[ "NativeTextureID" ].AsInt;
					PluginDefine.ResultType result = (PluginDefine.ResultType)n[ "Result" ].AsInt;
					
					AbstractMovieTextureComponent.ResultType movieTextureResult = _AndroidResultToMovieTextureResult( result );
					
					string description = n["ResultDescription"];
					
					DelegateOnLoadCompleted dele = null;
					if( _loadCompletedDelegateDic.TryGetValue( nativeTextureID, out dele ) ){
						// The entry is removed before the callback runs, so the callback may load
						// this ID again.
						_loadCompletedDelegateDic.Remove( nativeTextureID );
						dele( nativeTextureID, movieTextureResult, description );
					}
				}break;
				case PluginDefine.MethodIDType.AU_PLAY_COMPLETED:{
					int nativeTextureID = n[ "NativeTextureID" ].AsInt;
					// CompletedType is passed on as a raw int, matching the int parameter of
					// DelegateOnPlayCompleted.
					int playCompletedType = n[ "CompletedType" ].AsInt;
					
					DelegateOnPlayCompleted dele = null;
					if( _playCompletedDelegateDic.TryGetValue( nativeTextureID, out dele ) ){
						// Unregistering first also lets the callback call Play again for this ID
						// without Dictionary.Add throwing.
						_playCompletedDelegateDic.Remove( nativeTextureID );
						dele( nativeTextureID, playCompletedType );
					}
				}break;
				}
			}catch( Exception e ){
				DLog.Error( "_HandleOnResponse : " + e.ToString() );
			}
		}

		/// <summary>
		/// Maps the four Android result codes one-to-one by name. Any other value falls through the
		/// switch and is reported as FAILED_EXCEPTION; for example, a code of 9 cast into the enum
		/// matches no case.
		/// </summary>
		private static AbstractMovieTextureComponent.ResultType _AndroidResultToMovieTextureResult( PluginDefine.ResultType androidResult_ ){
			switch( androidResult_ ){
			case PluginDefine.ResultType.SUCCESS: return AbstractMovieTextureComponent.ResultType.SUCCESS;
			case PluginDefine.ResultType.FAILED_FILE_NOT_EXIST: return AbstractMovieTextureComponent.ResultType.FAILED_FILE_NOT_EXIST;
			case PluginDefine.ResultType.FAILED_UNAVAILABLE_MEDIA_FORMAT: return AbstractMovieTextureComponent.ResultType.FAILED_UNAVAILABLE_MEDIA_FORMAT;
			case PluginDefine.ResultType.FAILED_EXCEPTION: return AbstractMovieTextureComponent.ResultType.FAILED_EXCEPTION;
			}
			return AbstractMovieTextureComponent.ResultType.FAILED_EXCEPTION;
		}
		
		#endregion
	}
}
