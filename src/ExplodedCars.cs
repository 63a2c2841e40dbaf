/*
 * Drives a car target that explodes when hit by an explodedObject other than a bird: it awards a
 * random score, plays its sound, runs the inherited Boom and records the hit in the GameManager's
 * explodedTimesNumber table. A collision with the object named CliffExplodedObject freezes the car
 * in place. AccessGameObject must run before SetField, as Start arranges, because SetField reads
 * the cached score text and parent transforms. Each frame, Update rescues a fallen car, counts
 * down the re-explosion timer, polls the score text animation and keeps the sibling Other object
 * on the car.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using UnityEngine;

public class ExplodedCars : ExplodedObjects {
    /// <summary>
    /// Bounds for the per-instance ExplosionForce and ExplosionRadius rolled in SetField.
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
    private Collider gameObjectCollider;

    private bool controlPositionY;

    private GameObject scoreTextGameObject;
    private AudioSource boomSoundASource;

    #region INITIALIZATION

    /// <summary>
    /// Finds scene objects by name and children by path under the parent; if any is missing, the
    /// chained calls throw.
    /// </summary>
    private void AccessGameObject() {
        
            gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
            otherGameobject = transform.parent.FindChild("Other").transform;
            gameObjectCollider = GetComponent<Collider>();

            scoreTextGameObject = transform.parent.GetComponentInChildren<TextMesh>().gameObject;
            boomSoundASource = GetComponent<AudioSource>();

            scoreTextMesh = transform.parent.FindChild("Other/scoreTextParent").FindChild("scoreText").GetComponent<TextMesh>();
            rb = GetComponent<Rigidbody>();
            scoreTextAnim = scoreTextMesh.gameObject.GetComponent<Animator>();

        
    }

    private void SetField() {
        ExplosionForce = UnityEngine.Random.Range(explosionForceMin, explosionForceMax);
        ExplosionRadius = UnityEngine.Random.Range(explosionRadiusMin, explosionRadiusMax);
        ExplosionPosition = transform.position;
        UpwardsModifier = 10;
        Mode = forceMode;
        ExplosionAgainTimer = 0;

        controlPositionY = false;

        // Sets local yaw to 360 minus the parent's yaw, so a parent at 180 gives 180, offsetting
        // the parent's rotation about Y.
        scoreTextGameObject.transform.localEulerAngles = new Vector3(scoreTextGameObject.transform.localEulerAngles.x, (360 - Math.Abs(transform.parent.localEulerAngles.y)), scoreTextGameObject.transform.localEulerAngles.z);

        scoreTextStartPos = scoreTextMesh.transform.position;
        scoreTextStartColor = scoreTextMesh.GetComponent<MeshRenderer>().material.color;

        ExplodedTypeName = "ExplodedCars";
    }


    private void Start() {
        AccessGameObject();
        SetField();
    }

    #endregion

    //GAME OBJECT UPDATE
    private void Update() {

      
        if (!controlPositionY)
            ControllingPositionY();

            TimerControlling();
            ScoreStateControlling();
       

        // Keeps the sibling Other, with its particle effect and score text, on the car's local
        // position.
        otherGameobject.transform.localPosition = transform.localPosition;
    }

    #region OBJEYİ ZEMİNDEN AYIRMAMAK İÇİN Y POZİSYONUN SINIRLAYAN KOD

    private void ControllingPositionY() {

        // Below local Y of -30 the car is frozen and placed 5 units past the shared
        // LastFallenPosition on each axis, then that position is advanced, for example from
        // (5,5,5) to (10,10,10).
        if (this.transform.localPosition.y < -30) {
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
            this.transform.position = new Vector3(gameManager.LastFallenPosition.x + 5, gameManager.LastFallenPosition.y + 5, gameManager.LastFallenPosition.z + 5);
            gameManager.LastFallenPosition = this.transform.position;
            controlPositionY = true;
        }
    }

    #endregion


    #region OBJELERE EXPLOSİON FORCE VERMEK İÇİN GEÇEN ZAMANI KONTROL EDER

    private void TimerControlling() {
        // Runs out to exactly 0, the value OnCollisionEnter compares against.
        if (ExplosionAgainTimer > 0) {
            ExplosionAgainTimer -= Time.deltaTime;
        }
        else {
            ExplosionAgainTimer = 0;
        }
    }

    #endregion

    //ARABA PATLADIĞINDA DİĞE OBJELERE VERDİĞİ TEPKİLERİ KONTROL EDER

    public override void Boom() {
        // The raw roll goes to SendExplodedInfo after GivePoint has applied its scaled or raw form
        // to the live score.
        int rndScore = RandomPoint();
        boomSoundASource.Play();
        base.Boom();
        SendExplodedInfo(rndScore);
        
    }

    #region GameManagerdeki explodedTimesNumber isimli diziye bilgi gönderir(Öldürme,kaç defa çarptığı gibi bilgiler)

    /// <summary>
    /// Starts the GameManager rigidbody routine if its flag is off and resets LastExplodedTime.
    /// Each ExplodedCars entry gets its count incremented, a null score set to 0, and the score
    /// added in full in level mode or as an integer hundredth in challenge modes.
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

    #region Diğer objelerle etkileşime geçtiğinde Animasyonlarındaki hız yavaşlayabilecek gibi titremeler yavaşlatmayı engeller

    /// <summary>
    /// Ignores collisions between every pair of the two objects' colliders for one second, then
    /// restores a pair only if the other object still exists and both colliders are enabled.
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
        ExplodedBirds birdObject = collision.gameObject.GetComponent<ExplodedBirds>();
        // Birds are excluded even when tagged explodedObject, so a bird hitting a car does not
        // make the car explode.
        if (birdObject == null && collision.gameObject.tag == "explodedObject" && ExplosionAgainTimer == 0) {
            StartCoroutine(AgainEnabledCollider(collision.gameObject));
            Boom();
        }

       // Matched by object name rather than tag; the car becomes kinematic with zero velocity and
       // stays frozen.
       if(collision.gameObject.name == "CliffExplodedObject") {
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
        }
    }

    #endregion

    #region KAZANILAN PUAN


    private int RandomPoint() {
        // Integer Random.Range excludes the upper bound.
        int rndPoint = UnityEngine.Random.Range(gameManager.explodedCarsRandomRange[0], gameManager.explodedCarsRandomRange[1]);
        GivePoint(rndPoint);
        return rndPoint;
    }


    /// <summary>
    /// Level mode adds the raw roll to Score; challenge modes add the roll divided by 100, so 99
    /// adds 0. Any other mode changes no score but still refreshes and animates the text.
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
        // Clears the score text once layer 0 of its animator reaches the state whose hash equals
        // ScoreTextAnimExitHash.
        if (StartScoreAnim) {
            scoreTextAnimStateInfo = scoreTextAnim.GetCurrentAnimatorStateInfo(0);

            if (scoreTextAnimStateInfo.nameHash == ScoreTextAnimExitHash)
                ClearScoreText();
        }
    }
    #endregion


}
