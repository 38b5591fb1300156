/*
 * Moves a projectile at a fixed speed along a stored heading, in one of three modes. FixedUpdate
 * ticks the grace timers, steers a missile toward the object tagged Tags.guy, and expires a bounce
 * shot after liveTime. OnCollisionEnter either reflects a bounce shot or ends the shot through
 * DestroyMe, which asks throwGate to fire again.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	public Type type = Bullet.Type.bullet;
	public GameObject throwGate;

	//Bullet
	public GameObject explode;
	public GameObject hitParticle;
	Transform m_tme;
	Rigidbody m_rme;

	//Missle
	public float speed = 2;
	public float speedRot = 1.2f;
	Transform m_guy;

	//Bounce
	public float liveTime = 5;

	float m_noCollideTime;
	float m_noAttackTime;
	bool m_isDestroy;

	Quaternion m_currentRotation;

	public enum Type { missle, bullet, bounce }

	public void OnDrawGizmos(){
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(transform.position, 0.15f);
	}

	public void Start () {
		m_tme = transform;
		m_rme = rigidbody;

		m_currentRotation = m_tme.rotation;
		// For 0.35 s only the guy can register a hit, and for 0.2 s a missile does not turn.
		m_noCollideTime = 0.35f;
		m_noAttackTime = 0.2f;

		GameObject gGuy = GameObject.FindWithTag(Tags.guy);
		if(gGuy != null)
			m_guy = gGuy.transform;

		// A plain bullet never changes m_currentRotation, so with rotation frozen it flies
		// straight along its spawn heading.
		if (type == Bullet.Type.bullet) {
						m_rme.constraints = m_rme.constraints 
								| RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX
								| RigidbodyConstraints.FreezeRotationY;
				}
	}

	public void FixedUpdate () {
		if(m_noCollideTime > 0)
			m_noCollideTime -= Time.deltaTime;

		if(m_noAttackTime > 0)
			m_noAttackTime -= Time.deltaTime;

		if (type == Type.missle) {
			if (m_noAttackTime <= 0) {
						if (m_guy != null) {
								// The heading eases toward the rotation whose x axis points at the
								// guy. With speedRot 1.2 and a 0.02 s step, the blend factor is
								// 0.048. The heading is read before the turn, so velocity follows
								// the previous step's heading.
								m_currentRotation = m_tme.rotation;
								m_tme.rotation = Quaternion.Lerp (m_currentRotation, Quaternion.FromToRotation (Vector3.right, m_guy.position - m_tme.position), Time.deltaTime * speedRot * 2);
						} else {
								m_rme.constraints = m_rme.constraints 
										| RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX
										| RigidbodyConstraints.FreezeRotationY;
						}
				}
		}

		if (type == Type.bounce) {
						liveTime -= Time.deltaTime;
						if (liveTime <= 0) {
								DestroyMe ();
								return;
						}
				}

		// Velocity is rewritten every step from the stored heading, so impulses from contacts
		// never bend the course.
		m_rme.velocity = m_currentRotation * Vector3.right * speed;
	}

	public void OnCollisionEnter(Collision c){
		if (m_isDestroy) return;
		string tag = c.gameObject.tag;

		// Hits from guy_parts are always ignored.
		if ((m_noCollideTime > 0 && tag != Tags.guy) || tag == Tags.guy_parts) {
				return;
		}

		if (type == Type.bounce) {
			ContactPoint[] contactes = c.contacts;
			// Averages the first and last contact normals, takes the in-plane tangent (normal ×
			// forward), and mirrors the incoming relative velocity with that tangent as the
			// reflection normal.
			Vector3 normal = Vector3.Lerp(contactes[0].normal, contactes[contactes.Length - 1].normal, 0.5f);
			Vector3 velocity = c.relativeVelocity.normalized;
			Vector3 rotationVector = Vector3.Cross(normal, Vector3.forward).normalized;
			Vector3 directionNew = Vector3.Reflect(velocity, rotationVector).normalized;

			m_rme.Sleep();
			m_currentRotation = Quaternion.FromToRotation(Vector3.right, directionNew);
			m_rme.rotation = m_currentRotation;
			
			m_noCollideTime = 0.15f;

			if(tag == Tags.guy || tag == Tags.enemy_friendly || tag == Tags.box_laser_kill){
				DestroyMe();
			}else{
				if(hitParticle != null){
					var g = Instantiate(hitParticle, m_tme.position, Quaternion.identity) as GameObject;
					g.SetActive(true);
					Destroy(g, 2f);
				}
			}
		} else {
				// Hitting the guy pushes it along the bullet-to-guy direction with strength 2; the
				// guy must carry GuyHits.
				if (m_tme != null && c.gameObject.tag == Tags.guy) {
						c.gameObject.GetComponent<GuyHits> ().HitForce ((c.transform.position - m_tme.position).normalized, 2);
				}
				DestroyMe ();
		}
	}

	/// <summary>
	/// The m_isDestroy guard stops a second explosion and a second Shot when several contacts
	/// arrive. Every destroyed bullet that knows its gate asks it to fire again, so each gate keeps
	/// one bullet cycle going.
	/// </summary>
	private void DestroyMe(){
		if (m_isDestroy) {
			return;
		}

		if (throwGate != null)
			throwGate.SendMessage ("Shot");

	
		if (explode != null && m_tme != null) {
			var g = Instantiate(explode, m_tme.position, Quaternion.identity) as GameObject;
			g.SetActive(true);
			Destroy(g, 2f);
		}
		m_isDestroy = true;
		Destroy(gameObject);
	}
}
