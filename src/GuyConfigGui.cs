/*
 * Holds the per-level settings for the player character: a cap on beam throws, two starting beam
 * directions, the beam reach, and an exit object. At Start it finds the guy-tagged object and
 * subscribes to its cut and throw events. It then fires the starting beams without spending the
 * count and passes the excluded GUI areas to the finger controller. Each counted throw lowers
 * maxLinesCount, and at zero throwing stops and the counter is shown; AddLinesCount turns throwing
 * back on. Static helpers store and read a per-level "A class" flag in PlayerPrefs by comparing
 * the level time with aClassLevel.
 */
using UnityEngine;
using Quantized.Game;

public class GuyConfigGUI : MonoBehaviour
{
	
	public int maxLinesCount = 10;
	public GameObject tutorial;
	
	public Vector3 startBeamLeft = Vector3.up;
	public Vector3 startBeamRight = Vector3.zero;
	
	public string nextLevelName = string.Empty;
	
	public float beamDistance = 10.5f;
	
	public static readonly string PROF_A_CLASS = "a_class_level:{0}-{1}";
	
	/// <summary>
	/// Read by SaveAClassLevel as minutes:seconds:hundredths, so "0:01:00" gives 0*60 + 1 + 0/100 =
	/// 1 second.
	/// </summary>
	public string aClassLevel = "0:01:00";
	
	public GameObject guyExiter;
	
	public GameGui gameGui;
	
	public GuiRoot[] excludedGuiAreas;
	
	private Guy m_guy;
	private bool m_protectBeamThrow;
	
	public static void SaveAClassLevel(string levelName)
	{	
		TimeStat.LevelNumber lvl = TimeStat.GetLevelNumber(levelName);
		TimeStat ts = GameObject.FindWithTag(Tags.time_stat).GetComponent<TimeStat>();
		
		if(lvl == null) return;

		string name = string.Format(PROF_A_CLASS, lvl.word, lvl.level);
		int i = PlayerPrefs.GetInt(name, 0);
	
		string[] timeStr = GameObject.FindWithTag(Tags.guy_config)
									.GetComponent<GuyConfigGUI>()
									.aClassLevel
									.Split(':');
		float timeLevel = float.Parse(timeStr[0])*60f +
						float.Parse(timeStr[1]) +
						float.Parse(timeStr[2])/100f ;
		
		// The flag is only ever raised here, never lowered, and only when the current time is at
		// or under the limit.
		if(ts.CurrentTime <= timeLevel && i == 0)
			PlayerPrefs.SetInt(name, 1);
	}
	
	/// <summary>
	/// Gives true only when the stored flag equals 1, and false for a null name or one that
	/// GetLevelNumber cannot resolve.
	/// </summary>
	public static bool LodaAClassLevel(string levelName)
	{	
		if(levelName == null) return false;
		
		TimeStat.LevelNumber lvl = TimeStat.GetLevelNumber(levelName);

		if(lvl == null) return false;
		
		string name = string.Format(PROF_A_CLASS, lvl.word, lvl.level);
			
		return PlayerPrefs.GetInt(name, 0) == 1;
	}
	
	public void GoNextLevel(Vector3 position)
	{
		if( guyExiter != null)
		{
			guyExiter.transform.position = position;
			guyExiter.gameObject.SetActive(true);
			guyExiter.GetComponent<GuyExiter>().enabled = true;
		}
	}
	
	/// <summary>
	/// Flattens both directions onto the XY plane and makes them unit length, so (3,4,5) becomes
	/// (0.6,0.8,0); a zero vector stays zero, which Start uses to skip that beam.
	/// </summary>
	private void ProtectBeam()
	{
		startBeamLeft.z = 0;
		startBeamRight.z = 0;
		
		startBeamLeft = startBeamLeft.normalized;
		startBeamRight = startBeamRight.normalized;
	}
	
	
	public void AddLinesCount(int i)
	{
		// The check runs before the addition, so the beam is re-enabled and the counter hidden
		// only when the throws had run out.
		if(maxLinesCount <= 0)
		{
			m_guy.ActiveThrowsLine();
			m_guy.transform.FindChild("fx_beam_area").SendMessage("ShowBeam");
			
			gameGui.HideCounter();
		}
		
		maxLinesCount += i;
	}

	public void OnDrawGizmos()
	{
		Gizmos.color = Color.white;		
		Gizmos.DrawWireCube(transform.position, Vector3.one * 0.15f);
		
		// Running it here also normalises values edited in the inspector, so the drawn rays match
		// what Start will fire.
		ProtectBeam();
		
		GameObject g = GameObject.FindWithTag(Tags.guy);
		if(g == null)
			return;
		
		Vector3 v = g.transform.position;
		
		Gizmos.color = Color.white;
		Gizmos.DrawRay(v, startBeamLeft);
		Gizmos.DrawRay(v, startBeamRight);
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(v + startBeamLeft, 0.1f);
		Gizmos.DrawSphere(v + startBeamRight, 0.1f);
		Gizmos.color = Color.black;
		Gizmos.DrawWireSphere(v, beamDistance);
	}
	
	public void Start()
	{
		m_guy = GameObject.FindWithTag(Tags.guy).GetComponent<Guy>();
		
		m_guy.eventCutLine += delegate {
			if( tutorial != null)
			{
				Destroy(tutorial);
				tutorial = null;
			}
		};
		
		m_guy.eventThrowLine += delegate {
			// Set just before each starting beam is fired, so that throw is skipped and does not
			// cost a line.
			if(m_protectBeamThrow)
			{
				m_protectBeamThrow = false;
				return;
			}
			
			// The count is clamped back to 0 so later AddLinesCount calls add from zero rather
			// than from a negative value.
			if(--maxLinesCount <= 0)
			{
				maxLinesCount = 0;
				m_guy.StopThrowsLine();
				m_guy.transform.FindChild("fx_beam_area").SendMessage("HideBeam");
				
				gameGui.ShowCounter();
			}
		};
		
		ProtectBeam();
		
		// The count is saved and restored around the starting throws so they cannot change the
		// player's allowance.
		int max = maxLinesCount;
		
		if(startBeamLeft != Vector3.zero)
		{
			m_protectBeamThrow = true;
			m_guy.SendMessage("ThrowBean", startBeamLeft);
		}
		
		if(startBeamRight != Vector3.zero)
		{
			m_protectBeamThrow = true;
			m_guy.SendMessage("ThrowBean", startBeamRight);
		}
		
		maxLinesCount = max;
		
		m_guy.BeamDistance = beamDistance;
		
		// A level set up with no throws starts with throwing disabled, the beam-area animation
		// stopped and the beam hidden.
		if( maxLinesCount <= 0)
		{
			m_guy.StopThrowsLine();
			m_guy.transform.FindChild("fx_beam_area").GetComponent<Animation>().Stop();
			m_guy.transform.FindChild("fx_beam_area").SendMessage("HideBeam");
		}
		
		GameObject.FindWithTag(Tags.finger_controller)
				  .GetComponent<FingerController>()
				  .ExcludedAreas = excludedGuiAreas;
	}
}
