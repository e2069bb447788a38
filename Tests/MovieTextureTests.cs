/*
 * Runs each back end through the component's full lifecycle. Each test builds a screen on a chosen
 * platform and lets Host advance frames so that Start loads and plays the movie. It then drives
 * the player and checks its answers and what is logged to the console. PlaysToTheEnd holds the
 * checks shared by Android and iOS, while the other tests cover what differs between back ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using com.ralbeza.movietexture;
using RalneRia.MovieTexture;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using ResultType = RalneRia.MovieTexture.AbstractMovieTextureComponent.ResultType;
using CompletedType = RalneRia.MovieTexture.AbstractMovieTextureComponent.CompletedType;

public class MovieTextureTests : Escena
{
	// A one-second movie: its size in bytes is its length in milliseconds.
	public MovieTextureTests()
	{
		// Each test gets its own folder, so a file written by one test never shows up in another.
		Application.streamingAssetsPath = Directory.CreateTempSubdirectory().FullName;
		// 1000 zero bytes give a 1000 ms movie, which PlaysToTheEnd checks through
		// GetDurationTimeMS.
		File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "movie.mp4"), new byte[1000]);
	}

	private static MovieTextureComponent Screen(RuntimePlatform platform, string file = "movie.mp4")
	{
		Application.platform = platform;
		var screen = new GameObject("screen");
		// The material starts with a texture of its own; PlaysToTheEnd then checks that the ID in
		// use belongs to whatever texture the material holds after Start.
		screen.AddComponent<Renderer>().material.mainTexture = new Texture2D(4, 4, TextureFormat.RGB565, false);
		var movie = screen.AddComponent<MovieTextureComponent>();
		movie.relativeFilePathFromStreamingAssets = file;
		return movie;
	}

	private static string Log(Action action)
	{
		var console = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		// finally puts the console back even when the action throws, so a failed assertion does
		// not swallow later output.
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	// Load, play, frames, pause, resume, seek and looping, then the end of the movie.
	private static void PlaysToTheEnd(MovieTextureComponent movie)
	{
		Host.Frame(0.1f);
		AbstractPlayer player = movie.player;
		int id = movie.nativeTextureID;
		Assert.Equal(movie.GetComponent<Renderer>().material.mainTexture.GetNativeTextureID(), id);
		Assert.Equal(1000, player.GetDurationTimeMS(id));
		Host.Play(0.5f);
		Assert.True(player.IsPlaying(id) && player.GetCurrentTimeMS(id) >= 400);

		player.Pause(id);
		int paused = player.GetCurrentTimeMS(id);
		Host.Play(0.5f);
		Assert.True(player.IsPaused(id));
		// While paused, the position must not move across 0.5 s of frames.
		Assert.Equal(paused, player.GetCurrentTimeMS(id));
		player.Resume(id);
		player.SeekTo(id, 900);
		Assert.Equal(900, player.GetCurrentTimeMS(id));
		player.SetLooping(id, true);
		Host.Play(0.5f);
		// From 900 ms, 0.5 s more passes the 1000 ms end; with looping on, the position wraps
		// below 900 and playback goes on.
		Assert.True(player.IsLooping(id) && player.IsPlaying(id) && player.GetCurrentTimeMS(id) < 900);

		player.SetLooping(id, false);
		// A full second more reaches the end, and the component logs the completion it receives.
		Assert.Contains("play completed", Log(() => Host.Play(1)));
		Assert.False(player.IsPlaying(id));
	}

	[Fact]
	public void ThePlatformPicksTheBackEnd()
	{
		Application.platform = RuntimePlatform.Android;
		Assert.IsType<AndroidPlayer>(PlayerFactory.InstantiatePlayer());
		Application.platform = RuntimePlatform.LinuxEditor;
		Assert.IsType<EditorPlayer>(PlayerFactory.InstantiatePlayer());
	}

	[Fact]
	public void AndroidPlaysOnTheJavaSide()
	{
		var java = new Facade();
		var movie = Screen(RuntimePlatform.Android);
		movie.javaObject = java;
		PlaysToTheEnd(movie);

		AbstractPlayer player = movie.player;
		int id = movie.nativeTextureID;
		player.SetVolume(id, 0.5f);
		player.SetEnable3DSound(id, true);
		player.Set3DSoundVolumeMag(id, 0.3f, -1);
		var state = java.movies[id];
		// The Java side records what it was told for each movie, so these checks confirm that
		// every call reached it.
		Assert.True(state.bound && state.sound3D && state.volume == 0.5f && state.volumeMag == 0.3f && state.pan == -1);

		// Terminate drops the Java object: calls are skipped and queries give the base answers.
		Object.Destroy(movie.gameObject);
		// One frame lets the destroy run OnDestroy, which stops the movie and terminates the back
		// end.
		Host.Frame(0.1f);
		player.Play(id, delegate { });
		Assert.Empty(java.movies);
		Assert.False(player.IsPlaying(id));
		Assert.Equal(0, player.GetDurationTimeMS(id));

		var missing = Screen(RuntimePlatform.Android, "none.mp4");
		missing.javaObject = java;
		// A second screen that reuses the same Java object reports the missing file through its
		// load callback.
		Assert.Contains("FAILED_FILE_NOT_EXIST", Log(() => Host.Frame(0.1f)));
	}

	[Fact]
	public void IOSPlaysOnTheNativePlugin()
	{
		var movie = Screen(RuntimePlatform.IPhonePlayer);
		Assert.IsType<IOSPlayer>(PlayerFactory.InstantiatePlayer());
		PlaysToTheEnd(movie);
		// A callback may play or load the same ID again.
		AbstractPlayer player = movie.player;
		// The completion plays the same ID again; because IOSPlayer removes the entry before the
		// call, Add does not throw and no error is logged.
		player.Play(movie.nativeTextureID, (id, completed) => player.Play(id, delegate { }));
		Assert.DoesNotContain("Error", Log(() => Host.Play(0.5f)));
		Assert.DoesNotContain("Error", Log(() => player.LoadAsync(movie.nativeTextureID, "none.mp4", (id, result, description) => player.LoadAsync(id, "none.mp4", delegate { }))));
		Screen(RuntimePlatform.IPhonePlayer, "none.mp4");
		Assert.Contains("FAILED_FILE_NOT_EXIST", Log(() => Host.Frame(0.1f)));
	}

	private class EditorProxy : IEditorMovieTextureProxy
	{
		public readonly List<string> calls = new List<string>();
		public Action<int, CompletedType> played;
		public void BindRenderTarget(int id, AbstractMovieTextureComponent owner, Material material) => calls.Add("Bind");
		/// <summary>
		/// Completes at once, inside LoadAsync, with SUCCESS, so Start goes straight on to Play.
		/// </summary>
		public void LoadAsync(int id, DelegateOnLoadCompleted done) => done(id, ResultType.SUCCESS, "");
		public void Play(int id, Action<int, CompletedType> done) => played = done;
		public void Stop(int id) => calls.Add("Stop");
		public void Pause(int id) => calls.Add("Pause");
		public void Resume(int id) => calls.Add("Resume");
		public void SetVolume(int id, float volume) => calls.Add("SetVolume");
		public void SetLooping(int id, bool loop) => calls.Add("SetLooping");
		public int GetDuration(int id) => 3000;
		public int GetCurrentPosition(int id) => 1200;
		public bool IsPlaying(int id) => played != null;
		public bool IsPaused(int id) => true;
		public bool IsLooping(int id) => true;
	}

	[Fact]
	public void TheEditorPlaysThroughItsProxy()
	{
		var alone = Screen(RuntimePlatform.LinuxEditor);
		// With no proxy, the editor back end reports FAILED_EXCEPTION for the load.
		Assert.Contains("FAILED_EXCEPTION", Log(() => Host.Frame(0.1f)));
		Assert.False(alone.player.IsPlaying(alone.nativeTextureID) || alone.player.IsPaused(alone.nativeTextureID));
		Assert.Equal(0, alone.player.GetDurationTimeMS(alone.nativeTextureID));
		// A load retried from its own callback, and Play again with no proxy, register anew.
		int tries = 0;
		DelegateOnLoadCompleted retry = null;
		// tries goes to 1 on the first completion, which reloads, and to 2 on the second, which
		// stops.
		retry = (i, r, d) => { if (++tries < 2) alone.player.LoadAsync(i, "movie.mp4", retry); };
		alone.player.LoadAsync(alone.nativeTextureID, "movie.mp4", retry);
		Assert.Equal(2, tries);
		alone.player.Play(alone.nativeTextureID, delegate { });
		alone.player.Play(alone.nativeTextureID, delegate { });
		Object.Destroy(alone.gameObject);

		var proxy = new EditorProxy();
		var movie = Screen(RuntimePlatform.LinuxEditor);
		movie.editorMovieTextureProxy = proxy;
		Host.Frame(0.1f);
		AbstractPlayer player = movie.player;
		int id = movie.nativeTextureID;
		player.Pause(id);
		player.Resume(id);
		player.SetVolume(id, 0.5f);
		player.SetLooping(id, true);
		Assert.True(player.IsPlaying(id) && player.IsPaused(id) && player.IsLooping(id));
		Assert.Equal(3000, player.GetDurationTimeMS(id));
		Assert.Equal(1200, player.GetCurrentTimeMS(id));
		// Firing the completion the proxy stored reaches the component's handler, which logs it.
		Assert.Contains("play completed", Log(() => proxy.played(id, CompletedType.COMPLETED)));
		// A completion may play the movie again.
		player.Play(id, (i, c) => player.Play(i, delegate { }));
		proxy.played(id, CompletedType.COMPLETED);
		Object.Destroy(movie.gameObject);
		Host.Frame(0.1f);
		// The proxy does not record Play or LoadAsync, and Stop comes last, from OnDestroy.
		Assert.Equal(new[] { "Bind", "Pause", "Resume", "SetVolume", "SetLooping", "Stop" }, proxy.calls);
	}

	private class SilentJava : IJavaObject
	{
		public readonly List<string> calls = new List<string>();
		public void Call(string method, params object[] args) => calls.Add(method);
		public T Call<T>(string method, params object[] args) { calls.Add(method); return default; }
	}

	[Fact]
	public void AndroidRepliesAndPendingLoads()
	{
		var java = new SilentJava();
		var player = new AndroidPlayer();
		// Built directly, without a component, so IDs such as 7 and 8 are chosen by hand.
		player.Initialize(java, null);
		var results = new List<ResultType>();
		player.LoadAsync(7, "movie.mp4", (id, result, description) => results.Add(result));
		// A second load for a pending ID throws before reaching the Java side, so only one
		// LoadAsync call is recorded.
		Assert.Throws<ArgumentException>(() => player.LoadAsync(7, "movie.mp4", delegate { }));
		Assert.Single(java.calls, "LoadAsync");

		// Found by the name that RalneRiaMovieTextureJavaProxy.Instance gives it; SendMessage
		// delivers replies the way the Java side would.
		var proxy = GameObject.Find("RalneRiaMovieTextureJavaProxy");
		Assert.Contains("Error", Log(() => proxy.SendMessage("_OnResponse", "not json")));
		// Reply kind 0 is a load reply; result 9 is outside the defined codes and arrives as
		// FAILED_EXCEPTION.
		proxy.SendMessage("_OnResponse", "{\"MethodIDType\":0,\"NativeTextureID\":7,\"Result\":9}");
		Assert.Equal(new[] { ResultType.FAILED_EXCEPTION }, results);

		// A callback may load or play the same ID again.
		player.LoadAsync(7, "movie.mp4", (id, result, description) => player.LoadAsync(id, "movie.mp4", delegate { }));
		Assert.DoesNotContain("Error", Log(() => proxy.SendMessage("_OnResponse", "{\"MethodIDType\":0,\"NativeTextureID\":7,\"Result\":0}")));
		player.Play(8, (id, completed) => player.Play(id, delegate { }));
		Assert.DoesNotContain("Error", Log(() => proxy.SendMessage("_OnResponse", "{\"MethodIDType\":1,\"NativeTextureID\":8,\"CompletedType\":0}")));
	}
}
