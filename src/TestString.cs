using UnityEngine;

public class TestString : MonoBehaviour {

	void Start () {
        string[] a=new string[2]{"1111","2222"};
        string xxx=string.Join("|", a);

        Debug.Log(xxx);
	}
	
	void test()
    {
        string temp = "xxxx-123|xxx2-155|";
        temp = temp.Substring(0, temp.Length - 1);
        temp = temp.Substring(0,temp.Length - temp.LastIndexOf('|'));
        Debug.Log(temp);
    }
}
