/*
 * Runs one quiz round in two modes: the scene named Arcade asks random questions against a
 * countdown, and any other scene asks them in table order with no timer. Start copies the question
 * table into a pending list, finds the UI objects and asks the first question. DomandaRandom takes
 * a question out of that list, and FaiDomanda deals its four answers onto the buttons. Risposta
 * receives the pressed button (1–4) and schedules RispostaCorretta or RispostaErrata one second
 * later. Fine shows the scoreboard, stores the best score for the mode and asks the ad object for
 * an interstitial.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

/// <summary>
/// One question text plus four answer options. The correct option carries a leading ‡, which
/// FaiDomanda strips from this object when the question is shown.
/// </summary>
public class Domanda
{
	public string Do,A,B,C,D;

	public Domanda(string domanda, string a, string b, string c, string d) {
		Do = domanda;
		A = a;
		B = b;
		C = c;
		D = d;
	}
}

public class GameManager : MonoBehaviour {

	/// <summary>
	/// The question table, copied into the pending list at Start. In each entry, the one option
	/// that starts with ‡ is the answer Risposta accepts.
	/// </summary>
	public Domanda[] Domande = new Domanda[]{
		new Domanda ("Come si chiama lei?","Maria","‡Sofia","Sara","Silvia"),
		new Domanda ("Come si chiama lui?","Paolo","Marco","‡Luigi","Matteo"),
		new Domanda ("In che anno è nata Sofia?","1995","‡1997","1996","1998"),
		new Domanda ("In che anno è nato Luigi?","‡1992","1994","1996","1997"),
		new Domanda ("In che giorno è nata Sofia?","17 Maggio","‡14 Maggio","14 Giugno","17 Giugno"),
		new Domanda ("In che giorno è nato Luigi?","‡6 Dicembre","6 Novembre","10 Dicembre","10 Novembre"),
		new Domanda ("In che rapporto sono?","‡Fidanzati","Fratelli","Amici","Conoscenti"),
		new Domanda ("Qual’è stato il loro primo video su YouTube?","‡Maze Runner Challenge","7 Second Challenge","Cotton Ball Challange","Spongebob Challenge"),
		new Domanda ("In che anno hanno caricato il loro primo video?","2012","2013","‡2014","2015"),
		new Domanda ("Dove sono nati?","Bari","Napoli","‡Palermo","Roma"),
		new Domanda ("Qual’è stata la loro prima cover sul canale di musica?","‡Alas - Soy Luna","Un Mundo Ideal - Aladdin","Sofia - Alvaro Soler","What Do You Mean - Justin Bieber"),
		new Domanda ("Qual’è il loro video più visto?","ANGURIA CHALLENGE (ITA)","‡BAGNETTO ALLA NOSTRA CUCCIOLA!","PIZZA CHALLENGE (ITA)","DIPINGI L'ALTRO CHALLENGE!"),
		new Domanda ("Luigi prendeva lezioni di ballo...","‡Caraibico","Latino-Americano","Swing","Liscio"),
		new Domanda ("Sofia ha ucciso da piccola, per sbaglio, quale animale?","‡Pulcino","Criceto","Gatto","Pesce Rosso"),
		new Domanda ("Luigi suona quale tra questi strumenti?","Pianoforte","‡Chitarra","Banjo","Tuba"),
		new Domanda ("Luigi suona quale tra questi strumenti?","Sitar","Batteria","Tromba","‡Basso"),
		new Domanda ("Come si chiama l'altro loro canale?","Te e Me","Lui e Sofi","Me e Te","‡Me Contro Te Music"),
		new Domanda ("Di cosa tratta l'altro loro canale?","Cucina","Scherzi","Scienza","‡Musica"),
		new Domanda ("Chi dei due porta gli occhiali?","Luigi","Nessuno dei due","Sofia","‡Entrambi"),
		new Domanda ("Luigi che tesina di maturità ha portato?","Mare","Poesia moderna","Musica","‡Simpson"),
		new Domanda ("Chi dei due ha fatto gruppo degli scout?","Luigi","Entrambi","Sofia","‡Nessuno dei due"),
		new Domanda ("Che animale insolito ha Luigi in casa?","‡Pitone","Squalo","Canguro","Rana"),
		new Domanda ("Chi dei due ha avuto una passione per i giochi di carte?","‡Luigi","Entrambi","Sofia","Nessuno dei due"),
		new Domanda ("Altezza di Sofia?","‡1.65m","1.83m","1.56m","1.71m"),
		new Domanda ("Altezza di Luigi?","1.83m","‡1.77m","1.66m","1.89m"),
		new Domanda ("Colore occhi di Sofia?","‡Nero","Verde","Azzurro","Castano"),
		new Domanda ("Colore occhi di Luigi?","Azzurro","‡Castano","Verde","Nero"),
		new Domanda ("Colore capelli di Sofia?","‡Castano","Biondi","Neri","Rossi"),
		new Domanda ("Colore capelli di Luigi?","Biondi","‡Castano","Neri","Rossi"),
		new Domanda ("Chi dei due ha un tatuaggio?","‡Nessuno dei due","Entrambi","Sofia","Luigi"),
		new Domanda ("Chi dei due lavora?","‡Nessuno dei due","Entrambi","Sofia","Luigi"),
		new Domanda ("Numero preferito di Sofia?","Non ha un numero preferito","7","‡5","10"),
		new Domanda ("Numero preferito di Luigi?","‡Non ha un numero preferito","7","5","10"),
		new Domanda ("Giorno preferito della settimana di Sofia?","Lunedì","Martedì","‡Venerdì","Sabato"),
		new Domanda ("Giorno preferito della settimana di Luigi?","‡Venerdì","Lunedì","Martedì","Sabato"),
		new Domanda ("Film preferito di Sofia?","‡Quasi amici","Nemo","La carica dei 101","Titanic"),
		new Domanda ("Programma tv preferito di Sofia?","‡1000 modi per morire","Affari tuoi","American Jewelry","Avanti un altro!"),
		new Domanda ("Programma tv preferito di Luigi?","‡American Jewelry","Affari Tuoi","1000 modi per morire","Avanti un altro!"),
		new Domanda ("Telefilm preferito di Sofia?","‡iCarly","The Big Bang Theory","How I Met Your Mother","Il Trono di Spade"),
		new Domanda ("Telefilm preferito di Luigi?","‡The Big Bang Theory","iCarly","How I Met Your Mother","Il Trono di Spade"),
		new Domanda ("Quale sport di questi NON ha praticato Sofia?","‡Ginnastica Artistica","Pallavolo","Nuoto","Danza"),
		new Domanda ("In un intervista su Youtube cosa dice di odiare Sofia?","‡Luigi","Mosche","Api","Vespe"),
		new Domanda ("Cosa odia Luigi?","‡Zanzare","Mosche","Api","Vespe"),
		new Domanda ("Segno zodiacale di Sofia?","‡Toro","Sagitario","Bilancia","Ariete"),
		new Domanda ("Segno zodiacale di Luigi?","‡Sagitario","Toro","Bilancia","Ariete"),
		new Domanda ("Il loro ricordo peggiore?","‡Rimasti in mezzo al mare","Caduti dalle scale","Rimasti in ascensore","Nessuno"),
		new Domanda ("A quanti anni Sofia ha dato il primo bacio?","‡14","16","17","15"),
		new Domanda ("A quanti anni Luigi ha dato il primo bacio?","‡14","16","17","15"),
		new Domanda ("Stagione preferita di Sofia?","‡Primavera","Estate","Inverno","Autunno"),
		new Domanda ("Stagione preferita di Luigi?","Primavera","Estate","‡Inverno","Autunno"),
		new Domanda ("Video preferito di Sofia?","‡Princesa","Toga CHallenge","Vlog in piscina!","Medie VS liceo: esami"),
		new Domanda ("Video preferito di Luigi?","Fail di Sofi sulle scale in diretta!","Princesa","‡Yoga Challenge","Medie VS liceo: esami"),
		new Domanda ("Perché si sono chiamati me contro te?","Sono nemici","Hanno scelto a caso","Sobo fratelli e non si vogliono bene","‡Non sapevano se nel nome mettere prima Luì o prima Sofì"),
		new Domanda ("Come si chiama la sorella di Sofì? ","‡Serena","Sofì","Claudia","Rosalinda "),
		new Domanda ("Come si chiama la cagnolina di Sofì?","Lola","Stella","Zara","‡Kira"),
		new Domanda ("Qual è il colore preferito di Sofì?","‡Giallo","Rosso","Celeste","Arancione"),
		new Domanda ("Chi ha vinto nella gara con i Nerf?","Luì","Marco","Serena","‡Sofia"),
		new Domanda ("Come si chiama la loro prima canzone?","‡Princesa","Sofì","Prince","Principe"),
		new Domanda ("Luì ha un hoverboard?","‡Sì","No","Sì ma non è suo","No, lo ha Sofì"),
		new Domanda ("Quanti anni aveva Sofì quando si è  fidanzata con Luì?","18","14","15","‡16"),
		new Domanda ("Che tipo di razza è Kira?","Pastore tedesco","Husky","‡Chihuahua","Jack Russel"),
		new Domanda ("Cosa hanno fatto Luì e Sofì per lo speciale 1 Milione?","The Maze Runner Challenge","‡INTERVISTA DOPPIA","SUSHI CHALLENGE","WATERMELON CHALLENGE [ITA]"),
		new Domanda ("Come si chiamano i loro iscritti?","Contrini","Pandacorni","Nessuno di questi","‡Trote"),
		new Domanda ("Con quale Youtuber NON hanno collaborato nel loro video?","Awed","‡Favij","xMurry","GiampyTek"),
		new Domanda ("Luì disse una parolaccia mentre stavano collaborando con xMurry. In quale video?","The Maze Runner Challenge","IMITA GLI OGGETTI [W/xMurry]","‡PROVA A NON RIDERE CON I MARSHMELLOW [W/xMurry]","Luì non ha detto mai una parolaccia"),
		new Domanda ("Che animale ha Sofì","‡Cane","Chiwawa","Pappagallo","Pesce"),
		new Domanda ("Quando è stata pubblicata Pricesa","‡19 febraio ","17 ottobre ","17 agosto ","16 giugno"),
		new Domanda ("Luì ha un cane?","No","Sì, si chiama Laura","Lo vorrebbe avere","‡Sì, si chiama Diana"),
		new Domanda ("Quanti anni ha Serena?","‡19","18","15","16"),
		new Domanda ("In che mese caricano ogni giorno un video?","Sprile","Dicembre","‡Agosto","Luglio"),
		new Domanda ("Video preferito di Luì","‡Yoga challenge","Whisper challenge","Vlog in barca","Princesa"),
		new Domanda ("Chi e' la sorella di Sofì?","‡Serena","Delfina","Maria","Greta"),
		new Domanda ("Dopo quanti mesi Luì si è dichiarato a Sofì? ","5","‡8","3","6"),
		new Domanda ("Quale il segno zodiacale di Sofì?","‡Toro","Sagittario","Bilancia","Ariete"),
		new Domanda ("Di che colore è l'hoverboard di Luì?","Rosso","Blu","Giallo","‡Verde"),
		new Domanda ("Qual è l'ossessine di Luì?","‡I capelli ","I peluche","Le tende","I guanti in lattice"),
		new Domanda ("Qual è l'ossessione di Sofì","‡Il suono del fono","Il trucco","Le trecce","Il gel per capelli"),
		new Domanda ("Come si chiama il delfino preferito di Luì?","‡Delfi","Lulu","Senza nome","Non ha un delfino preferito"),
		new Domanda ("Il caffè Sofì lo prende...","Normale zuccherato","Macchiato","Normale amaro","‡Macchiato zuccherato"),
		new Domanda ("Qual è la lettera che Luì scrive male?","A","H","S","‡P"),
		new Domanda ("A quale serie TV hanno partecipato Sofì e Luì?","X Factor","‡#SOCIALFACE","LADY D","GRACE ANATOMY"),
		new Domanda ("Dove si sono conosciuti?","A casa di Luì","A casa di Sofì","In una serata con gli amici","‡A casa del cugino di Sofì"),
		new Domanda ("Per cosa era stato creato principalmente il canale me contro te?","Esperimenti pazzi","Life hacks","‡Challenge","Musica"),
		new Domanda ("Chi dei due in casa ha la piscina?","Sofì","Tutti e due","‡Luì","Nessuno dei due"),
		new Domanda ("Per cosa hanno rischiato una denuncia?","‡Per un video di Halloween","Per aver comprato un altro cane","Per aver cercato il Sig. S","Per un video di yoga"),
		new Domanda ("Chi ha \"creato\" la foto della loro ipotetica figlia?","Matt & Bise","Mates","‡Utente99fan","Chiara Bellini"),
		new Domanda ("Da chi sono stati rapiti?","Favij","Mates","‡Signor S.","Delfi"),
		new Domanda ("Quale di queste non è una canzone del loro fantadisco?","Slime Song","Dolcetto scherzetto","‡Piscina party","Credi in te")
	};
	/// <summary>
	/// Questions not yet asked this round. The list is static, but Start refills it from Domande
	/// every time, so a reloaded scene starts with the full set.
	/// </summary>
	static List<Domanda> DomandeDaFare;

	/// <summary>
	/// Giuste counts correct answers this round. Controllo is the 1-based button (1 = A to 4 = D)
	/// that holds the current correct option.
	/// </summary>
	int Giuste, Controllo, M = 3;
	Text TDomanda,A,B,C,D;
	/// <summary>
	/// Answer labels in button order, indexed 0–3 by FaiDomanda.
	/// </summary>
	Text[] CampiDomande=new Text[4];
	Text HighS,S;
	Image AB,BB,CB,DB,timer;
	Color wrong, right;
	GameObject Giusta,Sbagliata,TempoScadutoO,ScoreBoard,Extra,AvvisoRecord;
	AudioEffects E;

	/// <summary>
	/// Read from the Vinto preference and set once a round exhausts every question. It makes Fine
	/// show the Extra panel.
	/// </summary>
	bool giavinto;

	/// <summary>
	/// Record is this mode's best score. Ran is the pending-list index of the next question, and it
	/// stays 0 outside Arcade.
	/// </summary>
	int Record,Ran;
	float time;

	/// <summary>
	/// Set to "A" in Arcade and "C" otherwise. It suffixes the score key and gates the timer
	/// objects.
	/// </summary>
	string AoC;

	Ads ad;


	void Start () {
		// The ad object is looked up by name. Ads calls DontDestroyOnLoad on it, so it survives
		// scene reloads.
		ad = GameObject.Find ("Ads E Manager").GetComponent<Ads> ();
		DomandeDaFare = Domande.ToList ();
		if (SceneManager.GetActiveScene ().name == "Arcade") {
			AoC = "A";
		} else {
			AoC = "C";
		}
		E = GameObject.Find ("Effects").GetComponent<AudioEffects> ();
		Ran = 0;
		giavinto=Manager.ToBoolean(PlayerPrefs.GetInt ("Vinto", 0));
		// The key is ScoreA or ScoreC, so each mode keeps its own best score.
		Record = PlayerPrefs.GetInt ("Score" + AoC, 0);
		// GameObject.Find returns only active objects, so every panel is looked up here before the
		// SetActive(false) calls below hide it. Swapping that order would leave these fields null.
		HighS=GameObject.Find("1").GetComponent<Text>();
		S = GameObject.Find ("3").GetComponent<Text>();
		AvvisoRecord = GameObject.Find ("RecordAvviso");
		ScoreBoard = GameObject.Find ("Scoreboard");
		Extra = GameObject.Find ("Extra");
		AvvisoRecord.SetActive (false);
		Extra.SetActive (false);
		ScoreBoard.SetActive(false);
		wrong = new Color (0.930f, 0.250f, 0.220f);
		right = new Color (0.450f, 0.740f, 0.250f);
		Giuste = 0;
		M = 3;
		TDomanda = GameObject.Find ("DomandaT").GetComponent<Text>();
		A = GameObject.Find ("AT").GetComponent<Text>();
		B = GameObject.Find ("BT").GetComponent<Text>();
		C = GameObject.Find ("CT").GetComponent<Text>();
		D = GameObject.Find ("DT").GetComponent<Text>();
		AB = GameObject.Find ("A").GetComponent<Image> ();
		BB = GameObject.Find ("B").GetComponent<Image> ();
		CB = GameObject.Find ("C").GetComponent<Image> ();
		DB = GameObject.Find ("D").GetComponent<Image> ();
		// The timer image and timeout panel are found only in Arcade. In other modes these fields
		// stay null, and TimerArcade is never scheduled.
		if (AoC == "A") {
			timer = GameObject.Find ("TIMER").GetComponent<Image> ();
			TempoScadutoO = GameObject.Find ("Tempo Scaduto");
			TempoScadutoO.SetActive (false);
		}
		Giusta=GameObject.Find("Giusta");
		Sbagliata = GameObject.Find ("Sbagliata");
		Giusta.SetActive (false);
		Sbagliata.SetActive (false);
		// This must be filled before DomandaRandom, because FaiDomanda writes the answer texts
		// through this array.
		CampiDomande[0] = A;
		CampiDomande[1] = B;
		CampiDomande[2] = C;
		CampiDomande[3] = D;
		SetupColori (3,0);
		DomandaRandom ();
	}

	/// <summary>
	/// In Arcade, this cancels leftover invokes, draws a random index and restarts the countdown at
	/// 18. Elsewhere Ran stays 0, so questions come out in table order. An empty list means every
	/// question was answered, so the win is recorded and the round ends.
	/// </summary>
	void DomandaRandom() {
		if (DomandeDaFare.Count > 0) {
			if (AoC == "A") {
				CancelInvoke ();
				Ran = Random.Range (0, DomandeDaFare.Count);
				time = 18;
				InvokeRepeating ("TimerArcade", 0, 0.02f);
			}
			FaiDomanda (DomandeDaFare [Ran]);
			// Removing the question after it is shown keeps it from repeating within the round.
			// RemoveAt shifts later items down, so index 0 is next in table order.
			DomandeDaFare.RemoveAt (Ran);
		} else {
			giavinto = true;
			PlayerPrefs.SetInt ("Vinto",1);
			Fine ();
		}
	}

	/// <summary>
	/// Rand marks the free button slots 0–3. Slot 4 starts false only so the first loop, entered
	/// with j = 4, is forced to draw. Each loop redraws j until it lands on a free slot, writes the
	/// option there and marks the slot taken. For example, if the ‡ option C lands on slot 1,
	/// Controllo becomes 2, the B button.
	/// </summary>
	void FaiDomanda(Domanda q)
	{
		bool[] Rand = new bool[5];
		int j = 4;
		for(int i=0;i<4;i++)Rand[i]=true;
		Rand[4]=false;
		TDomanda.text=q.Do;

		while(!Rand[j])j=Random.Range(0,4);
		// The marker is expected as the first character. Remove(0,1) drops it, and the stripped
		// text stays in the Domanda object.
		if(q.A.Contains("‡"))
		{
			Controllo=j+1;
			q.A=q.A.Remove(0,1);
		}
		CampiDomande[j].text=q.A;
		Rand[j]=false;

		while(!Rand[j])j=Random.Range(0,4);
		if (q.B.Contains ("‡")) 
		{
			Controllo=j+1;
			q.B=q.B.Remove(0,1);
		}
		CampiDomande[j].text=q.B;
		Rand[j]=false;

		while(!Rand[j])j=Random.Range(0,4);
		if (q.C.Contains ("‡")) 
		{
			Controllo=j+1;
			q.C=q.C.Remove(0,1);
		}
		CampiDomande[j].text=q.C;
		Rand[j]=false;

		while(!Rand[j])j=Random.Range(0,4);
		if(q.D.Contains("‡"))
		{
			Controllo=j+1;
			q.D=q.D.Remove(0,1);
		}
		CampiDomande[j].text=q.D;
		Rand[j]=false;
	}


	/// <summary>
	/// CancelInvoke runs first to halt the Arcade countdown, so a timeout cannot fire while the
	/// result is being shown.
	/// </summary>
	public void Risposta(int n)
	{
		CancelInvoke ();
		if (n==Controllo) {
			E.PlayTrack (0);
			Invoke ("RispostaCorretta", 1f);
			Giusta.SetActive (true);
			SetupColori (0, n);
		} else {
			// While the score already beats the record, Random.Range(0,4) returns 3 in one case of
			// four, which picks sound 6. Otherwise Random.Range(1,5) picks one of sounds 1–4,
			// because the integer upper bound is exclusive.
			if (Giuste > Record && Random.Range (0, 4) > 2) {
				E.PlayTrack (6);
			} else {
				E.PlayTrack (Random.Range(1,5));
			}
			Sbagliata.SetActive (true);
			Invoke ("RispostaErrata", 1f);
			// The pressed button is painted red first, then the correct button green, so both
			// show.
			SetupColori (1, n);
			SetupColori (0, n);
		}
	}

	void RispostaCorretta()
	{
		Giuste++;
		SetupColori (3,0);
		Giusta.SetActive (false);
		DomandaRandom ();
	}

	void RispostaErrata()
	{
		Sbagliata.SetActive (false);
		Fine ();
	}


	/// <summary>
	/// Msg 0 paints the correct button green from Controllo, Msg 1 paints button n red, and Msg 3
	/// resets all four buttons to white. Any other code changes nothing, and an index outside 1–4
	/// only prints ERRORE.
	/// </summary>
	void SetupColori(byte Msg, int n)
	{
		if (Msg == 0) {
			if (Controllo == 1) {
				AB.color = right;
			} else if (Controllo == 2) {
				BB.color = right;
			} else if (Controllo == 3) {
				CB.color = right;
			} else if (Controllo == 4) {
				DB.color = right;
			} else {
				print ("ERRORE");
			}
		} else if (Msg == 1) {
			if (n == 1) {
				AB.color = wrong;
			} else if (n == 2) {
				BB.color = wrong;
			} else if (n == 3) {
				CB.color = wrong;
			} else if (n == 4) {
				DB.color = wrong;
			}  else {
				print ("ERRORE");
			}
		}else if (Msg == 3) {
			AB.color = Color.white;
			BB.color = Color.white;
			CB.color = Color.white;
			DB.color = Color.white;
		}
	}

	/// <summary>
	/// Reached after a wrong answer, a timeout or a full clear. Record and the record notice change
	/// only when this round's count is strictly greater than the stored best.
	/// </summary>
	void Fine()
	{
		if (giavinto) {
			Extra.SetActive (true);
		}
		if (Giuste > Record) {
			Record = Giuste;
			AvvisoRecord.SetActive (true);
		}
		PlayerPrefs.SetInt ("Score" + AoC, Record);
		ScoreBoard.SetActive(true);
		HighS.text=Record + " Risposte Esatte";
		S.text=Giuste+" Risposte Esatte";
		// Save writes the modified preferences, including Vinto from DomandaRandom, before the ad
		// call.
		PlayerPrefs.Save();
		ad.ShowVideo ();
	}

	/// <summary>
	/// R true reloads the active scene, whose Start rebuilds the pending list. R false loads the
	/// Menu scene. Track 7 restarts only if both effects and music are on.
	/// </summary>
	public void RetryOrMenu(bool R)
	{
		E.StopTrack ();
		E.PlayTrack (7);
		if (R) {
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		} else {
			SceneManager.LoadScene("Menu");
		}
	}
		
	/// <summary>
	/// Runs every 0.02 s and takes 0.05 off time per tick, so 18 runs out after about 360 ticks,
	/// roughly 7.2 s. Over that time fillAmount shrinks from 1 to 0. At zero it cancels only itself
	/// and shows the timeout panel one second before TempoScaduto.
	/// </summary>
	void TimerArcade()
	{
		if(time>0)
		{
			time-=0.05f;
			timer.fillAmount=time/18f;
		}
		else
		{
			TempoScadutoO.SetActive (true);
			CancelInvoke ("TimerArcade");
			Invoke("TempoScaduto",1);
		}
	}

	/// <summary>
	/// Ends the round the same way a wrong answer does, but without any button colouring.
	/// </summary>
	void TempoScaduto()
	{
		TempoScadutoO.SetActive (false);
		Fine();
	}
}
