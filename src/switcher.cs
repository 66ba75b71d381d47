using UnityEngine;

public class switcher : MonoBehaviour {
    /// <summary>
    /// Set when the 3a grain passes its clip end; read by every grain under this object.
    /// </summary>
    public bool end;
    // Update is called once per frame
    void Update () {
		// Logs every frame while end stays true.
		if (end == true)
        {
            Debug.Log("switcher: end = " + end);
        }
	}
}
