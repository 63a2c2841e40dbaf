/*
 * Drives a bomb that explodes when hit by an explodedObject: it awards a random score, runs the
 * inherited Boom, plays its sound, pushes nearby rigidbodies and records the hit in the
 * GameManager's explodedTimesNumber table. After a short delay it hides itself and then retires
 * its parent object into the scene's Garbage object. Start must run AccessGameObject before
 * SetField, because SetField reads the cached score text and parent transforms. Update rescues a
 * fallen bomb, counts down the inherited re-explosion timer, watches the score text animation and
 * keeps the sibling Other object on the bomb.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using UnityEngine;

public class ExplodedBombs : ExplodedObjects {
    /// <summary>
    /// Inspector bounds for this bomb's ExplosionForce and ExplosionRadius; SetField rolls each
    /// once, with either end possible.
    /// </summary>
    [SerializeField]
    private float explosionForceMin;
    [SerializeField]
    private float explosionForceMax;
    [SerializeField]
    private float explosionRadiusMin;
    [SerializeField]
    private float explosionRadiusMax;
    [SerializeField]
    public ForceMode forceMode;

    private GameManager gameManager;
    private GameInfo gameInfo;
    private Transform otherGameobject; 
    /// <summary>
    /// Latches after ControllingPositionY has moved the bomb once.
    /// </summary>
    private bool controlPositionY;

    private GameObject scoreTextGameObject;
    private AudioSource boomSoundASource;
    #region INITIALIZATION

    /// <summary>
    /// Every lookup is by name or child path. Missing GameManager, GameInfo, Other or
    /// Other/scoreTextParent/scoreText makes the chained calls throw.
    /// </summary>
    private void AccessGameObject() {
       

            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
            otherGameobject = transform.parent.FindChild("Other").transform;

            scoreTextGameObject = transform.parent.GetComponentInChildren<TextMesh>().gameObject;
            boomSoundASource = GetComponent<AudioSource>();

            scoreTextMesh = transform.parent.FindChild("Other/scoreTextParent").FindChild("scoreText").GetComponent<TextMesh>();

            rb = GetComponent<Rigidbody>();
            scoreTextAnim = scoreTextMesh.gameObject.GetComponent<Animator>();

        
    }

    private void Start() {
        AccessGameObject();
        SetField();
    }

    private void SetField() {
        ExplosionForce = UnityEngine.Random.Range(explosionForceMin, explosionForceMax);
        ExplosionRadius = UnityEngine.Random.Range(explosionRadiusMin, explosionRadiusMax);
        // Fixed at the start position and not updated later, so ExplosionActionOtherObject centres
        // its sphere here even if the bomb has since moved.
        ExplosionPosition = transform.position;
        UpwardsModifier = 10;
        Mode = forceMode;
        ExplosionAgainTimer = 0;

        controlPositionY = false;

        // Local yaw becomes 360 minus the parent's yaw, so a parent at 45 gives 315, offsetting
        // the parent's rotation about Y.
        scoreTextGameObject.transform.localEulerAngles = new Vector3(scoreTextGameObject.transform.localEulerAngles.x, (360 - Math.Abs(transform.parent.localEulerAngles.y)), scoreTextGameObject.transform.localEulerAngles.z);

        scoreTextStartPos = scoreTextMesh.transform.position;
        scoreTextStartColor = scoreTextMesh.GetComponent<MeshRenderer>().material.color;
        

        ExplodedTypeName = "ExplodedBombs";
    }
    #endregion
    
    //GAME OBJECT UPDATE
    private void Update() {

        if (!controlPositionY)
            ControllingPositionY();


            TimerControlling();
            ScoreStateControlling();
        

        // Other is a sibling under the same parent, so matching local positions keeps its effects
        // on the bomb.
        otherGameobject.transform.localPosition = transform.localPosition;
    }

    #region OBJEYİ ZEMİNDEN AYIRMAMAK İÇİN Y POZİSYONUN SINIRLAYAN KOD

    private void ControllingPositionY() {

        // Below local Y of -30 the bomb is frozen and moved 5 units past the GameManager's
        // LastFallenPosition on every axis, and that position is advanced so the next fallen
        // object stacks further along.
        if (this.transform.localPosition.y < -30) {
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
            this.transform.position = new Vector3(gameManager.LastFallenPosition.x + 5, gameManager.LastFallenPosition.y + 5, gameManager.LastFallenPosition.z + 5);
            gameManager.LastFallenPosition = this.transform.position;
            controlPositionY = true;
        }
    }
    #endregion
    #region BOMBANIN PATLAMASI İLE GEÇLEN KISIM

    public override void Boom() {
        // The raw roll is kept for SendExplodedInfo, which scales it again on its own; GivePoint
        // has already applied it to the live score.
        int rndScore = RandomPoint();
        base.Boom();
        boomSoundASource.Play();

        // Pushes neighbours and starts MeshDestroy, which hides the bomb 0.3 seconds later.
        ExplosionActionOtherObject();
        SendExplodedInfo(rndScore);
    }

    #region GameManagerdeki explodedTimesNumber isimli diziye bilgi gönderir(Öldürme,kaç defa çarptığı gibi bilgiler)
    /// <summary>
    /// Starts the GameManager rigidbody routine when its flag is off and resets LastExplodedTime.
    /// Each entry whose typeName is ExplodedBombs then gets its count incremented, a null score set
    /// to 0, and the score added in full in level mode or as an integer hundredth in either
    /// challenge mode, for example 380 adding 3.
    /// </summary>
    private void SendExplodedInfo(int? score) {
        if (!gameManager.DestroyRigidbodyGameObject) {
            gameManager.GetRigidbodyObjectStart();
        }

        gameManager.LastExplodedTime = 0;

        for (int i = 0; i < gameManager.explodedTimesNumber.Length; i++) {
            if (gameManager.explodedTimesNumber[i].typeName == ExplodedTypeName) {
                gameManager.explodedTimesNumber[i].value++;
                if (gameManager.explodedTimesNumber[i].score == null) {
                    gameManager.explodedTimesNumber[i].score = 0;
                }

                if (gameInfo.SelectedGameMode == GameInfo.GameMode.LevelMode) {
                    gameManager.explodedTimesNumber[i].score += score;
                }
                else if (gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeSinglePlayer || gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeMultiPlayer) {
                    gameManager.explodedTimesNumber[i].score += score / 100;
                }

            }
        }


    }

    #endregion

    #region Bomba patladığında diğer objelere verdiği tepki

    private void ExplosionActionOtherObject() {
        // Uses half the radius, so an ExplosionRadius of 10 gathers colliders within 5 units; the
        // sphere can include this bomb's own colliders. The three cases below are not exclusive,
        // so a Barrel-tagged exploded object is pushed twice.
        Collider[] colliders = Physics.OverlapSphere(ExplosionPosition, ExplosionRadius / 2);

        foreach (Collider objectCollider in colliders) {

            Rigidbody hitRigidbody = objectCollider.GetComponent<Rigidbody>();
            ExplodedObjects explodedObjectInfo = objectCollider.gameObject.GetComponent<ExplodedObjects>();

            // Other exploded objects are pushed with their own stats, not the bomb's: a quarter of
            // their force, centred at their own ExplosionPosition, half their radius and an upward
            // modifier of 5.
            if (hitRigidbody != null && explodedObjectInfo != null && objectCollider.tag != "playerCar")
                hitRigidbody.AddExplosionForce(explodedObjectInfo.ExplosionForce / 4, explodedObjectInfo.ExplosionPosition, explodedObjectInfo.ExplosionRadius / 2, 5, explodedObjectInfo.Mode);

            // The player car has no ExplodedObjects component, so its force comes from a fresh
            // roll within its CarControl ranges, scaled down to force/20 and radius/15 and centred
            // on the car itself.
            if (hitRigidbody != null && explodedObjectInfo == null && objectCollider.tag == "playerCar") {
                float force = UnityEngine.Random.Range(objectCollider.GetComponent<CarControl>().explosionForceMin, objectCollider.GetComponent<CarControl>().explosionForceMax);
                float radius = UnityEngine.Random.Range(objectCollider.GetComponent<CarControl>().explosionRadiusMin, objectCollider.GetComponent<CarControl>().explosionRadiusMax);
                hitRigidbody.AddExplosionForce(force / 20, objectCollider.transform.position, radius / 15, 5, objectCollider.GetComponent<CarControl>().forceMode);

            }

            if (hitRigidbody != null && objectCollider.tag == "Barrel") {
                // Integer Random.Range, so force and radius are whole numbers from 200 to 499.
                float force = UnityEngine.Random.Range(200, 500);
                float radius = UnityEngine.Random.Range(200, 500);
                hitRigidbody.AddExplosionForce(force, objectCollider.transform.position, radius, 7, ForceMode.Impulse);

            }
        }

        
        StartCoroutine(MeshDestroy());


    }

    #endregion

    #region Patlamayla birlikte objeyi görünmez yapan süreç

    /// <summary>
    /// Waits 0.3 seconds, then disables every renderer and collider under the parent, which also
    /// stops further collisions. It then waits for the duration of the first particle system under
    /// Other, which is read at that point. Last, it asks the GameManager to start its rigidbody
    /// routine if its flag is off, deactivates the parent and reparents it under the object named
    /// Garbage.
    /// </summary>
    private IEnumerator MeshDestroy() {
        yield return new WaitForSeconds(0.3f);


        MeshRenderer[] meshes = transform.parent.GetComponentsInChildren<MeshRenderer>();
        Collider[] colliders = transform.parent.GetComponentsInChildren<Collider>();

        for (int i = 0; i < meshes.Length; i++) {
            meshes[i].enabled = false;
        }

        for (int i = 0; i < colliders.Length; i++) {
            colliders[i].enabled = false;
        }

            float duration = transform.parent.FindChild("Other").GetChild(0).GetComponent<ParticleSystem>().duration;



        yield return new WaitForSeconds(duration);

        if (!gameManager.DestroyRigidbodyGameObject) {
            gameManager.GetRigidbodyObjectStart();
        }
        transform.parent.gameObject.SetActive(false);
        transform.parent.transform.parent = GameObject.Find("Garbage").transform;

    }


    #endregion
    #endregion

    #region KAZANILAN PUAN

    private int RandomPoint() {
        // Upper bound excluded: a range of {50, 150} gives 50 to 149.
        int rndPoint = UnityEngine.Random.Range(gameManager.explodedBombsRandomRange[0], gameManager.explodedBombsRandomRange[1]);
        GivePoint(rndPoint);
        return rndPoint;
    }


    /// <summary>
    /// Level mode adds the raw roll to Score. Both challenge modes add the roll divided by 100, for
    /// example 149 adding 1. In other modes only the text refresh and animation run, with the raw
    /// value.
    /// </summary>
    private void GivePoint(int rndPoint) {

        if (gameInfo.SelectedGameMode == GameInfo.GameMode.LevelMode) {
            gameManager.Score += rndPoint;

        }
        else if (gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeSinglePlayer || gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeMultiPlayer) {
            rndPoint = rndPoint / 100;
            gameManager.ChallengeScoreThisLevel += rndPoint;
        }


        gameManager.WriteScoreText();
        AnimScoreText(rndPoint);
    }



    #endregion

    #region ANİMASYONDAN SONRA PUAN SUMMARY'DE YAZMA İŞLEMİ

    private void ScoreStateControlling() {
        // While the inherited animation flag is set, this polls layer 0 and clears the text once
        // the exit state's hash is reached.
        if (StartScoreAnim) {
            scoreTextAnimStateInfo = scoreTextAnim.GetCurrentAnimatorStateInfo(0);

            if (scoreTextAnimStateInfo.nameHash == ScoreTextAnimExitHash)
                ClearScoreText();
        }
    }
    #endregion

    #region Diğer objelerle etkileşime geçtiğinde Animasyonlarındaki hız yavaşlayabilecek gibi titremeler yavaşlatmayı engeller

    /// <summary>
    /// Ignores every collider pair between the two objects for one second. It then restores only
    /// the pairs whose object still exists and whose colliders are both enabled; after MeshDestroy
    /// has disabled the colliders, the pairs stay ignored.
    /// </summary>
    private IEnumerator AgainEnabledCollider(GameObject colliderObject) {

        Collider[] collisionObjectCollider = colliderObject.GetComponents<Collider>();

        Collider[] gameObjectCollider = GetComponents<Collider>();


        for (int i = 0; i < collisionObjectCollider.Length; i++) {

            for (int j = 0; j < gameObjectCollider.Length; j++) {
                Physics.IgnoreCollision(collisionObjectCollider[i], gameObjectCollider[j], true);
            }
        }

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < collisionObjectCollider.Length; i++) {

            for (int j = 0; j < gameObjectCollider.Length; j++) {
                if (colliderObject != null && collisionObjectCollider[i].enabled && gameObjectCollider[j].enabled)
                    Physics.IgnoreCollision(collisionObjectCollider[i], gameObjectCollider[j], false);
            }
        }

    }

    #endregion

    #region EXPLOSİON FORCE, EĞER DİĞER BİR OBJEYE ÇARPARSA

    private void OnCollisionEnter(Collision collision) {

        // Requires the timer to be exactly 0, which TimerControlling guarantees once it has run
        // out.
        if (collision.gameObject.tag == "explodedObject" && ExplosionAgainTimer == 0) {
            StartCoroutine(AgainEnabledCollider(collision.gameObject));
            Boom();

        }
          

    }
    #endregion
    #region OBJELERE EXPLOSİON FORCE VERMEK İÇİN GEÇEN ZAMANI KONTROL EDER
    private void TimerControlling() {
        // Clamps to exactly 0 after crossing, so the equality test in OnCollisionEnter can match.
        if (ExplosionAgainTimer > 0) {
            ExplosionAgainTimer -= Time.deltaTime;
        }
        else {
            ExplosionAgainTimer = 0;
        }
    }
    #endregion
}
