/*
 * Tracks the character's energy, capped at MAX_ENERGY = 4, and destroys it when the energy runs
 * out. Hitting a yello_wall or enemy_spider costs one point and knocks the body away along the
 * axis opposite the contact. A saw found by the overlap check each physics step costs two points,
 * with a 0.5 s cooldown, and a ray_kill trigger drains all energy. In hard mode
 * (Properties.modeHigh) any saw hit is fatal. Destruction spawns an explosion and a GuyParts
 * object to scatter pieces, locks pause and shakes the camera; touching finish_level instead
 * removes the character and starts the exit through GoNextLevel.
 */
using UnityEngine;
using Quantized.Game;

public class GuyHits : MonoBehaviour
{
	public static readonly int MAX_ENERGY = 4;
	public GameObject explose;
	public GameObject explodeParts;
	
	public GameObject sparks;
	public CameraShake cShake;
	
	
	public int energy = MAX_ENERGY;
	private float sawColli;
	
	public GameObject hitSaw;
	
	
	private bool isHard;
		
	public void OnCollisionEnter(Collision c)
	{
		string tag = c.gameObject.tag;
		bool forceFlag = false;
		
		// Hands and bullets are ignored before any contact data is read.
		if(tag == Tags.guy_hand || tag == Tags.bullet)
			return;
		
		Vector3 cPoint = Vector3.zero;
		Vector3 dir = Vector3.zero;
		
		if(tag == Tags.yello_wall || tag == Tags.enemy_spider)
		{
			// The unit direction from the body's centre to the first contact point.
			cPoint = (c.contacts[0].point - transform.position).normalized;
			
			dir = FindForceDirection(cPoint);
			
			energy--;
			forceFlag = true;
		}
		
		// This is also reached with any other non-ignored tag, so a collision while energy is
		// already at or below 0 destroys the guy with a zero direction.
		if( energy <= 0 && gameObject != null)
		{
			DestroyGuy(c.contacts[0].point, cPoint);
		}
		else if(forceFlag) 
		{
			rigidbody.AddForce(dir * 10, ForceMode.VelocityChange);
			GameObject go = Instantiate(sparks, c.contacts[0].point, Quaternion.identity) as GameObject;
			go.SetActive(true);
			Destroy(go, 2);
		}
	}
	
	public void OnTriggerEnter(Collider c)
	{
		if(c.tag == Tags.finish_level)
		{
			
			// The position read below is still valid because Destroy only takes effect at the end
			// of the frame.
			SendMessage("DestroyCathPoints");
			
			Destroy(gameObject);
			GameObject.FindWithTag(Tags.guy_config).SendMessage("GoNextLevel", transform.position);
			GameObject go = GameObject.FindWithTag(Tags.time_stat);
			
			if(go != null)
				go.SendMessage("StopCount");
			
			GameObject.FindWithTag(Tags.pause).SendMessage("LockPause");
			
		}
		else if(c.tag == Tags.ray_kill)
		{
			takeAllEnery();
		}
	}
	
	/// <summary>
	/// Picks the world axis closest to relative and returns its opposite. For example, (0.8,0.6,0)
	/// is about 36.9° from right and 53.1° from up, so the result is left. An exact tie such as
	/// (1,1,0) matches no strict branch and falls through to up.
	/// </summary>
	public static Vector3 FindForceDirection(Vector3 relative)
	{
		float pu = Vector3.Angle(relative, Vector3.up);
		float pl = Vector3.Angle(relative, Vector3.left);
		float pr = Vector3.Angle(relative, Vector3.right);
		float pd = Vector3.Angle(relative, Vector3.down);
		
		if(pl < pu && pl < pr && pl < pd)
		{
			return Vector3.right;
		}
		else if(pr < pl && pr < pu && pr < pd)
		{
			return Vector3.left;
		}
		else if(pu < pl && pu < pr && pu < pd)
		{
			return Vector3.down;
		}
		else
		{
			return Vector3.up;
		}
	}
	
	public void Start()
	{
		isHard = Properties.modeHigh;
	}
	
	public void FixedUpdate()
	{
		Vector3 cPoint = Vector3.zero;
		
		CapsuleCollider c = collider as CapsuleCollider;
		
		// Only a capsule collider is checked, with a radius of 1.5 times its own, and never while
		// the sawColli cooldown is running.
		if(c != null && sawColli <= 0)
		{
			
			Collider[] cols = Physics.OverlapSphere(transform.position, c.radius * 1.5f);
			for(int i=0,L=cols.Length; i<L; ++i)
			{
				if(cols[i] != null && cols[i].tag == Tags.saw)
				{
					energy -= 2;
					
					if( (isHard || energy <= 0) && gameObject != null)
					{
						if(isHard) energy = 0;
						DestroyGuy(transform.position, cPoint);
					}
					else 
					{
						GetComponent<Guy>().MakeJump(hitSaw); // jump
						sawColli = 0.5f;
					}
					// Leaving the loop means several overlapping saws still cost only one hit per
					// check.
					break;
				}
			}
		}
		
		if(sawColli > 0)
			sawColli -= Time.deltaTime;	
	}
	
	/// <summary>
	/// The energy parameter hides the field; a call with (v, 2) pushes the body and then takes 2
	/// points.
	/// </summary>
	public void HitForce(Vector3 v, int energy)
	{
		rigidbody.AddForce(v * 10, ForceMode.VelocityChange);
		GameObject go = Instantiate(sparks, transform.position, Quaternion.identity) as GameObject;
		go.SetActive(true);
		Destroy(go, 2);
		
		TakeEnery(energy);
	}
	
	private void DestroyGuy(Vector3 p, Vector3 direction)
	{
		SendMessage("DestroyCathPoints");
		GameObject.FindWithTag(Tags.pause).SendMessage("LockPause");
		
		GameObject go = Instantiate(explose, transform.position + Vector3.back, transform.rotation) as GameObject;
		go.SetActive(true);
		
		Destroy(go, 2);
		
		GameObject goP = new GameObject("parts [instance]", typeof(GuyParts));
		goP.transform.position = transform.position;
		goP.transform.rotation = transform.rotation;
		
		GuyParts gp = goP.GetComponent<GuyParts>();
		// The scatter origin sits half a unit back along direction from p, so with Vector3.up it
		// lies 0.5 below the point.
		gp.positionOfExplodeParts = p - direction * 0.5f;
		gp.explodeParts = explodeParts;
		Destroy(goP, 3);
		
		Destroy(gameObject);
		
		if(cShake != null)
			cShake.Shake();
	}

	/// <summary>
	/// Clamps only the top, so energy 3 plus 2 gives 4; a negative amount can push energy down
	/// without destroying the guy.
	/// </summary>
	public void addEnergy(int i)
	{
		energy += i;
		if(energy > MAX_ENERGY) 
			energy = MAX_ENERGY;
	}
	
	public void SparkHit()
	{
		TakeEnery();
	}
	
	public void takeAllEnery()
	{
		// Passing the current energy brings a positive value to exactly 0.
		TakeEnery(energy);
	}
	
	public void TakeEnery(int val = 1)
	{
		// Energy at zero or below means the character is already gone, which stops a second destruction.
		if(energy <= 0) return;
		
		energy -= val;
		// Destroy takes effect at the frame's end, so within a frame the energy guard above, not this check, stops a second destruction.
		if(energy <= 0 && gameObject != null)
		{
			DestroyGuy(transform.position, Vector3.up);
		}
	}
}
