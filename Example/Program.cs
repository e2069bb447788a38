// The host's part for one scene, as the Unity player would load it: the lobby is built in code,
// then about four seconds of frames are played at 30 a second.
using System;
using UnityEngine;

Application.LoadLevel("Torlefen Lobby");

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

Host.Play(4);
Console.WriteLine("Loaded scene: " + Application.loadedLevelName);
