/*
 * Drives the main camera. Zoom is a depth step chosen by scroll wheel or buttons, and x and y
 * follow the object tagged Tags.guy within bounds that shrink as zoom rises. Start precomputes a z
 * offset for each step between the Ground and Up children. Each unpaused Update turns input into a
 * clamped target step and eases the camera toward it. While Props.pauseMove is set, only the guy's
 * last position is still tracked.
 */
using UnityEngine;

public class camera_perspective_view : MonoBehaviour
{
	/// <summary>
	/// Per-second lerp rates for zoom depth and for the x and y follow. MOUSE_SCROLL_PARAM is the
	/// summed wheel amount needed for one step.
	/// </summary>
	public static readonly float SPEED_OZ = 2.8f;
	public static readonly float SPEED_OXY = 4;
	public static readonly float MOUSE_SCROLL_PARAM = 0.2f;

	public TextAsset xmlProperty;
	public CameraProperty Props { get; private set; }
	public bool showLog = true;
	
	public enum ZoomDirection { zoomIn, zoomOut }

	public bool ZoomMove {
		get {
			// True while the eased depth offset is more than 0.01 from the target step's point;
			// both have zero x and y, so only depth counts.
			return (m_posPoints[(int)m_nexZoomCurrent - 1] - m_position).magnitude > 0.01f;
		}
	}
	public ZoomDirection NextZoomDirection {
		get {
			return m_zoomDirecton;
		}
	}
	public ZoomDirection FirstZoomDirection {
		get {
					// Update overwrites Props.zoomCurrent each unpaused frame, so this reflects
					// the current step, not only the starting one.
					return (ZoomDirection)(Props.zoomCurrent > 1 ? 0 : 1);
				}
		}

		//private
		float m_nexZoomCurrent = 2;
		float m_zoomCurrent = 2;
		Vector3 m_cameraFirstPosition;
		Vector3 m_groundScale;
		Transform m_cameraMain;
		Transform m_ground;
		Transform m_up;
		Transform m_guy;

		Vector3[] m_posPoints;
		Vector3 m_position;
		float m_mouseScrollUp;
		float m_mouseScrollDown;
		int m_buttDirection;
		ZoomDirection m_zoomDirecton = ZoomDirection.zoomOut;
		Vector3 m_backupGuyPosition = Vector3.zero;
		Vector3 m_lastMoveScale = Vector3.zero;


		/// <summary>
		/// Sets a one-shot request read by the next unpaused Update. The +1 here takes the positive
		/// branch there and lowers the target step, while ZoomOut's -1 raises it.
		/// </summary>
		public void ZoomIn(){
			m_buttDirection = 1;
		}

		public void ZoomOut(){
			m_buttDirection = -1;
		}

