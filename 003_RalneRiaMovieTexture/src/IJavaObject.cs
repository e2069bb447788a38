namespace RalneRia.MovieTexture{
	/// <summary>
	/// The Java object of the Android plugin, as its caller hands it in.
	/// </summary>
	public interface IJavaObject {
		void Call( string methodName_, params object[] args_ );
		T Call<T>( string methodName_, params object[] args_ );
	}
}
