/*
 * Plays sounds by index from the AudioSource components on its object, so it needs at least nine
 * of them. Source 7 is music, switched by the Musica preference, and source 8 plays on every new
 * touch. PlayTrack plays nothing while the Effetti preference is off, and with music on, tracks
 * 1–6 also stop track 7.
 */
using UnityEngine;

public class AudioEffects : MonoBehaviour {

	AudioSource[] Sorgenti;
	AudioSource Hitmarker;
	int lastActived;
	bool Musica;
	bool Effetti;


	void Start () {
		Sorgenti=GetComponents<AudioSource> ();
		LeggiVariabili ();
		Hitmarker = Sorgenti [8];
	}

	public void LeggiVariabili(){
		Musica=Manager.ToBoolean(PlayerPrefs.GetInt ("Musica", 1));
		if (Musica) {
			if (!Sorgenti [7].isPlaying) {
				Sorgenti [7].Play ();
			}
		} else {
			Sorgenti [7].Stop ();
		}


		Effetti= Manager.ToBoolean(PlayerPrefs.GetInt("Effetti", 1));


	}

	public void PlayTrack(int n) {
		if (Effetti) {
			if (Musica) {
				lastActived = n;
				Sorgenti [n].Play ();
				if (n > 0 && n < 7) {
					Sorgenti [7].Stop ();
				}
			} else {
				if (n != 7) {
					lastActived = n;
					Sorgenti [n].Play ();
				}
			}
		}
	}

	public void StopTrack() {   
		if(Effetti||Musica)Sorgenti[lastActived].Stop ();
	}
	void Update () {
		if (Effetti) {
			if (Input.touchCount > 0) {
				Touch[] myTouches = Input.touches;
				foreach (Touch touch in myTouches) {
					if (touch.phase == TouchPhase.Began) {
						Hitmarker.Play ();
					}
				}
			}
		}
	}
}