		/// <summary>
		/// Draws the Ground-to-Up line and the step points at both ground and camera, using Start's
		/// formula. It adds a yellow box at the current step, shrinking as zoomCurrent/zoomSteps
		/// grows, and the ground rectangle joined to Up.
		/// </summary>
		public void OnDrawGGizmos(){
			Transform g = transform.FindChild("Ground");
			Transform u = transform.FindChild("Up");
			Vector3 pos = g.position;
			Vector3 scale = g.lossyScale;
			Vector3 pos1 = u.position;
			float step = Mathf.Abs(pos.z - pos1.z) / Props.zoomSteps;
			Gizmos.color = Color.white;
			Gizmos.DrawLine(pos, pos1);
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(pos, 0.25f);
			Gizmos.DrawSphere(pos1, 0.25f);
			Transform c = GameObject.FindWithTag("MainCamera").transform;
			Vector3 cameraPosition = m_cameraMain == null ? c.position : m_cameraFirstPosition;
			Gizmos.color = Color.white;
			Gizmos.DrawLine(cameraPosition, pos1 - pos + cameraPosition);
			Gizmos.color = Color.magenta;
			Gizmos.DrawSphere(cameraPosition, 0.25f);
			Gizmos.DrawSphere(pos1 - pos + cameraPosition, 0.25f);

			Vector3 firstPosition = cameraPosition;
			int i = 0;
			for(float f = 1; f < Props.zoomSteps; f++){
					Vector3 p = pos + Vector3.back * (f * step) + new Vector3(0,0,Props.pointSteps[i]);
					Vector3 p2 = firstPosition + Vector3.back * (f * step) + new Vector3(0,0,Props.pointSteps[i]);
					Gizmos.DrawSphere(p, 1.55f);
					Gizmos.DrawSphere(p2, 1.55f);
					i++;
			}

			var f1 = (float)Props.zoomCurrent / Props.zoomSteps;
			var c1 = Color.yellow;
			c1.a=0.35f;
			Gizmos.color = c1;
			Gizmos.DrawCube(Vector3.Lerp(pos, pos1, f1) + new Vector3(0,0,Props.pointSteps[Props.zoomCurrent - 1]), Vector3.Lerp(new Vector3(2 * scale.x, 2 * scale.y, 0.15f), Vector3.zero, f1));
			
			Gizmos.color = Color.green;
			Gizmos.DrawLine (new Vector3 (-1 * scale.x + pos.x, 1 * scale.y + pos.y, pos.z), new Vector3 (1 * scale.x + pos.x, 1 * scale.y + pos.y, pos.z));
			Gizmos.DrawLine (new Vector3 (1 * scale.x + pos.x, 1 * scale.y + pos.y, pos.z), new Vector3 (1 * scale.x + pos.x, -1 * scale.y + pos.y, pos.z));
			Gizmos.DrawLine (new Vector3 (1 * scale.x + pos.x, -1 * scale.y + pos.y, pos.z), new Vector3 (-1 * scale.x + pos.x, -1 * scale.y + pos.y, pos.z));
			Gizmos.DrawLine (new Vector3 (-1 * scale.x + pos.x, -1 * scale.y + pos.y, pos.z), new Vector3 (-1 * scale.x + pos.x, 1 * scale.y + pos.y, pos.z));
			Gizmos.DrawLine (new Vector3 (-1 * scale.x + pos.x, 1 * scale.y + pos.y, pos.z), pos1);
			Gizmos.DrawLine (new Vector3 (1 * scale.x + pos.x, 1 * scale.y + pos.y, pos.z), pos1);
			Gizmos.DrawLine (new Vector3 (1 * scale.x + pos.x, -1 * scale.y + pos.y, pos.z), pos1);
			Gizmos.DrawLine (new Vector3 (-1 * scale.x + pos.x, -1 * scale.y + pos.y, pos.z), pos1);
		}

		public void Awake(){
			Props = CameraProperty.Build (xmlProperty);
			if(showLog)
				Debug.Log(Props.ToString());
		}

		public void Start () {	
			m_ground = transform.FindChild( "Ground" );
			m_up = transform.FindChild( "Up" );
			m_cameraMain = GameObject.FindWithTag( "MainCamera" ).transform;
			m_guy = GameObject.FindWithTag(Tags.guy).transform;
			
			m_cameraFirstPosition = m_cameraMain.position;
			m_groundScale = m_ground.lossyScale;

			m_zoomCurrent = Props.zoomCurrent;
			m_nexZoomCurrent = m_zoomCurrent;
			m_zoomDirecton = (ZoomDirection)(Props.zoomCurrent > 1 ? 0 : 1);
			
			// Example: Ground at z 0, Up at z -20 and 4 zoomSteps give step 5 and points at z -5,
			// -10 and -15, each shifted by its pointSteps entry. pointSteps needs zoomSteps-1
			// entries, and the last array slot stays zero.
			float step = Mathf.Abs(m_ground.position.z - m_up.position.z) / Props.zoomSteps;
			m_posPoints = new Vector3[Props.zoomSteps];
			int z = 0;
			for(float f = 1; f < Props.zoomSteps; f++){
				m_posPoints[z] = Vector3.back * (f * step) + new Vector3(0,0,Props.pointSteps[z]);
				z++;
			}
			m_mouseScrollUp = 0;
			m_mouseScrollDown = 0;

			m_lastMoveScale = m_cameraMain.position - m_cameraFirstPosition;
			m_lastMoveScale.z = 0;
			m_lastMoveScale = m_lastMoveScale * (1 - ((float)Props.zoomCurrent / Props.zoomSteps));
		}

