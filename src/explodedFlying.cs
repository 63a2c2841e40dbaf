/*
 * Variant of ExplodedObjects for flying objects. Its methods are declared virtual again without
 * override, so they hide the base ones. Calls through an explodedFlying reference run these
 * methods, and calls through an ExplodedObjects reference run the base versions. This Boom only
 * applies the explosion force and plays the particle system; it neither sets ExplosionAgainTimer
 * nor shakes the camera. The score-text methods repeat the base logic and act on the base class's
 * properties.
 */
using UnityEngine;

public class explodedFlying : ExplodedObjects {
	/// <summary>
	/// Full-path hash of "Base Layer.End", exposed as ScoreTextAnimExitHashFlying.
	/// </summary>
	private int scoreTextAnimExitHashFlying = Animator.StringToHash("Base Layer.End");
	private bool startScoreAnimFlying;

	public Particle ExplosionParticleFlying { get; set; }
	public float ExplosionForceFlying { get; set; }
	public Vector3 ExplosionPositionFlying { get; set; }
	public float ExplosionRadiusFlying { get; set; }
	public float UpwardsModifierFlying { get; set; }
	public ForceMode ModeFlying { get; set; }
	public float ExplosionForceMinFlying { get; set; }
	public float ExplosionForceMaxFlying { get; set; }
	public float ExplosionRadiusMinFlying { get; set; }
	public float ExplosionRadiusMaxFlying { get; set; }
	public Rigidbody rbFlying { get; set; }
	public TextMesh scoreTextMeshFlying { get; set; }
	public Vector3 scoreTextStartPosFlying { get; set; }
	public Color scoreTextStartColorFlying { get; set; }
	public Animator scoreTextAnimFlying { get; set; }
	public AnimatorStateInfo scoreTextAnimStateInfoFlying{ get; set; }

	public int ScoreTextAnimExitHashFlying {
		get { return scoreTextAnimExitHashFlying; }
		set { scoreTextAnimExitHashFlying = value; }
	}

	public bool StartScoreAnimFlying {
		get { return startScoreAnimFlying; }
		set { startScoreAnimFlying = value; }
	}

	public virtual void Boom(){
		rb.AddExplosionForce(ExplosionForce,ExplosionPosition,ExplosionRadius,UpwardsModifier,Mode);
		// Same lookup as the base: the rigidbody's parent must have an "Other" child whose first
		// child has a ParticleSystem.
		rb.transform.parent.FindChild("Other").GetChild(0).GetComponent<ParticleSystem>().Play();
	}

	public virtual void AnimScoreText(int point){
		scoreTextMesh.text = " + " + point.ToString();
		if(scoreTextAnim.transform.parent.parent.name == "Other"){
			scoreTextAnim.transform.parent.transform.parent = scoreTextAnim.transform.parent.parent.parent;
		}
		scoreTextAnim.SetTrigger("AnimationStart");
		// Sets StartScoreAnim one second later through the private method below.
		Invoke("setStartScoreAnim",1f);
	}

	private void setStartScoreAnim(){
		StartScoreAnim = true;
	}

	public virtual void ClearScoreText(){
		if(scoreTextAnim.transform.parent.parent.name != "Other"){
			// Returns the holder under "Other" before its position and colour are reset.
			scoreTextAnim.transform.parent.transform.parent = scoreTextAnim.transform.parent.parent.FindChild("Other").transform;
		}
		StartScoreAnim = false;
		scoreTextMesh.text = null;
		scoreTextAnim.transform.parent.localPosition = new Vector3(0,0,0);
		scoreTextMesh.transform.position = new Vector3(scoreTextMesh.transform.position.x,scoreTextStartPos.y,scoreTextMesh.transform.position.z);
		scoreTextMesh.GetComponent<MeshRenderer>().material.color = scoreTextStartColor;
	}
}
