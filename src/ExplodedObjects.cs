/*
 * Base behaviour for objects that blow apart and show a floating score. Boom pushes the rigidbody
 * with an explosion force, plays the particle system under the parent's "Other" child, stores its
 * duration in ExplosionAgainTimer and starts a camera shake. AnimScoreText lifts the score text's
 * holder out of "Other" and animates it, and ClearScoreText puts it back and restores its position
 * and colour.
 */
using UnityEngine;

public abstract class ExplodedObjects: MonoBehaviour {
	private int scoreTextAnimExitHash = Animator.StringToHash("Base Layer.End");
	private bool startScoreAnim;
	private GameManager GameMan;

	public Particle ExplosionParticle { get; set; }
	public float ExplosionForce { get; set; }
	public Vector3 ExplosionPosition { get; set; }
	public float ExplosionRadius { get; set; }
	public float UpwardsModifier { get; set; }
	public ForceMode Mode { get; set; }
	public float ExplosionForceMin { get; set; }
	public float ExplosionForceMax { get; set; }
	public float ExplosionRadiusMin { get; set; }
	public float ExplosionRadiusMax { get; set; }
	public Rigidbody rb { get; set; }
	public string ExplodedTypeName { get; set; }
	public float ExplosionAgainTimer { get; set; }
	public TextMesh scoreTextMesh { get; set; }
	public Vector3 scoreTextStartPos { get; set; }
	public Color scoreTextStartColor{ get; set; }
	public Animator scoreTextAnim { get; set; }
	public AnimatorStateInfo scoreTextAnimStateInfo{ get; set; }
	
	public int ScoreTextAnimExitHash {
		get { return scoreTextAnimExitHash;}
		set { scoreTextAnimExitHash = value; }
	}

	public bool StartScoreAnim {
		get { return startScoreAnim;}
		set { startScoreAnim = value; }
	}

	public virtual void Boom(){
		GameMan = GameObject.Find("GameManager").GetComponent<GameManager>();
		rb.AddExplosionForce(ExplosionForce,ExplosionPosition,ExplosionRadius,UpwardsModifier,Mode);
		// Expects the rigidbody's parent to have a child named "Other" whose first child carries
		// the ParticleSystem.
		ParticleSystem objectParticle = rb.transform.parent.FindChild("Other").GetChild(0).GetComponent<ParticleSystem>();
		ExplosionAgainTimer = objectParticle.duration;
		objectParticle.Play();
		CameraShaker(objectParticle);
	}

	private void CameraShaker(ParticleSystem objectParticle){
		CameraShake cameraShake = Camera.main.gameObject.GetComponent<CameraShake>();
		if(!cameraShake.Shake){
			cameraShake.Shake = true;
			// A shake starts only when none is running, so overlapping explosions do not extend
			// it; a 1.5 s particle gives a 2 s shake.
			cameraShake.Duration = objectParticle.duration + 0.5f;
		}
	}

	public virtual void AnimScoreText(int point){
		scoreTextMesh.text = " + " + point.ToString();
		if(scoreTextAnim.transform.parent.parent.name == "Other"){
			scoreTextAnim.transform.parent.transform.parent = scoreTextAnim.transform.parent.parent.parent;
		}
		scoreTextAnim.SetTrigger("AnimationStart");
		// StartScoreAnim turns true one second after the trigger, through the private method
		// below.
		Invoke("setStartScoreAnim",1f);
	}

	private void setStartScoreAnim(){
		StartScoreAnim = true;
	}

	public virtual void ClearScoreText(){
		if(scoreTextAnim.transform.parent.parent.name != "Other"){
			// Moves the holder back under the "Other" child of its current parent, which undoes
			// the move made in AnimScoreText.
			scoreTextAnim.transform.parent.transform.parent = scoreTextAnim.transform.parent.parent.FindChild("Other").transform;
		}
		StartScoreAnim = false;
		scoreTextMesh.text = null;
		scoreTextAnim.transform.parent.localPosition = new Vector3(0,0,0);
		scoreTextMesh.transform.position = new Vector3(scoreTextMesh.transform.position.x,scoreTextStartPos.y,scoreTextMesh.transform.position.z);
		scoreTextMesh.GetComponent<MeshRenderer>().material.color = scoreTextStartColor;
	}
}
