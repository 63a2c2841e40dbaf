/*
 * Runs one balloon target. At Start it caches scene objects, rolls its explosion values and aligns
 * its score text. Each frame it rescues the balloon if it falls below local y -30, counts down the
 * explosion timer, clears finished score text and keeps the sibling Other object at the balloon's
 * position. A collision with an explodedObject-tagged object triggers Boom, which awards points,
 * plays the sound, pushes nearby bodies and records the hit in GameManager's tallies. Boom then
 * hides the whole parent once the particle effect has played.
 */
using System;
using System.Collections;
using UnityEngine;

//The event that the balloon explodes and the work that will be done later.
public class ExplodedAirBalloon : ExplodedObjects {
    #region Fields
    /// <summary>
    /// Bounds for the random ExplosionForce and ExplosionRadius, rolled once in SetField.
    /// </summary>
    [SerializeField]
    private float explosionForceMin, explosionForceMax;
    [SerializeField]
    private float explosionRadiusMin, explosionRadiusMax;
    [SerializeField]
    public ForceMode forceMode;
    private GameManager gameManager;
    private GameInfo gameInfo;
    private Transform otherGameobject;
    private bool controlPositionY;
    private GameObject scoreTextGameObject;
    private AudioSource boomSoundASource;
    #endregion

    #region Awake/Start/Update/Enable Methods
    /// <summary>
    /// Expects a parent that holds an Other child with scoreTextParent/scoreText beneath it. Fills
    /// the inherited rb, scoreTextMesh and scoreTextAnim used by SetField and the score methods.
    /// </summary>
    private void AccessGameObject() {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
        otherGameobject = this.transform.parent.FindChild("Other").transform;
        scoreTextGameObject = this.transform.parent.GetComponentInChildren<TextMesh>().gameObject;
        boomSoundASource = GetComponent<AudioSource>();

        scoreTextMesh = this.transform.parent.FindChild("Other/scoreTextParent").FindChild("scoreText").GetComponent<TextMesh>();
        rb = GetComponent<Rigidbody>();
        scoreTextAnim = scoreTextMesh.gameObject.GetComponent<Animator>();
    }
    private void Start() {
        // AccessGameObject must come first, because SetField reads the score text objects that it
        // finds.
        AccessGameObject();
        SetField();
    }
    private void SetField() {
        ExplosionForce = UnityEngine.Random.Range(explosionForceMin, explosionForceMax);
        ExplosionRadius = UnityEngine.Random.Range(explosionRadiusMin, explosionRadiusMax);
        // Captured once here, so the overlap search always centres on the start position.
        ExplosionPosition = this.transform.position;
        UpwardsModifier = 10F;
        Mode = forceMode;
        ExplosionAgainTimer = 0F;
        controlPositionY = false;

        // Counters the parent's yaw. A parent y of 90 gives the text a local y of 270, which is a
        // world yaw of 360.
        scoreTextGameObject.transform.localEulerAngles = new Vector3(scoreTextGameObject.transform.localEulerAngles.x, 360 - Math.Abs(this.transform.parent.localEulerAngles.y), scoreTextGameObject.transform.localEulerAngles.z);

        scoreTextStartPos = scoreTextMesh.transform.position;
        scoreTextStartColor = scoreTextMesh.GetComponent<MeshRenderer>().material.color;

        ExplodedTypeName = "ExplodedAirBalloon";
    }
    private void Update () {
        if (controlPositionY == false) {
            ControllingPositionY ();
        }

        TimerControlling();
        ScoreStateControlling();
        // Both objects sit under the same parent, so copying localPosition keeps the effects and
        // score text with the balloon.
        otherGameobject.transform.localPosition = this.transform.localPosition;
    }
    #endregion

    #region PositionY Control
    private void ControllingPositionY () {
        // A fallen balloon is frozen and placed 5 units along each axis past
        // GameManager.LastFallenPosition, which is then moved there. Falls therefore stack: from
        // (0,0,0) the first lands at (5,5,5) and the next at (10,10,10).
        if (this.transform.localPosition.y < -30F) {
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
            this.transform.position = new Vector3 (gameManager.LastFallenPosition.x + 5F, gameManager.LastFallenPosition.y + 5F, gameManager.LastFallenPosition.z + 5F);
            gameManager.LastFallenPosition = this.transform.position;
            controlPositionY = true;
        }
    }
    #endregion

