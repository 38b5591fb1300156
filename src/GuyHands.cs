/*
 * Turns one hand of the character each physics step. While its beam target is active, the hand's
 * left axis points at it. When the beam object goes inactive, the hand sends the catch point to
 * its parent through RemoveCathPoint and drops the beam. With no beam, the hand eases from its
 * last direction back toward tboll. ShowSparks turns a sparks child on for WAIT_FOR_SPARKS
 * seconds, and IsStillSparks reports whether that child is still shown.
 */
using UnityEngine;
using System.Collections;
public class GuyHands : MonoBehaviour
{
	public enum HandSide {left, right};
	public HandSide side;
	public Transform tboll;
	public Transform beam;
	
	
	private Transform m_tme;
	private Transform m_filPlane;
	
	private float m_stepToBoll;
	
	public static readonly float WAIT_FOR_SPARKS = 0.85f;
	
	private Quaternion m_lastDir;
	
	public Vector3 GetPosition
	{
		get { return m_filPlane.position; }
	}
	
	private GameObject m_sparks;
	
	public bool IsStillSparks
	{
		get {
			return m_sparks.activeSelf;
		}	
	}

	public void ShowSparks()
	{
		StartCoroutine(Sparks());
	}
	
	public void Start()
	{
		m_tme = transform;
			
		m_filPlane = transform.FindChild("fill_plane");
		m_stepToBoll = 0.0f;
		
		m_lastDir = m_tme.rotation;
		
		m_sparks = transform.FindChild("noray_out").gameObject;
	}
	
	public void FixedUpdate()
	{
		
		if(beam != null)
		{
			if(beam.gameObject.activeInHierarchy)
			{
				Vector3 v = beam.position - m_tme.position;
		
				// FromToRotation turns world left onto v, so the hand's left side faces the beam.
				m_tme.rotation = Quaternion.FromToRotation(Quaternion.identity*Vector3.left,v);
				
				m_lastDir = m_tme.rotation;
				
				// Resetting the step makes the swing back start from this last beam direction.
				m_stepToBoll = 0.0f;
			}
			else
			{
				transform.parent.SendMessage("RemoveCathPoint", beam.GetComponent<CatchPoint>());
				beam = null;
			}
				
			
		}
		else
		{
			Vector3 v = tboll.position - m_tme.position;
		
			m_tme.rotation = Quaternion.Lerp(m_lastDir, 
											Quaternion.FromToRotation(Quaternion.identity*Vector3.left,v),
											m_stepToBoll);
			
			// The step grows by 2 per second, so the swing back takes about 0.5 s; Quaternion.Lerp
			// clamps any overshoot past 1.
			if(m_stepToBoll < 1)
				m_stepToBoll += Time.deltaTime * 2;
		}
	}
	
	private IEnumerator Sparks()
	{
		m_sparks.SetActive(true);
		yield return new WaitForSeconds(WAIT_FOR_SPARKS);
		m_sparks.SetActive(false);
	}
}
