/*
 * Moves a bar back and forth along x in FixedUpdate until the gas button is pressed. Pressing it
 * freezes the bar by zeroing hiz and sets the static flag basla. 1.2 s later it hides the gauge
 * and the button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ivmeCubuk : MonoBehaviour {

    public float hiz;
    int yon;

    public static bool basildi, basla;

    public GameObject gazButon, gosterge;

    public Transform ivmeCubukObj;

    bool calis;

	// Use this for initialization
	void Start () {

        basildi = false;
        calis = false;
        basla = false;
	}

    void FixedUpdate()
    {

        Vector3 newPos = ivmeCubukObj.localPosition;

        // Time.deltaTime returns the fixed step inside FixedUpdate; a target set below takes
        // effect from the next step.
        newPos.x = Mathf.MoveTowards(ivmeCubukObj.localPosition.x, yon, Time.deltaTime * hiz);

        
        
	    
	        
	        // The target flips only while x is in a narrow band near either end: just past -200 it
	        // becomes 201, and just past 200 it becomes -201.
	        if(ivmeCubukObj.localPosition.x > -202){
	            if(ivmeCubukObj.localPosition.x < -200f){

	                yon = 201;
	            }
	        }
	    
	        if(ivmeCubukObj.localPosition.x < 202){
	            if(ivmeCubukObj.localPosition.x > 200f){
                
	                yon = -201;
	            }    
	        }
        
        
        ivmeCubukObj.localPosition = newPos;
    }
	
	// Update is called once per frame
	void Update () {

        baslangicKontrol();

        
        
	    
	}

    public void baslangicKontrol(){
        
        
    }

    public void gazBasildi(){

        hiz = 0;
        basla = true;
        StartCoroutine(gazCalis());
    }

    IEnumerator gazCalis(){

        yield return new WaitForSeconds(1.2f);

        gosterge.SetActive(false);
        gazButon.SetActive(false);
    }
}