    #region Boom
    //The balloon has exploded.
    public override void Boom () {
        // Points are rolled and awarded before base.Boom runs. The unscaled roll is passed on so
        // SendExplodedInfo applies its own mode scaling.
        int score = RandomPoint();
        base.Boom();
        boomSoundASource.Play();
        ExplosionActionOtherObject ();
        SendExplodedInfo (score);
    }
    //Destroyed the object that fell on it.
    private void SendExplodedInfo(int? score) {
        if (gameManager.DestroyRigidbodyGameObject == false) {
            gameManager.GetRigidbodyObjectStart ();
        }

        gameManager.LastExplodedTime = 0F;

        for (int counter = 0; counter < gameManager.explodedTimesNumber.Length; counter++) {
            // Every tally entry whose typeName matches gets one more hit. A null score is set to 0
            // first, because adding to a null int? leaves it null.
            if (gameManager.explodedTimesNumber[counter].typeName == ExplodedTypeName) {
                gameManager.explodedTimesNumber [counter].value += 1;
                
                if (gameManager.explodedTimesNumber [counter].score == null) {
                    gameManager.explodedTimesNumber [counter].score = 0;
                }

                if (gameInfo.SelectedGameMode == GameInfo.GameMode.LevelMode) {
                    gameManager.explodedTimesNumber [counter].score += score;
                }

                if (gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeSinglePlayer || gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeMultiPlayer) {
                    // Integer division matches GivePoint: a roll of 250 adds 2, and any roll under
                    // 100 adds 0.
                    gameManager.explodedTimesNumber [counter].score += score / 100;
                }
            }
        }
    }
    //If other objects on it, it will explode other objects
    private void ExplosionActionOtherObject() {
        // Searches half the explosion radius. Each body that also carries ExplodedObjects is
        // pushed with its own values, cut to a quarter of its force and a third of its radius,
        // with an upward modifier of 5.
        Collider[] colliders = Physics.OverlapSphere(ExplosionPosition, ExplosionRadius / 2F);

        foreach (Collider hit in colliders) {
            var hitRigidbody = hit.GetComponent<Rigidbody>();
            var explodedObjectInfo = hit.gameObject.GetComponent<ExplodedObjects>();

            if (hitRigidbody != null && explodedObjectInfo != null && hit.tag != "playerCar") {
                hitRigidbody.AddExplosionForce((explodedObjectInfo.ExplosionForce / 4F), explodedObjectInfo.ExplosionPosition, explodedObjectInfo.ExplosionRadius / 3F, 5.0F, explodedObjectInfo.Mode);
            }
            // The player's car gets a random force and radius from its CarControl ranges, scaled
            // to force / 20 and radius / 15 and centred on the car itself. For example, a force of
            // 1000 becomes a push of 50.
            if (hitRigidbody != null && explodedObjectInfo != null && hit.tag == "playerCar") {
                float force = UnityEngine.Random.Range(hit.GetComponent<CarControl>().explosionForceMin, hit.GetComponent<CarControl>().explosionForceMax);
                float radius = UnityEngine.Random.Range(hit.GetComponent<CarControl>().explosionRadiusMin, hit.GetComponent<CarControl>().explosionRadiusMax);

                hitRigidbody.AddExplosionForce (force / 20F, hit.transform.position, radius / 15F, 5.0F, hit.GetComponent<CarControl>().forceMode);
            }
        }

        // The coroutine lets Boom return at once while the balloon stays visible for another 0.3
        // seconds.
        StartCoroutine(MeshDestroy());
    }
    //Balloon Mesh and collider destroyer
    private IEnumerator MeshDestroy() {
        yield return new WaitForSeconds(0.3F);

        MeshRenderer[] meshes = this.transform.parent.GetComponentsInChildren<MeshRenderer>();
        Collider[] colliders = this.transform.parent.GetComponentsInChildren<Collider>();

        for (int counter = 0; counter < meshes.Length; counter++) {
            meshes [counter].enabled = false;
        }

        for (int counter = 0; counter < colliders.Length; counter++) {
            colliders [counter].enabled = false;
        }

        float duration = this.transform.parent.FindChild("Other").GetChild(0).GetComponent<ParticleSystem>().duration;

        // Waits for the duration of the first particle system under Other, then deactivates the
        // parent and moves it under Garbage.
        yield return new WaitForSeconds(duration);

        if (gameManager.DestroyRigidbodyGameObject == false) {
            gameManager.GetRigidbodyObjectStart ();
        }

        this.transform.parent.gameObject.SetActive(false);
        this.transform.parent.transform.parent = GameObject.Find("Garbage").transform;
    }
    #endregion

