/*
 * Puts the texture whose index is stored under PREF_GUY_USED_TEXTURE (default 0) on the shared
 * material at Start.
 */
using UnityEngine;

public class GuyTexture : MonoBehaviour
{
	
	public static readonly string PREF_GUY_USED_TEXTURE = "pref_guy_used_texture";
	
	public Texture2D[] textures;
	public Material mat;	
	
	// Use this for initialization
	public void Start ()
	{
		int point = PlayerPrefs.GetInt(PREF_GUY_USED_TEXTURE, 0);
		// The stored index must lie within textures.
		mat.mainTexture = textures[point];
	}

}
