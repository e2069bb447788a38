using UnityEngine;

namespace RalneRia.MovieTexture{
	/// <summary>
	/// What the Java side sends back: the reply's kind and its result code, numbered from 0 in this order.
	/// </summary>
	internal class AndroidDefine{
		#region Native Define
		public enum MethodIDType{
			AU_RESPONSE_LOAD_ASYNC = 0,
			AU_PLAY_COMPLETED
		}

		public enum ResultType{
			SUCCESS = 0,
			FAILED_FILE_NOT_EXIST,
			FAILED_UNAVAILABLE_MEDIA_FORMAT,
			FAILED_EXCEPTION
		}
		#endregion
	}
}
