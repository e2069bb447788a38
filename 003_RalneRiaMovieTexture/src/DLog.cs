using UnityEngine;

namespace RalneRia.MovieTexture{
	/// <summary>
	/// The plugin's log, written to Unity's.
	/// </summary>
	internal static class DLog {
		public static void Log( string message_ ){
			Debug.Log( message_ );
		}

		public static void Error( string message_ ){
			Debug.LogError( message_ );
		}
	}
}
