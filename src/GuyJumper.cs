/*
 * Pushes the parent body off nearby surfaces. MakeJump casts 18 rays of length 1 around the Z axis
 * at 20° steps, skipping trigger colliders tagged not_shoot_wall or Untagged. It averages the
 * first and last hit into a point and a normal, gives the parent an impulse of FORCE_POWER there,
 * and pushes touched movable bodies the other way. A 0.35 s lock, counted down in Update, spaces
 * the jumps. MakeJumpSaw runs the same sweep with range 2 for saws only and sets the parent's
 * velocity instead.
 */
using UnityEngine;
using System.Collections.Generic;
using Quantized.Game;

public class GuyJumper  : MonoBehaviour
{
	public GameObject jumpView;
	public static readonly float FORCE_POWER = 55;
	
	private float lockTime;
	
	public void Start()
	{
		lockTime = 0.0f;
	}
	
	public void Update()
	{
		if(lockTime > 0.0f)
		{
			lockTime -= Time.deltaTime; 
			return;
		}
	}
	
	private void ReactionForce(LinkedList<RaycastHit> hitList)
	{
		foreach(RaycastHit hit in hitList)
		{
			string tag = hit.collider.tag;
			if(tag == Tags.enemy_friendly || tag == Tags.moving_physic_obj)//	добавляем дополнительный вектор
				hit.rigidbody.AddForceAtPosition(hit.normal * -(FORCE_POWER*0.1f), hit.point, ForceMode.Impulse);
		}
	}
	
	public void MakeJump()
	{
		if(lockTime > 0.0f) return;
		
		
		lockTime = 0.35f;
	
		LinkedList<RaycastHit> hitList = new LinkedList<RaycastHit>();
		RaycastHit hit;
		Vector3 v = Vector3.left;
		
		// The angles 0, 20, …, 340 give 18 rays, a full circle starting from world left.
		for(int i=0; i<=340; i+=20)//340
		{
			if(Physics.Raycast(transform.position,v, out hit, 1f)) 
			{
				string tag = hit.collider.tag;
				bool trigger = hit.collider.isTrigger;
			
				if(!((tag == Tags.not_shoot_wall || tag == "Untagged") && trigger)) 
					hitList.AddFirst(hit);  
			}
			v = Quaternion.AngleAxis(20, Vector3.forward) * v;
		}
		
		if(hitList.Count > 0)
		{
			// AddFirst puts the latest hit first, so only the two ends of the sweep are averaged;
			// normals (1,0,0) and (0,1,0) give (0.5,0.5,0), about 0.71 long, which scales the
			// impulse to roughly 39.
			Vector3 fPoint = Vector3.Lerp( hitList.First.Value.point, hitList.Last.Value.point, 0.5f);
			Vector3 fNorm = Vector3.Lerp(hitList.First.Value.normal, hitList.Last.Value.normal, 0.5f);
		
			Jump(fPoint, fNorm);
			ReactionForce(hitList);
		}
	}
	
	public void MakeJumpSaw(GameObject hitSaw)
	{
		LinkedList<RaycastHit> hitList = new LinkedList<RaycastHit>();
		RaycastHit hit;
		Vector3 v = Vector3.left;
		
		for(int i=0; i<=340; i+=20)//340
		{
			if(Physics.Raycast(transform.position,v, out hit, 2f))
			{
				string tag = hit.collider.tag;
			
				if(tag == Tags.saw) 
					hitList.AddFirst(hit); 
			}
			v = Quaternion.AngleAxis(20, Vector3.forward) * v;
		}
		
		if(hitList.Count > 0)
		{
			Vector3 fPoint = Vector3.Lerp( hitList.First.Value.point, hitList.Last.Value.point, 0.5f);
			Vector3 fNorm = Vector3.Lerp(hitList.First.Value.normal, hitList.Last.Value.normal, 0.5f);
			
			Transform target = transform.parent;
			if(target != null)
			{
				// Setting the velocity replaces the body's current motion rather than adding to
				// it.
				target.rigidbody.velocity = fNorm * 10;
			}
			
			GameObject go = Instantiate(hitSaw, transform.position, Quaternion.identity) as GameObject;
			go.SetActive(true);
			Destroy(go, 2);
		}
	}
	
	private void Jump(Vector3 a, Vector3 b)
	{
		Transform target = transform.parent;
		
		if(target != null)
		{
			target.rigidbody.AddForceAtPosition(b * FORCE_POWER, a, ForceMode.Impulse);
			// In hard mode every jump costs the parent one energy point, and DontRequireReceiver
			// lets this pass quietly if no receiver exists.
			if(Properties.modeHigh)
				target.SendMessage("TakeEnery", 1, SendMessageOptions.DontRequireReceiver);
		}
		
		GameObject go = Instantiate(jumpView, transform.position, Quaternion.identity) as GameObject;
		go.SetActive(true);
		Destroy(go, 2);
	}
}
