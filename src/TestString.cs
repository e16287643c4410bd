/*
 * Logs the two strings joined with a bar, 1111|2222, when it starts.
 */
using UnityEngine;

public class TestString : MonoBehaviour {

	void Start () {
        string[] parts=new string[2]{"1111","2222"};
        string joined=string.Join("|", parts);

        Debug.Log(joined);
	}
	
	void test()
    {
        string temp = "xxxx-123|xxx2-155|";
        temp = temp.Substring(0, temp.Length - 1);
        // For "xxxx-123|xxx2-155|" the first cut leaves 17 characters with the last bar at index
        // 8, so 17 - 8 = 9 characters remain: "xxxx-123|".
        temp = temp.Substring(0,temp.Length - temp.LastIndexOf('|'));
        Debug.Log(temp);
    }
}
