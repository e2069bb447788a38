// Stand-in for the movie-texture plugin's Java side on an Android device (com.ralbeza.movietexture.Facade),
// which the game reaches through IJavaObject. Nothing is decoded: a file's size in bytes is its
// length in milliseconds, and each render update moves a playing movie on by Time.deltaTime.
// Replies go the Unity way, by UnitySendMessage to the GameObject named in Initialize.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using RalneRia.MovieTexture;
using UnityEngine;

namespace com.ralbeza.movietexture
{
	public class Facade : IJavaObject
	{
		public class Movie
		{
			public int duration;
			public float position, volume = 1, volumeMag = 1, pan;
			public bool playing, paused, looping, sound3D, bound;
		}

		// Each texture ID's state, where a test can read it.
		public readonly Dictionary<int, Movie> movies = new Dictionary<int, Movie>();
		public bool logEnabled;
		private string gameObjectName, methodName;

		private Movie this[object id] => movies.TryGetValue((int)id, out var m) ? m : movies[(int)id] = new Movie();

		public void Call(string methodName_, params object[] args_) => Call<object>(methodName_, args_);

		public T Call<T>(string methodName_, params object[] args_)
		{
			object id = args_.Length > 0 ? args_[0] : null;
			switch (methodName_)
			{
				case "Initialize": (gameObjectName, methodName) = ((string)args_[0], (string)args_[1]); break;
				case "Terminate": movies.Clear(); break;
				case "EnableLog": logEnabled = (bool)args_[0]; break;
				case "BindTexture": this[id].bound = true; break;
				case "LoadAsync": LoadAsync((int)id, (string)args_[1]); break;
				case "Play": (this[id].playing, this[id].paused) = (true, false); break;
				case "Stop": (this[id].playing, this[id].paused, this[id].position) = (false, false, 0); break;
				case "Pause": this[id].paused = true; break;
				case "Resume": this[id].paused = false; break;
				case "SeekTo": this[id].position = (int)args_[1]; break;
				case "SetVolume": this[id].volume = (float)args_[1]; break;
				case "Set3DSoundVolumeMag": (this[id].volumeMag, this[id].pan) = ((float)args_[1], (float)args_[2]); break;
				case "SetEnable3DSound": this[id].sound3D = (bool)args_[1]; break;
				case "SetLooping": this[id].looping = (bool)args_[1]; break;
				case "UpdateRenderObject": UpdateRenderObject(this[id], (int)id); break;
				case "IsPlaying": return (T)(object)this[id].playing;
				case "IsPaused": return (T)(object)this[id].paused;
				case "IsLooping": return (T)(object)this[id].looping;
				case "GetDuration": return (T)(object)this[id].duration;
				case "GetCurrentPosition": return (T)(object)(int)this[id].position;
				default: throw new MissingMethodException("Facade", methodName_);
			}
			return default;
		}

		private void LoadAsync(int id, string path)
		{
			var file = new FileInfo(Path.Combine(Application.streamingAssetsPath, path));
			if (logEnabled) Debug.Log("Facade LoadAsync " + file.FullName);
			if (file.Exists) (this[id].duration, this[id].position) = ((int)file.Length, 0);
			UnitySendMessage(new { MethodIDType = 0, NativeTextureID = id, Result = file.Exists ? 0 : 1, ResultDescription = file.Exists ? "" : "not found: " + path });
		}

		private void UpdateRenderObject(Movie m, int id)
		{
			if (!m.playing || m.paused) return;
			m.position += Time.deltaTime * 1000;
			if (m.position < m.duration) return;
			if (m.looping) { m.position -= m.duration; return; }
			(m.playing, m.position) = (false, m.duration);
			UnitySendMessage(new { MethodIDType = 1, NativeTextureID = id, CompletedType = 0 });
		}

		// On a device the message reaches Unity's main thread later; here it is delivered at once.
		private void UnitySendMessage(object reply) => GameObject.Find(gameObjectName).SendMessage(methodName, JsonSerializer.Serialize(reply));
	}
}
