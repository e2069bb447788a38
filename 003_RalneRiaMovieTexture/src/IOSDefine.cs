/*
 * Result codes for iOS native calls, numbered from zero in declared order.
 */
using UnityEngine;

namespace RalneRia.MovieTexture{
	internal class IOSDefine{
		#region Native Define
		public enum ResultType{
			SUCCESS = 0,
			FAILED_FILE_NOT_EXIST,
			FAILED_UNAVAILABLE_MEDIA_FORMAT,
			FAILED_EXCEPTION
		}
		#endregion
	}
}
