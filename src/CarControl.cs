/*
 * Drives a physics car for a touch-controlled game: while the grounded counter reads four, holding
 * the gas button adds forward velocity and motor torque, and letting go eases the x velocity back
 * toward a floor. Awake wires up scene objects and the button. Start seeds speed and state, then
 * schedules three repeating 0.1-second checks: speed cap, speed readout and grounded count.
 * FixedUpdate applies driving, wind and the second-platform autopilot, and Update runs timers,
 * camera return, fall check, buoyancy and engine sound. Trigger contacts move the car into end
 * states (explosion, brick, failed finish, water) that lock the gas button, change mass and camera
 * follow, and may end the game through the game manager, with shared boolean flags and countdown
 * timers linking these steps.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[System.Serializable]
public class CarSettings
{
    /// <summary>
    /// Motor torque written to every wheel collider while the gas is held; ApplyDrive releases the
    /// brakes at the same time.
    /// </summary>
    public float torque; //bu hızı arttırır
    /// <summary>
    /// Used two ways: LimitSpeed clamps rb.velocity.x to it directly in m/s, while CalculateSpeed
    /// in MPH mode treats it as miles per hour and converts back, so 50 becomes 50 / 2.2369363,
    /// about 22.35 m/s of total speed.
    /// </summary>
    public float maxVelocitySpeed;                            //Car Speed KMH  en fazla sıçrama
    /// <summary>
    /// Floor for the x velocity: BrakeCar eases toward it, and LimitSpeed brakes the wheels below
    /// it when the gas is not held.
    /// </summary>
    public float lowestVelocitySpeed;                         //Car Speed KMH  en azlama
    /// <summary>
    /// Output of CalculateSpeed, the rigidbody speed in the selected unit, rewritten every 0.1
    /// seconds.
    /// </summary>
    public float speed;
    /// <summary>
    /// Written straight into rb.velocity.x by SetStartSpeed in Start.
    /// </summary>
    public float startVelocitySpeed;
}

public class CarControl : MonoBehaviour
{

    public CarSettings car = new CarSettings();
    /// <summary>
    /// Bounds for the random force and radius that CarBoom passes to AddExplosionForce; each pair
    /// is sampled independently per explosion.
    /// </summary>
    public float explosionForceMin;
    public float explosionForceMax;
    public float explosionRadiusMin;
    public float explosionRadiusMax;
    public float upwardsModifier;
    public ForceMode forceMode; //hareket ederken bir şeye gelince ne tarz patlasın a benzer bir şey

    [SerializeField]
    private WheelCollider[] wheelColliders;

    [SerializeField]
    private Transform[] wheelMeshes;

    [SerializeField]
    private Vector3 com;

    [SerializeField]
    private float m_ReverseTorque;

    [SerializeField]
    private SpeedType speedTypeEnum;

    [SerializeField]
    private float currentTorque;

    [SerializeField]
    private float thrustTorque;

    [SerializeField]
    private GameObject durumObj;

    [SerializeField]
    private GameObject carBodyMeshGameObject;

    [SerializeField]
    private Mesh[] carMeshes;

    [SerializeField]
    private Material[] carMaterials;

    private Vector3 rbVelocity;
    private Vector3 randomForcePosition;
    /// <summary>
    /// Position at the previous PositionControlling check, seeded in SetField so the first stall
    /// test has a baseline.
    /// </summary>
    private Vector3 lastCarPosition;

    private WheelHit wheelHit;

    private Quaternion[] wheelMeshLocalRotation;

    private Rigidbody rb;
    private Text speedText;                                       //ekranda hızı gösteren yazıyı tutacak olan değişken
    private Button gasButton;                                      //arabasının nitrosu olan buton
    private Image WindDirectionImage;

    private bool gasClicking;                                     //gasButtona basıyorsak true olan bool değişkeni, arabanın gitmesi için
    private bool cameraChangedLerp;
    private bool controlPositionY;
    private bool completeRegionFeaturesSetup;
    private bool brickCollision;
    private bool runWaterEffect;
    private bool collisionFailedFinish;
    private bool closeEngineSound;

    private int totalIsGrounded;                                    //bütün wheelcollider yerdemi? 4lü dörtlüyse arabayı hareket ettirebiliyoruz

    private GameObject cameraTarget2;                               //kameranın target2 objesi
    private GameObject ParticlesParentGameObject;
    private ParticleSystem splashParticleGameObject;                //suya düştüğünde çıkan splash efekt kodu
    private ParticleSystem explosionParticleGameObject;              //patlama meydana geldiğinde darabe arabaya gelince partical effect den çıkan patlama kodu
    private ParticleSystem rndParticleGameObject;                   //arabayla rasgelen denilen odjilere carpınca  oraya yıldızlarla belirecek partecil effect kodu
    private EllipsoidParticleEmitter windParticleGameObject;         //burada rüzgar oluyorsa sağdan sola vs sola doğru tarism yapacak kod

    private float explosionAgainTimer;                               //patlama kodu tekrardan gerçekleşsin
    private float windDuringTimer;                                  //rüzgar varsa arabanın durduğu yer süresi
    private float platform2DuringTimer;                             //2platform var ise arabanın durduğu bölgede geçen süre
    private float rndHitTimer;                                      //rnd particalinden çarpmaları
    /// <summary>
    /// Rigidbody mass captured in SetField and restored when the car reaches platform2Collider
    /// after end states changed it.
    /// </summary>
    private float startMass;                                        //sonradan eklenen mas değişkeni diye anlıyorum

    private SmoothFollow2D smoothFollowScript;                      //kaamera smoothleyen kamera kodu buraya eklenecek
    private CameraScreenRatio screenRatioScript;
    private GameManager gameManager;
    private AudioSource engineSound;
    private AudioSource rndHitSound;
    private bool test;

    public enum RegionFeaturesType { Wind};

    internal enum SpeedType { MPH, KPH };

    #region Properties

    /// <summary>
    /// Becomes true on the first gas press, which also starts the stall check; it gates the star
    /// effect in OnTriggerEnter.
    /// </summary>
    public bool CarEngineStart
    {
        get;
        set;
    }

    /// <summary>
    /// Set on the first explodedObject contact so the camera and button take-over happens once.
    /// </summary>
    public bool CameraChanged
    {
        get;
        set;
    }

    public bool PlatformCollider2 //2 platform collider varsa true olacak
    {
        get;
        set;
    }

    public RegionFeaturesType regionfeaturestype
    {
        get;
        set;
    }

    /// <summary>
    /// Unit wind direction chosen in RunRegionFeaturesForCar and used by WindForCar.
    /// </summary>
    public Vector2 direction1
    {
        get;
        set;
    }

    public Vector2 direction2
    {
        get;
        set;
    }

    /// <summary>
    /// Whole-number strength from 10 to 49 chosen in RunRegionFeaturesForCar.
    /// </summary>
    public float windPower
    {
        get;
        set;
    }

    #endregion

    private void Awake()
    {
        // Lookups come first because AddFunctionGasButton needs gasButton.
        AccessGameObject();
        wheelColliders[0].attachedRigidbody.centerOfMass = com; //dualcar objesi mssmetersin 0.6 u altında
        AddFunctionGasButton();
        SetupCarVisual();
    }

    private void Start()
    {
        SetWheelMeshLocalRotations();
        // Runs after Awake has cached rb, setting the initial x velocity before SetField records
        // the start position and mass.
        SetStartSpeed();
        SetField();

        InvokeRepeating("LimitSpeed", 0.1f, 0.1f);                  //ilk 0.1f sn sonra 0.1 sn de 1 yapıyor hızı artırmak için
        InvokeRepeating("CalculateSpeed", 0.1f, 0.1f);
        // All three repeat every 0.1 seconds rather than per frame, so the grounded count and
        // displayed speed can lag the physics by up to one interval.
        InvokeRepeating("WheelsIsGroundedControlling", 0.1f, 0.1f);

    }

    private void SetField()
    {
        gasClicking = false;
        totalIsGrounded = 0;
        CameraChanged = false;
        explosionAgainTimer = 0;
        windDuringTimer = 0;
        platform2DuringTimer = -1;
        rndHitTimer = 0;
        PlatformCollider2 = false;
        cameraChangedLerp = false;
        CarEngineStart = false;
        controlPositionY = false;
        brickCollision = false;
        runWaterEffect = false;
        collisionFailedFinish = false;
        closeEngineSound = false;
        // Taken after Awake so rb is already cached.
        startMass = rb.mass;

        lastCarPosition = transform.position; 
    }

    private void AccessGameObject()
    {
        // Scene objects are found by exact name; if a name is missing, the GetComponent call on
        // the null result throws.
        rb = GetComponent<Rigidbody>();
        speedText = GameObject.Find("speedText").GetComponent<Text>();
        gasButton = GameObject.Find("GasButton").GetComponent<Button>();
        cameraTarget2 = GameObject.Find("cameraTarget2");
        smoothFollowScript = Camera.main.GetComponent<SmoothFollow2D>();
        screenRatioScript = Camera.main.GetComponent<CameraScreenRatio>();

        ParticlesParentGameObject = transform.parent.Find("Particles").gameObject;
        windParticleGameObject = ParticlesParentGameObject.transform.Find("FX_Wind").GetComponent<EllipsoidParticleEmitter>();
        splashParticleGameObject = ParticlesParentGameObject.transform.Find("FX_Splash").GetComponent<ParticleSystem>();
        rndParticleGameObject = ParticlesParentGameObject.transform.Find("FX_Rnd").GetComponent<ParticleSystem>();
        rndHitSound = rndParticleGameObject.GetComponent<AudioSource>();
        explosionParticleGameObject = ParticlesParentGameObject.transform.Find("FX_Explosion").GetComponent<ParticleSystem>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        engineSound = GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        // Wheel meshes follow their colliders every physics step.
        Move();

        // Stays off until RunRegionFeaturesForCar has run.
        if (completeRegionFeaturesSetup)
        {
            RegionFeaturesForCar();
        }

        if (!PlatformCollider2) //2 platformda değilse  tousla hareket ettiriyoruz
        {
            TouchControlling();
        }
        else if (PlatformCollider2 && totalIsGrounded == 4)
        {
            // On the second platform, player input is ignored; once the grounded counter reads
            // four, every wheel gets a fixed 2000 torque and the velocity is set to 15 m/s along
            // x.
            for (int i = 0; i < wheelColliders.Length; i++)
            {
                wheelColliders[i].motorTorque = 2000;
            }

            rb.velocity = new Vector3(15, 0, 0);
        }

    }

    void Update()
    {
        // Timers tick in Update with frame time, while the wind logic that reads windDuringTimer
        // runs in FixedUpdate.
        TimerControlling();

        if (cameraChangedLerp) //arabaya explodedObj ile dokunulduysa yani çarpıldıysa kamera vs.
        {
            CameraLerp();
        }

        if (!controlPositionY) //y ye düşmüşse
        {
            ControllingPositionY();
        }

        if (runWaterEffect)
        {
            WaterEffect();
        }

        // Exactly one of the two sound methods runs each frame: pitch tracking until an end state
        // sets closeEngineSound, then a fade.
        if(closeEngineSound==false)
        {
            EngineSound();
        }
        else if(closeEngineSound)
        {
            CloseEngineSound();
        }

        // The Particles object is a sibling of the car, not a child, so it is moved to the car by
        // hand each frame.
        ParticlesParentGameObject.transform.position = transform.position;
    }

    private void SetWheelMeshLocalRotations() //mesh yapılarını kapatıp açıyorduk burda o mesh yapılarını tutuyoruz
    {
        wheelMeshLocalRotation = new Quaternion[wheelMeshes.Length];

        for (int i = 0; i < wheelMeshes.Length; i++)
            wheelMeshLocalRotation[i] = wheelMeshes[i].transform.localRotation;

    }

    public void Move()
    {
        for (int i = 0; i < wheelColliders.Length; i++) //meshleriin durum unu true ve falselerini sürekli mesh yapılarına yazdırıyoruz update yapayarak kesintisiz sürekli
        {
            Quaternion quat;
            Vector3 pos;
            // GetWorldPose gives the collider's suspension-adjusted position and spin, which are
            // copied onto the matching mesh.
            wheelColliders[i].GetWorldPose(out pos,out quat);
            wheelMeshes[i].transform.position = pos;
            wheelMeshes[i].transform.rotation = quat;
        }
    }
    private void CalculateSpeed()   //burada lerp ve speedle filan uğraşıyor- lerp: hızı düşürmek için kullanılır
    {
        // magnitude is in metres per second and the factors convert it, e.g. 10 m/s becomes 22.4
        // MPH or 36 KMH.
        car.speed = rb.velocity.magnitude;

        switch (speedTypeEnum)
        {
            case SpeedType.MPH:
                car.speed *= 2.2369363f;
                if (car.speed > car.maxVelocitySpeed)
                {
                    // Rescales the whole velocity vector, keeping its direction, so the total
                    // speed equals the cap converted back to m/s.
                    rb.velocity = car.maxVelocitySpeed / 2.2369363f * rb.velocity.normalized;
                }
                break;

            case SpeedType.KPH:
                car.speed *= 3.6f;
                // The "#0" format rounds to a whole number, so 36.6 shows as 37 KMH.
                speedText.text = car.speed.ToString("#0") + " KMH"; //kilomhours

                if (car.speed < 0)
                {
                    speedText.text = 0.ToString() + " KMH";
                }
                break;
        }

    }
    private void ApplyDrive()
    {
        thrustTorque = car.torque;
        rbVelocity = rb.velocity;
        // Called from FixedUpdate, where Time.deltaTime is the fixed step, so a 0.02 s step adds
        // 0.11 m/s per step, 5.5 m/s per second, on top of the wheel torque.
        rbVelocity.x += 5.5f * Time.deltaTime;
        rb.velocity = rbVelocity;


        for (int i = 0; i < wheelColliders.Length; i++)
        {

            wheelColliders[i].motorTorque = thrustTorque;
            // Clears the 2000 brake torque that LimitSpeed applies when the car was slow without
            // gas.
            wheelColliders[i].brakeTorque = 0;
        }
    }
    private void BrakeCar()  //buton basılmadığı zaman arabanın gitme değerini lerpler
    {
        for (int i = 0; i < wheelColliders.Length; i++)
        {
            // The easing sits inside the per-wheel loop, so it runs once per wheel collider each
            // step; with a 0.02 s step each pass closes 0.005 of the gap, e.g. 20 toward 10 gives
            // 19.95 after the first pass.
            if (rb.velocity.x > car.lowestVelocitySpeed)
            {
                rbVelocity = rb.velocity;
                rbVelocity.x = Mathf.Lerp(rbVelocity.x, car.lowestVelocitySpeed, Time.deltaTime / 4);
                rb.velocity = rbVelocity;
            }


        }
    }

    private void SetStartSpeed() //Velocity bir şeyin ya da nesnenin hızını etkiliyo, arabanın başlangıç hızı
    {
        rbVelocity = rb.velocity;
        rbVelocity.x = car.startVelocitySpeed;
        rb.velocity = rbVelocity;
    }
    private void LimitSpeed()                                   //bu fonksiyon arabanın hızın sınırlandırır, en fazla kaça giderse artık gitmemesi lazım onu belirler
    {
        // Only the x component is clamped, treating maxVelocitySpeed as m/s; y and z keep their
        // values, so jumps and falls are not limited.
        if (rb.velocity.x >= car.maxVelocitySpeed)
        {
            rbVelocity = rb.velocity;
            rbVelocity.x = car.maxVelocitySpeed;
            rb.velocity = rbVelocity;
        }

        // Below the floor with no gas held, the wheels get 2000 brake torque until ApplyDrive
        // releases them.
        if (rb.velocity.x < car.lowestVelocitySpeed && !gasClicking)
        {
            for (int i = 0; i < wheelColliders.Length; i++)
            {
                wheelColliders[i].motorTorque = 0;
                wheelColliders[i].brakeTorque = 2000;
            }
        }
    }

    private void AddFunctionGasButton() //gaz butonundaki bazı özellikleri ekliyor(pointer up down)
    {
        EventTrigger trigger = gasButton.GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback.AddListener((eventData) => { GasClick(); });
        trigger.triggers.Add(entry);

        EventTrigger.Entry entry2 = new EventTrigger.Entry();
        entry2.eventID = EventTriggerType.PointerUp;
        entry2.callback.AddListener((eventData) => { ExitGasButton(); });
        trigger.triggers.Add(entry2);
        // The trigger starts disabled, so pointer presses do nothing until the EventTrigger is
        // enabled again; the end-state handlers disable it the same way.
        trigger.enabled = false;
    }

    //----------------------------------------------
    private void GasClick() //ekranad basılı tutma varsa true olacak
    {
        gasClicking = true;
        
        if (!CarEngineStart) //arabanın motoru çalışmıyorsa çalıştır
        {
            // First press only: after a 3 second delay, PositionControlling runs every 3 seconds
            // and ends the game if the car moved less than one unit.
            InvokeRepeating("PositionControlling", 3, 3);
            CarEngineStart = true;
        }
    }

    private void ExitGasButton() //ekrandan elimizi çekmiş isek false yapar
    {
        gasClicking = false;
    }

    private void TouchControlling()
    {
        // Input only acts while the grounded counter reads four; in the air neither drive nor
        // easing runs.
        if (totalIsGrounded == 4)
        {
            if (gasClicking)
            {
                ApplyDrive();
            }
            else
            {
                BrakeCar();
            }
        }
    }

    //-------------------------------------------
    private void WheelsIsGroundedControlling() //her wheelcolideri arabanın bütün tekerleklerine verip hepsinin grounda değip değmediğini kontrol eder, worldun üstünde isGrounded!
    {
        // The counter caps at 4 and resets on any airborne wheel, and later grounded wheels in the
        // same pass count up again; with four colliders it reaches 4 only when all are grounded,
        // e.g. grounded, grounded, airborne, grounded gives 1.
        for (int i = 0; i < wheelColliders.Length; i++)
        {
            if (wheelColliders[i].isGrounded)
            {
                if (totalIsGrounded < 4)
                {
                    totalIsGrounded++;
                }
            }
            else
            {
                totalIsGrounded = 0;
            }
        }
    }
    //-------------------------------------------

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.tag == "platform" || (collision.transform.parent != null && collision.transform.parent.tag == "Brick")) //araba herhangi bir platformdan hareket etmiş mi ? ardından pzltf geçiş gerçekleşmiş mi?
        {
            // The star particles and sound play at most once per second through rndHitTimer, and
            // only after the engine has started and before the second platform.
            if (CarEngineStart && !PlatformCollider2 && rndHitTimer == 0)
            {
                rndParticleGameObject.Play();
                rndHitSound.Play();
                rndHitTimer = 1;
            }
        }

        // explosionAgainTimer blocks repeat hits for 0.7 s after a boom; TimerControlling snaps it
        // back to exactly 0 so this equality passes again.
        if (collision.gameObject.tag == "explodedObject" && explosionAgainTimer == 0)
        {
            // First explosion only: stops camera follow, freezes z, locks the gas button, starts
            // the camera's return to its start position and fades the engine.
            if (!CameraChanged)
            {
                smoothFollowScript.enabled = false;
                rb.constraints = RigidbodyConstraints.FreezePositionZ;
                gasButton.interactable = false;
                gasButton.GetComponent<EventTrigger>().enabled = false;

                cameraChangedLerp = true;
                closeEngineSound = true;
                CameraChanged = true;
            }

            // Runs for every qualifying contact, even when the object's own timer blocks a boom,
            // so the car passes through the object for a second.
            StartCoroutine(AgainEnabledCollider(collision.gameObject));

            ExplodedObjects explodedObj = collision.gameObject.GetComponent<ExplodedObjects>();

            // The object's own cooldown must also be zero, and the car's timer is set only when a
            // boom actually happens.
            if (explodedObj.ExplosionAgainTimer == 0)
            {
                explodedObj.Boom();

                if (explodedObj.GetComponent<ExplodedBirds>() == null) //kuş çarpışmalarında araba iki defa patlamasın
                {
                    CarBoom();
                }
                explosionAgainTimer = 0.7f;
            }
        }

        if (collision.gameObject.name == "platform2Collider")
        {
            // Switches FixedUpdate to the fixed-speed drive, stops the stall check and undoes mass
            // changes from end states.
            PlatformCollider2 = true;
            CancelInvoke("PositionControlling");
            rb.mass = startMass;
        }

        if (collision.gameObject.name == "FailedFinishCollider" && !collisionFailedFinish) //yarıssız yani arabada dur komutu
        {
            // The collider's own AudioSource plays, and collisionFailedFinish limits this to the
            // first contact.
            collision.gameObject.GetComponent<AudioSource>().Play();
            FailedFinishCollision();
        }

        // These checks are separate ifs, so one collider can match several, e.g. a child of a
        // Brick triggers both the star effect and BrickCollision.
        if (collision.transform.parent != null && collision.transform.parent.tag == "Brick" && !brickCollision)
        {
            BrickCollision();
        }

        // runWaterEffect is set at the start of WaterCollision, so repeat water contacts do not
        // restart it.
        if (collision.gameObject.name == "Water" && !runWaterEffect)
        {
            closeEngineSound = true;
            collision.gameObject.GetComponent<AudioSource>().Play();
            StartCoroutine(WaterCollision(collision.gameObject));
        }
    }

    private IEnumerator AgainEnabledCollider(GameObject colliderObject)
    {
        Collider[] collisionObjectCollider = colliderObject.GetComponents<Collider>();
        // The car body collider is the first child of the chassis child; collisions with every
        // collider on the object are ignored for one second.
        Collider carBodyCollider = transform.FindChild("chassis").GetChild(0).GetComponent<Collider>();

        for (int i = 0; i < collisionObjectCollider.Length; i++)
        {
            Physics.IgnoreCollision(carBodyCollider, collisionObjectCollider[i]);
        }

        //FIZIKSEL NESNENIN KENDINE ÇARPTIĞI DURUM KONTROL EDİLİYOR
        yield return new WaitForSeconds(1f);
        // The object may be destroyed during the wait, so it is checked before restoring;
        // colliders disabled in the meantime are skipped.
        for (int i = 0; i < collisionObjectCollider.Length; i++)
        {
            if (colliderObject != null)
                if (collisionObjectCollider[i].enabled == true && carBodyCollider.enabled == true)
                    Physics.IgnoreCollision(carBodyCollider, collisionObjectCollider[i], false);
        }
    }

    private void CarBoom()
    {
        explosionParticleGameObject.Play();

        // Float Random.Range can return either bound, so equal min and max give a fixed value.
        float force = Random.Range(explosionForceMin, explosionForceMax);
        float radius = Random.Range(explosionRadiusMin, explosionRadiusMax);

        // Centred on the car itself; upwardsModifier lowers that centre, tilting the push upward.
        rb.AddExplosionForce(force, transform.position, radius, upwardsModifier, forceMode);//yukarısı fizik
    }

    private void TimerControlling()
    {
        if (explosionAgainTimer > 0)
            explosionAgainTimer -= Time.deltaTime;
        else
            explosionAgainTimer = 0;

        // The wind timer uses -1 to mean waiting for a grounded reset: values above 0 count down,
        // an overshoot into (-1, 0) becomes 0, and -1 is left alone, e.g. 0.01 minus a 0.02 frame
        // gives -0.01, which becomes 0.
        if (windDuringTimer > 0)
            windDuringTimer -= Time.deltaTime;
        else if (windDuringTimer > -1 && windDuringTimer < 0)
            windDuringTimer = 0;

        // rndHitTimer gives the star effect a one-second cooldown.
        if (rndHitTimer > 0)
            rndHitTimer -= Time.deltaTime;
        else
            rndHitTimer = 0;


    }
    private void CameraLerp()
    {
        // MoveTowards moves at most 12 units per second and lands exactly on the target, so the
        // equality below ends the lerp.
        Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, screenRatioScript.CameraStartPos, Time.deltaTime * 12);

        if (Camera.main.transform.position == screenRatioScript.CameraStartPos)
        {
            cameraChangedLerp = false;
        }
    }
    private void ControllingPositionY()
    {
        // Once local y falls below -80, the car is frozen as kinematic and this check stops for
        // good.
        if (transform.localPosition.y < -80)
        {
            rb.isKinematic = true;
            rb.velocity = Vector3.zero;
            controlPositionY = true;
        }
    }

    private void RegionFeaturesForCar()
    {
        if(regionfeaturestype==RegionFeaturesType.Wind)
        {
            // Airborne with the timer at -1 arms a 1.75 s gust; the timer is still exactly 1.75 on
            // this step, so wind starts once TimerControlling has counted it down.
            if(totalIsGrounded==0 && windDuringTimer==-1) //grounddayken zaten rüzgar çarpmıyorsa
            {
                windDuringTimer = 1.75f;
            }

            // A grounded reading sets -1, so each airborne spell gets one gust; a finished gust
            // leaves the timer at 0, which cannot re-arm until the car lands.
            if(totalIsGrounded>0)
            {
                windDuringTimer = -1;
                windParticleGameObject.emit=false;
            }

            // Force is applied while the countdown is strictly between 0 and 1.75 and the counter
            // reads 0, about 1.75 seconds after leaving the ground.
            if(windDuringTimer>0 && windDuringTimer < 1.75f && totalIsGrounded==0)
            {
                WindForCar();
                windParticleGameObject.emit = true; //grounddan çıkınca dalga efekti başlat
            }
            else
            {
                windParticleGameObject.emit = false;
            }

        }
    }

    public void RunRegionFeaturesForCar()
    {
        if (regionfeaturestype == RegionFeaturesType.Wind)
        {
            WindDirectionImage = GameObject.Find("WindDirectionImage").GetComponent<Image>();
            // The 360 scaling cancels out in normalization, so only the ratio of the two random
            // values sets the direction.
            float randomRangeX = Random.Range(-1f, 1f);
            float randomRangeY = Random.Range(-1f, 1f);

            direction1 = new Vector2(randomRangeX * 360, randomRangeY * 360);
            direction1 = direction1.normalized;

            // Vector2.Angle is unsigned, 0 to 180, so a negative y is mirrored into 180 to 360,
            // e.g. (0, -1) gives 90, then 270.
            float directionAngle = Vector2.Angle(direction1, Vector2.right);
            // The integer overload excludes the upper bound, giving 10 to 49.
            windPower = Random.Range(10, 50);

            if (randomRangeY < 0) 
            {
                directionAngle = 360 - directionAngle;
            }

            WindDirectionImage.transform.eulerAngles = new Vector3(0, 0, directionAngle);
            // The arrow image widens with strength, from 35 to 74.
            WindDirectionImage.rectTransform.sizeDelta = new Vector2(windPower + 25,WindDirectionImage.rectTransform.sizeDelta.y);

            windParticleGameObject.transform.localEulerAngles = new Vector3(windParticleGameObject.transform.localEulerAngles.x, windParticleGameObject.transform.localEulerAngles.y, directionAngle);

        }
        // Set for any region type, which enables RegionFeaturesForCar in FixedUpdate.
        completeRegionFeaturesSetup = true;
    }


    private void WindForCar()
    {
        // With the default force mode, mass reduces the effect; e.g. power 40 and a 0.02 s step
        // give a force of 20 along the wind direction each step.
        rb.AddForce(direction1 * windPower * 25 * Time.deltaTime);
    }

    private void FailedFinishCollision()
    {
        gasButton.interactable = false;
        gasButton.GetComponent<EventTrigger>().enabled = false;
        // Slower, centred camera follow for the ending, the same as in BrickCollision and
        // WaterCollision.
        smoothFollowScript.dampTime = 0.7f;
        smoothFollowScript.ViewportToWorldPointXValue = 0.5f;

        for (int i = 0; i < wheelColliders.Length; i++)
        {
            wheelColliders[i].motorTorque = 0;
        }
        // A heavier body, undone through startMass only if platform2Collider is reached.
        rb.mass = 200;

        collisionFailedFinish = true;
    }

    private void BrickCollision()
    {
        gasButton.interactable = false;
        gasButton.GetComponent<EventTrigger>().enabled = false;
        // Set first so the OnTriggerEnter check runs this only once.
        brickCollision = true;

        for (int i = 0; i < wheelColliders.Length; i++)
        {
            wheelColliders[i].motorTorque = 0;
        }

        smoothFollowScript.dampTime = 0.7f;
        smoothFollowScript.ViewportToWorldPointXValue = 0.5f;
        rb.mass = 200;
    }

    private IEnumerator WaterCollision(GameObject collisionObject)
    {
        runWaterEffect = true;
        splashParticleGameObject.Play();
        // Re-parented to the water so the splash stays where the car entered instead of following
        // the Particles object.
        splashParticleGameObject.transform.SetParent(collisionObject.transform);
        // Mass and angular drag change together with the uplift that WaterEffect applies each
        // frame.
        rb.mass = 550;
        rb.angularDrag = 1;

        smoothFollowScript.dampTime = 0.7f;
        smoothFollowScript.ViewportToWorldPointXValue = 0.5f;

        for (int i = 0; i < wheelColliders.Length; i++)
        {
            wheelColliders[i].motorTorque = 0;
            wheelColliders[i].brakeTorque = 1000;
        }

        // After three seconds the game ends, unless the car has reached the second platform by
        // then.
        yield return new WaitForSeconds(3);

        if (!PlatformCollider2)
        {
            gameManager.CallOnFinishedGame();
        }
    }

    private void WaterEffect()
    {
        //http://answers.unity3d.com/questions/20497/defying-gravity-when-entering-water.html

        int floatHeight = 90;
        // Uplift falls linearly with height: factor = 1 - (y - 90) / 30, so y 90 gives 1, y 120
        // gives 0 and no force, and y 60 gives 2.
        int underwaterDrag = 30;
        float underwaterAngularDrag = 4; //7 çok zıplıyor 3 hız kesmiyor

        float buoyancyFactor = 0;

        Vector3 originPointPosition = Vector3.zero;
        Vector3 actionPoint = transform.position + transform.TransformDirection(originPointPosition);
        buoyancyFactor = 1.0f - (actionPoint.y - floatHeight) / underwaterDrag; //underwaterDrag suyun içine girdiği mesafe

        if (buoyancyFactor > 0.0f)
        {
            // Gravity is negated to point up, and the factor drops by four times the vertical
            // velocity, e.g. rising at 1 m/s lowers it by 4, damping the bobbing.
            Vector3 uplift = -Physics.gravity * (buoyancyFactor - rb.velocity.y * underwaterAngularDrag);
            // Applied at the car's position, since the offset is zero, and scaled by 2000 times
            // frame time.
            rb.AddForceAtPosition(uplift * 2000 * Time.deltaTime, actionPoint);
        }
    }

    private void PositionControlling()
    {
        // Called every 3 seconds after the first gas press; less than one unit of travel since the
        // last call counts as stuck and ends the game.
        if (Vector3.Distance(transform.position, lastCarPosition) < 1)
        {
            gameManager.CallOnFinishedGame();
        }
        else
            lastCarPosition = transform.position;
    }

    private void SetupCarVisual()
    {
        // Integer Random.Range excludes the upper bound, so the indices stay inside each array.
        int randomMeshFilter = Random.Range(0, carMeshes.Length);
        int rndMaterialRange = Random.Range(0, carMaterials.Length);

        carBodyMeshGameObject.GetComponent<MeshFilter>().mesh = carMeshes[randomMeshFilter];
        carBodyMeshGameObject.GetComponent<MeshRenderer>().sharedMaterial = carMaterials[rndMaterialRange];
    }

    private void EngineSound()
    {
        // Rounded x velocity divided by 10, then times 1.4, sets the target pitch, e.g. 10 m/s
        // aims at 1.4; pitch eases toward it and is kept within 0.5 to 1.5.
        float velocity=Mathf.Round(rb.velocity.x)*5/50f;
        engineSound.pitch = Mathf.Lerp(engineSound.pitch, velocity * 1.4f, Time.deltaTime/2);

        if (engineSound.pitch < 0.5f)
        {
            engineSound.pitch = 0.5f;
        }
        else if(engineSound.pitch>1.5f)
        {
            engineSound.pitch = 1.5f;
        }
    }
    private void CloseEngineSound()
    {
        // Each frame moves pitch and volume 0.85 times deltaTime of the way to zero, about 1.4
        // percent at 60 frames per second.
        engineSound.pitch = Mathf.Lerp(engineSound.pitch, 0, Time.deltaTime*0.85f);
        engineSound.volume = Mathf.Lerp(engineSound.volume, 0, Time.deltaTime*0.85f);
    }
}
