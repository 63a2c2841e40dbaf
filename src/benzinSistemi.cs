/*
 * Keeps a fuel count in the "benzin" pref that gains one unit each time a countdown of maxZaman
 * seconds runs out. One instance survives scene loads. On quit it saves the clock time and the
 * remaining countdown, and Start uses them to credit offline time. In scene index 1 it binds the
 * texts, shows the countdown every frame, and shows and clamps the fuel every 0.2 s.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class benzinSistemi : MonoBehaviour {

    int benzinPrefs;

    public float timer;

    public Text benzinText, zamanText;

    public int maxBenzin, maxZaman;

    public bool menuSahne = false;
	// Use this for initialization

	void Awake () {
        menuSahne = false;

        DontDestroyOnLoad(transform.gameObject);

        // A copy that arrives with a reloaded scene finds two instances and destroys itself.
        if(FindObjectsOfType(GetType()).Length > 1){
            Destroy(gameObject);
        }
        
	}

    void Start()
    {
        timer = PlayerPrefs.GetFloat("timer");

        baslangicZaman();
    }

    // Update is called once per frame
    void Update()
    {

        zamanCevirme();

        if(timer > 0){
            timer -= Time.deltaTime;
        } else {
            timer = 0;
            benzinEkle();
            timer = maxZaman;
        }
    }

    void zamanCevirme(){

        if(Application.loadedLevel == 1){
            // Formats seconds as minutes and seconds; for example, a timer of 125.4 gives "02 :
            // 05".
            zamanText.text = Mathf.Floor(timer / 60).ToString("00") + " : " + Mathf.Floor(timer % 60).ToString("00");
        }
    }

    void benzinEkle(){

        benzinPrefs = PlayerPrefs.GetInt("benzin");

        int benzinEklenmis = benzinPrefs + 1;

        PlayerPrefs.SetInt("benzin", benzinEklenmis);

    }

    void benzinKontrol(){

        if(Application.loadedLevel == 1){

            benzinPrefs = PlayerPrefs.GetInt("benzin");

            benzinText.text = benzinPrefs.ToString() + "/" + maxBenzin;


            // Clamping runs after the text is drawn, so an out-of-range value is shown once before
            // it is corrected into 0..maxBenzin.
            if(benzinPrefs > maxBenzin){
                PlayerPrefs.SetInt("benzin", maxBenzin);
            }
            
            if(benzinPrefs < 0){
                PlayerPrefs.SetInt("benzin", 0);
            }
            
        }


    }

    void baslangicZaman(){

        // With no saved time the default is now, so a first launch credits nothing.
        DateTime zaman1 = Convert.ToDateTime(PlayerPrefs.GetString("sonZaman", DateTime.Now.ToString()));

       double gecenZaman = (DateTime.Now - zaman1).TotalSeconds;


       // Example with maxZaman 300 and 750 s elapsed: 2.5 periods, so 2 units are added and the
       // countdown is cut by 750 − 600 = 150 s. If that pushes it below zero, the next Update adds
       // one more unit and restarts it.
       double benzinSayi = gecenZaman / maxZaman;

       if(benzinSayi < 1){

           timer -= Convert.ToInt32(gecenZaman);
       } else {

           int benzinAl = PlayerPrefs.GetInt("benzin");

           benzinAl += Convert.ToInt32(Math.Floor(benzinSayi));

           PlayerPrefs.SetInt("benzin", benzinAl);

           benzinSayi = Math.Floor(benzinSayi);

           benzinSayi *= maxZaman;

           benzinSayi = gecenZaman - benzinSayi;

           timer -= Convert.ToInt32(benzinSayi);
           
       }

       
    }

    void OnApplicationQuit(){

        PlayerPrefs.SetString("sonZaman", DateTime.Now.ToString());

        PlayerPrefs.SetFloat("timer", timer);


    }

    void OnLevelWasLoaded(int level){

        if(level == 1){
            Time.timeScale = 1.3f;
            benzinText = GameObject.Find("benzinText").GetComponent<Text>();
             zamanText = GameObject.Find("zamanText").GetComponent<Text>();

            // Cancelling first keeps repeated loads of scene 1 from stacking repeating calls.
            CancelInvoke("benzinKontrol");
            InvokeRepeating("benzinKontrol", 0.2f, 0.2f);
        }
    }

    
}
