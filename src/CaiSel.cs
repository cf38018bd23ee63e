/*
 * Shows or hides the child named Frame to match Enable, once at start and again on every Click.
 */
using UnityEngine;

public class CaiSel : MonoBehaviour {
	public bool Enable;
	// Use this for initialization
	void Start () {
		if (Enable) {
			transform.Find ("Frame").gameObject.SetActive(true);
		} else {
			transform.Find ("Frame").gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Flips Enable first, then sets the Frame visibility from the new value.
	/// </summary>
	public void Click(){
		if (Enable) {
			Enable = false;
		} else {
			Enable = true;
		}
		if (Enable) {
			transform.Find ("Frame").gameObject.SetActive(true);
		} else {
			transform.Find ("Frame").gameObject.SetActive(false);
		}
	}
}
