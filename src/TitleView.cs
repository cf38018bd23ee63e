using UnityEngine;
using Process = System.Diagnostics.Process;
using UnityEngine.UI;

public class TitleView : MonoBehaviour
{
  

    // Use this for initialization
    void Start()
    {

        // Needs a child named "Title" with a Text component. It shows the running executable's
        // path.
        Text txt = transform.Find("Title").GetComponent<Text>();
        string str = Process.GetCurrentProcess().MainModule.FileName;
        txt.text = str;
        Debug.Log("str=" + str);

    }

	// Update is called once per frame
	void Update()
    {
		
	}
}
