/*
 * Shows one GameObject of araclar at a time. Start resets the static index sira to 0 and shows
 * entry 0. The arrow handlers move sira by one within the array bounds, activating the new entry
 * and hiding the one left.
 */
using UnityEngine;


public class garajSistemi : MonoBehaviour {

    
    public static int sira;
    public GameObject[] araclar;



	// Use this for initialization
	void Start () {

        sira = 0;

        araclar[sira].SetActive(true);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void sagOK(){

        if(sira < araclar.Length - 1){

            sira++;

            araclar[sira].SetActive(true);
            araclar[sira - 1].SetActive(false);
        }
    }

    public void solOK() {

        if (sira > 0){

            sira--;

            araclar[sira].SetActive(true);
            araclar[sira + 1].SetActive(false);

        }
    }
}
