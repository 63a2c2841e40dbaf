/*
 * Runs one airplane target in two stages. Start caches scene objects, rolls explosion values and
 * aligns the score text. Update rescues the plane if it falls below local y -30, counts the timer
 * down, clears finished score text and keeps the sibling Other object with the plane. The first
 * qualifying hit awards points, plays the effect and drops the plane under physics with its
 * movement and animation stopped. A hit after the timer runs out awards points again and calls
 * base.Boom, and both stages record the hit in GameManager's tallies.
 */
using System;
using System.Collections;
using UnityEngine;

//The event that the Airplane explodes and the work that will be done later.
public class ExplodedAirPlane : ExplodedObjects {
    #region Fields
    [SerializeField]
    private float explosionForceMin, explosionForceMax;
    [SerializeField]
    private float explosionRadiusMin, explosionRadiusMax;
    [SerializeField]
    public ForceMode forceMode;

    /// <summary>
    /// Stays false until the first hit; Boom uses it to choose between the falling stage and the
    /// final explosion.
    /// </summary>
    private bool firstExplosion;
    private bool controlPositionY;

    private GameManager gameManager;
    private GameInfo gameInfo;
    private Transform otherGameobject;
    private FlyingMovement movementScript;
    private GameObject scoreTextGameObject;
    private AudioSource boomSoundASource;
    #endregion

    #region Awake/Start/Update/Enable Methods
    /// <summary>
    /// Also picks up the FlyingMovement that Died switches off. This must run before SetField,
    /// which reads the score text objects found here.
    /// </summary>
    private void AccessGameObject() {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        gameInfo = GameObject.Find("GameInfo").GetComponent<GameInfo>();
        otherGameobject = this.transform.parent.FindChild("Other").transform;
        movementScript = GetComponent<FlyingMovement>();
        rb = GetComponent<Rigidbody>();
        scoreTextGameObject = this.transform.parent.GetComponentInChildren<TextMesh>().gameObject;
        boomSoundASource = GetComponent<AudioSource>();

        scoreTextMesh = this.transform.parent.FindChild("Other/scoreTextParent").FindChild("scoreText").GetComponent<TextMesh>();
        scoreTextAnim = scoreTextMesh.gameObject.GetComponent<Animator>();
    }
    private void Start() {
        AccessGameObject();
        SetField();
    }
    private void SetField() {
        ExplosionForce = UnityEngine.Random.Range(explosionForceMin, explosionForceMax);
        ExplosionRadius = UnityEngine.Random.Range(explosionRadiusMin, explosionRadiusMax);
        ExplosionPosition = this.transform.position;
        UpwardsModifier = 10F;
        Mode = forceMode;
        ExplosionAgainTimer = 0F;
        firstExplosion = false;
        controlPositionY = false;
        
        // The text's yaw is 360 minus the parent's yaw: a parent at 45 gives 315, so the text
        // keeps the same world heading.
        scoreTextGameObject.transform.localEulerAngles = new Vector3(scoreTextGameObject.transform.localEulerAngles.x, 360 - Math.Abs(this.transform.parent.localEulerAngles.y), scoreTextGameObject.transform.localEulerAngles.z);

        scoreTextStartPos = scoreTextMesh.transform.position;
        scoreTextStartColor = scoreTextMesh.GetComponent<MeshRenderer>().material.color;

        ExplodedTypeName = "ExplodedAirPlane";
    }
    private void Update () {
        if (controlPositionY == false) {
            ControllingPositionY ();
        }


        TimerControlling();
        ScoreStateControlling();
        otherGameobject.transform.localPosition = this.transform.localPosition;
    }
    #endregion

    #region PositionY Control
    //if gameobject is going down
    private void ControllingPositionY () {
        // A fallen plane is frozen and set 5 units along each axis beyond
        // GameManager.LastFallenPosition, which then moves there so the next fallen object stacks
        // further along.
        if (this.transform.localPosition.y < -30F) {
            this.rb.isKinematic = true;
            this.rb.velocity = Vector3.zero;
            this.transform.position = new Vector3 (gameManager.LastFallenPosition.x + 5F, gameManager.LastFallenPosition.y + 5F, gameManager.LastFallenPosition.z + 5F);
            gameManager.LastFallenPosition = this.transform.position;
            this.controlPositionY = true;
        }
    }
    #endregion

