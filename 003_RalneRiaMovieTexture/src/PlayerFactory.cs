/*
 * Picks the player by Application.platform: iOS and Android get their native players, and every
 * other platform, the editor included, gets EditorPlayer.
 */
using UnityEngine;

namespace RalneRia.MovieTexture{
	internal static class PlayerFactory{
		#region Internal Methods
		internal static AbstractPlayer InstantiatePlayer(){
			switch (Application.platform){
			case RuntimePlatform.IPhonePlayer:
				return new IOSPlayer();
			case RuntimePlatform.Android:
				return new AndroidPlayer();
			default:
				return new EditorPlayer();
			}
		}
		#endregion
	}
}
