/*
 * Stores a detail choice in PlayerPrefs, where 1 means high and the default is low. It enables the
 * listed components only on high and shows an iOS_noise child only on low. Setting
 * PrefHightLowDetails saves and reapplies the choice through the instance from the latest Awake.
 */
using UnityEngine;

public class CameraDetailLevel : MonoBehaviour {
		public static readonly string PREFERENCE_HIGHT_LOW_DETAILS = "preference_hight_low_details";
		public static bool PrefHightLowDetails {
				get {
						int param = PlayerPrefs.GetInt (PREFERENCE_HIGHT_LOW_DETAILS, 0);
						return param == 1;
				}
				set {
					PlayerPrefs.SetInt (PREFERENCE_HIGHT_LOW_DETAILS, value ? 1 : 0);
						instance.Action ();
				}
		}

		public string[] componentNames;
		private static	CameraDetailLevel instance;
		GameObject noise;

		public void Awake(){
			instance = this;
			noise = null;
			var tGameObject = transform.FindChild("iOS_noise");
			if(tGameObject != null){
				noise = tGameObject.gameObject;
				noise.SetActive(false);
			}
		}
	public void Start () {
		Action ();
	}

	public void Action(){
		var components = GetComponents<Component>();
		string s;
		var h = PrefHightLowDetails;
		if(noise != null){
			noise.SetActive(!h);
		}
		for(int i = 0, m = components.Length; i < m; i++){
			// Component.ToString gives name (Type), so Main Camera (Bloom) yields Bloom. Matches
			// are cast to MonoBehaviour, so listed names must be scripts.
			s = components[i].ToString().Split('(')[1];
			s = s.Split(')')[0];

			for(int z = 0, c = componentNames.Length; z < c; z++){
				if(s == componentNames[z]){
					((MonoBehaviour)components[i]).enabled = h;
				}
			}
		}
	}
}
