/*
 * Shows the same PlayerPrefs-driven settings panel and also acts on live audio. The panel is this
 * object itself. Update polls the keys every frame and redraws the switches and button tints. The
 * music toggle mutes or unmutes an AudioSource on an object named "muzik" when such an object
 * exists. The sound toggle mutes or unmutes the click source itself.
 */
using UnityEngine;
using UnityEngine.UI;


public class ayarlarOyun : MonoBehaviour {

    int sesPrefs, muzikPrefs;

    Transform panelOBJ;

    public Sprite[] acikKapaliSprite, panelSprite;

    Vector2 muzikSwitchPos, sesSwitchPos;

    public Color aktif, deaktif;

    /// <summary>
    /// sesKaynagi plays the clicks and is also muted by the sound toggle; muzikKaynagi stays null
    /// when no "muzik" object is found.
    /// </summary>
    AudioSource sesKaynagi, muzikKaynagi;

	void OnEnable()
	{
        sesKaynagi = transform.parent.GetComponent<AudioSource>();

        // Find returns null when no active object is named "muzik"; the exception that
        // GetComponent then throws is swallowed, leaving muzikKaynagi null.
        try{
        muzikKaynagi = GameObject.Find("muzik").GetComponent<AudioSource>();
        }catch{


        }

        // This assignment replaces the one above, so clicks come from the AudioSource on this
        // object's grandparent.
        sesKaynagi = transform.parent.parent.GetComponent<AudioSource>();
        // The panel is this transform: child 0 follows "muzik", 1 "ses", 2 "birim" and 3 "dil".
        panelOBJ = transform;




        // Caching the full positions lets Update rewrite only x and keep each knob's y.
        muzikSwitchPos = panelOBJ.transform.GetChild(0).GetChild(0).transform.localPosition;
        sesSwitchPos = panelOBJ.transform.GetChild(1).GetChild(0).transform.localPosition;
	}

	// Update is called once per frame
	void Update () {

        sesPrefs = PlayerPrefs.GetInt("ses");
        muzikPrefs = PlayerPrefs.GetInt("muzik");

	    // Pref value 0 selects index 0 of both sprite arrays and knob x = -75; value 1 selects
	    // index 1 and x = 75; other values leave the row unchanged.
	    if(muzikPrefs == 0){

            panelOBJ.transform.GetChild(0).GetComponent<Image>().sprite = panelSprite[0];
            panelOBJ.transform.GetChild(0).GetChild(0).GetComponent<Button>().image.sprite = acikKapaliSprite[0];
            muzikSwitchPos.x = -75;
            panelOBJ.transform.GetChild(0).GetChild(0).transform.localPosition = muzikSwitchPos;
        }
        if (muzikPrefs == 1)
        {

            panelOBJ.transform.GetChild(0).GetComponent<Image>().sprite = panelSprite[1];
            panelOBJ.transform.GetChild(0).GetChild(0).GetComponent<Button>().image.sprite = acikKapaliSprite[1];
            muzikSwitchPos.x = 75;
            panelOBJ.transform.GetChild(0).GetChild(0).transform.localPosition = muzikSwitchPos;
        }
        if(sesPrefs == 0){
            panelOBJ.transform.GetChild(1).GetComponent<Image>().sprite = panelSprite[0];
            panelOBJ.transform.GetChild(1).GetChild(0).GetComponent<Button>().image.sprite = acikKapaliSprite[0];
            sesSwitchPos.x = -75;
            panelOBJ.transform.GetChild(1).GetChild(0).transform.localPosition = sesSwitchPos;
        }if (sesPrefs == 1) {

            panelOBJ.transform.GetChild(1).GetComponent<Image>().sprite = panelSprite[1];
            panelOBJ.transform.GetChild(1).GetChild(0).GetComponent<Button>().image.sprite = acikKapaliSprite[1];
            sesSwitchPos.x = 75;
            panelOBJ.transform.GetChild(1).GetChild(0).transform.localPosition = sesSwitchPos;
        }

        // birim 0 tints child 0 aktif and child 1 deaktif, birim 1 the reverse; the language pair
        // below follows the same rule with dil.
        if(PlayerPrefs.GetInt("birim") == 0){

            panelOBJ.transform.GetChild(2).GetChild(0).GetComponent<Button>().image.color = aktif;
            panelOBJ.transform.GetChild(2).GetChild(1).GetComponent<Button>().image.color = deaktif;
        }if(PlayerPrefs.GetInt("birim") == 1){

            panelOBJ.transform.GetChild(2).GetChild(0).GetComponent<Button>().image.color = deaktif;
            panelOBJ.transform.GetChild(2).GetChild(1).GetComponent<Button>().image.color = aktif;
        }

        if (PlayerPrefs.GetInt("dil") == 0)
        {

            panelOBJ.transform.GetChild(3).GetChild(0).GetComponent<Button>().image.color = aktif;
            panelOBJ.transform.GetChild(3).GetChild(1).GetComponent<Button>().image.color = deaktif;
            
        }
        if(PlayerPrefs.GetInt("dil") == 1){
            panelOBJ.transform.GetChild(3).GetChild(0).GetComponent<Button>().image.color = deaktif;
            panelOBJ.transform.GetChild(3).GetChild(1).GetComponent<Button>().image.color = aktif;
        }
        
	}

    /// <summary>
    /// Flips "muzik" and mirrors it on the music source: 0 becomes 1 and unmutes, 1 becomes 0 and
    /// mutes. The try blocks let the pref still change when muzikKaynagi is null.
    /// </summary>
    public void muzikBasildi(){

        sesKaynagi.Play();

        if(PlayerPrefs.GetInt("muzik") == 0){

            try{
            muzikKaynagi.mute = false;
            }catch{


            }

            PlayerPrefs.SetInt("muzik", 1);
            
        } else if(PlayerPrefs.GetInt("muzik") == 1){

            try{
            muzikKaynagi.mute = true;
            }catch{


            }
            PlayerPrefs.SetInt("muzik", 0);
        }
        
    }

    /// <summary>
    /// Flips "ses" and applies it to the click source: 0 becomes 1 and unmutes, 1 becomes 0 and
    /// mutes; other stored values change nothing.
    /// </summary>
    public void sesBasildi(){

        sesKaynagi.Play();

        if(PlayerPrefs.GetInt("ses") == 0){

            sesKaynagi.mute = false;

            PlayerPrefs.SetInt("ses", 1);
            
        } else if(PlayerPrefs.GetInt("ses") == 1){

            sesKaynagi.mute = true;

            PlayerPrefs.SetInt("ses", 0);
        }
        
    }

    /// <summary>
    /// Hides the panel; OnEnable runs again on reactivation and re-resolves both audio sources.
    /// </summary>
    public void carpiBasildi(){

        sesKaynagi.Play();
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Stores dil 0 and sets the Localization singleton's language immediately; Update repaints the
    /// pair next frame.
    /// </summary>
    public void ingilizceBasildi(){

        sesKaynagi.Play();
        PlayerPrefs.SetInt("dil", 0);
        Localization.instance.currentLanguage = "English";
        
        
    }

    public void turkceBasildi(){
        sesKaynagi.Play();
        PlayerPrefs.SetInt("dil", 1);
        Localization.instance.currentLanguage = "Turkish";
        
    }

    /// <summary>
    /// Only the stored unit changes; the button tints follow on the next Update.
    /// </summary>
    public void metrikBasildi(){
        sesKaynagi.Play();
        PlayerPrefs.SetInt("birim", 0);

    }

    public void usBasildi(){
        sesKaynagi.Play();
        PlayerPrefs.SetInt("birim", 1);

    }
}
