using System.Linq;
using UnityEngine;
using Xunit;

public class MsetTests : Escena
{
	private readonly GameObject camara, fade;

	public MsetTests()
	{
		camara = Objeto("camara");
		fade = Objeto("fade");
		fade.AddComponent<Renderer>();
		fade.AddComponent<Fade_in>();
		fade.AddComponent<Fade_out>();
	}

	private CamaraTargert Mirada()
	{
		camara.AddComponent<Camera>();
		camara.AddComponent<AudioSource>();
		return camara.AddComponent<CamaraTargert>();
	}

	private static ObjectController Seleccionable(string nombre, Vector3 posicion, GameObject corona = null)
	{
		var objeto = Objeto(nombre, posicion);
		objeto.AddComponent<MeshCollider>();
		objeto.AddComponent<Halo>();
		objeto.AddComponent<Renderer>();
		var controlador = objeto.AddComponent<ObjectController>();
		controlador.corona = corona;
		return controlador;
	}

	private static bool Resaltado(ObjectController o) =>
		o.GetComponent<Halo>().enabled && o.GetComponent<Renderer>().material.GetFloat("_EmissionLM") == 0.5f;

	[Fact]
	public void LaMiradaResaltaElObjetoYLoLlevaASuEscena()
	{
		Application.LoadLevel("Torlefen Lobby");
		Mirada();
		var aurora = Objeto("aurora");
		var objeto = Seleccionable("Workshop_Capacitacion", new Vector3(0, 0, 5), Objeto("corona", new Vector3(0, -9, 0)));
		objeto.aurora = aurora;

		Host.Play(1);
		Assert.True(Resaltado(objeto) && aurora.activeSelf);
		Cerca(new Vector3(0, 2, 5), GameObject.Find("corona(Clone)").transform.position);

		camara.transform.Rotate(0, 90, 0);
		Host.Play(0.5f);
		Assert.False(objeto.GetComponent<Halo>().enabled || aurora.activeSelf);
		Assert.Equal(0f, objeto.GetComponent<Renderer>().material.GetFloat("_EmissionLM"));
		Assert.Null(GameObject.Find("corona(Clone)"));

		// The crown is made again on the next look, and two seconds of gaze take the player away.
		camara.transform.Rotate(0, -90, 0);
		Host.Play(1.9f);
		Assert.NotNull(GameObject.Find("corona(Clone)"));
		Assert.Equal("Torlefen Lobby", Application.loadedLevelName);
		Host.Play(1.2f);
		Assert.False(objeto.gameObject.activeSelf);
		Assert.Equal(1f, fade.GetComponent<Renderer>().material.color.a);
		Assert.Equal("Workshop_Capacitacion", Application.loadedLevelName);
	}