    #region Random Point
    private int RandomPoint() {
        // Unity's int Random.Range excludes the maximum, so a range of {100, 500} yields 100 to
        // 499.
        int rndPoint = UnityEngine.Random.Range(gameManager.explodedAirBalloonRandomRange[0], gameManager.explodedAirBalloonRandomRange[1]);
        GivePoint(rndPoint);

        return rndPoint;
    }
    private void GivePoint(int rndPoint) {
        if (gameInfo.SelectedGameMode == GameInfo.GameMode.LevelMode) {
            gameManager.Score += rndPoint;
        }

        if (gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeSinglePlayer || gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeMultiPlayer) {
            // Challenge modes get a truncated hundredth of the roll, and the score text animates
            // that smaller value.
            rndPoint /= 100;
            gameManager.ChallengeScoreThisLevel += rndPoint;
        }

        gameManager.WriteScoreText();
        AnimScoreText(rndPoint);
    }
    #endregion

    #region Anim ScoreText Controller Methods
    private void ScoreStateControlling() {
        if (StartScoreAnim) {
            scoreTextAnimStateInfo = scoreTextAnim.GetCurrentAnimatorStateInfo(0);

            // Clears the floating score once layer 0 of its Animator is in the state matching
            // ScoreTextAnimExitHash.
            if (scoreTextAnimStateInfo.nameHash == ScoreTextAnimExitHash) {
                ClearScoreText();
            }
        }
    }
    #endregion

    #region Balloon Colider Controlling
    //In the case of any other object spilled on the balloon
    private IEnumerator AgainEnabledCollider (GameObject colliderObject) {
        // Every collider pair between the two objects ignores collisions for one second.
        Collider[] collisionObjectCollider = colliderObject.GetComponents<Collider> ();
        Collider[] gameObjectCollider = GetComponents<Collider> ();

        for (int counter1 = 0; counter1 < collisionObjectCollider.Length; counter1++) {
            for (int counter2 = 0; counter2 < gameObjectCollider.Length; counter2++) {
                Physics.IgnoreCollision (collisionObjectCollider [counter1], gameObjectCollider [counter2], true);
            }
        }

        yield return new WaitForSeconds (1F);

        // A pair is restored only if the other object still exists and both colliders are enabled.
        // MeshDestroy has already disabled the balloon's colliders at 0.3 s, so after a Boom the
        // pairs stay ignored.
        for (int counter1 = 0; counter1 < collisionObjectCollider.Length; counter1++) {
            for (int counter2 = 0; counter2 < gameObjectCollider.Length; counter2++) {
                if (colliderObject != null && collisionObjectCollider [counter1].enabled && gameObjectCollider [counter2].enabled) {
                    Physics.IgnoreCollision (collisionObjectCollider [counter1], gameObjectCollider [counter2], false);
                }
            }
        }
    }
    //If the object is placed on it, it invokes the Boom() method.
    private void OnCollisionEnter(Collision collision) {
        // Only a hit while the timer is exactly 0 counts, which is why TimerControlling clamps it
        // back to 0.
        if (ExplosionAgainTimer == 0F && collision.gameObject.tag == "explodedObject") {
                StartCoroutine (AgainEnabledCollider (collision.gameObject));
                Boom ();
        }
    }
    //This is used to control a variable so that the balloon does not play after it has been spilled.
    private void TimerControlling() {
        // From 0.01 with a 0.016 s frame, the timer reads -0.006 for one frame, is then reset to
        // 0, and collisions can trigger again.
        if (ExplosionAgainTimer > 0F) {
            ExplosionAgainTimer -= Time.deltaTime;
        } else {
            ExplosionAgainTimer = 0F;
        }
    }
    #endregion
}
