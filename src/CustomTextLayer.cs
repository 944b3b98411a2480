using UnityEngine;

public class CustomTextLayer : MonoBehaviour {

    // Use this for initialization
	void Start () {
	    var r = gameObject.GetComponent<Renderer>();

        r.sortingLayerID = 9;
	}
	
}
