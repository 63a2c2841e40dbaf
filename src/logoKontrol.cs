/*
 * Every 0.3 s sets this Image's sprite from the stored language: dil 0 shows en, dil 1 shows tr,
 * and other values leave it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class logoKontrol : MonoBehaviour {

    public Sprite tr, en;
    int dilPrefs;

    void Start()
    {
        InvokeRepeating("calis", 0.3f, 0.3f);
    }

    void calis()
    {
       dilPrefs = PlayerPrefs.GetInt("dil");
        
        if(dilPrefs == 0){

            GetComponent<Image>().sprite = en;
        } else if(dilPrefs == 1){

            GetComponent<Image>().sprite = tr;
        }
    }

}
