/*
 * Each public method opens one fixed web page or store listing through Application.OpenURL. The
 * class holds no state.
 */
using UnityEngine;

public class Links : MonoBehaviour {

	public void Instagram(){
		Application.OpenURL("https://www.instagram.com/dorrolor.official/");
	}

	public void PlayStore(){
		Application.OpenURL("http://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
	}

	public void Rovazzi(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=it.ValnoVo.RovazziQuiz");
	}

	public void Cicciogamer(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=it.ValnoVo.CicciogamerQuiz");
	}

}
