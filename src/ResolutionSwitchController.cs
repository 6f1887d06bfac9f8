/*
 * At start, except in the editor while disableInEditor is set, loads the HD atlas prefab from
 * Resources/Atlases and makes it the NGUI replacement of the reference atlas, so widgets using the
 * reference draw from the HD atlas.
 */
using UnityEngine;

public class ResolutionSwitchController : MonoBehaviour
{
    public string SDAtlasName;
    public string HDAtlasName;
    public int HDResolutionCutOff = 640;
    public int SHDResolutionCutOff = 1024;

    public GameObject ReferenceAtlas;
    public GameObject ReplacementAtlas;
    public bool disableInEditor = true;

	// Use this for initialization
	void Start () 
    {
        if (disableInEditor && Application.isEditor == true)
            return;

        ReplacementAtlas = Resources.Load("Atlases/" + HDAtlasName, typeof(GameObject)) as GameObject;
        // Resources.Load yields null when the prefab is missing, and then no replacement is set.
        if (ReplacementAtlas && ReferenceAtlas) {
            ReferenceAtlas.GetComponent<UIAtlas>().replacement = ReplacementAtlas.GetComponent<UIAtlas>();
        }
	}
}
