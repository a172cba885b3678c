using UnityEngine;

namespace DigitalRuby.SoundManagerNamespace
{
	public class AudioManager : MonoBehaviour {

		//singlton
		private	static AudioManager _instance = null;
		public static AudioManager Instance
		{
			get{
				
				if(_instance == null){
					_instance = FindObjectOfType (typeof(AudioManager)) as AudioManager;
				}
				
				return _instance;
			}
			set{
				_instance = value;
			}
		}
		//End
		/* the sounds it can play, one source a sound, named after it */
		public AudioSource[] Sounds;

		public void PlaySound(string name)
		{
			foreach (AudioSource sound in Sounds) {
				if (sound.name == name) {
					sound.Play ();
				}
			}
		}
	}
}
