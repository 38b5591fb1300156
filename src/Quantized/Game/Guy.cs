using System;
using System.Collections.Generic;
using UnityEngine;

namespace Quantized.Game
{
	/// <summary>
	/// The guy, with its two GuyHands and its GuyJumper among its children: it throws lines that
	/// hold on catch points.
	/// </summary>
	public class Guy : MonoBehaviour
	{
		public event Action eventThrowLine;
		public event Action eventCutLine;
		
		public float BeamDistance { get; set; }
		
		private bool m_throwsLine = true;
		private readonly List<Vector3> m_throws = new List<Vector3>();
		private readonly List<CatchPoint> m_catchPoints = new List<CatchPoint>();
		
		public void StopThrowsLine()
		{
			m_throwsLine = false;
		}
		
		public void ActiveThrowsLine()
		{
			m_throwsLine = true;
		}
		
		/// <summary>
		/// Every throw raises eventThrowLine at once, caught or not; the line flies in the next
		/// FixedUpdate, with the BeamDistance then in force.
		/// </summary>
		public void ThrowBean(Vector3 direction)
		{
			if(!m_throwsLine) return;
			
			if(eventThrowLine != null)
				eventThrowLine();
			m_throws.Add(direction);
		}
		
		public void FixedUpdate()
		{
			foreach(Vector3 direction in m_throws)
				Throw(direction);
			m_throws.Clear();
		}
		
		private void Throw(Vector3 direction)
		{
			GuyHands.HandSide side = direction.x < 0 ? GuyHands.HandSide.left : GuyHands.HandSide.right;
			GuyHands hand = null;
			foreach(GuyHands h in GetComponentsInChildren<GuyHands>())
				if(h.side == side)
					hand = h;
			
			RaycastHit hit;
			if(Physics.Raycast(transform.position, direction, out hit, BeamDistance)
				&& !hit.collider.isTrigger && hit.collider.tag != Tags.not_shoot_wall)
			{
				// The catch point rides on what it caught, and goes when that goes.
				CatchPoint cp = new GameObject("catch_point", typeof(CatchPoint)).GetComponent<CatchPoint>();
				cp.transform.position = hit.point;
				cp.transform.parent = hit.collider.transform;
				
				if(hand.beam != null)
					RemoveCathPoint(hand.beam.GetComponent<CatchPoint>());
				hand.beam = cp.transform;
				m_catchPoints.Add(cp);
			}
			else
			{
				hand.ShowSparks();
			}
		}
		
		/// <summary>
		/// Sent by a hand when its beam goes.
		/// </summary>
		public void RemoveCathPoint(CatchPoint cp)
		{
			m_catchPoints.Remove(cp);
			if(cp != null)
				Destroy(cp.gameObject);
			
			if(eventCutLine != null)
				eventCutLine();
		}
		
		public void DestroyCathPoints()
		{
			foreach(CatchPoint cp in m_catchPoints)
				if(cp != null)
					Destroy(cp.gameObject);
			m_catchPoints.Clear();
		}
		
		/// <summary>
		/// Bounces the guy off a saw.
		/// </summary>
		public void MakeJump(GameObject hitSaw)
		{
			GetComponentInChildren<GuyJumper>().MakeJumpSaw(hitSaw);
		}
	}
}
