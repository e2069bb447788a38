// The host's part for one scene, as the Unity player would load it: the lobby is built in code,
// then about four seconds of frames are played at 30 a second.
using System;
using com.ralbeza.movietexture;
using RalneRia.MovieTexture;
using UnityEngine;

Application.LoadLevel("Torlefen Lobby");
Application.platform = RuntimePlatform.Android;

var camara = new GameObject("camara");
camara.AddComponent<Camera>();
camara.AddComponent<AudioSource>();
camara.AddComponent<CamaraTargert>();

// The crown that marks the selected object; copies of it are made above that object.
var corona = new GameObject("corona");
corona.transform.position = new Vector3(0, -10, 0);

// In front of the camera, the object that leads to the scene it is named after.
var entrada = new GameObject("Workshop_Capacitacion");
entrada.transform.position = new Vector3(0, 0, 5);
entrada.AddComponent<MeshCollider>();
entrada.AddComponent<Halo>();
entrada.AddComponent<Renderer>();
entrada.AddComponent<ObjectController>().corona = corona;

var fade = new GameObject("fade");
fade.AddComponent<Renderer>();
fade.AddComponent<Fade_in>();
fade.AddComponent<Fade_out>();

// A movie screen, played through the Android back end on the stand-in of its Java side.
var pantalla = new GameObject("pantalla");
pantalla.AddComponent<Renderer>();
var pelicula = pantalla.AddComponent<MovieTextureComponent>();
pelicula.relativeFilePathFromStreamingAssets = "movie.mp4";
pelicula.javaObject = new Facade();

for (int frame = 1; frame <= 120; frame++)
{
	Host.Frame(1f / 30);
	if (frame % 15 == 0)
		Console.WriteLine($"Movie: playing {pelicula.player.IsPlaying(pelicula.nativeTextureID)}, at {pelicula.player.GetCurrentTimeMS(pelicula.nativeTextureID)} ms");
}
Console.WriteLine("Loaded scene: " + Application.loadedLevelName);
