// The start: does the engine's part and no more. It builds a scene's objects (the stand-in for Unity's scenes),
// runs frames in real time and turns each typed line into a button press and a touch.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Esempio {

	/// <summary>
	/// Button object names for answers 1 to 4, in that order; Schermo pairs each with the text
	/// object of the same name plus T.
	/// </summary>
	static readonly string[] Bottoni = { "A", "B", "C", "D" };

	// typed line: the object that holds its button, and the press
	static readonly Dictionary<string, (string Pulsante, Action Premi)> Comandi = new Dictionary<string, (string, Action)> {
		["1"] = ("A", () => Gioco ().Risposta (1)),
		["2"] = ("B", () => Gioco ().Risposta (2)),
		["3"] = ("C", () => Gioco ().Risposta (3)),
		["4"] = ("D", () => Gioco ().Risposta (4)),
		["retry"] = ("Scoreboard", () => Gioco ().RetryOrMenu (true)),
		["menu"] = ("Scoreboard", () => Gioco ().RetryOrMenu (false)),
		["instagram"] = ("Links", () => Trova<Links> ("Links").Instagram ()),
		["playstore"] = ("Links", () => Trova<Links> ("Links").PlayStore ()),
		["rovazzi"] = ("Links", () => Trova<Links> ("Links").Rovazzi ()),
		["cicciogamer"] = ("Links", () => Trova<Links> ("Links").Cicciogamer ())
	};

	public static void Main (string[] args) {
		// Set before LoadScene, which calls BuildScene at once.
		Engine.BuildScene = Costruisci;
		SceneManager.LoadScene (args.Length > 0 ? args [0] : "Menu");
		BlockingCollection<string> righe = new BlockingCollection<string> ();
		// ReadLine blocks, so lines are read on a background thread and queued while the loop
		// keeps running frames; as a background thread it does not keep the process alive.
		new Thread (() => {
			string riga;
			while ((riga = Console.ReadLine ()) != null) righe.Add (riga);
			righe.CompleteAdding ();
		}) { IsBackground = true }.Start ();
		Stopwatch orologio = Stopwatch.StartNew ();
		string ultimo = null;
		bool tocco = false, fine = false;
		while (!fine) {
			// IsCompleted is true only once input has ended and the queue is empty; reading it
			// before the frame lets one last frame and print follow the last press.
			fine = righe.IsCompleted;
			// The step is real time minus game time, so game time catches up after slow frames:
			// 1.30 s elapsed at a Time.time of 1.28 gives 0.02. A line taken in the previous pass
			// also arrives here as one touch.
			Engine.Frame ((float)orologio.Elapsed.TotalSeconds - Time.time, tocco ? new[] { new Touch { phase = TouchPhase.Began } } : new Touch[0]);
			// The screen is compared without the timer, so a draining timer alone does not reprint
			// every frame.
			string schermo = Schermo (false);
			if (schermo != ultimo) {
				ultimo = schermo;
				Console.WriteLine (Schermo (true) + "\n");
			}
			tocco = righe.TryTake (out string r);
			if (tocco) Premi (r);
			Thread.Sleep (20);
		}
	}

	public static void Costruisci (string scena) {
		// Find sees active objects only; the object is made only when no active one by that name
		// is present.
		if (GameObject.Find ("Ads E Manager") == null) {
			GameObject am = new GameObject ("Ads E Manager");
			am.AddComponent<Ads> ();
			am.AddComponent<Manager> ();
		}
		GameObject effetti = new GameObject ("Effects");
		effetti.AddComponent<AudioEffects> ();
		// Nine sources on one object, which the tests address by index.
		for (int i = 0; i < 9; i++) effetti.AddComponent<AudioSource> ();
		if (scena == "Menu") {
			new GameObject ("Links").AddComponent<Links> ();
			return;
		}
		new GameObject ("GameManager").AddComponent<GameManager> ();
		// 1 and 3 hold the record and the score, as Schermo labels them.
		foreach (string t in new[] { "DomandaT", "AT", "BT", "CT", "DT", "1", "3" }) new GameObject (t).AddComponent<Text> ();
		foreach (string i in Bottoni) new GameObject (i).AddComponent<Image> ();
		foreach (string o in new[] { "Giusta", "Sbagliata", "Scoreboard", "RecordAvviso", "Extra" }) new GameObject (o);
		if (scena == "Arcade") {
			new GameObject ("TIMER").AddComponent<Image> ();
			new GameObject ("Tempo Scaduto");
		}
	}

	public static void Premi (string riga) {
		// The line is trimmed so stray spaces still match; the message repeats it untrimmed.
		if (!Comandi.TryGetValue (riga.Trim (), out var comando)) {
			Console.WriteLine ("Unknown command: " + riga);
		} else if (GameObject.Find (comando.Pulsante) == null) {
			Console.WriteLine ("No " + riga.Trim () + " button in this scene now");
		} else {
			comando.Premi ();
		}
	}

	static string Schermo (bool conTimer) {
		List<string> righe = new List<string> { "== " + SceneManager.GetActiveScene ().name + " ==" };
		if (Trova<Text> ("DomandaT") != null) {
			righe.Add (Trova<Text> ("DomandaT").text);
			foreach (string b in Bottoni) righe.Add ("  " + b + " [" + Colore (Trova<Image> (b).color) + "] " + Trova<Text> (b + "T").text);
		}
		if (conTimer && Trova<Image> ("TIMER") != null) righe.Add ("TIMER " + Trova<Image> ("TIMER").fillAmount.ToString ("0.00"));
		foreach (string o in new[] { "Giusta", "Sbagliata", "Tempo Scaduto" }) if (GameObject.Find (o) != null) righe.Add (o);
		if (GameObject.Find ("Scoreboard") != null) righe.Add ("Scoreboard: " + Trova<Text> ("3").text + ", record " + Trova<Text> ("1").text);
		foreach (string o in new[] { "RecordAvviso", "Extra" }) if (GameObject.Find (o) != null) righe.Add (o);
		AudioSource[] sorgenti = Trova<AudioEffects> ("Effects").GetComponents<AudioSource> ();
		// Lists the indices of the playing sources, for example Playing: 0 7.
		righe.Add ("Playing: " + string.Join (" ", Enumerable.Range (0, sorgenti.Length).Where (i => sorgenti [i].isPlaying)));
		return string.Join ("\n", righe);
	}

	static string Colore (Color c) {
		// Anything not white is green when g exceeds r, else red: 0.45, 0.74, 0.25 reads green.
		return c.Equals (Color.white) ? "white" : c.g > c.r ? "green" : "red";
	}

	static GameManager Gioco () {
		return Trova<GameManager> ("GameManager");
	}

	static T Trova<T> (string nome) where T : class {
		// Null when no active object has that name, else its first component of type T, or null.
		return GameObject.Find (nome)?.GetComponent<T> ();
	}
}
