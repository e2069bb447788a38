using UnityEngine;

namespace RalneRia.MovieTexture{
	/// <summary>
	/// Plays the movie onto this object's own Renderer.
	/// </summary>
	public class MovieTextureComponent : AbstractMovieTextureComponent {
		protected override Material targetMaterial { get { return GetComponent<Renderer>().material; } }
	}
}