		public void Update () {
			if(!Props.pauseMove){
			//Mouse Scroll for zoom
			float mouseScroll = Input.GetAxis("Mouse ScrollWheel"); 

			Debug.DrawRay(Vector3.zero, Vector3.up * (10 * m_buttDirection), Color.yellow);
			// A button's ±1 crosses the 0.2 threshold at once, so one press is one step. A wheel
			// moving -0.1 per frame needs three frames, since -0.2 is not below -0.2.
			if(mouseScroll<0 || m_buttDirection < 0) {
				mouseScroll = m_buttDirection == 0 ? mouseScroll : m_buttDirection;
				m_buttDirection = 0;
				if((m_mouseScrollUp += mouseScroll) < -MOUSE_SCROLL_PARAM) {
					m_mouseScrollUp = 0;
					m_mouseScrollDown = 0;
					m_zoomDirecton = ZoomDirection.zoomIn;
					m_nexZoomCurrent++;
				}
			}else if(mouseScroll>0 || m_buttDirection > 0){
				mouseScroll = m_buttDirection == 0 ? mouseScroll : m_buttDirection;
				m_buttDirection = 0;
				if((m_mouseScrollDown += mouseScroll) > MOUSE_SCROLL_PARAM) {
					m_mouseScrollUp = 0;
					m_mouseScrollDown = 0;
					m_zoomDirecton = ZoomDirection.zoomOut;
					m_nexZoomCurrent--;
				}
			}

			// Clamped to 1..zoomSteps-1 so that m_posPoints[step-1] is always a filled entry; with
			// 4 zoomSteps the steps run from 1 to 3.
			if(m_nexZoomCurrent < 1) {
				m_nexZoomCurrent = 1;
			}

			if(m_nexZoomCurrent > Props.zoomSteps - 1) {
				m_nexZoomCurrent = Props.zoomSteps - 1;
			}

			Props.zoomCurrent = (int)m_nexZoomCurrent;
			
			//Camera 
			PutCameraToCurrentPosition();
			}
			// Runs even while paused, keeping the position used once the guy has been destroyed.
			if (m_guy != null) {
						m_backupGuyPosition = m_guy.position;
				}
	}

	private void PutCameraToCurrentPosition(){

		// The eased step sets percent: with 4 zoomSteps and a step settled at 2, percent is 0.5.
		var onePosition = (m_zoomCurrent = Mathf.Lerp(m_zoomCurrent, m_nexZoomCurrent, Time.deltaTime * SPEED_OZ));
		float percent = onePosition / Props.zoomSteps;

		
		m_position = Vector3.Lerp(m_position, m_posPoints[(int)m_nexZoomCurrent - 1], Time.deltaTime * SPEED_OZ);
		// m_position starts at zero and glides toward the target point; only its depth is used.
		m_position.x = m_position.y = 0;
		
		Vector3 guyPosition = m_guy != null ? m_guy.position : m_backupGuyPosition;
		guyPosition.z = 0;

		Vector3 cameraFirstPositionWitoutZ = m_cameraFirstPosition;
		cameraFirstPositionWitoutZ.x = cameraFirstPositionWitoutZ.y = 0;
		Vector3 cameraPositionWithoutZ = m_cameraMain.position;
		cameraPositionWithoutZ.z = 0;

		// The bounds shrink with percent: a ground scale of (10, 6) at percent 0.5 lets the camera
		// stray at most 5 in x and 3 in y from its first position.
		Vector3 scale = Vector3.Lerp(new Vector3(m_groundScale.x , m_groundScale.y , 0), Vector3.zero, percent);
		Vector3 fullScaleLocal = m_cameraMain.position - m_cameraFirstPosition;
		fullScaleLocal.z = 0;
		fullScaleLocal *= (1 - percent);


		cameraPositionWithoutZ = Vector3.Lerp(cameraPositionWithoutZ, guyPosition , Time.deltaTime * SPEED_OXY);
		cameraPositionWithoutZ.x = Mathf.Clamp (cameraPositionWithoutZ.x, -scale.x + m_cameraFirstPosition.x, scale.x + m_cameraFirstPosition.x);
		cameraPositionWithoutZ.y = Mathf.Clamp (cameraPositionWithoutZ.y, -scale.y + m_cameraFirstPosition.y, scale.y + m_cameraFirstPosition.y);
		
		// The result is the first z plus the eased depth, with x and y taken from the clamped
		// follow.
		m_cameraMain.position = cameraFirstPositionWitoutZ + 
			cameraPositionWithoutZ +
			m_position;

		m_lastMoveScale = fullScaleLocal;
	}
}