	[Fact]
	public void ElLobbyCargaUnaSolaEscenaPorVisita()
	{
		Application.LoadLevel("Torlefen Lobby");
		Mirada();
		var primero = Seleccionable("Sala_1", new Vector3(0, 0, 5));
		Host.Play(3.2f);
		Application.LoadLevel("Torlefen Lobby");
		var segundo = Seleccionable("Sala_2", new Vector3(0, 0, 8));
		Host.Play(3.2f);
		Assert.False(primero.gameObject.activeSelf);
		Assert.True(segundo.gameObject.activeSelf);
		Assert.Equal("Torlefen Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void EnElTallerLaMiradaTocaElAudioDelObjeto()
	{
		Application.LoadLevel("Workshop_Capacitacion");
		var mirada = Mirada();
		var clip = AudioClip.Create("Taladro", 15, 1, 10, false);
		mirada.audioList = new[] { AudioClip.Create("Otro", 10, 1, 10, false), clip };
		var objeto = Seleccionable("Taladro", new Vector3(0, 0, 5));
		var musica = Objeto("musica").AddComponent<AudioSource>();

		Host.Play(2.1f);
		Assert.Equal(0.1f, musica.volume);
		Assert.Equal(new[] { clip }, camara.GetComponent<AudioSource>().played);

		// The highlight is held while the clip lasts, even with the gaze elsewhere.
		camara.transform.Rotate(0, 90, 0);
		Host.Play(1);
		Assert.True(Resaltado(objeto));
		Assert.Equal(0.1f, musica.volume);
		Host.Play(0.6f);
		Assert.False(Resaltado(objeto));
		Assert.Equal(1f, musica.volume);
		Assert.Single(camara.GetComponent<AudioSource>().played);

		// An object with no clip of its name leaves the volumes as they were.
		Seleccionable("Martillo", new Vector3(5, 0, 0));
		Host.Play(2.1f);
		Assert.Equal(1f, musica.volume);
	}

	[Fact]
	public void LasZonasDisparanLasAnimaciones()
	{
		var puerta = Objeto("puerta").AddComponent<Animator>();
		var actor = Objeto("actor");
		var animador = actor.AddComponent<Animator>();
		actor.AddComponent<Bloqueo_animacion>();
		Host.Frame(0.1f);

		foreach (var etiqueta in new[] { "Bloqueo", "Conversar", "caminar" })
		{
			var zona = Objeto("zona");
			zona.tag = etiqueta;
			actor.SendMessage("OnTriggerEnter", zona.AddComponent<MeshCollider>());
			Host.Frame(0.1f);
			Assert.True(zona == null);
		}
		Assert.True(animador.GetBool("Bloqueo") && puerta.GetBool("Bloqueo"));
		Assert.True(animador.GetBool("Volver_a_conversar") && animador.GetBool("Caminar"));
	}

	[Fact]
	public void LaCapsulaAclaraCargaYQuitaLaPausa()
	{
		var capsula = Objeto("capsula").AddComponent<ControlCapsula>();
		capsula.tiempo_oscuridad_inicial = 1;
		capsula.tiempo_permanencia_Escena = 4;
		Host.Play(2.1f);
		Assert.Equal(0f, fade.GetComponent<Renderer>().material.color.a);
		Assert.Equal("", Application.loadedLevelName);
		Host.Play(3.1f);
		Assert.Equal("Torlefen Lobby", Application.loadedLevelName);

		Application.LoadLevel(1);
		capsula.CanPause = false;
		Time.timeScale = 0;
		AudioListener.volume = 0;
		Host.Frame(0.1f);
		Assert.Equal(0f, Time.timeScale);
		Host.Press("space");
		Host.Frame(0.1f);
		Assert.True(Time.timeScale == 1 && AudioListener.volume == 1 && capsula.CanPause);
	}

	[Fact]
	public void ElCanonDisparaYAvanzaLosNiveles()
	{
		var canon = Objeto("canon", new Vector3(1, 2, 3));
		canon.transform.Rotate(0, 90, 0);
		var disparar = canon.AddComponent<Disparar>();
		var bala = Objeto("bala", new Vector3(0, -50, 0));
		bala.AddComponent<Rigidbody>();
		disparar.projectile = bala;
		disparar.speed = 5;
		disparar.carga = canon.AddComponent<Animator>();
		disparar.plano = Objeto("plano").AddComponent<MeshCollider>();
		disparar.niveles = Enumerable.Range(0, 4).Select(n => Objeto("nivel" + n)).ToArray();

		Host.Play(3.1f);
		Assert.True(disparar.carga.GetBool("disparo"));
		Assert.Null(GameObject.Find("bala(Clone)"));
		Host.Play(3);
		var copia = GameObject.Find("bala(Clone)");
		Cerca(new Vector3(1, 2, 3), copia.transform.position);
		Cerca(new Vector3(5, 0, 0), copia.GetComponent<Rigidbody>().velocity);
		Host.Play(3.1f);
		Assert.True(copia == null);
		Assert.False(disparar.plano.enabled);
		Host.Play(3);
		Assert.True(disparar.plano.enabled);
		Assert.True(disparar.niveles[1].activeSelf && !disparar.niveles[0].activeSelf);

		for (int disparo = 0; disparo < 3; disparo++)
		{
			Host.Press("Fire1");
			Host.Frame(0.1f);
		}
		Host.Play(6.1f);
		Assert.True(disparar.niveles[3].activeSelf && !disparar.niveles[2].activeSelf);
		Host.Play(1.2f);
		Assert.Equal("Torlefen Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void LaDianaDevuelveLoQueLaGolpea()
	{
		var diana = Objeto("diana");
		diana.transform.Rotate(0, -90, 0);
		diana.AddComponent<Diana>();
		var bola = Objeto("bola");
		bola.AddComponent<Rigidbody>();
		diana.SendMessage("OnCollisionEnter", new Collision(bola));
		Cerca(new Vector3(-20, 0, 0), bola.GetComponent<Rigidbody>().velocity);
	}

	[Fact]
	public void SoloLasLatasPuntuanYSuenan()
	{
		var marcador = Objeto("marcador");
		marcador.AddComponent<MeshCollider>();
		var sonido = marcador.AddComponent<AudioSource>();
		marcador.AddComponent<puntaje>().Tex = Objeto("texto").AddComponent<TextMesh>();
		var golpe = Objeto("golpe");
		var efecto = golpe.AddComponent<AudioSource>();
		golpe.AddComponent<efectoSonido>();
		Host.Frame(0.1f);

		// A can that has scored does not score or sound again.
		var lata = Objeto("lata");
		foreach (var objeto in new[] { lata, Objeto("piedra"), Objeto("lata"), lata })
		{
			golpe.SendMessage("OnCollisionEnter", new Collision(objeto));
			marcador.SendMessage("OnCollisionEnter", new Collision(objeto));
		}
		Assert.Equal("2", marcador.GetComponent<puntaje>().Tex.text);
		Assert.Equal(2, sonido.played.Count);
		Assert.Equal(2, efecto.played.Count);
	}

	[Fact]
	public void ElTrituradorDestruyeLoQueLoToca()
	{
		var triturador = Objeto("triturador");
		triturador.AddComponent<triturador>();
		var caja = Objeto("caja");
		triturador.SendMessage("OnCollisionEnter", new Collision(caja));
		Host.Frame(0.1f);
		Assert.True(caja == null);
	}

	[Fact]
	public void ElObstaculoGiraSobreSuZ()
	{
		var obstaculo = Objeto("obstaculo");
		obstaculo.transform.Rotate(90, 0, 0);
		obstaculo.AddComponent<Obstaculo>().velocidad = 90;
		Host.Play(1);
		Cerca(new Vector3(0, 0, 1), obstaculo.transform.TransformDirection(Vector3.right));
	}

	[Fact]
	public void ElBotonCargaLaEscenaUnaVez()
	{
		var boton = Objeto("boton");
		boton.AddComponent<cambiarescena>();
		boton.SendMessage("OnClickButton");
		Assert.Equal(1, Application.loadedLevel);
		Application.LoadLevel(0);
		boton.SendMessage("OnClickButton");
		Assert.Equal(0, Application.loadedLevel);
	}
}
