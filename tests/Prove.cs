/*
 * xUnit tests that build each scene with Esempio.Costruisci, run Engine frames in game time, press
 * buttons through Esempio.Premi, and check objects, colours, texts, PlayerPrefs and console lines.
 * Engine, PlayerPrefs, Time and Console are static and shared by every test, so tests run one at a
 * time. Each test starts from Carica, which clears all of that shared state first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each scene is built by the start's own code and driven by the stand-in's frames, in game time.
public class Prove {
	/// <summary>
	/// This GameManager sits on no object, so Engine never runs its Start; its Domande are what
	/// construction alone sets up, and the tests use them as the reference.
	/// </summary>
	static readonly Domanda[] Scritte = new GameManager ().Domande;
	static readonly string[] Bottoni = { "A", "B", "C", "D" };
	/// <summary>
	/// The colours the tests expect for a right and a wrong answer button.
	/// </summary>
	static readonly Color Verde = new Color (0.450f, 0.740f, 0.250f), Rosso = new Color (0.930f, 0.250f, 0.220f);
	static readonly Touch Tocco = new Touch { phase = TouchPhase.Began };
	readonly StringWriter uscita = new StringWriter ();

	public Prove () {
		// Each test instance sends Console to its own writer, so Righe sees only that test's
		// output.
		Console.SetOut (uscita);
	}

	/// <summary>
	/// Reset drops kept objects, settings and the clock. Settings are stored before LoadScene, so
	/// Start reads them in the single 0.02 s frame that follows.
	/// </summary>
	static void Carica (string scena, params (string Chiave, int Valore)[] impostazioni) {
		Engine.Reset ();
		foreach (var i in impostazioni) PlayerPrefs.SetInt (i.Chiave, i.Valore);
		Engine.BuildScene = Esempio.Costruisci;
		SceneManager.LoadScene (scena);
		Engine.Frame (0.02f);
	}

	static string Testo (string nome) {
		return GameObject.Find (nome).GetComponent<Text> ().text;
	}

	static bool Attivo (string nome) {
		return GameObject.Find (nome) != null;
	}

	static Color ColoreDi (int n) {
		return GameObject.Find (Bottoni [n - 1]).GetComponent<Image> ().color;
	}

	static string[] Mostrate () {
		return Bottoni.Select (b => Testo (b + "T")).ToArray ();
	}

	static AudioSource[] Sorgenti () {
		return GameObject.Find ("Effects").GetComponent<AudioEffects> ().GetComponents<AudioSource> ();
	}

	// the button (1 to 4) that shows the right answer of the shown question, from Domande as written
	static int Giusto () {
		foreach (Domanda d in Scritte.Where (d => d.Do == Testo ("DomandaT"))) {
			// The right answer is the written one starting with the marker. With the marker cut
			// off, it is looked up among the shown answers, and its index plus 1 gives the button;
			// a miss gives 0 and the next match is tried.
			int n = Array.IndexOf (Mostrate (), new[] { d.A, d.B, d.C, d.D }.First (r => r.StartsWith ("‡")).Substring (1)) + 1;
			if (n > 0) return n;
		}
		throw new InvalidOperationException ("not a written question: " + Testo ("DomandaT"));
	}

	static void Rispondi (bool giusta) {
		// A wrong press is the next button round: right 4 gives 4 % 4 + 1 = 1, right 2 gives 3.
		Esempio.Premi ((giusta ? Giusto () : Giusto () % 4 + 1).ToString ());
		// One second is enough for the feedback to clear and the next question or the scoreboard
		// to appear, as PartitaClassica checks.
		Engine.Frame (1f);
	}

	static void PremiEAvanza (string comando) {
		Esempio.Premi (comando);
		Engine.Frame (0.02f);
	}

	string[] Righe () {
		return uscita.ToString ().Split ('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	[Fact]
	public void PartitaClassica () {
		Carica ("Classica");
		for (int i = 0; i < 3; i++) {
			Domanda d = Scritte [i];
			Assert.Equal (d.Do, Testo ("DomandaT"));
			// Answers are compared sorted because the shown order may differ from the written one.
			Assert.Equal (new[] { d.A, d.B, d.C, d.D }.Select (r => r.TrimStart ('‡')).OrderBy (r => r), Mostrate ().OrderBy (r => r));
			int g = Giusto ();
			Esempio.Premi (g.ToString ());
			Assert.True (Attivo ("Giusta"));
			Assert.Equal (Verde, ColoreDi (g));
			Engine.Frame (1f);
			Assert.False (Attivo ("Giusta"));
			Assert.Equal (Color.white, ColoreDi (g));
		}
		// After three right answers the fourth written question follows, so Classica asks them in
		// written order.
		Assert.Equal (Scritte [3].Do, Testo ("DomandaT"));
		int giusto = Giusto (), sbagliato = giusto % 4 + 1;
		Esempio.Premi (sbagliato.ToString ());
		Assert.True (Attivo ("Sbagliata"));
		Assert.Equal (Rosso, ColoreDi (sbagliato));
		// A wrong press paints the chosen button red and also the right one green.
		Assert.Equal (Verde, ColoreDi (giusto));
		Assert.False (Attivo ("Scoreboard"));
		Engine.Frame (1f);
		Assert.False (Attivo ("Sbagliata"));
		Assert.True (Attivo ("Scoreboard"));
		Assert.Equal ("3 Risposte Esatte", Testo ("3"));
		Assert.Equal ("3 Risposte Esatte", Testo ("1"));
		Assert.Equal (3, PlayerPrefs.GetInt ("ScoreC", -1));
	}

	[Fact]
	public void PartitaArcade () {
		// A Classica record of 5 is preset to show that Arcade stores its score under ScoreA and
		// leaves ScoreC alone.
		Carica ("Arcade", ("ScoreC", 5));
		Image timer = GameObject.Find ("TIMER").GetComponent<Image> ();
		// The fill is about half at 3.6 s; time runs out between 7.1 s and 7.3 s, with the fill
		// near 0.
		Engine.Frame (3.6f);
		Assert.InRange (timer.fillAmount, 0.49f, 0.51f);
		Engine.Frame (3.5f);
		Assert.False (Attivo ("Tempo Scaduto"));
		Engine.Frame (0.2f);
		Assert.True (Attivo ("Tempo Scaduto"));
		Assert.InRange (timer.fillAmount, -0.01f, 0.01f);
		Assert.False (Attivo ("Scoreboard"));
		Engine.Frame (1f);
		Assert.False (Attivo ("Tempo Scaduto"));
		Assert.True (Attivo ("Scoreboard"));
		Assert.Equal ("0 Risposte Esatte", Testo ("1"));
		Assert.Equal (0, PlayerPrefs.GetInt ("ScoreA", -1));
		Assert.Equal (5, PlayerPrefs.GetInt ("ScoreC", -1));
		// After 15 more seconds, still only one interstitial has been shown.
		Engine.Frame (15f);
		Assert.Single (Righe (), r => r.StartsWith ("Interstitial"));

		Carica ("Arcade");
		timer = GameObject.Find ("TIMER").GetComponent<Image> ();
		Engine.Frame (1f);
		Esempio.Premi (Giusto ().ToString ());
		float fermo = timer.fillAmount;
		// After a right answer the timer holds still for at least 0.9 s, then fills again by 1.1
		// s.
		Engine.Frame (0.9f);
		Assert.Equal (fermo, timer.fillAmount);
		Engine.Frame (0.2f);
		Assert.True (timer.fillAmount > fermo);
	}

	[Fact]
	public void FineERecord () {
		// An old record of 1 is beaten by two right answers, which shows RecordAvviso; after retry
		// one right answer leaves the record at 2 with no notice.
		Carica ("Classica", ("ScoreC", 1));
		Rispondi (true);
		Rispondi (true);
		Rispondi (false);
		Assert.True (Attivo ("RecordAvviso"));
		Assert.Equal ("2 Risposte Esatte", Testo ("1"));
		Assert.Equal (2, PlayerPrefs.GetInt ("ScoreC", -1));
		PremiEAvanza ("retry");
		Rispondi (true);
		Rispondi (false);
		Assert.False (Attivo ("RecordAvviso"));
		Assert.Equal ("1 Risposte Esatte", Testo ("3"));
		Assert.Equal ("2 Risposte Esatte", Testo ("1"));
		Assert.Equal (2, PlayerPrefs.GetInt ("ScoreC", -1));
		// Extra stays hidden in a game that ends before the last question.
		Assert.False (Attivo ("Extra"));
	}

	[Theory]
	[InlineData ("Classica")]
	[InlineData ("Arcade")]
	public void TutteLeDomande (string scena) {
		Carica (scena);
		HashSet<string> viste = new HashSet<string> ();
		foreach (Domanda d in Scritte) {
			Assert.False (Attivo ("Scoreboard"));
			// The key joins the question with its sorted answers, so a count equal to
			// Scritte.Length means each question was asked once.
			viste.Add (Testo ("DomandaT") + string.Join ("|", Mostrate ().OrderBy (r => r)));
			Rispondi (true);
		}
		Assert.Equal (Scritte.Length, viste.Count);
		Assert.True (Attivo ("Extra"));
		Assert.Equal ("88 Risposte Esatte", Testo ("3"));
		// Answering every question sets Vinto; after retry, Extra then shows even on the first
		// wrong answer.
		Assert.Equal (1, PlayerPrefs.GetInt ("Vinto", 0));
		PremiEAvanza ("retry");
		Assert.False (Attivo ("Extra"));
		Rispondi (false);
		Assert.True (Attivo ("Extra"));
	}

	[Fact]
	public void RetryOMenu () {
		// Retry reloads the same scene at the first question, and menu loads Menu; source 7 plays
		// in both.
		Carica ("Classica");
		Rispondi (true);
		Rispondi (false);
		PremiEAvanza ("retry");
		Assert.Equal ("Classica", SceneManager.GetActiveScene ().name);
		Assert.Equal (Scritte [0].Do, Testo ("DomandaT"));
		Assert.False (Attivo ("Scoreboard"));
		Assert.True (Sorgenti () [7].isPlaying);
		Rispondi (false);
		Assert.Equal ("0 Risposte Esatte", Testo ("3"));
		PremiEAvanza ("menu");
		Assert.Equal ("Menu", SceneManager.GetActiveScene ().name);
		Assert.True (Attivo ("Links"));
		Assert.True (Sorgenti () [7].isPlaying);
	}

	[Fact]
	public void Suoni () {
		Carica ("Classica");
		AudioEffects e = GameObject.Find ("Effects").GetComponent<AudioEffects> ();
		AudioSource[] s = Sorgenti ();
		Assert.True (s [7].isPlaying);
		// Musica 0 stops source 7 once LeggiVariabili rereads it. A touch plays source 8, a right
		// answer plays source 0 with 7 still on, and a wrong one plays one of 1 to 6 and stops 7.
		PlayerPrefs.SetInt ("Musica", 0);
		e.LeggiVariabili ();
		Assert.False (s [7].isPlaying);
		PlayerPrefs.SetInt ("Musica", 1);
		e.LeggiVariabili ();
		Engine.Frame (0.02f, Tocco);
		Assert.True (s [8].isPlaying);
		Esempio.Premi (Giusto ().ToString ());
		Assert.True (s [0].isPlaying);
		Assert.True (s [7].isPlaying);
		Engine.Frame (1f);
		Rispondi (false);
		Assert.Contains (s.Skip (1).Take (6), a => a.isPlaying);
		Assert.False (s [7].isPlaying);

		// With Effetti at 0, only source 7 is playing after a touch and a wrong answer.
		Carica ("Classica", ("Effetti", 0));
		s = Sorgenti ();
		Engine.Frame (0.02f, Tocco);
		Rispondi (false);
		Assert.Equal (new[] { 7 }, Enumerable.Range (0, 9).Where (i => s [i].isPlaying));
	}

	[Fact]
	public void Pubblicita () {
		Carica ("Classica");
		// Loading the scene loads the bottom banner.
		Assert.Contains ("Banner (Bottom): YOUR_BANNER_AD_UNIT_ID", Righe ());
		Rispondi (false);
		// The first game over shows one interstitial; a second soon after shows none, while one 15
		// s later does.
		Assert.Single (Righe (), r => r.StartsWith ("Interstitial"));
		PremiEAvanza ("retry");
		Rispondi (false);
		Assert.Single (Righe (), r => r.StartsWith ("Interstitial"));
		Engine.Frame (15f);
		PremiEAvanza ("retry");
		Rispondi (false);
		Assert.Equal (2, Righe ().Count (r => r.StartsWith ("Interstitial")));
	}

	[Fact]
	public void Collegamenti () {
		Carica ("Menu");
		foreach (var (comando, indirizzo) in new[] { ("instagram", "instagram.com/dorrolor.official/"), ("playstore", "store/apps/dev?id="), ("rovazzi", "RovazziQuiz"), ("cicciogamer", "CicciogamerQuiz") }) {
			// Each link command, pressed in Menu, ends the output with an OpenURL line for an http
			// address.
			Esempio.Premi (comando);
			Assert.StartsWith ("OpenURL http", Righe ().Last ());
			Assert.Contains (indirizzo, Righe ().Last ());
		}
	}

	[Fact]
	public void PulsantiCheLaScenaNonHa () {
		Carica ("Classica");
		// Retry with no scoreboard, a link outside Menu and an unknown command each print a note
		// and leave the question as it was.
		PremiEAvanza ("retry");
		PremiEAvanza ("instagram");
		PremiEAvanza ("5");
		Assert.Equal (new[] { "No retry button in this scene now", "No instagram button in this scene now", "Unknown command: 5" }, Righe ().TakeLast (3));
		Assert.Equal (Scritte [0].Do, Testo ("DomandaT"));
	}
}