    #region Boom
    //Airplane exploder
    public override void Boom () {
        // Each stage rolls and awards its own points, so a plane hit twice scores twice and adds
        // two hits to its tally.
        if (firstExplosion == false) {
            int score = RandomPoint();
            Died(score);
            boomSoundASource.Play();
            this.firstExplosion = true;
        } else {
            int score = RandomPoint();
            boomSoundASource.Play();
            base.Boom();
            SendExplodedInfo(score);
        }
    }
    //Aircraft will go down and give points to the player and destroy the objects when the airplane is hit for the first time.
    private void Died(int? lastScore) {
        otherGameobject.GetChild (0).GetComponent<ParticleSystem> ().Play ();
        // The timer is set to the duration of the first Other particle system, and
        // OnCollisionEnter ignores hits until TimerControlling brings it back to 0.
        ExplosionAgainTimer = otherGameobject.GetChild(0).GetComponent<ParticleSystem>().duration;
        // Turning off kinematic with a downward velocity of 5 hands the plane to gravity. The
        // Animator on its second child is stopped and FlyingMovement is disabled.
        rb.velocity = new Vector3 (0F, -5F, 0F);
        rb.isKinematic = false;
        this.transform.GetChild(1).GetComponent<Animator>().Stop();
        movementScript.enabled = false;

        SendExplodedInfo(lastScore);
    }
    //Destroyed the object that fell on it.
    private void SendExplodedInfo(int? score) {
        if (gameManager.DestroyRigidbodyGameObject == false) {
            gameManager.GetRigidbodyObjectStart ();
        }

        gameManager.LastExplodedTime = 0F;

        for (int counter = 0; counter < gameManager.explodedTimesNumber.Length; counter++) {
            if (gameManager.explodedTimesNumber[counter].typeName == ExplodedTypeName) {
                gameManager.explodedTimesNumber [counter].value += 1;
                
                // A null score is set to 0 first, because adding to a null int? leaves it null.
                // Challenge modes then add the roll divided by 100, so 340 adds 3.
                if (gameManager.explodedTimesNumber [counter].score == null) {
                    gameManager.explodedTimesNumber [counter].score = 0;
                }

                if (gameInfo.SelectedGameMode == GameInfo.GameMode.LevelMode) {
                    gameManager.explodedTimesNumber [counter].score += score;
                }

                if (gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeSinglePlayer || gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeMultiPlayer) {
                    gameManager.explodedTimesNumber [counter].score += score / 100;
                }
            }
        }
    }
    #endregion

    #region Airplane Colider Controlling
    //In the case of any other object spilled on the airplane
    private IEnumerator AgainEnabledCollider (GameObject colliderObject) {
        // For one second, every collider pair of the two objects ignores collisions. Afterwards a
        // pair is restored only if the other object still exists and both colliders are enabled.
        Collider[] collisionObjectCollider = colliderObject.GetComponents<Collider> ();
        Collider[] gameObjectCollider = GetComponents<Collider> ();

        for (int counter1 = 0; counter1 < collisionObjectCollider.Length; counter1++) {
            for (int counter2 = 0; counter2 < gameObjectCollider.Length; counter2++) {
                Physics.IgnoreCollision (collisionObjectCollider [counter1], gameObjectCollider [counter2], true);
            }
        }

        yield return new WaitForSeconds (1F);

        for (int counter1 = 0; counter1 < collisionObjectCollider.Length; counter1++) {
            for (int counter2 = 0; counter2 < gameObjectCollider.Length; counter2++) {
                if (colliderObject != null && collisionObjectCollider [counter1].enabled && gameObjectCollider [counter2].enabled) {
                    Physics.IgnoreCollision (collisionObjectCollider [counter1], gameObjectCollider [counter2], false);
                }
            }
        }
    }
    //This is used to control a variable so that the airplane does not play after it has been spilled.
    private void TimerControlling() {
        // Counts down and clamps at 0, because OnCollisionEnter needs exactly 0. A frame that
        // overshoots leaves a small negative value until the next frame resets it.
        if (ExplosionAgainTimer > 0F) {
            ExplosionAgainTimer -= Time.deltaTime;
        } else {
            ExplosionAgainTimer = 0F;
        }
    }
    #endregion

    #region Airplane Collision Detected
    private void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.tag == "explodedObject") {
            // Objects with ExplodedBirds never set the plane off, even though they carry the
            // explodedObject tag.
            ExplodedBirds birdObject = collision.gameObject.GetComponent<ExplodedBirds>();

            if (birdObject == null && ExplosionAgainTimer == 0) {
                StartCoroutine (AgainEnabledCollider (collision.gameObject));
                Boom ();
            }
        }

        // Touching an object named CliffExplodedObject freezes the plane, whether or not the hit
        // counted.
        if (collision.gameObject.name == "CliffExplodedObject") {
            this.rb.isKinematic = true;
            this.rb.velocity = Vector3.zero;
        }
    }
    #endregion

    #region Random Point
    private int RandomPoint() {
        // Unity's int Random.Range excludes the maximum, so a range of {200, 600} rolls 200 to
        // 599.
        int rndPoint = UnityEngine.Random.Range(gameManager.explodedAirPlaneRandomRange[0], gameManager.explodedAirPlaneRandomRange[1]);
        GivePoint(rndPoint);

        return rndPoint;
    }
    private void GivePoint(int rndPoint) {
        if (gameInfo.SelectedGameMode == GameInfo.GameMode.LevelMode) {
            gameManager.Score += rndPoint;
        }

        if (gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeSinglePlayer || gameInfo.SelectedGameMode == GameInfo.GameMode.ChallengeMultiPlayer) {
            // Challenge modes award a truncated hundredth, so 599 gives 5, and the score text
            // animates that value.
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

            // Clears the score text once layer 0 of its Animator is in the state matching
            // ScoreTextAnimExitHash.
            if (scoreTextAnimStateInfo.nameHash == ScoreTextAnimExitHash) {
                ClearScoreText();
            }
        }
    }
    #endregion
}
