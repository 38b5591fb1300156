using UnityEngine;

namespace Quantized.Game
{
	/// <summary>
	/// The level's clock, on the time_stat object.
	/// </summary>
	public class TimeStat : MonoBehaviour
	{
		public class LevelNumber
		{
			public string word;
			public int level;
		}
		
		private bool m_stopped;
		
		public float CurrentTime { get; private set; }
		
		public void Update()
		{
			if(!m_stopped)
				CurrentTime += Time.deltaTime;
		}
		
		public void StopCount()
		{
			m_stopped = true;
		}
		
		/// <summary>
		/// Splits a level's name at its last '_' into its world word and its number, so "world1_3"
		/// gives world1 and 3; null where it can't.
		/// </summary>
		public static LevelNumber GetLevelNumber(string levelName)
		{
			int i = levelName.LastIndexOf('_');
			int level;
			if(i <= 0 || !int.TryParse(levelName.Substring(i + 1), out level))
				return null;
			return new LevelNumber { word = levelName.Substring(0, i), level = level };
		}
	}
}
